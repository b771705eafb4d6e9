using ValdeTra.Support.Collections;
using System;
using System.Linq;


namespace ValdeTra.Mpp
{
    /// <summary>
    /// This class represents an exception work week associated with a calendar.
    /// </summary>
    public class MPXCalendarWorkWeek
    {
        /// <summary>
        /// The calendar this work week is attached to
        /// </summary>
        private MPXCalendar m_Calendar;

        /// <summary>
        /// The parent file of this reference
        /// </summary>
        private MPPFile m_File;

        /// <summary>
        /// the starting date of this work week
        /// </summary>
        private DateTime m_FromDate;

        /// <summary>
        /// the ending date of this work week
        /// </summary>
        private DateTime m_ToDate;

        /// <summary>
        /// The starting date in ticks
        /// </summary>
        private long m_StartTicks;

        /// <summary>
        /// The finishing date in ticks
        /// </summary>
        private long m_FinishTicks;

        /// <summary>
        /// Index of the work week within the calendar
        /// </summary>
        private int m_Index;

        /// <summary>
        /// Flags indicating if the calendar days are working days
        /// </summary>
        private int[] m_Days;

        /// <summary>
        /// The contents of this week
        /// </summary>
        private MPXCalendarHours[] m_Hours;

        // this name makes it easy to see in the debugger what this is
        private String m_Name = "";

        /// <summary>
        /// Access for the index of the work week
        /// </summary>
        public int Index
        {
            get => m_Index;
            set => m_Index = value;
        }

        /// <summary>
        /// Access method for the name of this work week
        /// </summary>
        public String Name
        {
            // An empty stored name reads as "[Unnamed]". Setting "" or "[Unnamed]" stores an empty
            // name, so the placeholder is never kept as a real name.
            get => (m_Name != String.Empty) ? m_Name : noName;
            set
            {
                if (value != String.Empty && value != noName)
                {
                    m_Name = value;
                }
                else
                {
                    m_Name = "";
                }
            }


        }


        // just used for writing the mpx, public name never returns null
        internal String SaveName => m_Name;

        private const String noName = "[Unnamed]";
        /// <summary>
        /// The working day flags and hours of this week
        /// </summary>
        public int[] Days => m_Days;
        public MPXCalendarHours[] Hours => m_Hours;

        /// <summary>
        /// The date methods
        /// </summary>
        public virtual DateTime FromDate
        {
            get => m_FromDate;
            set
            {
                // Only the date part is kept, and its ticks are cached for contains.
                m_FromDate = value.Date;
                m_StartTicks = m_FromDate.Ticks;
            }
        }
        public virtual DateTime ToDate
        {
            get => m_ToDate;
            set
            {
                m_ToDate = value.Date;
                m_FinishTicks = m_ToDate.Ticks + TimeSpan.TicksPerDay - 1;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="file">Parent parameties</param>
        /// <param name="Calendar">Calendar to set within</param>
        public MPXCalendarWorkWeek(MPPFile file, MPXCalendar calendar)
        {
            m_File = file;
            m_Calendar = calendar;
            // The index is one more than the highest existing index: 0 for the first week, and 3
            // when the existing weeks are 0 and 2. The new week is not added to the calendar here.
            m_Index = (m_Calendar.WorkWeeks.Count > 0) ? m_Calendar.WorkWeeks.Max(ex => ex.Index) + 1 : 0;
            m_Name = String.Empty;
            m_Hours = new MPXCalendarHours[7];
            // Days is cloned, so changes here do not touch the calendar. Hours is a new array, but
            // its entries are the calendar's own objects until they are replaced.
            m_Days = (int[])m_Calendar.Days.Clone();

            for (int index = 0; index < m_Hours.Length; index++)
            {
                m_Hours[index] = m_Calendar.Hours[index];
            }

        }

        /// <summary>
        /// This method sets the work hours for the selected day
        /// </summary>
        /// <param name="Day">Required day</param>
        /// <returns>Calendar hours</returns>
        public MPXCalendarHours addCalendarHours(int day)
        {
            MPXCalendarHours hours = new MPXCalendarHours(m_File, m_Calendar);
            hours.Day = day;
            // Days are 1-based (1 to 7) and stored at day - 1. An out-of-range day throws before
            // anything is stored.
            day -= 1;

            if (day < 0 || day >= m_Hours.Length)
            {
                throw new MPXException(m_File.Lang.ValueForKeyNewLine("kException_Maximum"));
            }

            m_Hours[day] = hours;
            return (hours);
        }

        /// <summary>
        /// This method returns the working state of the required day.
        /// </summary>
        /// <param name="day">Required day</param>
        /// <returns>Required day as a working day</returns>
        public int GetWorkingDay(int day)
        {
            // Day is 1-based; 0 or 8 is outside the array.
            return m_Days[day - 1];
        }

        /// <summary>
        /// This method sets the working state of the required day.
        /// </summary>
        /// <param name="day">Required day</param>
        /// <param name="working">Required state</param>
        public void SetWorkingDay(int day, bool working)
        {
            SetWorkingDay(day, (short)(working ? 1 : 0));
        }

        /// <summary>
        /// This method sets the working state of the required day.
        /// </summary>
        /// <param name="day">Required day</param>
        /// <param name="working">Required state</param>
        public void SetWorkingDay(int day, short working)
        {
            m_Days[day - 1] = working;
        }

        /// <summary>
        /// Specifically sets a day type to be non-working.
        /// </summary>
        /// <param name="day">int representation of the day (1 - 7)</param>
        public void SetNonWorkingDay(int day)
        {
            SetWorkingDay(day, false);
            // A fresh hours object is stored instead of editing the old one, since the old entry
            // may be shared with the calendar.
            m_Hours[day - 1] = new MPXCalendarHours(m_File, m_Calendar);
            m_Hours[day - 1].Day = day;
        }

        public bool contains(DateTime date)
        {
            long ticks = date.Ticks;
            // Both ends are inclusive, and the finish ticks run to the end of the ToDate day, so
            // 09:00 on the ToDate day returns true.
            return (ticks >= m_StartTicks && ticks <= m_FinishTicks);
        }

        /// <summary>
        /// This method returns the work hours on a given date. If no work
        /// hours exist for that date, null is returned.
        /// </summary>
        /// <param name="date">Required date</param>
        /// <returns>Required hours for the required date</returns>
        public MPXCalendarHours getHours(DateTime date)
        {
            // DayOfWeek counts from Sunday as 0 and indexes the array directly. This matches the
            // 1-based day parameters only if day 1 means Sunday.
            return m_Hours[(int)date.DayOfWeek];
        }

        /// <summary>
        /// This method returns the work hours on a given date. If no work
        ///hours exist for that date, null is returned.
        /// </summary>
        /// <param name="day">day int</param>
        /// <returns>Required hours for the required date</returns>
        public MPXCalendarHours getCalendarHours(int day)
        {
            return m_Hours[day - 1];
        }

        /// <summary>
        /// This method returns a boolean flag indicating whether the calendar
        /// exception is the same as the supplied exception.
        /// </summary>
        /// <param name="index">Index to evaluate</param>
        /// <param name="standard">Calendar to evaluate this calendar against</param>
        /// <returns>True if the exceptions are the same.</returns>
        public bool SameDay(int index, MPXCalendar standard)
        {
            // Here index is 0-based, unlike the day parameters of the other methods.
            return (m_Days[index] == standard.Days[index] && SameHours(m_Hours[index], standard.Hours[index]));
        }

        /// <summary>
        /// This method returns a boolean flag indicating whether two sets of
        /// calendar hours are the same.
        /// </summary>
        /// <param name="hours1">First hours</param>
        /// <param name="hours2">Second hours</param>
        /// <returns>True means they are identical</returns>
        private bool SameHours(MPXCalendarHours hours1, MPXCalendarHours hours2)
        {
            // A null on either side means not the same, even when both are null.
            if (hours1 == null || hours2 == null)
            {
                return (false);
            }
            return (hours1.FromTime1 == hours2.FromTime1 && hours1.ToTime1 == hours2.ToTime1 &&
                    hours1.FromTime2 == hours2.FromTime2 && hours1.ToTime2 == hours2.ToTime2 &&
                    hours1.FromTime3 == hours2.FromTime3 && hours1.ToTime3 == hours2.ToTime3);
        }
        public String GetCalendarName()
        {
            return (m_Calendar.Name);
        }

        public MPXCalendarWorkWeek Clone()
        {
            // The constructor gives the clone a new index, max + 1, rather than this week's index.
            // Hours is copied shallowly, so the clone shares the hours entries.
            var workWeek = new MPXCalendarWorkWeek(this.m_File, this.m_Calendar);
            workWeek.FromDate = new DateTime(this.FromDate.Ticks);
            workWeek.ToDate = new DateTime(this.ToDate.Ticks);
            workWeek.Name = this.Name;
            workWeek.m_Hours = (MPXCalendarHours[])this.m_Hours.Clone();
            workWeek.m_Days = (int[])this.m_Days.Clone();
            return workWeek;
        }
    }
}
