using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// An exception of a calendar: the days it covers (a date range, or a recurrence inside
    /// the range) and, being calendar hours itself, the working hours of those days. An
    /// exception with no intervals makes its days non-working.
    /// </summary>
    public class MPXCalendarException : MPXCalendarHours
    {
        /// <summary>
        /// How the exception repeats. The value is what the calendar data stores for it; a
        /// plain range (Daily) sorts first, so it wins over recurring exceptions on the same day.
        /// </summary>
        public enum RecurrenceType
        {
            Daily = 1,
            Weekly = 7,
            MonthlyAdv = 11,
            Monthly = 12,
            YearlyAdv = 13,
            Yearly = 14
        }

        private int m_Index;
        private DateTime m_FromDate;
        private DateTime m_ToDate;
        private RecurrenceType m_Units = RecurrenceType.Daily;
        private int m_Every = 1;
        private int m_WeekDays;
        private DateTime m_MonthDay;
        private int m_MonthWeek;
        private DayOfWeek m_WeekDay;
        private DateTime m_YearDate;
        private int m_YearMonth = 1;
        private int m_Occurrences;

        /// <summary>
        /// Creates a non-working exception. Its index is one more than the highest index of the
        /// calendar's exceptions; it is not added to the calendar here.
        /// </summary>
        public MPXCalendarException(MPPFile file, MPXCalendar calendar) : base(file, calendar)
        {
            m_Index = (calendar.Exceptions.Count > 0) ? calendar.Exceptions.Max(ex => ex.Index) + 1 : 0;
        }

        public int Index
        {
            get => m_Index;
            set => m_Index = value;
        }

        /// <summary>
        /// Name as written to the file; empty when the exception has none
        /// </summary>
        internal String SaveName { get; set; }

        /// <summary>
        /// First and last day of the exception (date part only)
        /// </summary>
        public DateTime FromDate
        {
            get => m_FromDate;
            set => m_FromDate = value.Date;
        }

        public DateTime ToDate
        {
            get => m_ToDate;
            set => m_ToDate = value.Date;
        }

        /// <summary>
        /// The days of the exception are working days when it has working hours.
        /// </summary>
        public bool IsWorking => IntervalTotal > 0;

        public RecurrenceType Units
        {
            get => m_Units;
            set => m_Units = value;
        }

        /// <summary>
        /// Repeat period: every n days, weeks or months (Daily, Weekly, Monthly, MonthlyAdv)
        /// </summary>
        public int Every
        {
            get => m_Every;
            set => m_Every = value;
        }

        /// <summary>
        /// Weekly: the days as bit flags, bit 0 = Sunday to bit 6 = Saturday
        /// </summary>
        public int WeekDays
        {
            get => m_WeekDays;
            set => m_WeekDays = value;
        }

        /// <summary>
        /// Monthly: its Day is the day of the month
        /// </summary>
        public DateTime MonthDay
        {
            get => m_MonthDay;
            set => m_MonthDay = value;
        }

        /// <summary>
        /// MonthlyAdv and YearlyAdv: which WeekDay of the month, 0 to 3 for the first to the
        /// fourth, 4 for the last
        /// </summary>
        public int MonthWeek
        {
            get => m_MonthWeek;
            set => m_MonthWeek = value;
        }

        /// <summary>
        /// MonthlyAdv and YearlyAdv: the day of the week
        /// </summary>
        public DayOfWeek WeekDay
        {
            get => m_WeekDay;
            set => m_WeekDay = value;
        }

        /// <summary>
        /// Yearly: its Month and Day give the day of the year
        /// </summary>
        public DateTime YearDate
        {
            get => m_YearDate;
            set => m_YearDate = value;
        }

        /// <summary>
        /// YearlyAdv: the month, 1 to 12
        /// </summary>
        public int YearMonth
        {
            get => m_YearMonth;
            set => m_YearMonth = value;
        }

        /// <summary>
        /// Number of days the exception covers, as counted by setOccurrences
        /// </summary>
        public int Occurrences => m_Occurrences;

        /// <summary>
        /// Counts the days of the exception into Occurrences.
        /// </summary>
        public void setOccurrences()
        {
            m_Occurrences = getOccurrences().Count();
        }

        /// <summary>
        /// Takes over the working intervals of hours.
        /// </summary>
        public void setHours(MPXCalendarHours hours)
        {
            CopyIntervals(hours);
        }

        /// <summary>
        /// True if the day of date is one of the exception's days.
        /// </summary>
        public bool contains(DateTime date)
        {
            date = date.Date;
            if (date < m_FromDate || date > m_ToDate) return false;
            if (m_Units == RecurrenceType.Daily) return (date - m_FromDate).Days % Math.Max(1, m_Every) == 0;
            return getOccurrences().Contains(date);
        }

        /// <summary>
        /// The days of the exception from FromDate to ToDate, in order.
        /// </summary>
        public IEnumerable<DateTime> getOccurrences()
        {
            int every = Math.Max(1, m_Every);
            switch (m_Units)
            {
                case RecurrenceType.Daily:
                    for (DateTime d = m_FromDate; d <= m_ToDate; d = d.AddDays(every)) yield return d;
                    break;
                case RecurrenceType.Weekly:
                    // Weeks run from Sunday; every n-th week counted from the week of FromDate
                    DateTime weekStart = m_FromDate.AddDays(-(int)m_FromDate.DayOfWeek);
                    for (; weekStart <= m_ToDate; weekStart = weekStart.AddDays(7 * every))
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            DateTime d = weekStart.AddDays(i);
                            if ((m_WeekDays & (1 << i)) != 0 && d >= m_FromDate && d <= m_ToDate) yield return d;
                        }
                    }
                    break;
                case RecurrenceType.Monthly:
                case RecurrenceType.MonthlyAdv:
                    for (DateTime m = new DateTime(m_FromDate.Year, m_FromDate.Month, 1); m <= m_ToDate; m = m.AddMonths(every))
                    {
                        DateTime? d = (m_Units == RecurrenceType.Monthly) ? DayOfMonth(m, m_MonthDay.Day) : WeekDayOfMonth(m);
                        if (d.HasValue && d.Value >= m_FromDate && d.Value <= m_ToDate) yield return d.Value;
                    }
                    break;
                case RecurrenceType.Yearly:
                case RecurrenceType.YearlyAdv:
                    for (int y = m_FromDate.Year; y <= m_ToDate.Year; y++)
                    {
                        DateTime? d = (m_Units == RecurrenceType.Yearly)
                            ? DayOfMonth(new DateTime(y, m_YearDate.Month, 1), m_YearDate.Day)
                            : WeekDayOfMonth(new DateTime(y, m_YearMonth, 1));
                        if (d.HasValue && d.Value >= m_FromDate && d.Value <= m_ToDate) yield return d.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// The given day of the month starting at month, null when the month is shorter.
        /// </summary>
        private static DateTime? DayOfMonth(DateTime month, int day)
        {
            if (day < 1 || day > DateTime.DaysInMonth(month.Year, month.Month)) return null;
            return month.AddDays(day - 1);
        }

        /// <summary>
        /// The MonthWeek-th WeekDay of the month starting at month (4 = the last one).
        /// </summary>
        private DateTime? WeekDayOfMonth(DateTime month)
        {
            if (m_MonthWeek >= 4)
            {
                DateTime last = month.AddMonths(1).AddDays(-1);
                return last.AddDays(-(((int)last.DayOfWeek - (int)m_WeekDay + 7) % 7));
            }
            DateTime first = month.AddDays(((int)m_WeekDay - (int)month.DayOfWeek + 7) % 7);
            return first.AddDays(7 * m_MonthWeek);
        }

        /// <summary>
        /// A copy with the same index, days, recurrence and hours.
        /// </summary>
        public MPXCalendarException Clone()
        {
            return (MPXCalendarException)MemberwiseClone();
        }
    }
}
