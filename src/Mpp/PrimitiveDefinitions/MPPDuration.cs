using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ValdeTra.Mpp.PrimitiveDefinitions
{
    /// <summary>
    /// A duration value. It keeps the length as MPP stores it (MppValue, in tenths of a minute of
    /// working time, or of plain time for elapsed units) together with the length in its own
    /// units (Duration, e.g. 5 for "5 days") and those units (Type). Days, weeks and months are
    /// converted with the file's hours per day, hours per week and days per month; elapsed days
    /// are 24 hours, elapsed weeks 7 days, elapsed months 30 days.
    /// </summary>
    public class MPPDuration
    {
        private MPPFile m_file;
        private double m_value;
        private decimal m_duration;
        private TimeUnitsEnum m_type;
        private bool m_estimated;
        private bool m_correct = true;

        /// <summary>
        /// Field text such as "2d", "3ed", "4h", "2d?", "1.5 wks" or "10" (in the file's default
        /// duration units). Text that does not parse leaves a zero duration with correct false.
        /// </summary>
        public MPPDuration(MPPFile file, string text)
        {
            m_file = file;
            m_type = DefaultUnits(file);
            decimal value;
            TimeUnitsEnum type;
            bool estimated;
            m_correct = TryParse(text, m_type, true, out value, out type, out estimated);
            if (m_correct)
            {
                m_type = type;
                m_estimated = estimated;
                SetDuration(value);
            }
        }

        public MPPDuration(MPPFile file, MPPDuration duration)
        {
            m_file = file;
            m_value = duration.m_value;
            m_duration = duration.m_duration;
            m_type = duration.m_type;
            m_estimated = duration.m_estimated;
        }

        /// <summary>
        /// A working time span, shown in the file's default duration units.
        /// </summary>
        public MPPDuration(MPPFile file, TimeSpan span) : this(file, span, DefaultUnits(file), false)
        {
        }

        public MPPDuration(MPPFile file, TimeSpan span, TimeUnitsEnum type, bool estimated)
        {
            m_file = file;
            m_type = type;
            m_estimated = estimated;
            SetMPPValue(span.TotalMinutes * 10);
        }

        /// <summary>
        /// A length given in the units <paramref name="type"/>, e.g. 5 and DAYS.
        /// </summary>
        public MPPDuration(MPPFile file, decimal duration, TimeUnitsEnum type, bool estimated = false)
        {
            m_file = file;
            m_type = type;
            m_estimated = estimated;
            SetDuration(duration);
        }

        /// <summary>
        /// A length as MPP stores it: tenths of a minute and the MPP units code
        /// (MPPUtility.getDurationUnits). An unknown code gives the file's default units.
        /// </summary>
        public MPPDuration(MPPFile file, int mppValue, int units, bool estimated = false)
        {
            m_file = file;
            m_type = UnitsFromCode(file, units);
            m_estimated = estimated;
            SetMPPValue(mppValue);
        }

        /// <summary>
        /// The working time from <paramref name="start"/> to <paramref name="finish"/> on
        /// <paramref name="calendar"/> (plain time for elapsed units), negative when finish comes
        /// first. <paramref name="units"/> is an MPP units code; -1 takes the file's default units.
        /// </summary>
        public MPPDuration(MPPFile file, DateTime start, DateTime finish, MPXCalendar calendar, int units, bool estimated = false)
            : this(file, start, finish, calendar, UnitsFromCode(file, units), estimated)
        {
        }

        public MPPDuration(MPPFile file, DateTime start, DateTime finish, MPXCalendar calendar, TimeUnitsEnum type, bool estimated = false)
        {
            m_file = file;
            m_type = type;
            m_estimated = estimated;
            TimeSpan span;
            if (IsElapsed())
            {
                span = finish - start;
            }
            else
            {
                span = start <= finish ? calendar.getTimeSpan(start, finish) : calendar.getTimeSpan(finish, start).Negate();
            }
            SetMPPValue(span.TotalMinutes * 10);
        }

        /// <summary>
        /// The length in the units of Type, e.g. 5 for "5 days".
        /// </summary>
        public decimal Duration
        {
            get
            {
                return m_duration;
            }
        }

        public TimeUnitsEnum Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// The MPP units code of Type (MPPUtility.getDurationUnits).
        /// </summary>
        public int TypeAsInt
        {
            get
            {
                return MPPUtility.getDurationUnits(m_type);
            }
        }

        /// <summary>
        /// True when the duration is an estimate, shown with a trailing "?".
        /// </summary>
        public bool Estimated
        {
            get
            {
                return m_estimated;
            }

            set
            {
                m_estimated = value;
            }
        }

        /// <summary>
        /// False when the text given to the constructor did not parse.
        /// </summary>
        public bool correct
        {
            get
            {
                return m_correct;
            }
        }

        /// <summary>
        /// The length in tenths of a minute, so 4800 is 480 minutes (one 8-hour day).
        /// </summary>
        public double MppValue
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// Sets the length in tenths of a minute and works out Duration in the current units.
        /// </summary>
        public void SetMPPValue(double value)
        {
            m_value = value;
            m_duration = (decimal)Math.Round(value / 10 / MinutesPerUnit(m_file, m_type), 4);
        }

        public TimeSpan Span()
        {
            return TimeSpan.FromMinutes(m_value / 10);
        }

        public bool IsElapsed()
        {
            return m_type >= TimeUnitsEnum.ELAPSED_MINUTES;
        }

        /// <summary>
        /// Lengthens the duration by <paramref name="span"/>, keeping its units.
        /// </summary>
        public void Change(TimeSpan span)
        {
            SetMPPValue(m_value + span.TotalMinutes * 10);
        }

        /// <summary>
        /// Shows the same length in other units, e.g. 2400 tenths of a minute as 0.5 days or 4
        /// hours.
        /// </summary>
        public void ChangeUnits(TimeUnitsEnum type)
        {
            m_type = type;
            SetMPPValue(m_value);
        }

        /// <summary>
        /// Elapsed units become the matching working-time units (elapsed days become days).
        /// </summary>
        public void SetStandardUnits()
        {
            if (IsElapsed())
            {
                ChangeUnits(m_type - 7);
            }
        }

        /// <summary>
        /// After the file's default duration units change: shows the same length in them.
        /// </summary>
        public void UpdateUnits()
        {
            ChangeUnits(DefaultUnits(m_file));
        }

        /// <summary>
        /// After the file's hours per day or week or days per month change: keeps Duration in its
        /// units (5 days stay 5 days) and works out MppValue again.
        /// </summary>
        public void Update()
        {
            SetDuration(m_duration);
        }

        /// <summary>
        /// A lag in percent (units PERCENT or ELAPSED_PERCENT) becomes that share of
        /// <paramref name="duration"/>, in its units: 50% of 4 days gives 2 days. Other units stay
        /// as they are.
        /// </summary>
        public void ConvertPercent(MPPDuration duration)
        {
            if (m_type == TimeUnitsEnum.PERCENT || m_type == TimeUnitsEnum.ELAPSED_PERCENT)
            {
                double value = duration.m_value * (double)m_duration / 100;
                m_type = duration.m_type;
                SetMPPValue(value);
            }
        }

        public static MPPDuration operator -(MPPDuration a, MPPDuration b)
        {
            return new MPPDuration(a.m_file, a.Span() - b.Span(), a.m_type, a.m_estimated);
        }

        /// <summary>
        /// Text such as "5 days", "1 day?", "3 hrs" or "2 edays", which the text constructor reads
        /// back.
        /// </summary>
        public override string ToString()
        {
            return ToString(false);
        }

        /// <summary>
        /// With <paramref name="shortUnits"/> the units are abbreviated to one or two letters
        /// ("5d", "2ed", "3h?").
        /// </summary>
        public string ToString(bool shortUnits)
        {
            return Format(m_duration, m_type, shortUnits) + (m_estimated ? "?" : "");
        }

        private void SetDuration(decimal duration)
        {
            m_duration = duration;
            m_value = (double)duration * MinutesPerUnit(m_file, m_type) * 10;
        }

        private static TimeUnitsEnum DefaultUnits(MPPFile file)
        {
            return file != null && file.Options != null ? file.Options.Schedule.DurationTypeUnits : TimeUnitsEnum.DAYS;
        }

        private static TimeUnitsEnum UnitsFromCode(MPPFile file, int code)
        {
            foreach (TimeUnitsEnum type in Enum.GetValues(typeof(TimeUnitsEnum)))
            {
                if (MPPUtility.getDurationUnits(type) == code)
                {
                    return type;
                }
            }
            return DefaultUnits(file);
        }

        /// <summary>
        /// Minutes in one unit: working minutes for days, weeks, months and years (from the file's
        /// hours per day, hours per week and days per month, 8, 40 and 20 without a file), plain
        /// minutes for elapsed units. Percent units count as minutes.
        /// </summary>
        internal static double MinutesPerUnit(MPPFile file, TimeUnitsEnum type)
        {
            double hoursPerDay = 8, hoursPerWeek = 40, daysPerMonth = 20;
            if (file != null && file.DefaultSettings != null)
            {
                hoursPerDay = (double)file.DefaultSettings.DefaultHoursInDay;
                hoursPerWeek = (double)file.DefaultSettings.DefaultHoursInWeek;
                daysPerMonth = (double)file.DefaultSettings.DefaultDaysPerMonth;
            }
            switch (type)
            {
                case TimeUnitsEnum.HOURS:
                case TimeUnitsEnum.ELAPSED_HOURS:
                    return 60;
                case TimeUnitsEnum.DAYS:
                    return 60 * hoursPerDay;
                case TimeUnitsEnum.WEEKS:
                    return 60 * hoursPerWeek;
                case TimeUnitsEnum.MONTHS:
                    return 60 * hoursPerDay * daysPerMonth;
                case TimeUnitsEnum.YEARS:
                    return 60 * hoursPerDay * daysPerMonth * 12;
                case TimeUnitsEnum.ELAPSED_DAYS:
                    return 60 * 24;
                case TimeUnitsEnum.ELAPSED_WEEKS:
                    return 60 * 24 * 7;
                case TimeUnitsEnum.ELAPSED_MONTHS:
                    return 60 * 24 * 30;
                case TimeUnitsEnum.ELAPSED_YEARS:
                    return 60 * 24 * 365;
                default:
                    return 1;
            }
        }

        private static readonly Regex s_pattern = new Regex(@"^\s*([+-]?[0-9]*[.,]?[0-9]+)\s*(e?)([a-z]*|%)\s*(\?)?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Reads a number, an optional "e" for elapsed, optional units (m, min, mins, minute(s),
        /// h, hr, hrs, hour(s), d, dy, day(s), w, wk, wks, week(s), mo, mon, mons, month(s), y,
        /// yr, yrs, year(s), % for a lag in percent of the predecessor's duration) and an optional
        /// "?" for an estimate. Without units <paramref name="defaultType"/> is used; with
        /// <paramref name="allowElapsed"/> false an "e" fails.
        /// </summary>
        internal static bool TryParse(string text, TimeUnitsEnum defaultType, bool allowElapsed, out decimal value, out TimeUnitsEnum type, out bool estimated)
        {
            value = 0;
            type = defaultType;
            estimated = false;
            Match m = text == null ? Match.Empty : s_pattern.Match(text);
            if (!m.Success)
            {
                return false;
            }
            if (!decimal.TryParse(m.Groups[1].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            bool elapsed = m.Groups[2].Length > 0;
            string units = m.Groups[3].Value.ToLowerInvariant();
            switch (units)
            {
                case "":
                    break;
                case "m": case "min": case "mins": case "minute": case "minutes":
                    type = TimeUnitsEnum.MINUTES;
                    break;
                case "h": case "hr": case "hrs": case "hour": case "hours":
                    type = TimeUnitsEnum.HOURS;
                    break;
                case "d": case "dy": case "dys": case "day": case "days":
                    type = TimeUnitsEnum.DAYS;
                    break;
                case "w": case "wk": case "wks": case "week": case "weeks":
                    type = TimeUnitsEnum.WEEKS;
                    break;
                case "mo": case "mon": case "mons": case "month": case "months":
                    type = TimeUnitsEnum.MONTHS;
                    break;
                case "y": case "yr": case "yrs": case "year": case "years":
                    type = TimeUnitsEnum.YEARS;
                    break;
                case "%":
                    type = TimeUnitsEnum.PERCENT;
                    break;
                default:
                    return false;
            }
            if (elapsed)
            {
                if (!allowElapsed || units.Length == 0)
                {
                    return false;
                }
                type = type + 7;
            }
            estimated = m.Groups[4].Length > 0;
            return true;
        }

        /// <summary>
        /// The value with up to two decimals and its units: "1 day", "2.5 hrs", "3 edays", or
        /// with <paramref name="shortUnits"/> "1d", "2.5h", "3ed".
        /// </summary>
        internal static string Format(decimal value, TimeUnitsEnum type, bool shortUnits)
        {
            bool elapsed = type >= TimeUnitsEnum.ELAPSED_MINUTES;
            TimeUnitsEnum plain = elapsed ? type - 7 : type;
            bool one = Math.Abs(value) == 1;
            string units;
            switch (plain)
            {
                case TimeUnitsEnum.MINUTES:
                    units = shortUnits ? "m" : one ? "min" : "mins";
                    break;
                case TimeUnitsEnum.HOURS:
                    units = shortUnits ? "h" : one ? "hr" : "hrs";
                    break;
                case TimeUnitsEnum.DAYS:
                    units = shortUnits ? "d" : one ? "day" : "days";
                    break;
                case TimeUnitsEnum.WEEKS:
                    units = shortUnits ? "w" : one ? "wk" : "wks";
                    break;
                case TimeUnitsEnum.MONTHS:
                    units = shortUnits ? "mo" : one ? "mon" : "mons";
                    break;
                case TimeUnitsEnum.YEARS:
                    units = shortUnits ? "y" : one ? "yr" : "yrs";
                    break;
                default:
                    units = "%";
                    break;
            }
            string number = Math.Round(value, 2).ToString("0.##", CultureInfo.InvariantCulture);
            return number + (shortUnits || units == "%" ? "" : " ") + (elapsed ? "e" : "") + units;
        }
    }
}
