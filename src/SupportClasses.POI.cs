using System;
using System.Globalization;
using System.IO;

/// <summary>
/// The SupportClass for POI contains all the methods that are required almost
/// in all the classes of this project
/// </summary>
internal class POISupportClass
{
    /// <summary>
    /// Method that copies the specified portion of the source stream into the target array
    /// </summary>
    /// <param name="sourceStream">The source input stream</param>
    /// <param name="target">The target byte array</param>
    /// <param name="start">The starting index of bytes to be copied</param>
    /// <param name="count">The number of bytes to be copied from the stream</param>
    /// <returns>The number of bytes read from the stream</returns>
    internal static int ReadInput(System.IO.Stream sourceStream, ref byte[] target, int start, int count)
    {
        System.Int32 bytesRead;
        //Read the InputStream into a byte array
        byte[] byteArray = new byte[target.Length];
        bytesRead = sourceStream.Read(byteArray, start, count);

        //Copy the bytes read into the target array
        for (int index = start; index < start + bytesRead; index++)
        {
            target[index] = byteArray[index];
        }
        return bytesRead;
    }

    /// <summary>
    /// Method that copies the specified portion of the source text reader into the target array
    /// </summary>
    /// <param name="sourceTextReader">The source text reader</param>
    /// <param name="target">The target byte array</param>
    /// <param name="start">The starting index of characters to be copied</param>
    /// <param name="count">The number of characters to be copied from the text reader</param>
    /// <returns>The number of bytes read from the text reader</returns>
    internal static int ReadInput(System.IO.TextReader sourceTextReader, ref byte[] target, int start, int count)
    {
        System.Int32 bytesRead;
        //Read the text reader into a char array

        Char[] charArray = new Char[target.Length];
        // Characters land at the same offsets they will have in target, so the count is in
        // characters, and one character makes one byte.
        bytesRead = sourceTextReader.Read(charArray, start, count);

        //Copy the characters read into the target array
        for (int index = start; index < start + bytesRead; index++)
        {
            // The cast keeps only the low 8 bits of each character. U+00E9 becomes 0xE9, while
            // U+0141 becomes 0x41.
            target[index] = (byte)charArray[index];
        }
        return bytesRead;
    }

    /// <summary>
    /// Returns the source byte array unchanged
    /// </summary>
    /// <param name="sbyteArray">The byte array to convert</param>
    /// <returns>The same array</returns>
    internal static System.Byte[] ToByteArray(byte[] sbyteArray)
    {
        // Returns the same array, not a copy, so writes through the result change the caller's
        // array.
        return sbyteArray;
    }

    /// <summary>
    /// Converts the source string to a byte array
    /// </summary>
    /// <param name="sourceString">The string to convert</param>
    /// <returns>The new array</returns>
    internal static byte[] ToByteArray(System.String sourceString)
    {
        byte[] byteArray = new byte[sourceString.Length];
        for (int index = 0; index < sourceString.Length; index++)
            byteArray[index] = (byte)sourceString[index];

        return byteArray;
    }

    /// <summary>
    /// Returns the source array unchanged
    /// </summary>
    /// <param name="byteArray">The array to convert</param>
    /// <returns>The same array</returns>
    internal static System.Byte[] ToSByteArray(byte[] byteArray)
    {
        return (System.Byte[])byteArray;
    }

    /// <summary>
    /// These identity overloads return their argument as it is.
    /// </summary>
    internal static System.Int64 Identity(System.Int64 literal)
    {
        return literal;
    }

    internal static System.UInt64 Identity(System.UInt64 literal)
    {
        return literal;
    }

    internal static System.Single Identity(System.Single literal)
    {
        return literal;
    }

    internal static System.Double Identity(System.Double literal)
    {
        return literal;
    }

    /// <summary>
    /// Fills the array with an specific value from an specific index for an specific number of elements.
    /// </summary>
    /// <param name="mArray">The array to be filled.</param>
    /// <param name="mOffset">The first index to be filled.</param>
    /// <param name="mLength">The number of elements to be filled.</param>
    /// <param name="mValue">The value to fill the array with.</param>
    internal static void FillArray(byte[] mArray, int mOffset, int mLength, byte mValue)
    {
        // Bad bounds do nothing and raise no error. A negative mLength also leaves the array
        // unchanged, because the loop never runs.
        if ((mArray.Length == 0) || mOffset < 0 || mLength + mOffset > mArray.Length)
            return;
        for (int i = mOffset; i < mOffset + mLength; i++)
            mArray[i] = mValue;
    }

    /// <summary>
    /// Fills the array with an specific value.
    /// </summary>
    /// <param name="mArray">The array to be filled.</param>
    /// <param name="mValue">The value to fill the array with.</param>
    internal static void FillArray(byte[] mArray, byte mValue)
    {
        // The empty check is repeated in the overload, so this early return only skips a call.
        if (mArray.Length == 0) return;

        FillArray(mArray, 0, mArray.Length, mValue);
    }

    /// <summary>
    /// This has the same behaviour as SupportClass.TextNumberFormat: an identity Clone, "n", "c" or
    /// "p" plus maxFractionDigits, and the separator taken at construction.
    /// </summary>
    internal class TextNumberFormat
    {
        private NumberFormatInfo numberFormat;
        private int numberFormatType;
        private bool groupingActivated;
        private String separator;
        private int maxIntDigits;
        private int minIntDigits;
        private int maxFractionDigits;
        private int minFractionDigits;

        internal TextNumberFormat()
        {
            // This is a fresh NumberFormatInfo, not the current culture, so its output does not
            // vary with the machine's culture.
            numberFormat = new NumberFormatInfo();
            numberFormatType = (int)formatTypes.General;
            groupingActivated = true;
            separator = GetSeparator((int)formatTypes.General);

            maxIntDigits = 127;
            minIntDigits = 1;
            maxFractionDigits = 3;
            minFractionDigits = 0;
        }

        private TextNumberFormat(formatTypes theType, int digits)
        {
            numberFormat = NumberFormatInfo.CurrentInfo;
            numberFormatType = (int)theType;
            groupingActivated = true;
            separator = GetSeparator((int)theType);

            maxIntDigits = 127;
            minIntDigits = 1;
            maxFractionDigits = 3;
            minFractionDigits = 0;
        }

        private TextNumberFormat(formatTypes theType, CultureInfo cultureNumberFormat, int digits)
        {
            numberFormat = cultureNumberFormat.NumberFormat;
            numberFormatType = (int)theType;
            groupingActivated = true;
            separator = GetSeparator((int)theType);

            maxIntDigits = 127;
            minIntDigits = 1;
            maxFractionDigits = 3;
            minFractionDigits = 0;
        }

        internal static TextNumberFormat getTextNumberInstance()
        {
            return new TextNumberFormat(formatTypes.Number, 3);
        }

        internal static TextNumberFormat getTextNumberCurrencyInstance()
        {
            return new TextNumberFormat(formatTypes.Currency, 3);
        }

        internal static TextNumberFormat getTextNumberPercentInstance()
        {
            return new TextNumberFormat(formatTypes.Percent, 3);
        }

        internal static TextNumberFormat getTextNumberInstance(System.Globalization.CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Number, culture, 3);
        }

        internal static TextNumberFormat getTextNumberCurrencyInstance(System.Globalization.CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Currency, culture, 3);
        }

        internal static TextNumberFormat getTextNumberPercentInstance(System.Globalization.CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Percent, culture, 3);
        }

        internal object Clone()
        {
            // Returns this instance, so callers share one mutable formatter.
            return this;
        }

        public override bool Equals(object textNumberObject)
        {
            return Object.ReferenceEquals(this, textNumberObject);
        }

        internal string FormatDouble(double number)
        {
            if (groupingActivated)
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat);
            else
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat).Replace(separator, "");
        }

        /// <summary>
        /// A long is formatted with fraction digits too. For example, 7 with "n3" gives "7.000".
        /// </summary>
        internal string FormatLong(long number)
        {
            if (groupingActivated)
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat);
            else
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat).Replace(separator, "");
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private string GetCurrentFormatString()
        {
            string format = "n";
            switch (numberFormatType)
            {
                case (int)formatTypes.Currency:
                    format = "c";
                    break;
                case (int)formatTypes.General:
                    format = "n";
                    break;
                case (int)formatTypes.Number:
                    format = "n";
                    break;
                case (int)formatTypes.Percent:
                    // The "p" format scales by 100. For example, 0.5 with "p3" gives "50.000 %" in
                    // an English culture.
                    format = "p";
                    break;
            }
            return format;
        }

        private string GetSeparator(int numberFormatType)
        {
            string separator = " ";
            switch (numberFormatType)
            {
                case (int)formatTypes.Currency:
                    separator = numberFormat.CurrencyGroupSeparator;
                    break;
                case (int)formatTypes.General:
                    separator = numberFormat.NumberGroupSeparator;
                    break;
                case (int)formatTypes.Number:
                    separator = numberFormat.NumberGroupSeparator;
                    break;
                case (int)formatTypes.Percent:
                    separator = numberFormat.PercentGroupSeparator;
                    break;
            }
            return separator;
        }

        /// <summary>
        /// Gets or sets the GroupingSeparator property for numbers
        /// </summary>
        internal bool GroupingUsed
        {
            get { return groupingActivated; }
            set { groupingActivated = value; }
        }

        /// <summary>
        /// Gets or sets the minimum digits in the integer part of a number
        /// </summary>
        internal int MinIntDigits
        {
            get { return minIntDigits; }
            set { minIntDigits = value; }
        }

        /// <summary>
        /// Gets or sets the maximum digits in the integer part of a number
        /// </summary>
        internal int MaxIntDigits
        {
            get { return maxIntDigits; }
            set { maxIntDigits = value; }
        }

        /// <summary>
        /// Gets or sets the minimum digits in the fraction part of a number
        /// </summary>
        internal int MinFractionDigits
        {
            get { return minFractionDigits; }
            set { minFractionDigits = value; }
        }

        /// <summary>
        /// Gets or sets the maximum digits in the fraction part of a number
        /// </summary>
        internal int MaxFractionDigits
        {
            get { return maxFractionDigits; }
            set { maxFractionDigits = value; }
        }

        /// <summary>
        /// Defines an specific data format types
        /// </summary>
        private enum formatTypes
        {
            General = 0,
            Number = 1,
            Currency = 2,
            Percent = 3
        }
    }
}
