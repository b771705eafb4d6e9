/*
 * Provides byte and character conversion helpers for reading streams, plus a calendar store that
 * keeps one mutable DateTime per Calendar object in a single static table. Callers name date parts
 * by the integer field codes of CalendarManager. Each Get or Set on the table first creates a
 * missing entry, usually seeded with the current time, and then repeats itself to act on that
 * entry. Months go in and come out zero-based while the stored DateTime keeps them one-based, and
 * Set moves a field by adding the difference between the wanted and the current value. The
 * conversion helpers narrow each char to its low 8 bits, so only values up to 255 pass through
 * unchanged.
 */
namespace ValdeTra.Mpp
{
    using System;
    using System.Collections;
    using System.IO;

    internal class MPPSupportClass
    {
        /// <summary>
        /// Reads up to count bytes into a scratch buffer of target's length at the same start
        /// index, then copies only the bytesRead elements back, so target positions outside that
        /// range keep their old values. Returns the count the stream reported, which is 0 at end of
        /// stream; start + count must fit within target.Length or Stream.Read throws.
        /// </summary>
        internal static int ReadInput(System.IO.Stream sourceStream, ref byte[] target, int start, int count)
        {
            byte[] receiver = new byte[target.Length];
            int bytesRead = sourceStream.Read(receiver, start, count);

            for (int i = start; i < start + bytesRead; i++)
                target[i] = (byte)receiver[i];

            return bytesRead;
        }

        /// <summary>
        /// Same scheme for text: chars land in a scratch array and each is cast to byte, keeping
        /// only its low 8 bits, so 'é' (U+00E9) becomes 0xE9 while U+0100 becomes 0x00. The return
        /// value counts characters read, which equals the bytes written.
        /// </summary>
        internal static int ReadInput(System.IO.TextReader sourceTextReader, ref byte[] target, int start, int count)
        {
            char[] charArray = new char[target.Length];
            int bytesRead = sourceTextReader.Read(charArray, start, count);

            for (int index = start; index < start + bytesRead; index++)
                target[index] = (byte)charArray[index];

            return bytesRead;
        }

        /// <summary>
        /// Builds a char array of the same length and lets Array.CopyTo carry the values across,
        /// one char per byte, with no text decoding.
        /// </summary>
        internal static char[] ToCharArray(byte[] byteArray)
        {
            char[] charArray = new char[byteArray.Length];
            byteArray.CopyTo(charArray, 0);
            return charArray;
        }

        /// <summary>
        /// Returns a fresh array holding the same values; both element types are byte, so the cast
        /// changes nothing and the result is an independent copy the caller may modify.
        /// </summary>
        internal static byte[] ToByteArray(byte[] sbyteArray)
        {
            byte[] byteArray = new byte[sbyteArray.Length];
            for (int index = 0; index < sbyteArray.Length; index++)
                byteArray[index] = (byte)sbyteArray[index];
            return byteArray;
        }

        /// <summary>
        /// Narrows each char to a byte by keeping its low 8 bits, one byte per char with no
        /// encoding step: "AB" gives 0x41 0x42, and any char above U+00FF loses its high bits.
        /// </summary>
        internal static byte[] ToByteArray(string sourceString)
        {
            byte[] byteArray = new byte[sourceString.Length];
            for (int index = 0; index < sourceString.Length; index++)
                byteArray[index] = (byte)sourceString[index];
            return byteArray;
        }

        /// <summary>
        /// These return their argument unchanged; SetTimeInMilliseconds passes its
        /// ticks-per-millisecond factor through the long overload.
        /// </summary>
        internal static long Identity(long literal) { return literal; }
        internal static ulong Identity(ulong literal) { return literal; }
        internal static float Identity(float literal) { return literal; }
        internal static double Identity(double literal) { return literal; }

        /// <summary>
        /// Groups the integer field codes with one static table that maps each Calendar object to
        /// its own stored date, so state set by one call is seen by every later call with the same
        /// calendar until Clear removes it.
        /// </summary>
        internal class CalendarManager
        {
            internal class CalendarHashTable : ValdeTra.Support.Collections.Hashtable
            {
                /// <summary>
                /// Per-calendar entry: dateTime is the value every field operation reads and moves,
                /// while dateTimeFormat stays null until a first-day-of-week call creates it.
                /// </summary>
                private class CalendarProperties
                {
                    internal System.DateTime dateTime;
                    internal System.Globalization.DateTimeFormatInfo dateTimeFormat;
                }

                /// <summary>
                /// Returns the stored date; for a calendar with no entry it stores the current time
                /// first and then repeats the lookup on the new entry.
                /// </summary>
                internal System.DateTime GetDateTime(System.Globalization.Calendar calendar)
                {
                    if (this[calendar] != null)
                    {
                        return ((CalendarProperties)this[calendar]).dateTime;
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = System.DateTime.Now;

                        Add(calendar, objCalendarProperties);
                        return GetDateTime(calendar);
                    }
                }

                /// <summary>
                /// Replaces the whole stored date, creating the entry when missing; it needs no
                /// prior value, so no current-time seed is used.
                /// </summary>
                internal void SetDateTime(System.Globalization.Calendar calendar, System.DateTime date)
                {
                    if (this[calendar] != null)
                    {
                        ((CalendarProperties)this[calendar]).dateTime = date;
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = date;
                        Add(calendar, objCalendarProperties);
                    }
                }

                /// <summary>
                /// Moves one field by adding the gap between the wanted and the current value,
                /// letting DateTime carry overflow into larger fields. Example: 31 January set to
                /// DATE 5 adds -26 days; 1 February of a non-leap year set to 30 adds 29 days and
                /// lands on 2 March. An unknown field code leaves the date untouched.
                /// </summary>
                internal void Set(System.Globalization.Calendar calendar, int field, int fieldValue)
                {
                    if (this[calendar] != null)
                    {
                        System.DateTime newDate = ((CalendarProperties)this[calendar]).dateTime;

                        switch (field)
                        {
                            case CalendarManager.DATE:
                                newDate = newDate.AddDays(((double)(fieldValue - newDate.Day)));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            // HOUR and HOUR_OF_DAY both set the 24-hour value here: from 15:00,
                            // fieldValue 9 adds -6 hours and gives 09:00.
                            case CalendarManager.HOUR:
                                newDate = newDate.AddHours((double)(fieldValue - newDate.Hour));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            case CalendarManager.MILLISECOND:
                                newDate = newDate.AddMilliseconds((double)(fieldValue - newDate.Millisecond));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            case CalendarManager.MINUTE:
                                newDate = newDate.AddMinutes((double)(fieldValue - newDate.Minute));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            // Months are zero-based: for a stored March (Month 3) and fieldValue
                            // 0, the call adds 0 - 2 = -2 months and gives January. AddMonths
                            // clamps the day, so 31 March moved to February (1) becomes that
                            // month's last day.
                            case CalendarManager.MONTH:
                                newDate = newDate.AddMonths((fieldValue - (newDate.Month - 1)));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            case CalendarManager.SECOND:
                                newDate = newDate.AddSeconds((double)(fieldValue - newDate.Second));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            // AddYears maps 29 February to 28 February when the target year is not
                            // a leap year.
                            case CalendarManager.YEAR:
                                newDate = newDate.AddYears(fieldValue - (newDate.Year));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            case CalendarManager.DAY_OF_MONTH:
                                newDate = newDate.AddDays(((double)(fieldValue - newDate.Day)));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                            case CalendarManager.HOUR_OF_DAY:
                                newDate = newDate.AddHours((double)(fieldValue - newDate.Hour));
                                ((CalendarProperties)this[calendar]).dateTime = newDate;
                                break;
                        }
                    }
                    else
                    {
                        // A calendar with no entry starts from the current time, so fields the
                        // caller does not set come from now; the recursive call then applies the
                        // field to that seed.
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = System.DateTime.Now;

                        Add(calendar, objCalendarProperties);
                        Set(calendar, field, fieldValue);
                    }
                }

                /// <summary>
                /// On an existing entry the parts are set in the order year, month, day, each step
                /// starting from the previous result, and the time of day is kept. Example: stored
                /// 31 January 2023, Set(c, 2023, 1, 15) leaves the year, AddMonths(1) gives 28
                /// February, then 15 - 28 = -13 days gives 15 February.
                /// </summary>
                internal void Set(System.Globalization.Calendar calendar, int year, int month, int day)
                {
                    if (this[calendar] != null)
                    {
                        Set(calendar, CalendarManager.YEAR, year);
                        Set(calendar, CalendarManager.MONTH, month);
                        Set(calendar, CalendarManager.DATE, day);
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        // A new entry is built directly, converting the zero-based month with + 1
                        // and giving midnight; out-of-range parts make the DateTime constructor
                        // throw.
                        objCalendarProperties.dateTime = new System.DateTime(year, (month + 1), day);

                        Add(calendar, objCalendarProperties);
                    }
                }

                /// <summary>
                /// Works like the date-only overload plus hour and then minute; an existing entry
                /// keeps its seconds and milliseconds, while a new entry gets 0 seconds from the
                /// constructor.
                /// </summary>
                internal void Set(System.Globalization.Calendar calendar, int year, int month, int day, int hour, int minute)
                {
                    if (this[calendar] != null)
                    {
                        Set(calendar, CalendarManager.YEAR, year);
                        Set(calendar, CalendarManager.MONTH, month);
                        Set(calendar, CalendarManager.DATE, day);
                        Set(calendar, CalendarManager.HOUR, hour);
                        Set(calendar, CalendarManager.MINUTE, minute);
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = new System.DateTime(year, (month + 1), day, hour, minute, 0);

                        Add(calendar, objCalendarProperties);
                    }
                }

                /// <summary>
                /// Sets six parts in the same order; only milliseconds carry over from an existing
                /// entry, and a new entry starts with 0 milliseconds.
                /// </summary>
                internal void Set(System.Globalization.Calendar calendar, int year, int month, int day, int hour, int minute, int second)
                {
                    if (this[calendar] != null)
                    {
                        Set(calendar, CalendarManager.YEAR, year);
                        Set(calendar, CalendarManager.MONTH, month);
                        Set(calendar, CalendarManager.DATE, day);
                        Set(calendar, CalendarManager.HOUR, hour);
                        Set(calendar, CalendarManager.MINUTE, minute);
                        Set(calendar, CalendarManager.SECOND, second);
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = new System.DateTime(year, (month + 1), day, hour, minute, second);

                        Add(calendar, objCalendarProperties);
                    }
                }

                /// <summary>
                /// Reads one field, seeding a missing entry with the current time first. MONTH
                /// comes back zero-based (Month - 1), and an unknown code returns 0, with the entry
                /// created if it was missing.
                /// </summary>
                internal int Get(System.Globalization.Calendar calendar, int field)
                {
                    if (this[calendar] != null)
                    {
                        int hour;

                        switch (field)
                        {
                            case CalendarManager.DATE:
                                return ((CalendarProperties)this[calendar]).dateTime.Day;
                            case CalendarManager.HOUR:
                                hour = ((CalendarProperties)this[calendar]).dateTime.Hour;
                                // HOUR reports a 12-hour value by subtracting 12 only above 12: 13
                                // gives 1, 12 stays 12 and 0 stays 0; HOUR_OF_DAY returns the raw
                                // hour from 0 to 23.
                                return (hour <= 12) ? hour : (hour - 12);
                            case CalendarManager.MILLISECOND:
                                return ((CalendarProperties)this[calendar]).dateTime.Millisecond;
                            case CalendarManager.MINUTE:
                                return ((CalendarProperties)this[calendar]).dateTime.Minute;
                            case CalendarManager.MONTH:
                                return ((CalendarProperties)this[calendar]).dateTime.Month - 1;
                            case CalendarManager.SECOND:
                                return ((CalendarProperties)this[calendar]).dateTime.Second;
                            case CalendarManager.YEAR:
                                return ((CalendarProperties)this[calendar]).dateTime.Year;
                            case CalendarManager.DAY_OF_MONTH:
                                return ((CalendarProperties)this[calendar]).dateTime.Day;
                            case CalendarManager.HOUR_OF_DAY:
                                return ((CalendarProperties)this[calendar]).dateTime.Hour;
                            default:
                                return 0;
                        }
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = System.DateTime.Now;

                        Add(calendar, objCalendarProperties);
                        return Get(calendar, field);
                    }
                }

                /// <summary>
                /// Treats the value as milliseconds since 1 January 0001, because DateTime ticks
                /// count 100 ns units from that date: 1000 gives 10,000,000 ticks, which is
                /// 00:00:01 on that day. Tick counts outside DateTime's range make the constructor
                /// throw.
                /// </summary>
                internal void SetTimeInMilliseconds(System.Globalization.Calendar calendar, long milliseconds)
                {
                    if (this[calendar] != null)
                    {
                        ((CalendarProperties)this[calendar]).dateTime = new System.DateTime(MPPSupportClass.Identity(10000L) * milliseconds);
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = new CalendarProperties();
                        objCalendarProperties.dateTime = new System.DateTime(MPPSupportClass.Identity(10000L) * milliseconds);

                        Add(calendar, objCalendarProperties);
                    }
                }

                /// <summary>
                /// A calendar without format info gets format info with Sunday as the first day.
                /// A newly created entry's date is default(DateTime), not now.
                /// </summary>
                internal System.DayOfWeek GetFirstDayOfWeek(System.Globalization.Calendar calendar)
                {
                    if ((this[calendar] != null) && (((CalendarProperties)this[calendar]).dateTimeFormat != null))
                    {
                        return ((CalendarProperties)this[calendar]).dateTimeFormat.FirstDayOfWeek;
                    }
                    else
                    {
                        CalendarProperties objCalendarProperties = (this[calendar] != null) ? (CalendarProperties)this[calendar] : new CalendarProperties();
                        objCalendarProperties.dateTimeFormat = new System.Globalization.DateTimeFormatInfo();
                        objCalendarProperties.dateTimeFormat.FirstDayOfWeek = System.DayOfWeek.Sunday;
                        if (this[calendar] == null)
                            Add(calendar, objCalendarProperties);
                        return GetFirstDayOfWeek(calendar);
                    }
                }

                /// <summary>
                /// When no format info exists, it is added first (in a new entry if none exists)
                /// and the call repeats to store the value.
                /// </summary>
                internal void SetFirstDayOfWeek(System.Globalization.Calendar calendar, System.DayOfWeek firstDayOfWeek)
                {
                    if ((this[calendar] != null) && (((CalendarProperties)this[calendar]).dateTimeFormat != null))
                    {
                        ((CalendarProperties)this[calendar]).dateTimeFormat.FirstDayOfWeek = firstDayOfWeek;
                    }
                    else
                    {
                        // An existing entry keeps its date; only the missing format info is added,
                        // and the recursive call then stores the requested day in it.
                        CalendarProperties objCalendarProperties = (this[calendar] != null) ? (CalendarProperties)this[calendar] : new CalendarProperties();
                        objCalendarProperties.dateTimeFormat = new System.Globalization.DateTimeFormatInfo();

                        if (this[calendar] == null)
                            Add(calendar, objCalendarProperties);

                        SetFirstDayOfWeek(calendar, firstDayOfWeek);
                    }
                }

                /// <summary>
                /// Removes the entry entirely, including any first-day-of-week setting; a later
                /// field call recreates it from the current time.
                /// </summary>
                internal void Clear(System.Globalization.Calendar calendar)
                {
                    if (this[calendar] != null)
                    {
                        Remove(calendar);
                    }
                }

                /// <summary>
                /// Sets the one field of an existing entry to 0. A calendar without an entry is
                /// left without one.
                /// </summary>
                internal void Clear(System.Globalization.Calendar calendar, int field)
                {
                    if (this[calendar] != null)
                    {
                        // The zero maps by field: MONTH gives January, HOUR gives 00, DATE steps
                        // back to the last day of the previous month, and YEAR asks for year 0,
                        // which AddYears rejects with an exception.
                        Set(calendar, field, 0);
                    }
                }
            }

            /// <summary>
            /// Field codes accepted by Set, Get and Clear; DATE and DAY_OF_MONTH behave the same
            /// everywhere, while HOUR and HOUR_OF_DAY behave the same only in Set.
            /// </summary>
            internal const int YEAR = 0;
            internal const int MONTH = 1;
            internal const int DATE = 2;
            internal const int HOUR = 3;
            internal const int MINUTE = 4;
            internal const int SECOND = 5;
            internal const int MILLISECOND = 6;
            internal const int DAY_OF_MONTH = 7;
            internal const int HOUR_OF_DAY = 8;
            /// <summary>
            /// The one table shared by every caller; its entries stay until Clear removes them.
            /// </summary>
            internal static CalendarHashTable manager = new CalendarHashTable();
        }
    }
}
