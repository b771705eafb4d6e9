/*
 * Supplies date, number and stream helpers that keep per-object settings in static tables shared
 * by every caller. CalendarManager.manager maps each Calendar object to a stored DateTime plus an
 * optional DateTimeFormatInfo. It reads or moves one field at a time by adding the difference
 * between the wanted and the current value. DateTimeFormatManager.manager holds date and time
 * patterns per DateTimeFormatInfo, and FormatDateTime joins them to render a DateTime.
 * BufferedStreamManager.manager remembers a marked position per Stream, while TextNumberFormat
 * builds standard numeric format strings and can strip group separators from the result.
 */
using System;
using System.Globalization;
using System.IO;
using ValdeTra.Support.Collections;

internal class SupportClass
{
    /// <summary>
    /// Field numbers passed to CalendarHashTable.Set, Get and Clear; a number outside these nine
    /// leaves the stored value unchanged in Set and reads as 0 in Get.
    /// </summary>
    internal class CalendarManager
    {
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
        /// Single shared table, so every caller using the same Calendar object reads and moves the
        /// same stored DateTime.
        /// </summary>
        internal static CalendarHashTable manager = new CalendarHashTable();
        /// <summary>
        /// Starting value for entries first created by GetDateTime, the single-field Set or Get;
        /// entries first created by the multi-part Set overloads, SetTimeInMilliseconds or the
        /// first-day-of-week methods start from other values.
        /// </summary>
        internal static readonly DateTime DEFAULT_DATE = new DateTime(1899, 12, 30);

        /// <summary>
        /// Entries are CalendarProperties looked up by the calendar object; a null lookup counts as
        /// no entry, and most readers create one rather than fail.
        /// </summary>
        internal class CalendarHashTable : Hashtable
        {
            internal DateTime GetDateTime(System.Globalization.Calendar calendar)
            {
                // On a missing entry this stores DEFAULT_DATE and recurses once, so the first call
                // for a new calendar returns DEFAULT_DATE.
                if (this[calendar] != null)
                    return ((CalendarProperties)this[calendar]).dateTime;
                else
                {
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = DEFAULT_DATE;
                    this.Add(calendar, properties);
                    return GetDateTime(calendar);
                }
            }

            /// <summary>
            /// Replaces the whole stored value; on an existing entry any stored DateTimeFormatInfo
            /// is kept.
            /// </summary>
            internal void SetDateTime(System.Globalization.Calendar calendar, DateTime date)
            {
                if (this[calendar] != null)
                    ((CalendarProperties)this[calendar]).dateTime = date;
                else
                {
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = date;
                    this.Add(calendar, properties);
                }
            }

            internal void Set(System.Globalization.Calendar calendar, int field, int fieldValue)
            {
                DateTime value;
                if (this[calendar] != null)
                {
                    value = ((CalendarProperties)this[calendar]).dateTime;
                    // Each case moves the value by the gap between fieldValue and the current
                    // field, so other fields keep their values unless the move spills over.
                    // Example: stored day 30 and DATE 5 gives AddDays(5 - 30) = AddDays(-25),
                    // landing on day 5 of the same month; DATE 35 in a 31-day month adds 5 days
                    // and lands in the next month.
                    switch (field)
                    {
                        case DATE:
                            value = value.AddDays(fieldValue - value.Day);
                            break;
                        case HOUR:
                            // HOUR and HOUR_OF_DAY both move the 24-hour Hour value, so HOUR 3 on
                            // a 15:00 value gives AddHours(-12) and 03:00, not 3 PM.
                            value = value.AddHours(fieldValue - value.Hour);
                            break;
                        case MILLISECOND:
                            value = value.AddMilliseconds(fieldValue - value.Millisecond);
                            break;
                        case MINUTE:
                            value = value.AddMinutes(fieldValue - value.Minute);
                            break;
                        //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                        //one-based. For that reason is necessary to increment the Month (+1) to obtain a normal month. 
                        case MONTH:
                            // AddMonths clamps the day to the target month's length: from
                            // DEFAULT_DATE (December 30), fieldValue 1 gives AddMonths(2 - 12) =
                            // AddMonths(-10), and the result is February 28, 1899.
                            value = value.AddMonths((fieldValue + 1) - value.Month);
                            break;
                        case SECOND:
                            value = value.AddSeconds(fieldValue - value.Second);
                            break;
                        case YEAR:
                            value = value.AddYears(fieldValue - value.Year);
                            break;
                        case DAY_OF_MONTH:
                            value = value.AddDays(fieldValue - value.Day);
                            break;
                        case HOUR_OF_DAY:
                            value = value.AddHours(fieldValue - value.Hour);
                            break;
                    }
                    ((CalendarProperties)this[calendar]).dateTime = value;
                }
                else
                {
                    // A new calendar first gets DEFAULT_DATE, then the recursive call applies the
                    // single field to it.
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = DEFAULT_DATE;
                    this.Add(calendar, properties);
                    Set(calendar, field, fieldValue);
                }
            }

            internal void Set(System.Globalization.Calendar calendar, int year, int month, int day)
            {
                if (this[calendar] != null)
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    Set(calendar, YEAR, year);
                    // Fields go in the order year, month, day, so a day clamped by the month step
                    // is set again last. From 1899-12-30, Set(2000, 1, 29) gives 2000-12-30, then
                    // 2000-02-29, then day 29 unchanged.
                    Set(calendar, MONTH, month);
                    Set(calendar, DATE, day);
                }
                else
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    CalendarProperties properties = new CalendarProperties();
                    // A new entry is built directly, so an out-of-range part, such as month 12
                    // becoming 13, makes the DateTime constructor throw
                    // ArgumentOutOfRangeException; the existing-entry branch instead rolls over
                    // through date arithmetic.
                    properties.dateTime = new System.DateTime(year, month + 1, day);
                    this.Add(calendar, properties);
                }
            }

            internal void Set(System.Globalization.Calendar calendar, int year, int month, int day, int hour, int minute)
            {
                if (this[calendar] != null)
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    Set(calendar, YEAR, year);
                    // Same order as the three-part overload, with hour and minute applied last;
                    // hour is a 24-hour value, since HOUR moves Hour.
                    Set(calendar, MONTH, month);
                    Set(calendar, DATE, day);
                    Set(calendar, HOUR, hour);
                    Set(calendar, MINUTE, minute);
                }
                else
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    CalendarProperties properties = new CalendarProperties();
                    // Seconds start at 0 for a new entry, while on an existing entry the stored
                    // seconds and milliseconds are kept.
                    properties.dateTime = new System.DateTime(year, month + 1, day, hour, minute, 0);
                    this.Add(calendar, properties);
                }
            }

            internal void Set(System.Globalization.Calendar calendar, int year, int month, int day, int hour, int minute, int second)
            {
                if (this[calendar] != null)
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    Set(calendar, YEAR, year);
                    // As in the overloads above, the stored milliseconds survive on an existing
                    // entry and are 0 on a new one.
                    Set(calendar, MONTH, month);
                    Set(calendar, DATE, day);
                    Set(calendar, HOUR, hour);
                    Set(calendar, MINUTE, minute);
                    Set(calendar, SECOND, second);
                }
                else
                {
                    //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                    //one-based. For that reason is necessary to Increment the Month (+1).
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = new System.DateTime(year, month + 1, day, hour, minute, second);
                    this.Add(calendar, properties);
                }
            }

            internal int Get(System.Globalization.Calendar calendar, int field)
            {
                int hour;
                if (this[calendar] != null)
                {
                    switch (field)
                    {
                        case DATE:
                            return ((CalendarProperties)this[calendar]).dateTime.Day;
                        case HOUR:
                            hour = ((CalendarProperties)this[calendar]).dateTime.Hour;

                            // HOUR is read back on a 12-hour scale: 0 through 12 return as is, and
                            // 13 through 23 lose 12. So 15:00 gives 3 and midnight gives 0, while
                            // HOUR_OF_DAY gives 15 and 0.
                            if (hour <= 12)
                                return hour;
                            else
                                return hour - 12;
                        case MILLISECOND:
                            return ((CalendarProperties)this[calendar]).dateTime.Millisecond;
                        case MINUTE:
                            return ((CalendarProperties)this[calendar]).dateTime.Minute;
                        //The .NET Calendar class and the MONTH constant, are zero-based, on the other hand the Java ones are
                        //one-based. For that reason is necessary to decrement the Month (-1) to obtain a normal month. 
                        case MONTH:
                            // December, stored as 12, comes back as 11, the same zero-based value
                            // Set takes.
                            return ((CalendarProperties)this[calendar]).dateTime.Month - 1;
                        case SECOND:
                            return ((CalendarProperties)this[calendar]).dateTime.Second;
                        case YEAR:
                            return ((CalendarProperties)this[calendar]).dateTime.Year;
                        case DAY_OF_MONTH:
                            return ((CalendarProperties)this[calendar]).dateTime.Day;
                        case HOUR_OF_DAY:
                            return ((CalendarProperties)this[calendar]).dateTime.Hour;
                        // Unknown field numbers read as 0 and do not change the entry.
                        default:
                            return 0;
                    }
                }
                else
                {
                    // Reading an unseen calendar creates its DEFAULT_DATE entry, so Get adds to
                    // the shared table as a side effect.
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = DEFAULT_DATE;
                    this.Add(calendar, properties);
                    return Get(calendar, field);
                }
            }

            internal void SetTimeInMilliseconds(System.Globalization.Calendar calendar, long milliseconds)
            {
                // The count becomes ticks of 100 nanoseconds (10,000 per millisecond) counted from
                // 0001-01-01, not from 1970. For example, 1000 gives 10,000,000 ticks, one second
                // past midnight of 0001-01-01. A tick count outside DateTime's range makes the
                // constructor throw.
                if (this[calendar] != null)
                    ((CalendarProperties)this[calendar]).dateTime = new System.DateTime(milliseconds * 10000);
                else
                {
                    CalendarProperties properties = new CalendarProperties();
                    properties.dateTime = new System.DateTime(milliseconds * 10000);
                    this.Add(calendar, properties);
                }
            }

            internal DayOfWeek GetFirstDayOfWeek(System.Globalization.Calendar calendar)
            {
                if (this[calendar] != null && ((CalendarProperties)this[calendar]).dateTimeFormat != null)
                    return ((CalendarProperties)this[calendar]).dateTimeFormat.FirstDayOfWeek;
                else
                {
                    // With no format info stored, a new DateTimeFormatInfo with Sunday first is
                    // attached to the existing entry or to a new one, and the recursion returns
                    // it. A new entry made here holds the default DateTime (0001-01-01), not
                    // DEFAULT_DATE, so a later Get on it reads year 1.
                    CalendarProperties properties = this[calendar] != null ? (CalendarProperties)this[calendar] : new CalendarProperties();
                    properties.dateTimeFormat = new DateTimeFormatInfo();
                    properties.dateTimeFormat.FirstDayOfWeek = DayOfWeek.Sunday;
                    if (this[calendar] == null)
                        this.Add(calendar, properties);
                    return GetFirstDayOfWeek(calendar);
                }
            }

            internal void SetFirstDayOfWeek(System.Globalization.Calendar calendar, DayOfWeek firstDayOfWeek)
            {
                if (this[calendar] != null && ((CalendarProperties)this[calendar]).dateTimeFormat != null)
                    ((CalendarProperties)this[calendar]).dateTimeFormat.FirstDayOfWeek = firstDayOfWeek;
                else
                {
                    CalendarProperties properties = this[calendar] != null ? (CalendarProperties)this[calendar] : new CalendarProperties();
                    // Attaches a fresh DateTimeFormatInfo, then recurses to write firstDayOfWeek
                    // into it; a new entry created here also starts at 0001-01-01.
                    properties.dateTimeFormat = new DateTimeFormatInfo();
                    if (this[calendar] == null)
                        this.Add(calendar, properties);
                    SetFirstDayOfWeek(calendar, firstDayOfWeek);
                }
            }

            /// <summary>
            /// Dropping the entry discards the stored date and first day of week together, so the
            /// next access starts again from the defaults.
            /// </summary>
            internal void Clear(System.Globalization.Calendar calendar)
            {
                if (this[calendar] != null)
                    this.Remove(calendar);
            }

            /// <summary>
            /// Resets one field by setting it to 0 through Set, and only for a calendar already
            /// present. MONTH 0 means January and HOUR 0 means midnight, while DATE 0 steps back by
            /// the current day to the last day of the previous month.
            /// </summary>
            internal void Clear(System.Globalization.Calendar calendar, int field)
            {
                if (this[calendar] != null)
                    Set(calendar, field, 0);
            }

            private class CalendarProperties
            {
                public CalendarProperties() { }
                internal DateTime dateTime;
                /// <summary>
                /// Stays null until one of the first-day-of-week methods fills it.
                /// </summary>
                internal DateTimeFormatInfo dateTimeFormat;
            }
        }
    }

    /// <summary>
    /// Joins the date and time patterns stored for this format with one space and renders through
    /// the same format info, so its month names and AM/PM designators apply. With the default
    /// patterns and invariant symbols, 2000-02-29 15:04:05 renders as 29-Feb-00 3:04:05 PM.
    /// </summary>
    internal static string FormatDateTime(System.Globalization.DateTimeFormatInfo format, DateTime date)
    {
        string timeFormat = DateTimeFormatManager.manager.GetTimeFormatPattern(format);
        string dateFormat = DateTimeFormatManager.manager.GetDateFormatPattern(format);
        return date.ToString(dateFormat + ' ' + timeFormat, format);
    }

    /// <summary>
    /// Writes only the stack trace text, without the exception type or message, then flushes so the
    /// text reaches the writer's target at once.
    /// </summary>
    internal static void WriteStackTrace(Exception throwable, TextWriter stream)
    {
        stream.Write(throwable.StackTrace);
        stream.Flush();
    }

    internal class DateTimeFormatManager
    {
        /// <summary>
        /// Shared table of date and time patterns keyed by DateTimeFormatInfo, read by
        /// FormatDateTime.
        /// </summary>
        internal static DateTimeFormatHashTable manager = new DateTimeFormatHashTable();

        internal class DateTimeFormatHashTable : Hashtable
        {
            private class DateTimeFormatProperties
            {
                /// <summary>
                /// These defaults match the getters' fallbacks, so a format given only one pattern
                /// still has the default for the other.
                /// </summary>
                internal string DateFormatPattern = "d-MMM-yy";
                internal string TimeFormatPattern = "h:mm:ss tt";
            }

            /// <summary>
            /// Setting one pattern for an unseen format creates an entry whose other pattern keeps
            /// its default.
            /// </summary>
            internal void SetDateFormatPattern(System.Globalization.DateTimeFormatInfo format, string newPattern)
            {
                if (this[format] != null)
                    ((DateTimeFormatProperties)this[format]).DateFormatPattern = newPattern;
                else
                {
                    DateTimeFormatProperties properties = new DateTimeFormatProperties();
                    properties.DateFormatPattern = newPattern;
                    this.Add(format, properties);
                }
            }

            internal string GetDateFormatPattern(System.Globalization.DateTimeFormatInfo format)
            {
                // Reading never adds an entry; an unseen format gets the default pattern.
                if (this[format] != null)
                    return ((DateTimeFormatProperties)this[format]).DateFormatPattern;
                else
                    return "d-MMM-yy";
            }

            internal void SetTimeFormatPattern(System.Globalization.DateTimeFormatInfo format, string newPattern)
            {
                if (this[format] != null)
                    ((DateTimeFormatProperties)this[format]).TimeFormatPattern = newPattern;
                else
                {
                    DateTimeFormatProperties properties = new DateTimeFormatProperties();
                    properties.TimeFormatPattern = newPattern;
                    this.Add(format, properties);
                }
            }

            internal string GetTimeFormatPattern(System.Globalization.DateTimeFormatInfo format)
            {
                if (this[format] != null)
                    return ((DateTimeFormatProperties)this[format]).TimeFormatPattern;
                else
                    return "h:mm:ss tt";
            }
        }
    }

    internal class BufferedStreamManager
    {
        internal static BufferedStreamsHashTable manager = new BufferedStreamsHashTable();

        internal class BufferedStreamsHashTable : Hashtable
        {
            /// <summary>
            /// Gets the position marked previously
            /// </summary>
            /// <param name="stream">The current stream</param>
            /// <returns>The position marked previously</returns>
            internal long ResetMark(Stream stream)
            {
                // Returns the position saved by MarkPosition, or the current position if the
                // stream was never marked. It does not move the stream, so the caller must seek to
                // the returned value.
                if (this[stream] != null)
                    return ((StreamProperties)this[stream]).markposition;
                else
                    return stream.Position;
            }

            /// <summary>
            /// Saves the current Position and overwrites any earlier mark for the same stream;
            /// index is kept as the limit. Reading Position throws NotSupportedException on a
            /// stream that cannot seek.
            /// </summary>
            internal void MarkPosition(int index, Stream stream)
            {
                if (this[stream] == null)
                {
                    StreamProperties properties = new StreamProperties();
                    properties.marklimit = index;
                    properties.markposition = stream.Position;
                    this.Add(stream, properties);
                }
                else
                {
                    ((StreamProperties)this[stream]).marklimit = index;
                    ((StreamProperties)this[stream]).markposition = stream.Position;
                }
            }

            private class StreamProperties
            {
                internal long marklimit;
                internal long markposition = -1;
            }
        }
    }

    /// <summary>
    /// Formats numbers with a standard format string made from a type letter plus
    /// maxFractionDigits, and can remove the group separator chosen at construction.
    /// </summary>
    internal class TextNumberFormat
    {
        private NumberFormatInfo numberFormat;
        private int numberFormatType;
        private bool groupingActivated;
        /// <summary>
        /// Taken once from numberFormat in the constructor, so later changes to that format info's
        /// separators do not reach it.
        /// </summary>
        private String separator;
        private int maxIntDigits;
        private int minIntDigits;
        private int maxFractionDigits;
        private int minFractionDigits;

        internal TextNumberFormat()
        {
            // A new NumberFormatInfo carries culture-independent symbols, unlike the factory
            // instances, which use the current or the given culture.
            numberFormat = new NumberFormatInfo();
            numberFormatType = (int)formatTypes.General;
            groupingActivated = true;
            // GetSeparator reads numberFormat, so this call must come after numberFormat is
            // assigned.
            separator = GetSeparator((int)formatTypes.General);

            maxIntDigits = 127;
            minIntDigits = 1;
            maxFractionDigits = 3;
            minFractionDigits = 0;
        }

        private TextNumberFormat(formatTypes theType, int digits)
        {
            // The current culture's format info is captured here, so a later change of the thread
            // culture does not affect this instance.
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

        /// <summary>
        /// Each factory returns a new instance with grouping on and three fraction digits.
        /// </summary>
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

        internal static TextNumberFormat getTextNumberInstance(CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Number, culture, 3);
        }

        internal static TextNumberFormat getTextNumberCurrencyInstance(CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Currency, culture, 3);
        }

        internal static TextNumberFormat getTextNumberPercentInstance(CultureInfo culture)
        {
            return new TextNumberFormat(formatTypes.Percent, culture, 3);
        }

        /// <summary>
        /// Returns this same instance, so settings changed through the result also change the
        /// original.
        /// </summary>
        internal object Clone()
        {
            return this;
        }

        public override bool Equals(object textNumberObject)
        {
            // Equality is by reference, and GetHashCode keeps the object-based hash to stay
            // consistent with it.
            return Object.ReferenceEquals(this, textNumberObject);
        }

        internal string FormatDouble(double number)
        {
            // Builds a format such as n3: with invariant symbols, 1234.5 gives 1,234.500. With
            // grouping off, every occurrence of the separator is removed afterwards, giving
            // 1234.500.
            if (groupingActivated)
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat);
            else
                return number.ToString(GetCurrentFormatString() + maxFractionDigits, numberFormat).Replace(separator, "");
        }

        internal string FormatLong(long number)
        {
            // A long gets the same fraction digits, so 42 formatted with n3 gives 42.000.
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
            // General and Number both map to n, and any other stored type also falls back to n.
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
                    format = "p";
                    break;
            }
            return format;
        }

        private string GetSeparator(int numberFormatType)
        {
            // Picks the group separator matching the pattern the type uses (currency, percent or
            // plain number); the space stays only for an unknown type.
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
            // A change takes effect on the next FormatDouble or FormatLong call, which strips
            // separators after formatting when grouping is off.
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
            // Used directly as the precision digit of the format string, so it sets rounding: with
            // 3, 1.23456 formats as 1.235.
            get { return maxFractionDigits; }
            set { maxFractionDigits = value; }
        }

        /// <summary>
        /// Stored as an int in numberFormatType and compared by cast in the switch statements.
        /// </summary>
        internal enum formatTypes
        {
            General = 0,
            Number = 1,
            Currency = 2,
            Percent = 3
        }
    }
}
