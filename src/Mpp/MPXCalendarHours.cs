using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Working hours of one day: up to three intervals. Interval times are DateTime values on
    /// day 1 of year 1, so their Ticks are the time of day; an unset time is DateTime.MinValue.
    /// Interval lengths and the total are in hours.
    /// </summary>
    public class MPXCalendarHours
    {
        /// <summary>
        /// The parent file and the calendar these hours belong to
        /// </summary>
        protected MPPFile m_ParentFile;
        protected MPXCalendar m_Calendar;

        /// <summary>
        /// Day number, 1-based (Sunday = 1)
        /// </summary>
        private int m_Day;

        private DateTime m_FromTime1 = DateTime.MinValue;
        private DateTime m_ToTime1 = DateTime.MinValue;
        private DateTime m_FromTime2 = DateTime.MinValue;
        private DateTime m_ToTime2 = DateTime.MinValue;
        private DateTime m_FromTime3 = DateTime.MinValue;
        private DateTime m_ToTime3 = DateTime.MinValue;
        private double m_Interval1;
        private double m_Interval2;
        private double m_Interval3;
        private double m_IntervalTotal;

        /// <summary>
        /// Creates hours with no intervals, i.e. a non-working day.
        /// </summary>
        public MPXCalendarHours(MPPFile file, MPXCalendar calendar)
        {
            m_ParentFile = file;
            m_Calendar = calendar;
        }

        /// <summary>
        /// Copies the day and the intervals of source into hours owned by calendar.
        /// </summary>
        public MPXCalendarHours(MPPFile file, MPXCalendar calendar, MPXCalendarHours source) : this(file, calendar)
        {
            m_Day = source.m_Day;
            CopyIntervals(source);
        }

        public int Day
        {
            get => m_Day;
            set => m_Day = value;
        }

        public DateTime FromTime1
        {
            get => m_FromTime1;
            set => m_FromTime1 = value;
        }

        public DateTime ToTime1
        {
            get => m_ToTime1;
            set => m_ToTime1 = value;
        }

        public DateTime FromTime2
        {
            get => m_FromTime2;
            set => m_FromTime2 = value;
        }

        public DateTime ToTime2
        {
            get => m_ToTime2;
            set => m_ToTime2 = value;
        }

        public DateTime FromTime3
        {
            get => m_FromTime3;
            set => m_FromTime3 = value;
        }

        public DateTime ToTime3
        {
            get => m_ToTime3;
            set => m_ToTime3 = value;
        }

        /// <summary>
        /// Length of each interval in hours
        /// </summary>
        public double Interval1
        {
            get => m_Interval1;
            set => m_Interval1 = value;
        }

        public double Interval2
        {
            get => m_Interval2;
            set => m_Interval2 = value;
        }

        public double Interval3
        {
            get => m_Interval3;
            set => m_Interval3 = value;
        }

        /// <summary>
        /// Working hours of the whole day. SetInterval keeps it equal to the sum of the three
        /// intervals; a direct set (as MPXCalendar.Common does) is taken as it is.
        /// </summary>
        public double IntervalTotal
        {
            get => m_IntervalTotal;
            set => m_IntervalTotal = value;
        }

        /// <summary>
        /// Sets one interval from its start and finish times (times on day 1 of year 1) and
        /// recomputes its length and the total. Equal times clear the interval.
        /// </summary>
        public void SetInterval(DateTime from, DateTime to, IntervalType type)
        {
            double hours = (to - from).TotalHours;
            switch (type)
            {
                case IntervalType.Interval_1: m_FromTime1 = from; m_ToTime1 = to; m_Interval1 = hours; break;
                case IntervalType.Interval_2: m_FromTime2 = from; m_ToTime2 = to; m_Interval2 = hours; break;
                case IntervalType.Interval_3: m_FromTime3 = from; m_ToTime3 = to; m_Interval3 = hours; break;
            }
            m_IntervalTotal = m_Interval1 + m_Interval2 + m_Interval3;
        }

        /// <summary>
        /// Sets the two default intervals of the file's culture (see SetDefaultIntervals(int)).
        /// </summary>
        public void SetDefaultIntervals(MPPFile file)
        {
            SetDefaultIntervals(file.CultureID);
        }

        /// <summary>
        /// Sets the two default intervals for a culture LCID, the same table as
        /// MPXCalendar.addDefaultCalendarHours: 1036 9-12, 14-18; 1040 and 1049 9-13, 14-18;
        /// 3082 9-13, 15-19; any other (1031 and 0 included) 8-12, 13-17.
        /// </summary>
        public void SetDefaultIntervals(int cultureId)
        {
            int start1 = 8, finish1 = 12, start2 = 13, finish2 = 17;
            switch (cultureId)
            {
                case 1036: start1 = 9; finish1 = 12; start2 = 14; finish2 = 18; break;
                case 1040:
                case 1049: start1 = 9; finish1 = 13; start2 = 14; finish2 = 18; break;
                case 3082: start1 = 9; finish1 = 13; start2 = 15; finish2 = 19; break;
            }
            SetInterval(DateTime.MinValue.AddHours(start1), DateTime.MinValue.AddHours(finish1), IntervalType.Interval_1);
            SetInterval(DateTime.MinValue.AddHours(start2), DateTime.MinValue.AddHours(finish2), IntervalType.Interval_2);
            SetInterval(DateTime.MinValue, DateTime.MinValue, IntervalType.Interval_3);
        }

        /// <summary>
        /// True if the time of day of date lies in the given non-empty interval, both ends
        /// included.
        /// </summary>
        public bool IntervalContains(DateTime date, IntervalType type)
        {
            long time = date.TimeOfDay.Ticks;
            switch (type)
            {
                case IntervalType.Interval_1: return m_Interval1 > 0 && time >= m_FromTime1.Ticks && time <= m_ToTime1.Ticks;
                case IntervalType.Interval_2: return m_Interval2 > 0 && time >= m_FromTime2.Ticks && time <= m_ToTime2.Ticks;
                case IntervalType.Interval_3: return m_Interval3 > 0 && time >= m_FromTime3.Ticks && time <= m_ToTime3.Ticks;
            }
            return false;
        }

        /// <summary>
        /// Start of the first non-empty interval (a time on day 1 of year 1), DateTime.MinValue
        /// when the day has none.
        /// </summary>
        public DateTime GetMinValue()
        {
            if (m_Interval1 > 0) return m_FromTime1;
            if (m_Interval2 > 0) return m_FromTime2;
            if (m_Interval3 > 0) return m_FromTime3;
            return DateTime.MinValue;
        }

        /// <summary>
        /// End of the last non-empty interval (a time on day 1 of year 1), DateTime.MinValue
        /// when the day has none.
        /// </summary>
        public DateTime GetMaxValue()
        {
            if (m_Interval3 > 0) return m_ToTime3;
            if (m_Interval2 > 0) return m_ToTime2;
            if (m_Interval1 > 0) return m_ToTime1;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Working hours of the day from the time of day of date to the end of the day.
        /// </summary>
        public double untilEnd(DateTime date)
        {
            long time = date.TimeOfDay.Ticks;
            return (Part(m_FromTime1, m_ToTime1, m_Interval1, time, long.MaxValue) +
                    Part(m_FromTime2, m_ToTime2, m_Interval2, time, long.MaxValue) +
                    Part(m_FromTime3, m_ToTime3, m_Interval3, time, long.MaxValue)) / TimeSpan.TicksPerHour;
        }

        /// <summary>
        /// Working hours of the day from its start to the time of day of date.
        /// </summary>
        public double fromStart(DateTime date)
        {
            long time = date.TimeOfDay.Ticks;
            return (Part(m_FromTime1, m_ToTime1, m_Interval1, 0, time) +
                    Part(m_FromTime2, m_ToTime2, m_Interval2, 0, time) +
                    Part(m_FromTime3, m_ToTime3, m_Interval3, 0, time)) / TimeSpan.TicksPerHour;
        }

        /// <summary>
        /// Ticks of a non-empty interval that fall between low and high.
        /// </summary>
        private static double Part(DateTime from, DateTime to, double interval, long low, long high)
        {
            if (interval <= 0) return 0;
            return Math.Max(0, Math.Min(to.Ticks, high) - Math.Max(from.Ticks, low));
        }

        /// <summary>
        /// Copies the interval times, lengths and total of source.
        /// </summary>
        protected void CopyIntervals(MPXCalendarHours source)
        {
            m_FromTime1 = source.m_FromTime1;
            m_ToTime1 = source.m_ToTime1;
            m_FromTime2 = source.m_FromTime2;
            m_ToTime2 = source.m_ToTime2;
            m_FromTime3 = source.m_FromTime3;
            m_ToTime3 = source.m_ToTime3;
            m_Interval1 = source.m_Interval1;
            m_Interval2 = source.m_Interval2;
            m_Interval3 = source.m_Interval3;
            m_IntervalTotal = source.m_IntervalTotal;
        }
    }
}
