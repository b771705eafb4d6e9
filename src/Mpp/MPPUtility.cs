namespace ValdeTra.Mpp
{
    using System;
    using System.Buffers.Binary;
    using System.Text;

    /// <summary>
    /// Readers and writers of the values held in the blocks of an .mpp file. Every number is
    /// little-endian. Dates count days from 31 December 1983 (day 1 is 1 January 1984, the first
    /// date the file format allows); times of day and durations count tenths of a minute.
    /// </summary>
    public static class MPPUtility
    {
        /// <summary>Day 0 of the file's dates.</summary>
        private static readonly DateTime EPOCH = new DateTime(1983, 12, 31);

        /// <summary>Ticks in a tenth of a minute (6 seconds).</summary>
        private const long TICKS_PER_TENTH_MINUTE = 60000000L;

        /// <summary>A 16-bit day count (or time) of 65535 stands for "NA", no date.</summary>
        private const int NA_SHORT = 0xFFFF;

        #region Readers

        /// <summary>Reads the 4-byte int at the start of the array.</summary>
        public static int getInt(byte[] data)
        {
            return getInt(data, 0);
        }

        /// <summary>Reads a 4-byte int.</summary>
        public static int getInt(byte[] data, int offset)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(offset, 4));
        }

        /// <summary>Reads the 2-byte value at the start of the array, unsigned (0 to 65535).</summary>
        public static int getShort(byte[] data)
        {
            return getShort(data, 0);
        }

        /// <summary>Reads a 2-byte value, unsigned (0 to 65535).</summary>
        public static int getShort(byte[] data, int offset)
        {
            return BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(offset, 2));
        }

        /// <summary>Reads the 8-byte long at the start of the array.</summary>
        public static long getLong(byte[] data)
        {
            return getLong(data, 0);
        }

        /// <summary>Reads an 8-byte long.</summary>
        public static long getLong(byte[] data, int offset)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(offset, 8));
        }

        /// <summary>Reads an 8-byte IEEE double.</summary>
        public static double getDouble(byte[] data, int offset)
        {
            return BitConverter.Int64BitsToDouble(getLong(data, offset));
        }

        /// <summary>Reads one byte, unsigned (0 to 255).</summary>
        public static int getByte(byte[] data, int offset)
        {
            return data[offset];
        }

        /// <summary>Copies size bytes from data at offset into buffer at bufferOffset.</summary>
        public static void getByteArray(byte[] data, int offset, int size, byte[] buffer, int bufferOffset)
        {
            Array.Copy(data, offset, buffer, bufferOffset, size);
        }

        /// <summary>
        /// Reads a 2-byte date, the days since the epoch, as setDateShort writes it. 65535 (NA)
        /// gives DateTime.MinValue.
        /// </summary>
        public static DateTime getDate2(byte[] data, int offset)
        {
            int days = getShort(data, offset);
            return days == NA_SHORT ? DateTime.MinValue : EPOCH.AddDays(days);
        }

        /// <summary>Reads the 4-byte date and time at the start of the array.</summary>
        public static DateTime getTimestamp(byte[] data)
        {
            return getTimestamp(data, 0);
        }

        /// <summary>
        /// Reads a 4-byte date and time as setTimestamp writes it: the time of day in tenths of a
        /// minute at offset, the days since the epoch at offset + 2. A day count of 0 or 65535
        /// (NA) gives DateTime.MinValue; a time of 65535 is taken as midnight.
        /// </summary>
        public static DateTime getTimestamp(byte[] data, int offset)
        {
            int days = getShort(data, offset + 2);
            if (days == 0 || days == NA_SHORT)
            {
                return DateTime.MinValue;
            }
            int time = getShort(data, offset);
            if (time == NA_SHORT)
            {
                time = 0;
            }
            return EPOCH.AddDays(days).AddTicks(time * TICKS_PER_TENTH_MINUTE);
        }

        /// <summary>Reads a one-byte-per-character string from the start of the array.</summary>
        public static string getString(byte[] data)
        {
            return getString(data, 0);
        }

        /// <summary>
        /// Reads a one-byte-per-character string (each byte is the character code, 0 to 255) up to
        /// a zero byte or the end of the array.
        /// </summary>
        public static string getString(byte[] data, int offset)
        {
            StringBuilder result = new StringBuilder();
            for (int i = offset; i < data.Length && data[i] != 0; i++)
            {
                result.Append((char)data[i]);
            }
            return result.ToString();
        }

        /// <summary>Reads a UTF-16 string from the start of the array.</summary>
        public static string getUnicodeString(byte[] data)
        {
            return getUnicodeString(data, 0);
        }

        /// <summary>
        /// Reads a UTF-16 little-endian string up to a zero character or the end of the array. An
        /// odd last byte is ignored.
        /// </summary>
        public static string getUnicodeString(byte[] data, int offset)
        {
            return getUnicodeString(data, offset, data.Length - offset);
        }

        /// <summary>
        /// Reads a UTF-16 little-endian string of at most length bytes, stopping early at a zero
        /// character or the end of the array.
        /// </summary>
        public static string getUnicodeString(byte[] data, int offset, int length)
        {
            StringBuilder result = new StringBuilder();
            int end = Math.Min(data.Length, offset + length);
            for (int i = offset; i + 1 < end; i += 2)
            {
                char c = (char)getShort(data, i);
                if (c == 0)
                {
                    break;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads a UTF-16 little-endian string up to a zero character or the end of the array, as
        /// getUnicodeString(data, offset) does.
        /// </summary>
        public static string getMyUnicodeString(byte[] data, int offset)
        {
            return getUnicodeString(data, offset);
        }

        /// <summary>
        /// The code the file uses for a duration unit: 3 minutes, 5 hours, 7 days, 9 weeks,
        /// 11 months, 19 percent, each elapsed unit one more. The format has no year unit, so
        /// years are written as days.
        /// </summary>
        public static int getDurationUnits(TimeUnitsEnum units)
        {
            switch (units)
            {
                case TimeUnitsEnum.MINUTES: return 3;
                case TimeUnitsEnum.ELAPSED_MINUTES: return 4;
                case TimeUnitsEnum.HOURS: return 5;
                case TimeUnitsEnum.ELAPSED_HOURS: return 6;
                case TimeUnitsEnum.ELAPSED_DAYS: return 8;
                case TimeUnitsEnum.WEEKS: return 9;
                case TimeUnitsEnum.ELAPSED_WEEKS: return 10;
                case TimeUnitsEnum.MONTHS: return 11;
                case TimeUnitsEnum.ELAPSED_MONTHS: return 12;
                case TimeUnitsEnum.PERCENT: return 19;
                case TimeUnitsEnum.ELAPSED_PERCENT: return 20;
                default: return 7;
            }
        }

        /// <summary>
        /// The code the file uses for a work unit, from a TimeUnitsEnum value: 1 minutes, 2 hours,
        /// 3 days, 4 weeks, 5 months, 7 years. Anything else is written as hours.
        /// </summary>
        public static int getWorkUnits(int units)
        {
            switch ((TimeUnitsEnum)units)
            {
                case TimeUnitsEnum.MINUTES: return 1;
                case TimeUnitsEnum.DAYS: return 3;
                case TimeUnitsEnum.WEEKS: return 4;
                case TimeUnitsEnum.MONTHS: return 5;
                case TimeUnitsEnum.YEARS: return 7;
                default: return 2;
            }
        }

        /// <summary>The code the file uses for a work unit; see getWorkUnits(int).</summary>
        public static int getWorkUnits(TimeUnitsEnum units)
        {
            return getWorkUnits((int)units);
        }

        #endregion

        #region Writers

        /// <summary>Writes a 4-byte int.</summary>
        public static void setInt(byte[] data, int offset, int value)
        {
            BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(offset, 4), value);
        }

        /// <summary>Writes the low 16 bits of value.</summary>
        public static void setShort(byte[] data, int offset, int value)
        {
            BinaryPrimitives.WriteUInt16LittleEndian(data.AsSpan(offset, 2), (ushort)value);
        }

        /// <summary>Writes an 8-byte long.</summary>
        public static void setLong(byte[] data, int offset, long value)
        {
            BinaryPrimitives.WriteInt64LittleEndian(data.AsSpan(offset, 8), value);
        }

        /// <summary>Writes an 8-byte IEEE double.</summary>
        public static void setDouble(byte[] data, int offset, double value)
        {
            setLong(data, offset, BitConverter.DoubleToInt64Bits(value));
        }

        /// <summary>Writes the low 8 bits of value.</summary>
        public static void setByte(byte[] data, int offset, int value)
        {
            data[offset] = (byte)value;
        }

        /// <summary>Writes one byte: 1 for true, 0 for false.</summary>
        public static void setBool(byte[] data, int offset, bool value)
        {
            data[offset] = (byte)(value ? 1 : 0);
        }

        /// <summary>Sets the bits of flag in the byte at offset; the other bits are kept.</summary>
        public static void setFlag(byte[] data, int offset, int flag)
        {
            data[offset] |= (byte)flag;
        }

        /// <summary>Clears the bits of flag in the byte at offset; the other bits are kept.</summary>
        public static void removeFlag(byte[] data, int offset, int flag)
        {
            data[offset] &= (byte)~flag;
        }

        /// <summary>Writes a 4-byte date and time, as setTimestamp does.</summary>
        public static void setDate(byte[] data, int offset, DateTime value)
        {
            setTimestamp(data, offset, value);
        }

        /// <summary>
        /// Writes a 2-byte date: the days since the epoch (1 January 1984 is 1). The time of day
        /// is dropped. DateTime.MinValue is written as 65535 (NA).
        /// </summary>
        public static void setDateShort(byte[] data, int offset, DateTime value)
        {
            setShort(data, offset, value == DateTime.MinValue ? NA_SHORT : (value.Date - EPOCH).Days);
        }

        /// <summary>Writes a 2-byte time of day in tenths of a minute (9:00 is 5400).</summary>
        public static void setTime(byte[] data, int offset, DateTime value)
        {
            setShort(data, offset, (int)(value.TimeOfDay.Ticks / TICKS_PER_TENTH_MINUTE));
        }

        /// <summary>
        /// Writes a 4-byte date and time: the time of day in tenths of a minute at offset, the days
        /// since the epoch at offset + 2. 2 January 1984 09:00 is written as 5400 and 2.
        /// DateTime.MinValue is written as four 0xFF bytes (NA).
        /// </summary>
        public static void setTimestamp(byte[] data, int offset, DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                setInt(data, offset, -1);
                return;
            }
            setTime(data, offset, value);
            setShort(data, offset + 2, (value.Date - EPOCH).Days);
        }

        /// <summary>Writes a duration as a 4-byte int of tenths of a minute (MppValue).</summary>
        public static void setDuration(byte[] data, int offset, MPPDuration value)
        {
            setInt(data, offset, (int)value.MppValue);
        }

        /// <summary>
        /// Writes a number of hours as a 4-byte int of tenths of a minute: 8 hours is 4800.
        /// </summary>
        public static void setDuration(byte[] data, int offset, double hours)
        {
            setInt(data, offset, (int)Math.Round(hours * 600));
        }

        /// <summary>Writes work as the 8-byte double MppValueRaw.</summary>
        public static void setWork(byte[] data, int offset, MPPWork value)
        {
            setDouble(data, offset, (double)value.MppValueRaw);
        }

        /// <summary>Writes a cost as an 8-byte double in hundredths: 12.50 is 1250.</summary>
        public static void setCost(byte[] data, int offset, MPPCost value)
        {
            setDouble(data, offset, (double)value.Cost * 100d);
        }

        /// <summary>Writes a percentage as a 2-byte whole number (0 to 100); a fraction is dropped.</summary>
        public static void setPercent(byte[] data, int offset, MPPPercent value)
        {
            setShort(data, offset, (int)value.Percent);
        }

        /// <summary>
        /// Writes assignment units as an 8-byte double of the percentage times 100: 100% is 10000.
        /// </summary>
        public static void setUnits(byte[] data, int offset, MPPPercent value)
        {
            setDouble(data, offset, (double)value.Percent * 100d);
        }

        /// <summary>Writes the unit code of a duration (TypeAsInt) as 2 bytes.</summary>
        public static void setUnits(byte[] data, int offset, MPPDuration value)
        {
            setShort(data, offset, value.TypeAsInt);
        }

        /// <summary>
        /// Writes value one byte per character (the low 8 bits of each), then a zero byte.
        /// </summary>
        public static void setString(byte[] data, int offset, string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                data[offset + i] = (byte)value[i];
            }
            data[offset + value.Length] = 0;
        }

        /// <summary>
        /// Writes value as UTF-16 little-endian followed by a zero character, (Length + 1) * 2
        /// bytes in all. A null value is written as the zero character alone.
        /// </summary>
        public static void setUnicode(byte[] data, int offset, string value)
        {
            value = value ?? string.Empty;
            for (int i = 0; i < value.Length; i++)
            {
                setShort(data, offset + i * 2, value[i]);
            }
            setShort(data, offset + value.Length * 2, 0);
        }

        /// <summary>
        /// Writes value as UTF-16 little-endian into at most length bytes, with no terminator.
        /// </summary>
        public static void setUnicodeString(byte[] data, int offset, string value, int length)
        {
            int count = Math.Min(value.Length, length / 2);
            for (int i = 0; i < count; i++)
            {
                setShort(data, offset + i * 2, value[i]);
            }
        }

        /// <summary>Copies length bytes of source from sourceOffset into data at offset.</summary>
        public static void SetBytes(byte[] data, int offset, byte[] source, int sourceOffset, int length)
        {
            Array.Copy(source, sourceOffset, data, offset, length);
        }

        /// <summary>Adds value to the 4-byte int at offset.</summary>
        public static void IntAdd(byte[] data, int offset, int value)
        {
            setInt(data, offset, getInt(data, offset) + value);
        }

        /// <summary>Adds value to the 2-byte value at offset; the sum wraps at 16 bits.</summary>
        public static void ShortAdd(byte[] data, int offset, int value)
        {
            setShort(data, offset, getShort(data, offset) + value);
        }

        /// <summary>Adds value to the byte at offset; the sum wraps at 8 bits.</summary>
        public static void ByteAdd(byte[] data, int offset, int value)
        {
            setByte(data, offset, data[offset] + value);
        }

        #endregion

        #region Text helpers

        /// <summary>
        /// Decrypts a block of a password-protected file in place. Protected files are not read;
        /// the key is not known here.
        /// </summary>
        public static void Decrypt(byte[] data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Drops the menu-accelerator marks from a name: "&amp;All Tasks" gives "All Tasks", and
        /// a doubled "&amp;&amp;" gives one "&amp;".
        /// </summary>
        public static string RemoveAmp(string value)
        {
            StringBuilder result = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != '&')
                {
                    result.Append(value[i]);
                }
                else if (i + 1 < value.Length && value[i + 1] == '&')
                {
                    result.Append('&');
                    i++;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// The bytes as two-digit hex numbers separated by spaces, for debugging; with ascii true,
        /// followed by the bytes as characters, '.' standing for those that do not print.
        /// </summary>
        public static string hexdump(byte[] data, bool ascii)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in data)
            {
                result.Append(b.ToString("X2")).Append(' ');
            }
            if (ascii)
            {
                result.Append(' ');
                foreach (byte b in data)
                {
                    result.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
                }
            }
            return result.ToString();
        }

        #endregion
    }
}
