/*
 * Models a project calendar made of seven weekday working flags, up to three working intervals per
 * weekday, date exceptions, work-week overrides and an optional base calendar that a derived
 * calendar falls back to. Most scheduling methods get a date's hours through getCalHours, which
 * tries exceptions, then work weeks, then the default weekday hours, and asks the base calendar at
 * each of the first two steps when this calendar is not a base. With those hours, callers can move
 * forward or backward by working time, measure working time between instants, or count working
 * days. Interval times are compared by time of day only, either as ticks since midnight or as
 * DateTime.MinValue plus the time of day. Extra constructors merge calendars by intersecting or
 * uniting their intervals, and SetData writes the calendar into the parent file's TBkndCal entries
 * in a fixed order that starts with the standard-calendar check.
 */
using System;
using System.Collections.Generic;
using ValdeTra.Mpp;
using ValdeTra.Support.Collections;
using System.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Implements the library's own ICloneable. Clone builds a new calendar and then copies this
    /// one's state into it through CloneFromCalendar.
    /// </summary>
    public class MPXCalendar : ValdeTra.Support.Collections.ICloneable
    {
        #region private fields
        /// <summary>
        /// Filled only when the base calendar is resolved or changed, so BaseCalendarName returns
        /// null until the BaseCalendar getter or ChangeBaseCalendar has run.
        /// </summary>
        string m_BaseCalendarName;
        /// <summary>
        /// Resolved lazily by the BaseCalendar getter from m_BaseCalendarUniqueID. It stays null
        /// for base calendars.
        /// </summary>
        MPXCalendar m_BaseCalendar = null;
        /// <summary>
        /// Unique ID of the base calendar. A value of -1 at construction marks this calendar itself
        /// as a base calendar, and SetFixedField writes 0 for any value that is not positive.
        /// </summary>
        int m_BaseCalendarUniqueID;
        /// <summary>
        /// Fixed at construction from the base ID. When true, the lookup methods skip their
        /// base-calendar fallbacks.
        /// </summary>
        bool m_IsBaseCalendar;
        int m_UniqueID;
        string m_Name;
        /// <summary>
        /// Defaults to -1 and is written unchanged into the 12-byte fixed record at offset 4.
        /// </summary>
        internal int m_ResourceID = -1;
        /// <summary>
        /// Working flag per weekday, indexed 0 for Sunday to 6 for Saturday, holding NON_WORKING,
        /// WORKING or DEFAULT. isWorkingDay sends DEFAULT on to the base calendar.
        /// </summary>
        int[] m_days;
        /// <summary>
        /// Date exceptions. getExceptionCalHours scans them before work weeks and weekday hours,
        /// and the two add methods cap their count at MAX_EXCEPTIONS.
        /// </summary>
        List<MPXCalendarException> m_exceptions;
        /// <summary>
        /// Work-week overrides, consulted after exceptions. In getWorkWeekCalHours the first week
        /// in list order that contains a date wins.
        /// </summary>
        List<MPXCalendarWorkWeek> m_weeks;
        /// <summary>
        /// Default working hours per weekday, indexed like m_days, so getHours can index it with
        /// (int)DayOfWeek directly.
        /// </summary>
        MPXCalendarHours[] m_hours;
        /// <summary>
        /// Supplies the base calendars, culture ID, localized messages and document entries. Many
        /// methods use it without a null check.
        /// </summary>
        MPPFile m_ParentFile = null;
        /// <summary>
        /// Seven entries that start at -1. CloneFromCalendar copies the array.
        /// </summary>
        double[] week = new double[] { -1, -1, -1, -1, -1, -1, -1 };
        #endregion
        #region public fields
        /// <summary>
        /// Public numeric ID. CloneFromCalendar copies it; nothing else in this class assigns it.
        /// </summary>
        public int ID;
        /// <summary>
        /// Used as the lookup key for the fallback base calendar and, as a calendar name, to select
        /// GetDate's fixed eight-hour, five-day branch.
        /// </summary>
        public const string DEFAULT_BASE_CALENDAR_NAME = "Standard";
        /// <summary>
        /// Values stored in m_days. DEFAULT tells isWorkingDay to ask the base calendar.
        /// </summary>
        public const int NON_WORKING = 0;
        public const int WORKING = 1;
        public const int DEFAULT = 2;
        /// <summary>
        /// Both exception-adding methods throw MPXException once the list already holds this many
        /// entries.
        /// </summary>
        public const int MAX_EXCEPTIONS = 1000;

        /// <summary>
        /// Day numbers as the calendar methods take them: 1-based, Sunday = 1 to Saturday = 7.
        /// </summary>
        public static class Day
        {
            public const int SUNDAY = 1;
            public const int MONDAY = 2;
            public const int TUESDAY = 3;
            public const int WEDNESDAY = 4;
            public const int THURSDAY = 5;
            public const int FRIDAY = 6;
            public const int SATURDAY = 7;
        }

        /// <summary>
        /// Units in which the calendar builds and converts MPXDuration values.
        /// </summary>
        public static class IncrUnits
        {
            public const TimeUnitsEnum MINUTES = TimeUnitsEnum.MINUTES;
            public const TimeUnitsEnum DAYS = TimeUnitsEnum.DAYS;
        }
        #endregion
        #region helpers
        /// <summary>
        /// U.S. Standard Calendar
        /// </summary>
        MPXCalendar m_standard;
        /// <summary>
        /// Set by SetSaveStandard and read by CalendarData and AddCalendarFixedMeta. When true,
        /// CalendarData returns no bytes.
        /// </summary>
        bool m_isStandard;
        /// <summary>
        /// Helper fields
        /// </summary>
        internal long ID1, ID2;

        /// <summary>
        /// Constants
        /// </summary>
        const int CALENDAR_NAME = 0xFF01;
        /// <summary>
        /// Keys that SetVarField and SetVarMetaField switch on. SetVarMetaField tags the name entry
        /// with 0x01 and the data entry with 0x08.
        /// </summary>
        const int CALENDAR_DATA = 0xFF02;
        /// <summary>
        /// A per-instance en-US culture. Only the (MPPFile, int) constructor changes its short date
        /// pattern.
        /// </summary>
        System.Globalization.CultureInfo en = new System.Globalization.CultureInfo("en-us");
        #endregion
        /// <summary>
        /// Calendar constructor, creates a new calendar with
        /// a specific unique ID.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="_BaseCalendarUniqueID"></param>
        public MPXCalendar(MPPFile file, int _BaseCalendarUniqueID)
        {
            // Fixes month/day/year as the short date format of this instance's culture object.
            en.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            // Containers sized for seven weekdays. A non-base calendar with a resolvable base
            // replaces the arrays below with copies of the base's arrays.
            m_hours = new MPXCalendarHours[7];
            m_days = new int[7];
            m_exceptions = new List<MPXCalendarException>();
            m_weeks = new List<MPXCalendarWorkWeek>();

            m_BaseCalendar = null;
            m_BaseCalendarUniqueID = _BaseCalendarUniqueID;
            m_BaseCalendarName = null;
            
            // A base unique ID of -1 means there is no parent calendar, so this calendar is a base
            // calendar.
            m_IsBaseCalendar = (m_BaseCalendarUniqueID == -1);
            
            // Must be set before the else branch, because the BaseCalendar getter finds the base
            // through ParentFile.
            m_ParentFile = file;

            // A base calendar gets Monday to Friday as working days and the weekend off. No hours
            // are added here, so m_hours keeps seven null entries until hours are added.
            if(m_IsBaseCalendar)
            {
                Name = DEFAULT_BASE_CALENDAR_NAME;

                //
                // Set up a standard calendar
                //
                SetWorkingDay(Day.SUNDAY, NON_WORKING);
                SetWorkingDay(Day.MONDAY, WORKING);
                SetWorkingDay(Day.TUESDAY, WORKING);
                SetWorkingDay(Day.WEDNESDAY, WORKING);
                SetWorkingDay(Day.THURSDAY, WORKING);
                SetWorkingDay(Day.FRIDAY, WORKING);
                SetWorkingDay(Day.SATURDAY, NON_WORKING);
            }
            else
            {
                // Reading BaseCalendar runs its lazy lookup. When no calendar matches the ID, that
                // lookup may also change m_BaseCalendarUniqueID to the default base's ID.
                MPXCalendar def = BaseCalendar;
                // Array.Clone makes shallow copies. The flag values become independent, but the
                // copied hours array still points to the base calendar's MPXCalendarHours objects,
                // which ChangeBaseCalendar later tests with == to tell inherited days from
                // overridden ones.
                if (def != null)
                {
                    //
                    // Copy from the default calendar
                    //
                    m_days = (int[]) def.Days.Clone();

                    //
                    // Don't inherit any exceptions, they are specific to the resource
                    //
                    m_exceptions = new List<MPXCalendarException>();
                    // Work weeks are not copied either. Lookups reach the base calendar's weeks
                    // and exceptions through BaseCalendar instead.
                    m_weeks = new List<MPXCalendarWorkWeek>();

                    //
                    // Copy the hours
                    //
                    m_hours = (MPXCalendarHours[]) def.Hours.Clone();
                }
            }

            // file must be non-null here. With automatic IDs the unique ID comes from the file;
            // otherwise UniqueID stays 0 until it is assigned.
            if(file.AutoCalendarUniqueID == true)
            {
                UniqueID = file.CalendarUniqueID;
            }
        }
        #region serialize properties
        /// <summary>
        /// Gets/sets the name of the calendar
        /// </summary>
        public virtual string Name
        {
            get
            {
                return(m_Name);
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Returns the calendar base calendar name
        /// </summary>
        public virtual String  BaseCalendarName
        {
            get
            {
                // Null until BaseCalendar or ChangeBaseCalendar has filled it.
                return m_BaseCalendarName;
            }
        }

        /// <summary>
        /// Gets/sets the name of the calendar's base calendar
        /// </summary>
        public virtual MPXCalendar BaseCalendar
        {
            get
            {
                /*
                 * If we don't have our base object pointers
                 * set up, we need to attempt to match them
                 * up from the parent object (ie MPPFile)
                 */
                if(m_BaseCalendar == null && !m_IsBaseCalendar)
                {
                    //
                    // See if we can get the values from the parent
                    //
                    if(ParentFile != null && ParentFile.BaseCalendars != null)
                    {
                        // Matches by unique ID among the file's base calendars. The first match
                        // wins and also records its name.
                        foreach(MPXCalendar cal in ParentFile.BaseCalendars)
                        {
                            if(cal.UniqueID == m_BaseCalendarUniqueID)
                            {
                                m_BaseCalendar = cal;
                                m_BaseCalendarName = cal.Name;
                                break;
                            }
                        }
                    }

                    //
                    // If all else fails, see if we have a base calendar in the parent itself; if not,
                    // create a default.  This looks to be more accurate than
                    // the spec.
                    //
                    if(m_BaseCalendar == null)
                    {
                        if(ParentFile != null)
                        {
                            // Fallback: the file's calendar found under the default name. The
                            // stored base unique ID is replaced by that calendar's ID, so later
                            // serialization writes the fallback's ID.
                            m_BaseCalendar = ParentFile.getBaseCalendar(MPXCalendar.DEFAULT_BASE_CALENDAR_NAME);
                            m_BaseCalendarName = m_BaseCalendar.Name;
                            m_BaseCalendarUniqueID = m_BaseCalendar.UniqueID;
                        }
                    }
                }

                // Base calendars, and lookups made without a parent file, return null.
                return(m_BaseCalendar);
            }
            set
            {
                // Setting goes through ChangeBaseCalendar, which ignores a null value, ignores the
                // call when this calendar is a base, and ignores targets that are not base
                // calendars.
                ChangeBaseCalendar(value);
            }
        }

        /// <summary>
        /// Returns true if this is a base calendar, not specific to
        /// a resource or a task
        /// </summary>
        public virtual bool IsBaseCalendar
        {
            get
            {
                return(m_IsBaseCalendar);
            }
        }

        /// <summary>
        /// Set/Gets the basecalendar unique id
        /// </summary>
        public virtual int UniqueID
        {
            get
            {
                return(m_UniqueID);
            }
            set
            {
                m_UniqueID = value;
            }
        }

        /// <summary>
        /// Gets/sets the Resource ID
        /// </summary>
        public virtual int ResourceID
        {
            get
            {
                return(m_ResourceID);
            }
            set
            {
                m_ResourceID = value;
            }
        }

        /// <summary>
        /// Assigning a new file does not clear a base calendar that was already resolved through
        /// the old one.
        /// </summary>
        public MPPFile ParentFile
        {
            get
            {
                return(m_ParentFile);
            }
            set
            {
                m_ParentFile = value;
            }
        }

        /// <summary>
        /// Gets access to the array of working day flags
        /// </summary>
        public int[] Days
        {
            // Returns the live array, so writes through it change this calendar directly.
            get
            {
                return(m_days);
            }

        }
        
        
        /// <summary>
        /// Exceptions
        /// </summary>
        public List<MPXCalendarException> Exceptions
        {
            // The live list. Adding through it bypasses the MAX_EXCEPTIONS check and the
            // reindexing done by the add and insert methods.
            get
            {
                return(m_exceptions);
            }
        }
        /// <summary>
        /// WorkWeeks
        /// </summary>
        public List<MPXCalendarWorkWeek> WorkWeeks
        {
            // The live list. Insertions through it skip ReindexCalendarWorkWeeks.
            get
            {
                return(m_weeks);
            }
        }
        
        /// <summary>
        /// Returns an enumerator for iterating through the calendar's hours
        /// </summary>
        public MPXCalendarHours[] Hours
        {
            // The live array, indexed 0 for Sunday. Entries may be null until hours are added for
            // that day.
            get
            {
                return(m_hours);
            }
        }
        #endregion
        #region member functions

        /// <summary>
        /// Sets a WorkingDay to Working or NonWorking, identified by the day number.
        /// (Sunday=1)
        /// </summary>
        /// <param name="day"></param>
        /// <param name="working"></param>
        public void SetWorkingDay(int day, bool working)
        {
            // The conditional expression has type short, so this calls the short overload directly
            // and bypasses the Int32.MinValue handling.
            SetWorkingDay(day, (short)(working ? WORKING : NON_WORKING));
        }

        /// <summary>
        /// Set a working day
        /// </summary>
        /// <param name="day"></param>
        /// <param name="working"></param>
        public void SetWorkingDay(int day, int working)
        {
            short val = 0;

            // Int32.MinValue means "unspecified". A derived calendar then defers to its base
            // (DEFAULT), while a base calendar has nothing to defer to and becomes WORKING.
            if(working == Int32.MinValue)
            {
                if(m_IsBaseCalendar == false)
                {
                    val = MPXCalendar.DEFAULT;
                }
                else
                {
                    val = MPXCalendar.WORKING;
                }
            }
            else
            {
                // Every other nonzero value, including 2, is stored as WORKING, so DEFAULT is
                // reachable only through the sentinel or the short overload.
                val = (working == 0 ? (short)MPXCalendar.NON_WORKING : (short)MPXCalendar.WORKING);
            }

            SetWorkingDay(day, val);
        }

        //
        // Set a working day
        //
        public void SetWorkingDay(int day, short working)
        {
            // day is 1-based (Sunday = 1); 0 or 8 throws IndexOutOfRangeException.
            Days[day-1] = working;
        }

        /// <summary>
        /// Marks the day as off and replaces its hours with a fresh MPXCalendarHours tagged with
        /// that day, dropping any intervals the day had.
        /// </summary>
        public void SetNonWorkingDay(int day)
        {
            SetWorkingDay(day, false);
            Hours[day-1] = new MPXCalendarHours(ParentFile, this) {Day = day};
        }


        /**************** Work time functions *******************************/

        public double GetHoursTillDayEnd(DateTime _date)
        {
            // Returns the working hours left on _date's day after its time of day. The time of day
            // in ticks is compared with FromTime/ToTime, whose ticks equal their time of day
            // because they sit on day one; 36e9 ticks make one hour. With 08:00-12:00 and
            // 13:00-17:00 (total 8): 10:00 gives 8 - 2 = 6, 12:30 gives 8 - 4 = 4, and after 17:00
            // the result is 0. Unused intervals hold zero ticks, so no branch matches for them.
            double result = 0;
            // MS Project default treatment
            if (!isWorkingDate(_date)) return 0;
            // Define time (mls) from 00:00:00.000
            long time = (_date.Ticks - new DateTime(_date.Year, _date.Month, _date.Day).Ticks);
            // Hours
             MPXCalendarHours hours = getCalHours(_date);
            // Calculate duration
            if (time < hours.FromTime1.Ticks) result = (double)(hours.IntervalTotal);
            else
                if (time >= hours.FromTime1.Ticks && time < hours.ToTime1.Ticks) result = (double)(hours.IntervalTotal - (time - hours.FromTime1.Ticks) / 36e9);
            else
                    if (time < hours.FromTime2.Ticks) result = (double)(hours.IntervalTotal - hours.Interval1);
            else
                        if (time >= hours.FromTime2.Ticks && time < hours.ToTime2.Ticks) result = (double)(hours.IntervalTotal - (time - hours.FromTime2.Ticks) / 36e9 - hours.Interval1);
            else
                            if (time < hours.FromTime3.Ticks) result = (double)(hours.IntervalTotal - hours.Interval1 - hours.Interval2);
            else
                                if (time >= hours.FromTime3.Ticks && time < hours.ToTime3.Ticks) result = (double)(hours.IntervalTotal - (time - hours.FromTime3.Ticks) / 36e9 - hours.Interval1 - hours.Interval2);
            else result = 0;
            // Return
            return result;
        }

        /// <summary>
        /// Minute version of GetHoursTillDayEnd with the same branch order. 600e6 ticks is one
        /// minute, and every branch rounds up with Math.Ceiling, so 10:00:30 on an 08-12/13-17 day
        /// gives ceil(480 - 120.5) = 360. Non-working dates, and times after the last interval,
        /// give 0.
        /// </summary>
        public int GetMinutesTillDayEnd(DateTime _date)
        {
            int result = 0;
            // MS Project default treatment
            if (!isWorkingDate(_date)) return result;
            // Define time (mls) from 00:00:00.000
            long time = (_date.Ticks - new DateTime(_date.Year, _date.Month, _date.Day).Ticks);
            // Hours
            MPXCalendarHours hours = getCalHours(_date);
            // Calculate duration
            if (time < hours.FromTime1.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60));
            else
                if (time >= hours.FromTime1.Ticks && time < hours.ToTime1.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60 - (time - hours.FromTime1.Ticks) / 600e6));
            else
                    if (time < hours.FromTime2.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60 - hours.Interval1 * 60));
            else
                        if (time >= hours.FromTime2.Ticks && time < hours.ToTime2.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60 - (time - hours.FromTime2.Ticks) / 600e6 - hours.Interval1 * 60));
            else
                            if (time < hours.FromTime3.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60 - hours.Interval1 * 60 - hours.Interval2 * 60));
            else
                                if (time >= hours.FromTime3.Ticks && time < hours.ToTime3.Ticks) result = (int)(Math.Ceiling(hours.IntervalTotal * 60 - (time - hours.FromTime3.Ticks) / 600e6 - hours.Interval1 * 60 - hours.Interval2 * 60));
            else result = 0;
            // Return
            return result;
        }

        /// <summary>
        /// Counterpart that counts working minutes already passed before _date's time of day. It
        /// gives 0 before the first interval, the elapsed part inside an interval, all preceding
        /// intervals in a gap, and the whole day after the last interval. Example on an 08-12/13-17
        /// day at 14:30: 90 + 240 = 330. Non-working dates return 0.
        /// </summary>
        public int GetMinutesTillDayBegins(DateTime _date)
        {
            int result = 0;
            // MS Project default treatment
            if (!isWorkingDate(_date)) return result;
            // Define time (mls) from 00:00:00.000
            long time = (_date.Ticks - new DateTime(_date.Year, _date.Month, _date.Day).Ticks);
            // Hours
            MPXCalendarHours hours = getCalHours(_date);
            // Calculate duration
            if (time < hours.FromTime1.Ticks) result = 0;
            else
                if (time >= hours.FromTime1.Ticks && time < hours.ToTime1.Ticks) result = (int)(Math.Ceiling((time - hours.FromTime1.Ticks) / 600e6));
            else
                    if (time < hours.FromTime2.Ticks) result = (int)(Math.Ceiling(hours.Interval1 * 60));
            else
                        if (time >= hours.FromTime2.Ticks && time < hours.ToTime2.Ticks) result = (int)(Math.Ceiling((time - hours.FromTime2.Ticks) / 600e6 + hours.Interval1 * 60));
            else
                            if (time < hours.FromTime3.Ticks) result = (int)(Math.Ceiling(hours.Interval1 * 60 + hours.Interval2 * 60));
            else
                                if (time >= hours.FromTime3.Ticks && time < hours.ToTime3.Ticks) result = (int)(Math.Ceiling((time - hours.FromTime3.Ticks) / 600e6 + hours.Interval1 * 60 + hours.Interval2 * 60));
            else result = (int)(Math.Ceiling(hours.IntervalTotal * 60));
            // Return
            return result;
        }

        /// <summary>
        /// Overlap of two ranges measured in working time. Ranges that are disjoint or only touch
        /// give 0; otherwise the later start and the earlier finish bound the overlap, and
        /// GetIntervalDuration gives its working hours. Those hours are multiplied by 60, so 3
        /// hours become 180 minutes before MPXDuration converts them to days.
        /// </summary>
        public MPXDuration GetIntersectionForWork(DateTime Int1Start, DateTime Int1Finish, DateTime Int2Start, DateTime Int2Finish)
        {
            // Define value
            double result = 0;
            // Calculate
            if (Int2Finish.Ticks <= Int1Start.Ticks || Int2Start.Ticks >= Int1Finish.Ticks) // No intersection
            {
                // Return
                result = 0;
            }
            else
            {
                // Left border of the intersection
                DateTime leftBorder = (Int1Start.Ticks > Int2Start.Ticks ? Int1Start : Int2Start);
                // Right border of the intersection
                DateTime rightBorder = (Int1Finish.Ticks < Int2Finish.Ticks ? Int1Finish : Int2Finish);
                // Return
                result = GetIntervalDuration(leftBorder, rightBorder);
            }
            // GetIntervalDuration returns hours, so the value is converted to days here.
            return new MPXDuration(result * 60, IncrUnits.MINUTES).convertUnits(IncrUnits.DAYS);
        }

        /// <summary>
        /// Moves backward from _start by -_duration working minutes, so _duration is expected to be
        /// negative. A positive value returns _start at once, and 0 returns it because the loop
        /// never runs. The first pass works inside _start's own day, using the minutes already
        /// worked before _start. Later passes walk back one date at a time through whole working
        /// days until the remainder fits in one.
        /// </summary>
        public DateTime GetDateNegative(DateTime _start, int _duration)
        {
            if (_duration > 0) return _start;
            int duration = -_duration;
            //
            MPXCalendarHours hours;
            DateTime result = _start;
            DateTime date = _start, time;
            int interval, track;
            bool first = true;

            // Task
            while (duration > 0)
            {
                // The first pass is recognized because result still equals _start; first makes
                // sure this branch runs only once.
                if ((_start == result) && first)
                {
                    first = false;
                    // Duration
                    track = GetMinutesTillDayBegins(_start);
                    // Work hours
                    hours = getCalHours(_start);

                    // Enough working minutes precede _start on its own day, so the result lies on
                    // that day; the interval that contains _start decides where counting back
                    // starts.
                    if (track >= duration)
                    {
                        // Hour belongs to interval 2
                        if (hours.IntervalContains(_start, IntervalType.Interval_2))
                        {
                            // Day has the second working period; otherwise move to the previous day
                            if (hours.ToTime2 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Minutes from the start of interval 2 up to _start, truncated to
                                // whole minutes by integer division by 600,000,000 ticks.
                                interval = (int)((time.Ticks - hours.FromTime2.Ticks) / 600000000L);
                                // The rest of the task is inside interval 2 - calculate finish
                                if (interval >= duration)
                                {
                                    // The remainder fits inside the elapsed part of interval 2, so
                                    // the result is _start moved back directly.
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    // The elapsed part of interval 2 is used up, and the rest is
                                    // taken back from the end of interval 1.
                                    duration -= interval;
                                    // From interval 1
                                    if (hours.FromTime1 != DateTime.MinValue)
                                    {
                                        // Add interval 1 (Value from working hours)
                                        interval = (int)(hours.Interval1 * 60);
                                        // The rest of the task is inside interval 2 - calculate finish
                                        if (interval >= duration)
                                        {
                                            // Counts back from ToTime1's hour on the same date;
                                            // date still equals _start here because the first pass
                                            // has not moved it.
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime1.Hour, 0, 0);
                                            result = result.AddMinutes(-duration);
                                            duration = 0;
                                        }
                                        // Move pointer further
                                        else
                                        {
                                            duration -= interval;
                                            // Add interval 3
                                            if (hours.FromTime3 != DateTime.MinValue)
                                            {
                                                // Add interval 3 (Value from working hours)
                                                interval = (int)(hours.Interval3 * 60);
                                                // The rest of the task is inside interval 2 - calculate finish
                                                if (interval >= duration)
                                                {
                                                    result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                                    result = result.AddMinutes(-duration);
                                                    duration = 0;
                                                }
                                                // Move pointer further - use default tratment
                                                else throw new Exception("GetDate - Total interval mismatched the current value.");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 1
                        else if (hours.IntervalContains(_start, IntervalType.Interval_1))
                        {
                            // Add interval 1
                            if (hours.FromTime1 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Minutes between FromTime1 and _start on the same day, truncated
                                // the same way.
                                interval = (int)((time.Ticks - hours.FromTime1.Ticks) / 600000000L);
                                // The rest of the task is inside interval 1 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    duration -= interval;
                                    // Add interval 3
                                    if (hours.FromTime3 != DateTime.MinValue)
                                    {
                                        // Add interval 3 (Value from working hours)
                                        interval = (int)(hours.Interval3 * 60);
                                        // The rest of the task is inside interval 1 - calculate finish
                                        if (interval >= duration)
                                        {
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, 0, 0);
                                            result = result.AddMinutes(-duration);
                                            duration = 0;
                                        }
                                        // Move pointer further - use default tratment
                                        else throw new Exception("GetDate - Total interval mismatched the current value.");
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 3
                        else if (hours.IntervalContains(_start, IntervalType.Interval_3))
                        {
                            // Add interval 3
                            if (hours.FromTime3 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Minutes from the start of interval 3 up to _start, measured
                                // from FromTime like the interval 1 and 2 branches.
                                interval = (int)((time.Ticks - hours.FromTime3.Ticks) / 600000000L);
                                // The rest of the task is inside interval 3 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Use default treatment
                                else throw new Exception("GetDate - Total interval mismatched the current value.");
                            }
                        }
                    }
                    else
                    {

                        // Decrement duration
                        duration -= track;
                        // Shift last start to the previous day
                        date = date.AddDays(-1);
                        // Set Finish to the end of working part of day
                        result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime2.Hour, 0, 0);
                    }
                }
                else
                {
                    // Later passes skip a non-working date by moving back one day. On a working
                    // date whose full working time does not cover the remainder, they subtract the
                    // day's minutes and move back again.
                    if (isWorkingDate(date))
                    {
                        // Get this day's hours
                        hours = getCalHours(date);
                        if (hours != null && hours.IntervalTotal > 0)
                        {
                            // Date.getMax
                            DateTime maxDate = hours.GetMaxValue();
                            // Provisional result at the hour of the day's latest working time. It
                            // is replaced when the remainder fits into this day.
                            result = new DateTime(date.Year, date.Month, date.Day, maxDate.Hour, 0, 0);
                            // Duration
                            track = (int)(hours.IntervalTotal * 60);
                            // Compare
                            if (track >= duration)
                            {
                                // A day with a second interval is filled backwards from the end of
                                // that interval: interval 2 first, then interval 1.
                                if (hours.FromTime2 != DateTime.MinValue) // Interval 2
                                {
                                    interval = (int)(hours.Interval2 * 60);
                                    if (interval >= duration)
                                    {
                                        // Counts back from the end of interval 2, keeping its
                                        // minutes.
                                        result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime2.Hour, hours.ToTime2.Minute, 0);
                                        result = result.AddMinutes(-duration);
                                        duration = 0;
                                    }
                                    else
                                    {
                                        duration -= interval;
                                        if (hours.FromTime1 != DateTime.MinValue) // Interval 1
                                        {
                                            interval = (int)(hours.Interval1 * 60); ;
                                            if (interval >= duration)
                                            {
                                                result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime1.Hour, 0, 0);
                                                result = result.AddMinutes(-duration);
                                                duration = 0;
                                            }
                                            else
                                            {
                                                duration -= interval;
                                                if (hours.ToTime3 != DateTime.MinValue) // Interval 3
                                                {
                                                    interval = (int)(hours.Interval3 * 60);
                                                    if (interval >= duration)
                                                    {
                                                        result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                                        result = result.AddMinutes(-duration);
                                                        duration = 0;
                                                    }
                                                    else throw new Exception("GetDate - Total interval mismatched the current value.");
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Single-interval day: counts back from the latest working
                                    // time that GetMaxValue reports.
                                    result = new DateTime(date.Year, date.Month, date.Day, maxDate.Hour, maxDate.Minute, 0);
                                    result = result.AddMinutes(-duration);
                                    duration = 0;
                                }
                            }
                            else
                            {
                                // Decrement duration
                                duration -= track;
                                // Shift last start to the previous day
                                date = date.AddDays(-1);
                                // Set Finish to the end of working part of day
                                result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime2.Hour, 0, 0);
                            }
                        }
                    }
                    else date = date.AddDays(-1);
                }
            }

            return result;
        }

        /// <summary>
        /// Backward scheduling that differs from GetDateNegative in two ways. The first day's
        /// available minutes come from getMinutesWorkedToday. When the remainder spills into an
        /// earlier day, the landing point is found by moving forward with GetDate on that day
        /// instead of counting back from its end. A positive _duration returns _start, and 0
        /// returns it because the loop never runs.
        /// </summary>
        public DateTime GetDateTimeNegative(DateTime _start, int _duration)
        {
            if (_duration > 0) return _start;
            // Make duration positive
            int duration = -_duration;
            //
            MPXCalendarHours hours;
            DateTime result = _start;
            DateTime date = _start, time;
            int interval, track;
            bool first = true;

            // Task
            while (duration > 0)
            {
                if ((_start == result) && first)
                {
                    first = false;
                    // DurationTotalToday
                    track = (int)getMinutesWorkedToday(_start);
                    // Work hours
                    hours = getCalHours(_start);

                    // The remainder fits on _start's own day, so the same interval walk as in
                    // GetDateNegative's first pass places the result.
                    if (track >= duration)
                    {
                        // Hour belongs to interval 2
                        if (hours.IntervalContains(_start, IntervalType.Interval_2))
                        {
                            // Day has the second working period; otherwise move to the previous day
                            if (hours.ToTime2 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                interval = (int)((time.Ticks - hours.FromTime2.Ticks) / 600000000L);
                                // The rest of the task is inside interval 2 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    duration -= interval;
                                    // From interval 1
                                    if (hours.FromTime1 != DateTime.MinValue)
                                    {
                                        // Add interval 1 (Value from working hours)
                                        interval = (int)(hours.Interval1 * 60);
                                        // The rest of the task is inside interval 2 - calculate finish
                                        if (interval >= duration)
                                        {
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime1.Hour, 0, 0);
                                            result = result.AddMinutes(-duration);
                                            duration = 0;
                                        }
                                        // Move pointer further
                                        else
                                        {
                                            duration -= interval;
                                            // Add interval 3
                                            if (hours.FromTime3 != DateTime.MinValue)
                                            {
                                                // Add interval 3 (Value from working hours)
                                                interval = (int)(hours.Interval3 * 60);
                                                // The rest of the task is inside interval 2 - calculate finish
                                                if (interval >= duration)
                                                {
                                                    result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                                    result = result.AddMinutes(-duration);
                                                    duration = 0;
                                                }
                                                // Move pointer further - use default tratment
                                                else throw new Exception("GetDate - Total interval mismatched the current value.");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 1
                        else if (hours.IntervalContains(_start, IntervalType.Interval_1))
                        {
                            // Add interval 1
                            if (hours.FromTime1 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                interval = (int)((time.Ticks - hours.FromTime1.Ticks) / 600000000L);
                                // The rest of the task is inside interval 1 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    duration -= interval;
                                    // Add interval 3
                                    if (hours.FromTime3 != DateTime.MinValue)
                                    {
                                        // Add interval 3 (Value from working hours)
                                        interval = (int)(hours.Interval3 * 60);
                                        // The rest of the task is inside interval 1 - calculate finish
                                        if (interval >= duration)
                                        {
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, 0, 0);
                                            result = result.AddMinutes(-duration);
                                            duration = 0;
                                        }
                                        // Move pointer further - use default tratment
                                        else throw new Exception("GetDate - Total interval mismatched the current value.");
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 3
                        else if (hours.IntervalContains(_start, IntervalType.Interval_3))
                        {
                            // Add interval 3
                            if (hours.FromTime3 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                interval = (int)((time.Ticks - hours.FromTime3.Ticks) / 600000000L);
                                // The rest of the task is inside interval 3 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(-duration);
                                    duration = 0;
                                }
                                // Use default treatment
                                else throw new Exception("GetDate - Total interval mismatched the current value.");
                            }
                        }
                    }
                    else
                    {
                        // Decrement duration
                        duration -= track;
                        // Shift last start to the previous day
                        date = date.AddDays(-1);
                        // Set Finish to the end of working part of day
                        interval = GetMinutesTillDayEnd(date);
                        // The previous day, taken at _start's time of day, cannot hold the
                        // remainder after that time. The result is parked at interval 2's end
                        // hour, and the next pass processes that day in full.
                        if (interval < duration) result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime2.Hour, 0, 0);
                        else
                        {
                            // Moving forward from that time of day by the minutes the day does not
                            // need lands on the point that leaves exactly 'duration' working
                            // minutes before the day ends. Example: 300 minutes remain after the
                            // time and 120 are needed, so GetDate adds 180.
                            date = GetDate(date, interval - duration);
                            duration = 0;
                            result = date;
                        }
                    }
                }
                else
                {
                    if (isWorkingDate(date))
                    {
                        // Get this day's hours
                        hours = getCalHours(date);
                        if (hours != null && hours.IntervalTotal > 0)
                        {
                            // Date.getMax
                            DateTime maxDate = hours.GetMaxValue();
                            result = new DateTime(date.Year, date.Month, date.Day, maxDate.Hour, 0, 0);
                            // DurationTotalToday
                            track = (int)(hours.IntervalTotal * 60);
                            // Compare
                            if (track >= duration)
                            {
                                // The whole day covers the remainder. The result starts at the
                                // day's first interval and moves forward by the minutes not
                                // needed, which leaves exactly 'duration' minutes after it.
                                // Example: track 480 and duration 120, so GetDate adds 360 from
                                // the first start.
                                result = GetDate(new DateTime(date.Year, date.Month, date.Day, hours.FromTime1.Hour, hours.FromTime1.Minute, 0), track - duration);
                                duration = 0;
                            }
                            else
                            {
                                // Decrement duration
                                duration -= track;
                                // Shift last start to the previous day
                                date = date.AddDays(-1);
                                // Set Finish to the end of working part of day
                                result = new DateTime(date.Year, date.Month, date.Day, hours.ToTime2.Hour, 0, 0);
                            }
                        }
                    }
                    else date = date.AddDays(-1);
                }
            }

            return result;
        }

        /********************************************************************/
        public DateTime GetDate(DateTime _start, int _duration)
        {
            // MS Project default treatment
            if (_duration == 0) return _start;
            // The logic function to calculate difference between dates
            int duration = _duration;
            // Declare hours variable
            MPXCalendarHours hours;
            // Result value declaration
            DateTime result = _start, date = _start, time;
            // Other auxilary variables
            int interval, track;
            // GetDate moves forward by _duration working minutes. Calendars named Standard, Work
            // Saturdays or Work Sat and Sundays ignore their own hours and use a fixed 08:00-17:00
            // day with a 12:00-13:00 break, 480 minutes in all. Any other calendar walks its own
            // hours: the first pass fills the rest of _start's day from the interval holding
            // _start, later passes take whole days from their first interval, and date moves one
            // day forward at the end of every pass. For such calendars a negative duration returns
            // _start, because the loop needs duration > 0.
            bool first = true;

            // Standard (Russian) timetable
            if (this.Name == DEFAULT_BASE_CALENDAR_NAME)
            {
                // Perform calculation
                // Rounding to upper bound of days at 12:00:00.00
                if (_start.Hour == 0x0C) _start = new DateTime(_start.Year, _start.Month, _start.Day, 13, 0, 0);
                // Get minutes to the end of current day
                int minutes = _start.Minute + (_start.Hour - 08) * 60;
                // Minutes already worked today: the hours past 08:00 times 60, minus the lunch
                // hour once the time is 13:00 or later. A 12:xx start was already moved to 13:00,
                // so it counts as 240. A positive count is added to duration below so the
                // arithmetic can restart from 08:00 today. Times before 08:00 give a negative
                // count and leave both values unchanged.
                if (_start.Hour >= 13) minutes -= 60;
                // Check whether the next day transition
                if (minutes == 480)
                {
                    // Set start as 08:00 tommorow
                    _start = _start.AddHours(24 - 9);
                    // 480 minutes means the day is finished at 17:00. Fifteen hours later is 08:00
                    // the next morning, and a Saturday landing jumps two days to Monday.
                    if (_start.DayOfWeek == System.DayOfWeek.Saturday) _start = _start.AddDays(2);
                    // Zero minutes spent from day start time
                    minutes = 0;
                }
                // Increase start by minutes
                else if (minutes > 0)
                {
                    // Convert to achieve 08:00 as start point
                    duration += minutes;
                    // Adjust start to 08:00 today
                    _start = new DateTime(_start.Year, _start.Month, _start.Day, 08, 0, 0);
                }

                // Perform caclulation
                // Get total duration in days (working days count)
                int workingDaysCount = duration / 480;
                // Calculate weeks remain till end of current week
                int diff = (int)DayOfWeek.Saturday - (int)_start.DayOfWeek;
                // Short calculation (result by end of current week)
                if (diff > workingDaysCount) result = _start.AddDays(workingDaysCount);
                // Long calculation (result behind current week)
                else
                {
                    // Add days until the end of current week
                    result = _start.AddDays(diff + 2);
                    // Number of weeks much be calculated
                    workingDaysCount -= diff;
                    // Perform calculation
                    result = result.AddDays(7 * (workingDaysCount / 5) + (workingDaysCount % 5));
                }

                // Add remaining minutes
                duration %= 480;
                // Whole days first. If they fit before Saturday, where diff = 6 minus the day of
                // week, they are added directly; otherwise diff + 2 days reach the following
                // Monday and the rest is laid out in five-day weeks. Example: Thursday with 3 days
                // gives diff 2, Thursday + 4 = Monday, and one more day lands on Tuesday. The
                // remaining minutes are then added from 08:00.
                result = result.AddMinutes(duration);

                // Round result time
                if (result.Hour > 12) result = result.AddHours(1);
                // The remainder was added as if there were no lunch, so any clock time after 12:00
                // is an hour early. Example: Monday 10:30 with 600 minutes becomes 750 from Monday
                // 08:00, that is one day to Tuesday plus 270 minutes, which reads 12:30 and
                // becomes 13:30. A remainder of 300 reads 13:00 and becomes 14:00, while exactly
                // 12:00 stays.
                if (result.Hour == 12 && result.Minute > 0) result = result.AddHours(1);

                // Transition to next working day result is minutes = 0 (8:00 of next day)
                if (duration == 0)
                {
                    // Set result as 17:00 yesterday
                    result = result.AddHours(-(24 - 9));
                    // A zero remainder means the end falls on a day boundary, so the result
                    // reports 17:00 of the previous day instead of 08:00; a Sunday result steps
                    // back two more days to Friday.
                    if (result.DayOfWeek == System.DayOfWeek.Sunday) result = result.AddDays(-2);
                }

                // Return the result
                return result;
            }
            // Standard (Russian) timetable - 08:00 - 17:00 for 6 working days
            else if (this.Name == "Work Saturdays")
            {
                // Perform calculation
                // Rounding to upper bound of days at 12:00:00.00
                if (_start.Hour == 0x0C) _start = new DateTime(_start.Year, _start.Month, _start.Day, 13, 0, 0);
                // Get minutes to the end of current day
                int minutes = _start.Minute + (_start.Hour - 08) * 60;
                // Same clock arithmetic as the Standard branch. Only the weekend handling differs,
                // because Saturday is a working day here.
                if (_start.Hour >= 13) minutes -= 60;
                // Check whether the next day transition
                if (minutes == 480)
                {
                    // Set start as 08:00 tommorow
                    _start = _start.AddHours(24 - 9);
                    // Finishing on Saturday evening rolls over to Sunday morning, which is pushed
                    // one day on to Monday.
                    if (_start.DayOfWeek == System.DayOfWeek.Sunday) _start = _start.AddDays(1);
                    // Zero minutes spent from day start time
                    minutes = 0;
                }
                // Increase start by minutes
                else if (minutes > 0)
                {
                    // Convert to achieve 08:00 as start point
                    duration += minutes;
                    // Adjust start to 08:00 today
                    _start = new DateTime(_start.Year, _start.Month, _start.Day, 08, 0, 0);
                }

                // Perform caclulation
                // Get total duration in days (working days count)
                int workingDaysCount = duration / 480;
                // Calculate weeks remain till end of current week
                int diff = 7 - Math.Abs((int)DayOfWeek.Sunday - (int)_start.DayOfWeek);
                // Short calculation (result by end of current week)
                if (diff > workingDaysCount) result = _start.AddDays(workingDaysCount);
                // Long calculation (result behind current week)
                else
                {
                    // Add days until the end of current week
                    result = _start.AddDays(diff + 1);
                    // Number of weeks much be calculated
                    workingDaysCount -= diff;
                    // Perform calculation
                    result = result.AddDays(7 * (workingDaysCount / 6) + (workingDaysCount % 6));
                }

                // Add remaining minutes
                duration %= 480;
                // Days fit before Sunday when diff = 7 minus the day of week is larger than their
                // count. Otherwise diff + 1 days skip Sunday and the rest is laid out in six-day
                // weeks. Example: Monday with 6 days gives diff 6, which is not larger, so the
                // result is the next Monday. The minutes are then added from 08:00.
                result = result.AddMinutes(duration);

                // Round result time
                if (result.Hour > 12) result = result.AddHours(1);
                // Same lunch-hour correction as in the Standard branch.
                if (result.Hour == 12 && result.Minute > 0) result = result.AddHours(1);

                // Transition to next working day result is minutes = 0 (8:00 of next day)
                if (duration == 0)
                {
                    // Set result as 17:00 yesterday
                    result = result.AddHours(-(24 - 9));
                    // A boundary result that lands on Sunday 17:00 steps back one day to Saturday.
                    if (result.DayOfWeek == System.DayOfWeek.Sunday) result = result.AddDays(-1);
                }

                // Return the result
                return result;
            }
            // Standard (Russian) timetable - 08:00 - 17:00 for 7 working days
            else if (this.Name == "Work Sat and Sundays")
            {
                // Perform calculation
                // Rounding to upper bound of days at 12:00:00.00
                if (_start.Hour == 0x0C) _start = new DateTime(_start.Year, _start.Month, _start.Day, 13, 0, 0);
                // Get minutes to the end of current day
                int minutes = _start.Minute + (_start.Hour - 08) * 60;
                // Seven-day version: the same start handling, but with no weekend adjustment at
                // any step.
                if (_start.Hour >= 13) minutes -= 60;
                // Check whether the next day transition
                if (minutes == 480)
                {
                    // Set start as 08:00 tommorow
                    _start = _start.AddHours(24 - 9);
                    // Zero minutes spent from day start time
                    minutes = 0;
                }
                // Increase start by minutes
                else if (minutes > 0)
                {
                    // Convert to achieve 08:00 as start point
                    duration += minutes;
                    // Adjust start to 08:00 today
                    _start = new DateTime(_start.Year, _start.Month, _start.Day, 08, 0, 0);
                }

                // Perform caclulation
                // Get total duration in days (working days count)
                int workingDaysCount = duration / 480;
                    // Every day is a working day, so whole days are added directly.
                    result = _start.AddDays(workingDaysCount);

                // Add remaining minutes
                duration %= 480;
                result = result.AddMinutes(duration);

                // Round result time
                if (result.Hour > 12) result = result.AddHours(1);
                if (result.Hour == 12 && result.Minute > 0) result = result.AddHours(1);

                // Transition to next working day result is minutes = 0 (8:00 of next day)
                if (duration == 0)
                {
                    // Set result as 17:00 yesterday
                    result = result.AddHours(-(24 - 9));
                }

                // Return the result
                return result;
            }
            // Get date using - custom calendar
            while (duration > 0)
            {
                // MS Project default treatment
                if (_start == result && first)
                {
                    // Next tick is computed
                    first = false;
                    // Work hours
                    hours = getCalHours(_start);
                    // Get minutes till day end (to the end of latest working day period)
                    track = GetMinutesTillDayEnd(_start);
                    // Check whether's within this day
                    if (track >= duration)
                    {
                        // Get hour interval
                        if (hours.IntervalContains(_start, IntervalType.Interval_1))
                        {
                            // We have the first period
                            if (hours.ToTime1 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Get interval at this date
                                interval = (int)((hours.ToTime1.Ticks - time.Ticks) / 600000000L);
                                // The rest of the task is inside interval 1 - calculate finish
                                if (interval >= duration)
                                {
                                    // The remainder fits before interval 1 ends, so it is added to
                                    // _start directly.
                                    result = _start.AddMinutes(duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    // The rest of interval 1 is used up, and counting continues at
                                    // the start of interval 2 on the same date.
                                    duration -= interval;
                                    // Add interval 2
                                    if (hours.ToTime2 != DateTime.MinValue)
                                    {
                                        // Add interval 2 (Value from working hours)
                                        interval = (int)(hours.Interval2 * 60);
                                        // The rest of the task is inside interval 2 - calculate finish
                                        if (interval >= duration)
                                        {
                                            // On the first pass date still holds _start's day, so
                                            // this builds FromTime2 on that day.
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime2.Hour, hours.FromTime2.Minute, 0);
                                            result = result.AddMinutes(duration);
                                            duration = 0;
                                        }
                                        // Move pointer further
                                        else
                                        {
                                            duration -= interval;
                                            // Add interval 3
                                            if (hours.ToTime3 != DateTime.MinValue)
                                            {
                                                // Add interval 3 (Value from working hours)
                                                interval = (int)(hours.Interval3 * 60);
                                                // The rest of the task is inside interval 1 - calculate finish
                                                if (interval >= duration)
                                                {
                                                    result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                                    result = result.AddMinutes(duration);
                                                    duration = 0;
                                                }
                                                // Move pointer further - use default tratment
                                                else throw new Exception("GetDate - Total interval mismatched the current value.");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 2
                        else if (hours.IntervalContains(_start, IntervalType.Interval_2))
                        {
                            // Add second part of working day
                            if (hours.ToTime2 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Get interval at this date
                                interval = (int)((hours.ToTime2.Ticks - time.Ticks) / 600000000L);
                                // The rest of the task is inside interval 2 - calculate finish
                                if (interval >= duration)
                                {
                                    result = _start.AddMinutes(duration);
                                    duration = 0;
                                }
                                // Move pointer further
                                else
                                {
                                    duration -= interval;
                                    // Add interval 3
                                    if (hours.ToTime3 != DateTime.MinValue)
                                    {
                                        // Add interval 3 (Value from working hours)
                                        interval = (int)(hours.Interval3 * 60);
                                        // The rest of the task is inside interval 1 - calculate finish
                                        if (interval >= duration)
                                        {
                                            result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                            result = result.AddMinutes(duration);
                                            duration = 0;
                                        }
                                        // Move pointer further - use default tratment
                                        else throw new Exception("GetDate - Total interval mismatched the current value.");
                                    }
                                }
                            }
                        }
                        // Hour belongs to interval 3
                        else if (hours.IntervalContains(_start, IntervalType.Interval_3))
                        {
                            // Add third part of working day
                            if (hours.ToTime3 != DateTime.MinValue)
                            {
                                // Get time at the start of the day
                                time = new DateTime(_start.Ticks - new DateTime(_start.Year, _start.Month, _start.Day).Ticks);
                                // Get interval at this date
                                interval = (int)((hours.ToTime3.Ticks - time.Ticks) / 600000000L);
                                // The rest of the task is inside interval 3 - calculate finish
                                if (interval >= duration)
                                {
                                    // A start inside interval 3 is resolved only when the
                                    // remainder fits before ToTime3.
                                    result = _start.AddMinutes(duration);
                                    duration = 0;
                                }
                            }

                        }
                    }
                    // Set result at end of work day
                    else
                    {
                        // Decrement duration
                        duration -= track;
                        // The day cannot hold the rest. The day's remaining minutes are used and
                        // the result is provisionally set to the day's latest working time,
                        // keeping only its clock time on the current date.
                        result = hours.GetMaxValue();
                        result = new DateTime(date.Year, date.Month, date.Day, result.Hour, result.Minute, result.Second);
                    }
                }
                // Do the iteration
                else
                {
                    // Later passes: a non-working date changes nothing here and is passed over by
                    // the increment at the bottom of the loop.
                    if (isWorkingDate(date))
                    {
                        // Get this day's hours
                        hours = getCalHours(date);
                        if (hours != null && hours.IntervalTotal > 0)
                        {
                            // Date.getMin
                            DateTime minDate = hours.GetMinValue();
                            // Provisional result: the start of this day's first working time.
                            result = new DateTime(date.Year, date.Month, date.Day, minDate.Hour, minDate.Minute, 0);
                            // Getting minutes of the day
                            track = (int)(hours.IntervalTotal * 60);
                            // Compare with the remaining duration
                            if (track >= duration)
                            {
                                // The day is filled from interval 1 onwards until the remainder
                                // fits.
                                if (hours.ToTime1 != DateTime.MinValue) // Interval 1
                                {
                                    interval = (int)(hours.Interval1 * 60);
                                    if (interval >= duration)
                                    {
                                        result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime1.Hour, hours.FromTime1.Minute, 0);
                                        result = result.AddMinutes(duration);
                                        duration = 0;
                                    }
                                    else
                                    {
                                        duration -= interval;
                                        if (hours.ToTime2 != DateTime.MinValue) // Interval 2
                                        {
                                            interval = (int)(hours.Interval2 * 60); ;
                                            if (interval >= duration)
                                            {
                                                result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime2.Hour, hours.FromTime2.Minute, 0);
                                                result = result.AddMinutes(duration);
                                                duration = 0;
                                            }
                                            else
                                            {
                                                duration -= interval;
                                                if (hours.ToTime3 != DateTime.MinValue) // Interval 3
                                                {
                                                    interval = (int)(hours.Interval3 * 60);
                                                    if (interval >= duration)
                                                    {
                                                        result = new DateTime(date.Year, date.Month, date.Day, hours.FromTime3.Hour, hours.FromTime3.Minute, 0);
                                                        result = result.AddMinutes(duration);
                                                        duration = 0;
                                                    }
                                                    else throw new Exception("GetDate - Total interval mismatched the current value.");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Decrement duration
                                duration -= track;
                                // Get date interval end
                                DateTime maxDate = hours.GetMaxValue();
                                // The whole day is used up; the result moves to the day's latest
                                // working time while the loop goes on to the next date.
                                result = new DateTime(date.Year, date.Month, date.Day, maxDate.Hour, maxDate.Minute, maxDate.Second);
                            }
                        }
                    }
                }
                // Move to the next day
                date = date.AddDays(1);
            }
            // Return result
            return result;
        }

        /// <summary>
        /// Exception calendarHours
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>MPXCalendarHours</returns>
        public MPXCalendarHours getCalHours(DateTime date)
        {
            // Only the calendar date matters for the lookup; the time of day is dropped.
            DateTime day = date.Date;
            //
            MPXCalendarHours calHours = getExceptionCalHours(day);
            // Order of precedence: exceptions of this calendar, then of its base; work weeks of
            // this calendar, then of its base; then this calendar's weekday hours; finally a new
            // empty hours object. So the method never returns null.
            if (calHours == null)
            {
                calHours = getWorkWeekCalHours(day);
            }
            if (calHours == null)
            {
                calHours = getHours(day);
            }
            if (calHours == null)
            {
                // Fallback for a weekday whose m_hours entry is null.
                calHours = new MPXCalendarHours(ParentFile, this);
            }

            return calHours;
        }

        /// <summary>
        /// Hours CalendarHours
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>MPXCalendarHours</returns>
        MPXCalendarHours getHours(DateTime date)
        {
            // Indexes by DayOfWeek (Sunday = 0), the same slot that day number 1 reaches in the
            // 1-based methods. There is no base-calendar fallback here.
            return m_hours[(int)date.DayOfWeek];
        }

        /// <summary>
        /// Exception CalendarHours
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>MPXCalendarHours</returns>
        public MPXCalendarHours getExceptionCalHours(DateTime date)
        {
            // Collects every exception that covers the date and returns the one with the smallest
            // Units value; OrderBy keeps list order among ties. The matching exception itself
            // serves as the hours.
            MPXCalendarHours calHours = null;
            List<MPXCalendarException> conflict = new List<MPXCalendarException>();

            foreach (MPXCalendarException e in m_exceptions)
            {
                if (e.contains(date))
                {
                    conflict.Add(e);
                }
                if (conflict.Count > 0)
                {
                    calHours = conflict.OrderBy<MPXCalendarException, int>(ex => (int)ex.Units).First();
                }
            }
            //
            if ((calHours == null) && (!IsBaseCalendar))
            {
                // The base calendar is asked only when no exception of this calendar matches; as a
                // base, it answers from its own list.
                MPXCalendar calendar = BaseCalendar;
                if (calendar != null)
                {
                    calHours = calendar.getExceptionCalHours(date);
                }
            }

            return calHours;
        }

        /// <summary>
        /// WorkWeek CalendarHours
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>MPXCalendarHours</returns>
        public MPXCalendarHours getWorkWeekCalHours(DateTime date)
        {
            MPXCalendarHours calHours = null;

            // List order decides: the first week containing the date supplies its hours for that
            // date.
            foreach (MPXCalendarWorkWeek wk in m_weeks)
            {
                if (wk.contains(date))
                {
                    calHours = wk.getHours(date);
                    break;
                }
            }
            //
            if ((calHours == null) && (!IsBaseCalendar))
            {
                // Same base-calendar fallback as for exceptions, used only when no week of this
                // calendar matches.
                MPXCalendar calendar = BaseCalendar;
                if (calendar != null)
                {
                    calHours = calendar.getWorkWeekCalHours(date);
                }
            }

            return calHours;
        }

        public override string ToString()
        {
            // Null until a name has been set.
            return (m_Name);
        }

        /// <summary>
        /// Adds a new CalendarHours
        /// </summary>
        /// <param name="day">Day Number</param>
        /// <returns></returns>
        public MPXCalendarHours addCalendarHours(int day)
        {
            MPXCalendarHours calHours = new MPXCalendarHours(ParentFile, this);

            calHours.Day = day;
            // Turns the 1-based day into the array index, while the Day property keeps the 1-based
            // value.
            day--;

            // day has already been made 0-based here.
            if (day < 0 || day >= m_hours.Length)
            {
                // A day outside 1..7 raises MPXException with a localized message, which needs
                // ParentFile.
                throw new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum"));
            }

            // Replaces the slot outright, even an entry still shared with the base calendar.
            // ChangeBaseCalendar then treats that day as this calendar's own.
            m_hours[day] = calHours;

            return calHours;
        }

        public void addDefaultCalendarHours()
        {
            try
            {
                // Set correct treatment
                DateTime start1, finish1, start2, finish2;
                // Working times depend on the parent file's CultureID; unlisted IDs use
                // 08:00-12:00 and 13:00-17:00. The times sit on day one of year one, so their
                // ticks equal the time of day, which the tick-based methods rely on.
                switch (ParentFile.CultureID)
                {
                    // LCID 1036: 9:00 - 12:00; 14:00 - 18:00
                    case 1036:
                        start1 = new DateTime(1, 1, 1, 9, 0, 0);  finish1 = new DateTime(1, 1, 1, 12, 0, 0); start2 = new DateTime(1, 1, 1, 14, 0, 0); finish2 = new DateTime(1, 1, 1, 18, 0, 0);
                        break;
                    // LCID 1031: 8:00 - 12:00; 13:00 - 17:00
                    case 1031:
                        start1 = new DateTime(1, 1, 1, 8, 0, 0); finish1 = new DateTime(1, 1, 1, 12, 0, 0); start2 = new DateTime(1, 1, 1, 13, 0, 0); finish2 = new DateTime(1, 1, 1, 17, 0, 0);
                        break;
                    // LCID 1040: 9:00 - 13:00; 14:00 - 18:00
                    case 1040:
                        start1 = new DateTime(1, 1, 1, 9, 0, 0); finish1 = new DateTime(1, 1, 1, 13, 0, 0); start2 = new DateTime(1, 1, 1, 14, 0, 0); finish2 = new DateTime(1, 1, 1, 18, 0, 0);
                        break;
                    // LCID 1049: 9:00 - 13:00; 14:00 - 18:00
                    case 1049:
                        start1 = new DateTime(1, 1, 1, 9, 0, 0); finish1 = new DateTime(1, 1, 1, 13, 0, 0); start2 = new DateTime(1, 1, 1, 14, 0, 0); finish2 = new DateTime(1, 1, 1, 18, 0, 0);
                        break;
                    // LCID 3082: 9:00 - 13:00; 15:00 - 19:00
                    case 3082:
                        start1 = new DateTime(1, 1, 1, 9, 0, 0); finish1 = new DateTime(1, 1, 1, 13, 0, 0); start2 = new DateTime(1, 1, 1, 15, 0, 0); finish2 = new DateTime(1, 1, 1, 19, 0, 0);
                        break;
                    // Default 8:00 - 12:00; 13:00 - 17:00
                    default:
                        start1 = new DateTime(1, 1, 1, 8, 0, 0); finish1 = new DateTime(1, 1, 1, 12, 0, 0); start2 = new DateTime(1, 1, 1, 13, 0, 0); finish2 = new DateTime(1, 1, 1, 17, 0, 0);
                        break;
                }
                // Weekend days get a zero-length first interval at DateTime.MinValue.
                addCalendarHours(Day.SUNDAY).SetInterval(DateTime.MinValue, DateTime.MinValue, IntervalType.Interval_1);
                // Add monday calendarhours
                MPXCalendarHours monday = addCalendarHours(Day.MONDAY);
                // Weekdays get two intervals each; interval 3 is left as the new object has it.
                monday.SetInterval(start1, finish1, IntervalType.Interval_1);
                monday.SetInterval(start2, finish2, IntervalType.Interval_2);
                // Add tuesday calendarhours
                MPXCalendarHours tuesday = addCalendarHours(Day.TUESDAY);
                tuesday.SetInterval(start1, finish1, IntervalType.Interval_1);
                tuesday.SetInterval(start2, finish2, IntervalType.Interval_2);
                // Add wednesday calendarhours
                MPXCalendarHours wednesday = addCalendarHours(Day.WEDNESDAY);
                wednesday.SetInterval(start1, finish1, IntervalType.Interval_1);
                wednesday.SetInterval(start2, finish2, IntervalType.Interval_2);
                // Add thursday calendarhours
                MPXCalendarHours thursday = addCalendarHours(Day.THURSDAY);
                thursday.SetInterval(start1, finish1, IntervalType.Interval_1);
                thursday.SetInterval(start2, finish2, IntervalType.Interval_2);
                // Add friday calendarhours
                MPXCalendarHours friday = addCalendarHours(Day.FRIDAY);
                friday.SetInterval(start1, finish1, IntervalType.Interval_1);
                friday.SetInterval(start2, finish2, IntervalType.Interval_2);
                addCalendarHours(Day.SATURDAY).SetInterval(DateTime.MinValue, DateTime.MinValue, IntervalType.Interval_1);
            }
            catch (FormatException nfe)
            {
                // A FormatException raised while setting intervals is rethrown as MPXException
                // with a localized text.
                throw new MPXException(m_ParentFile.Lang.ValueForKeyNewLine("kException_InvalidTime"), nfe);
            }
        }

        /// <summary>
        /// Returns true if the supplied day corresponds to a working day.
        /// </summary>
        /// <param name="day">Provided Day</param>
        /// <returns></returns>
        public bool isWorkingDay(int day)
        {
            // day is 1-based. Only the weekday flag is read, not exceptions, work weeks or hours.
            int value = m_days[day-1];

            // DEFAULT with a base calendar asks the base's flag; DEFAULT without one is read as
            // non-working.
            if((value == MPXCalendar.DEFAULT) && (BaseCalendar != null))
            {
                return(BaseCalendar.isWorkingDay(day));
            }

            return(value == MPXCalendar.WORKING);
        }

        /// <summary>
        /// Estimates in calendar days how far a task got: the completed share of its duration as
        /// whole eight-hour days, with weekends and non-working exceptions added back. Example: a
        /// Wednesday start with fullDays 4 gives additional 3, so days = 4 + 2 = 6 and fullDays
        /// drops to 1, which adds no weeks; Wednesday + 6 is Tuesday. Non-working exceptions lying
        /// strictly between start and status add their day count, less two per seven days.
        /// </summary>
        public DateTime AddDays(DateTime start, DateTime status, MPPDuration duration, MPPPercent complete)
        {
            // MppValue / 4800 treats the duration as tenths of minutes over an eight-hour day (480
            // × 10). For example, 9600 at 50 % gives floor(2 × 0.5) = 1 full day, and a result of
            // 0 returns start unchanged.
            int days = 0;
            //
            int fullDays = (int)Math.Floor(duration.MppValue / 4800 * (double)complete.Percent / 100);
            // Nothing to add
            if (fullDays == 0) return start;
            // Calculate working days till the end of week
            int tillWeekEnd = start.DayOfWeek == DayOfWeek.Sunday || start.DayOfWeek == DayOfWeek.Saturday ? 1 : (int)start.DayOfWeek;
            // Calculate additional days till the coming week
            int additional = (1 - tillWeekEnd + 5) % 5;
            // Add in full days
            days = fullDays;
            // Add days holidays and weekends at the next weeks
            if (additional <= fullDays)
            {
                // Working days span from week to week
                days += 2; fullDays -= additional;
            }
            // Recalculate full weeks for rest of full days
            if (fullDays > 0) days += ((fullDays - 1) / 5) * 2;
            // Get exceptions
            foreach (MPXCalendarException exception in m_exceptions)
            {
                // Define is the exception within task period
                if (exception.FromDate > start && exception.ToDate < status)
                {
                    // Define days count underwent from all days in between
                    int exceptionDays = exception.ToDate.Subtract(exception.FromDate).Days + 1;
                    // Deduct from exception weekends
                    if (exceptionDays > 1) exceptionDays -= (exceptionDays / 7) * 2;
                    // Add all day exceptions to days count
                    days += (exception.IsWorking ? 0 : exceptionDays);
                }
            }
            // Return the finish date
            return start.AddDays(days);
        }

        /// <summary>
        /// Adds a new exception
        /// An exception is added by making use of a record.  The record length is determined
        /// by the requirements of the exception, but as a general rule the first 16 bytes
        /// seem to be invariant.
        /// </summary>
        /// <param name="index">Index to add exception at</param>
        /// <returns>MPXCalendarException</returns>
        public MPXCalendarException addCalendarException(int index = -1)
        {
            // Delegates to the record overload with an empty record; index -1 appends.
            return (addCalendarException(Record.EMPTY_RECORD, index));
        }

        /// <summary>
        /// Index -1 appends without touching Index values. Any other index inserts and renumbers
        /// every exception from 0. An index beyond Count throws ArgumentOutOfRangeException from
        /// List.Insert.
        /// </summary>
        public void InsertCalendarException(MPXCalendarException ex, int index = -1)
        {
            //
            if(m_exceptions.Count == MAX_EXCEPTIONS)
            {
                // Checked before inserting, so this method never takes the list past
                // MAX_EXCEPTIONS.
                throw(new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum")));
            }

            //
            if (index != -1)
            {
                m_exceptions.Insert(index, ex);
                //
                ReindexCalendarExceptions();
            }
            else
            {
                m_exceptions.Add(ex);
            }

        }

        /// <summary>
        /// Adds a new exception
        /// An exception is added by making use of a record.  The record length is determined
        /// by the requirements of the exception, but as a general rule the first 16 bytes
        /// seem to be invariant.
        /// </summary>
        /// <param name="index">Index to add exception at</param>
        /// <returns>MPXCalendarException</returns>
        internal MPXCalendarException addCalendarException(Record record, int index = -1)
        {
            //
            if(m_exceptions.Count == MAX_EXCEPTIONS)
            {
                throw(new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum")));
            }

            //
            MPXCalendarException exception = new MPXCalendarException(ParentFile, this);
            //
            if (index != -1)
            {
                m_exceptions.Insert(index, exception);
                //
                ReindexCalendarExceptions();
            }
            else
            {
                m_exceptions.Add(exception);
            }

            // The new exception is bound to this calendar and file; callers fill in its dates,
            // hours and recurrence.
            return (exception);
        }

        /// <summary>
        /// Renumbers the exceptions even when ex was not in the list.
        /// </summary>
        public void DeleteCalendarException(MPXCalendarException ex)
        {
            //
            if (m_exceptions.Contains(ex))
            {
                m_exceptions.Remove(ex);
            }

            ReindexCalendarExceptions();
        }

        /// <summary>
        /// (internal) Reindexes exceptions
        /// </summary>
        public void ReindexCalendarExceptions()
        {
            // Sets each exception's Index to its list position, starting at 0.
            int n = 0;
            //
            foreach (MPXCalendarException ex in m_exceptions)
            {
                ex.Index = n++;
            }
        }

        /// <summary>
        /// Adds a new workweek
        /// </summary>
        /// <param name="index">Index to add workweek at</param>
        /// <returns>MPXCalendarWorkWeek</returns>
        public MPXCalendarWorkWeek addCalendarWorkWeek(int index = -1)
        {
            // Work weeks have no count limit, unlike exceptions. Index -1 appends, and any other
            // index inserts and renumbers.
            MPXCalendarWorkWeek week = new MPXCalendarWorkWeek(ParentFile, this);
            //
            if (index != -1)
            {
                m_weeks.Insert(index, week);
                //
                ReindexCalendarWorkWeeks();
            }
            else
            {
                m_weeks.Add(week);
            }

            return (week);
        }

        /// <summary>
        /// Inserts a new workweek
        /// </summary>
        /// <param name="cww">Workweek to insert</param>
        /// <param name="index">Index to insert workweek at</param>
        public void InsertCalendarWorkWeek(MPXCalendarWorkWeek cww, int index = -1)
        {
            //
            if (index != -1)
            {
                m_weeks.Insert(index, cww);
                // Fix Indexes
                ReindexCalendarWorkWeeks();
            }
            else
            {
                m_weeks.Add(cww);
            }
        }


        /// <summary>
        /// (internal) Reindexes WorkWeeks
        /// </summary>
        public void ReindexCalendarWorkWeeks()
        {
            int n = 0;
            //
            foreach (MPXCalendarWorkWeek ww in m_weeks)
            {
                ww.Index = n++;
            }
        }

        public void DeleteCalendarWorkWeek(MPXCalendarWorkWeek cww)
        {
            if (m_weeks.Contains(cww))
            {
                m_weeks.Remove(cww);
            }
            //
            ReindexCalendarWorkWeeks();
        }

        /// <summary>
        /// Working minutes from startDate to endDate: the rest of the start day, each working day
        /// in between, and the worked part of the end day.
        /// </summary>
        public MPXDuration getDurationInMinutes(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Middle days start the day after startDate. endDay keeps that same time of day,
                // so the loop stops before the end date.
                DateTime currentDate = startDate.AddDays(1);
                DateTime endDay = new DateTime(endDate.Year, endDate.Month,
                        endDate.Day, currentDate.Hour, currentDate.Minute, currentDate.Second);
                double sum = 0;
                if (isWorkingDate(startDate))
                {
                    sum += GetMinutesTillDayEnd(startDate);
                }
                // Each middle working day adds minutesToday, which uses 480 when the day's total
                // is 0 or longer than 24 hours.
                while (currentDate < endDay)
                {
                    if (isWorkingDate(currentDate))
                    {
                        sum += minutesToday(currentDate);
                    }
                    currentDate = currentDate.AddDays(1);
                }
                if (isWorkingDate(endDate))
                {
                    // Same calendar day: the part after endDate is removed from the start day's
                    // remainder. Example on an 08-12/13-17 day, 09:00 to 15:00: 420 - 120 = 300.
                    if (startDate.Date == endDate.Date)
                        sum -= GetMinutesTillDayEnd(endDate);
                    else sum += getMinutesWorkedToday(endDate);
                }
                return new MPXDuration(sum, IncrUnits.MINUTES);
            }
            catch (Exception)
            {
                // Any exception thrown inside yields a zero duration instead of propagating.
                return new MPXDuration(0, IncrUnits.MINUTES);
            }
        }

        /// <summary>
        /// The slot comes from the Day of the newly created object; a value outside 1..7 throws
        /// MPXException.
        /// </summary>
        internal MPXCalendarHours addCalendarHours(Record record)
        {
            MPXCalendarHours calHours = new MPXCalendarHours(ParentFile, this);
            //
            int n = calHours.Day - 1;
            //
            if (n < 0 || n >= m_hours.Length)
            {
                throw new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum"));
            }

            m_hours[n] = calHours;
            //
            return (calHours);
        }

        /// <summary>
        /// Gets a calendar hours instance according to the day
        /// </summary>
        /// <param name="day">Provided day source</param>
        /// <returns>Calendar Hours instance</returns>
        public MPXCalendarHours getCalendarHours(int day)
        {
            // day is 1-based; returns null for days without hours.
            return this.Hours[day - 1];
        }

        /// <summary>
        /// Working flag of the day
        /// </summary>
        /// <param name="day">Provided day source</param>
        /// <returns>Working day flag</returns>
        public int GetWorkingDay(int day)
        {
            // Returns the raw flag, which can be DEFAULT; isWorkingDay gives the resolved answer.
            return this.Days[day - 1];
        }

        /// <summary>
        /// Length in ticks of interval 0, 1 or 2; any other number gives 0.
        /// </summary>
        public double getTotalTicks(MPXCalendarHours calHours, int number)
        {
            double ticks = 0;
            switch (number)
            {
                case 0: ticks = calHours.ToTime1.Subtract(calHours.FromTime1).Ticks; break;
                case 1: ticks = calHours.ToTime2.Subtract(calHours.FromTime2).Ticks; break;
                case 2: ticks = calHours.ToTime3.Subtract(calHours.FromTime3).Ticks; break;
            }
            return ticks;
        }

        /// <summary>
        /// Start of interval 2 or 3 for numbers 1 and 2, otherwise interval 1's start, as hours and
        /// minutes only.
        /// </summary>
        private TimeSpan getFromTimeHM(MPXCalendarHours calHours, int number)
        {
            TimeSpan tspan;
            switch (number)
            {
                case 1: tspan = new TimeSpan(calHours.FromTime2.Hour, calHours.FromTime2.Minute, 0); break;
                case 2: tspan = new TimeSpan(calHours.FromTime3.Hour, calHours.FromTime3.Minute, 0); break;
                default: tspan = new TimeSpan(calHours.FromTime1.Hour, calHours.FromTime1.Minute, 0); break;
            }
            return tspan;
        }

        /// <summary>
        /// Returns endDate.Year - startDate.Year, plus one when day's day-of-year is not later than
        /// endDate's.
        /// </summary>
        public int getNumberOfDatesBetween(DateTime startDate, DateTime endDate, DateTime day)
        {
            int numDates = endDate.Year - startDate.Year;
            if (day.DayOfYear >= startDate.DayOfYear)
            {
                if (day.DayOfYear <= endDate.DayOfYear)
                {
                    return numDates + 1;
                }
            }
            else
            {
                if (day.DayOfYear <= endDate.DayOfYear)
                {
                    return numDates + 1;
                }
            }
            return numDates;
        }
        /// <summary>
        /// Counts the days of a non-working exception that fall inside startDate..endDate, both
        /// ends included. Working exceptions, and exceptions wholly outside the range, give 0.
        /// </summary>
        public int getNumberOfDatesBetween(DateTime startDate, DateTime endDate, MPXCalendarException except)
        {
            if (except.IsWorking) return 0;
            if (except.ToDate < startDate || except.FromDate > endDate)
            {
                return 0;
            }
            DateTime currentDay = except.FromDate;
            int index = 0;
            int numDays = 0;

            // index becomes 1 once the walk is on or after startDate's day, so the first exception
            // day may already count.
            if (currentDay.Year == startDate.Year)
            {
                if (currentDay.DayOfYear >= startDate.DayOfYear)
                {
                    index = 1;
                }
            }
            else if (currentDay.Year > startDate.Year)
            {
                index = 1;
            }

            // The walk stops at whichever comes first, the exception's end or endDate.
            if (except.ToDate < endDate)
            {
                endDate = except.ToDate;
            }

            // Walks one day at a time from the exception's first day, comparing year and
            // day-of-year only. The end day is counted by the return itself, so an overlap of
            // Monday to Wednesday returns 3.
            while (true)
            {
                if ((index == 0) && (currentDay.Year == startDate.Year) && (currentDay.DayOfYear == startDate.DayOfYear))
                {
                    index = 1;
                }
                if (index == 1)
                {
                    if (currentDay.Year == endDate.Year && currentDay.DayOfYear == endDate.DayOfYear)
                        return numDays + 1;
                    numDays++;
                }
                currentDay = currentDay.AddDays(1);
            }
        }


        /// <summary>
        /// Places minutes inside start's own day. Each interval, in order, whose length is shorter
        /// than the remaining minutes is used up. At the first interval long enough, the result is
        /// start plus the remaining minutes plus the gap from start's time to that interval's
        /// start, or 0 when start is already past it. Non-working dates, and days too short for the
        /// minutes, return start.
        /// </summary>
        public DateTime addWorkingMinutes(DateTime start, double minutes)
        {
            if (!isWorkingDate(start)) return start;
            MPXCalendarHours calHours = getCalHours(start);
            DateTime tempStartTime = calHours.FromTime1;
            DateTime tempEndTime = calHours.ToTime1;
            double minutesTillIntervalEnd = minutesInterval(tempStartTime, tempEndTime);
            if (minutesTillIntervalEnd < minutes)
            {
                minutes -= minutesTillIntervalEnd;
            }
            else
            {
                return start.AddMinutes(minutes).AddMinutes(minutesInterval(start, tempStartTime));
            }
            tempStartTime = calHours.FromTime2;
            tempEndTime = calHours.ToTime2;
            minutesTillIntervalEnd = minutesInterval(tempStartTime, tempEndTime);
            if (minutesTillIntervalEnd < minutes)
            {
                minutes -= minutesTillIntervalEnd;
            }
            else
            {
                return start.AddMinutes(minutes).AddMinutes(minutesInterval(start, tempStartTime));
            }
            tempStartTime = calHours.FromTime3;
            tempEndTime = calHours.ToTime3;
            minutesTillIntervalEnd = minutesInterval(tempStartTime, tempEndTime);
            if (minutesTillIntervalEnd < minutes)
            {
                minutes -= minutesTillIntervalEnd;
            }
            else
            {
                return start.AddMinutes(minutes).AddMinutes(minutesInterval(start, tempStartTime));
            }
            return start;
        }


        /// <summary>
        /// Difference of the two times of day in minutes, ignoring the dates. A d2 that is not
        /// later than d1 gives 0, so 17:00 to 08:00 is 0, not 900.
        /// </summary>
        public double minutesInterval(DateTime d1, DateTime d2)
        {
            if (d2.TimeOfDay <= d1.TimeOfDay) return 0;
            TimeSpan i = d2.TimeOfDay;
            i = i.Subtract(d1.TimeOfDay); return i.TotalMinutes;
        }

        /// <summary>
        /// Scans the intervals in order. One that contains today's time of day adds its elapsed
        /// part and ends the scan; every other interval adds its full length. Example on an
        /// 08-12/13-17 day at 14:30: 240 + 90 = 330. Unused intervals span zero minutes.
        /// </summary>
        public double getMinutesWorkedToday(DateTime today)
        {
            double sum = 0;
            MPXCalendarHours calHours = getCalHours(today);
            //first interval
            DateTime tempStartTime = calHours.FromTime1;
            DateTime tempEndTime = calHours.ToTime1;
            if ((tempStartTime.TimeOfDay <= today.TimeOfDay)
                    && (today.TimeOfDay <= tempEndTime.TimeOfDay))
            {
                return sum + minutesInterval(tempStartTime, today);
            }
            else
            {
                sum += minutesInterval(tempStartTime, tempEndTime);
            }
            //second interval
            tempStartTime = calHours.FromTime2;
            tempEndTime = calHours.ToTime2;
            if ((tempStartTime.TimeOfDay <= today.TimeOfDay)
                    && (today.TimeOfDay <= tempEndTime.TimeOfDay))
            {
                return sum + minutesInterval(tempStartTime, today);
            }
            else
            {
                sum += minutesInterval(tempStartTime, tempEndTime);
            }
            //third interval
            tempStartTime = calHours.FromTime3;
            tempEndTime = calHours.ToTime3;
            if ((tempStartTime.TimeOfDay <= today.TimeOfDay)
                    && (today.TimeOfDay <= tempEndTime.TimeOfDay))
            {
                return sum + minutesInterval(tempStartTime, today);
            }
            else
            {
                sum += minutesInterval(tempStartTime, tempEndTime);
            }

            return sum;
        }

        /// <summary>
        /// currentDate's date at its first interval's start, with seconds dropped.
        /// </summary>
        public DateTime workingDayStarting(DateTime currentDate)
        {
            MPXCalendarHours calHours = getCalHours(currentDate);
            return new DateTime(currentDate.Year, currentDate.Month,
                    currentDate.Day,
                    calHours.FromTime1.Hour, calHours.FromTime1.Minute, 0);
        }

        /// <summary>
        /// Adds up all three intervals in minutes. A total of zero, or of more than 24 hours, is
        /// replaced by 480.
        /// </summary>
        public double minutesToday(DateTime today)
        {
            MPXCalendarHours calHours = getCalHours(today);
            double minutes = calHours.ToTime1.Subtract(calHours.FromTime1).TotalMinutes + calHours.ToTime2.Subtract(
                    calHours.FromTime2).TotalMinutes
                    + calHours.ToTime3.Subtract(calHours.FromTime3).TotalMinutes;

            if (minutes > 24 * 60) return 8 * 60;
            if (minutes == 0) return 8 * 60;
            return minutes;
        }

        /// <summary>
        /// Forward scheduling by whole working days on a five-day week. The start day's worked
        /// minutes are added to the duration, which is split into whole days of minutesToday and a
        /// remainder. Weekends are added by formula, non-working exception days are then counted,
        /// and the remainder is finally placed with addWorkingMinutes.
        /// </summary>
        public DateTime getDate3(DateTime startDate, MPXDuration duration)
        {
            // A non-working start moves one day later and tries again; the recursion deepens by
            // one for each non-working day in a row.
            if (!isWorkingDate(startDate))
            {
                return getDate3(startDate.AddDays(1), duration);
            }
            DateTime result;
            int resultIx;
            double minutesToday = this.minutesToday(startDate);
            double remainingMinutes;
            double minutesWorkedToday = getMinutesWorkedToday(startDate);
            double minutes = Math.Ceiling(
                    duration.convertUnits(IncrUnits.MINUTES).Duration)
                    + minutesWorkedToday;
            // Example with 480-minute days and 900 minutes asked at 10:00: minutes = 900 + 120 =
            // 1020, resultIx = 2, remainder 60.
            remainingMinutes = minutes % minutesToday;
            resultIx = (int)(minutes / minutesToday);

            startDate = workingDayStarting(startDate);

            // An exact multiple ends at the close of the previous day: 960 minutes give index 1
            // with a full-day remainder, not index 2 with 0.
            if ((resultIx > 0) && (remainingMinutes == 0.0))
            {
                resultIx--;
                remainingMinutes = minutesToday;
            }

            int weeks = resultIx / 5;
            int rest = resultIx % 5;
            try
            {
                // Adds two weekend days each time the weekday offset crosses Friday. Example: a
                // Thursday start (4) with index 3 gives weeks 0 and rest 3, so days = 3 + 2 × ((4
                // - 1 + 3) / 5) = 5, landing on Tuesday.
                int days = weeks * 7 + rest + 2 * (((int)startDate.DayOfWeek - 1 + rest) / 5);
                result = startDate.AddDays(days);
            }
            catch (Exception)
            {
                // A result outside the DateTime range returns default(DateTime), which equals
                // DateTime.MinValue.
                return default(DateTime);
            }

            int numExceptions = 0;
            foreach (MPXCalendarException except in m_exceptions)
            {
                numExceptions += getNumberOfDatesBetween(startDate, result,
                        except);
            }
            // No non-working exception days lie in the span, so the remainder is placed within the
            // result day.
            if (numExceptions == 0)
            {
                return addWorkingMinutes(result, remainingMinutes);
            }

            // Otherwise scheduling starts again from the day after result, with one day fewer than
            // the exception days plus the remainder; the recursive call checks the new span for
            // exceptions again.
            return getDate3(result.AddDays(1), new MPXDuration((numExceptions - 1)
                    * minutesToday + remainingMinutes, IncrUnits.MINUTES));
        }
        /// <summary>
        /// Steps one calendar day at a time, counting each working date passed, until the whole
        /// number of days is used; a negative count walks backwards. The last counted working date
        /// is passed as well, so the result is the day after it, or the day before it when walking
        /// backwards. Fractions of a day are truncated.
        /// </summary>
        public DateTime getDate(DateTime startDate, MPXDuration duration)
        {
            int _dur = (int)duration.convertUnits(IncrUnits.DAYS).Duration;
            bool reverse;
            if (_dur < 0)
            {
                reverse = true;
                _dur = -_dur;
            }
            else
            {
                reverse = false;
            }

            DateTime result = startDate;
            int weekday = (int)result.DayOfWeek;
            while (_dur > 0)
            {
                if (isWorkingDate(result))
                {
                    _dur--;
                }
                if (reverse)
                {
                    weekday++;
                    if (weekday > 7)
                    {
                        weekday = 1;
                    }
                    result = result.AddDays(-1);
                }
                else
                {
                    weekday++;
                    if (weekday < 1)
                    {
                        weekday = 6;
                    }
                    result = result.AddDays(1);
                }
            }
            return result;
        }

        /**
         * Determine if a day is working/nonworking including exceptions.
         * 
         * @return NONWORKINGDAY if day is an exception nonworking day, WORKINGDAY
         *         if day is whithin non exception work hours, WEEKENDDAY if it is a
         *         weekday but not hours defined.
         */
        public int GetWorkingStatus(DateTime date)
        {
            // Classifies a date: 1 or 3 for a working or non-working exception, 4 or 5 for a work
            // week with or without hours, 0 or 2 for a working or non-working weekday. Only this
            // calendar's own exceptions and weeks are scanned, but getCalHours in the work-week
            // case can still pick up a base calendar's exception.
            date = date.Date;
            //
            foreach (MPXCalendarException except in m_exceptions)
            {
                if (except.contains(date))
                {
                    return (except.IsWorking ? 1 : 3);
                }
            }
            //
            foreach (MPXCalendarWorkWeek week in m_weeks)
            {
                if (week.contains(date))
                {
                    return ((getCalHours(date).IntervalTotal > 0) ? 4 : 5);
                }
            }
            //
            // The days are indexed from 1 in this method (and the database), so add one
            //
            if (isWorkingDay((int)date.DayOfWeek + 1))
            {
                return (0);
            }

            return (2);
        }

        /**
         * Determine if a day is working/nonworking including exceptions and return
         * the exception or workweek that matches the date..
         * 
         * @return NONWORKINGDAY if day is an exception nonworking day, WORKINGDAY
         *         if day is whithin non exception work hours, WEEKENDDAY if it is a
         *         weekday but not hours defined.
         */
        public int GetWorkingStatus(DateTime date, out MPXCalendarException ex, out MPXCalendarWorkWeek cww)
        {
            // Same classification that also reports what matched. ex is the matching exception and
            // cww the matching work week; each is null when nothing of its kind matched.
            date = date.Date;
            //
            cww = null;
            //
            foreach (MPXCalendarException excep in m_exceptions)
            {
                ex = excep;
                if (excep.contains(date))
                {
                    return (excep.IsWorking ? 1 : 3);
                }
            }
            //
            ex = null;

            foreach (MPXCalendarWorkWeek week in m_weeks)
            {
                cww = week;
                if (week.contains(date))
                {
                    return ((getCalHours(date).IntervalTotal > 0) ? 4 : 5);
                }
            }
            //
            cww = null;
            //
            // The days are indexed from 1 in this method (and the database), so add one
            //
            if (isWorkingDay((int)date.DayOfWeek + 1))
            {
                return (0);
            }

            return (2);
        }

        /// <summary>
        /// Distance in working days as a fraction. It adds the whole calendar days strictly between
        /// the two dates, the share of the start day's hours after startDate, and the share of the
        /// finish day's hours before finishDate. A non-working end day counts as one whole day, and
        /// reversed arguments are swapped. Example on an 08-12/13-17 week, Monday 13:00 to
        /// Wednesday 10:00: 1 + 4/8 + 2/8 = 1.75.
        /// </summary>
        public double getDistance(DateTime startDate, DateTime finishDate)
        {
            double distance = 0;
            //
            if (startDate.Ticks == finishDate.Ticks) return distance;
            if (startDate.Ticks > finishDate.Ticks)
            {
                DateTime date = startDate;
                startDate = finishDate;
                finishDate = date;
            }
            // Full days intervals
            distance = getFullDaysInRange(startDate, finishDate);
            // Get start day length
            double dayLength = getFullDayDuration(startDate);
            // Add
            if (dayLength > 0) distance += getStartDistance(startDate) / dayLength;
            else distance++;
            // Get end day length
            dayLength = getFullDayDuration(finishDate);
            // Add
            if (dayLength > 0) distance += getFinishDistance(finishDate) / dayLength;
            else distance++;
            // Return distance
            return distance;
        }

        /// <summary>
        /// Calendar days between the two dates, counting dates only: Monday to Thursday gives 3.
        /// </summary>
        public double getFullDistance(DateTime startDate, DateTime finishDate)
        {
            double distance = 0;
            //
            if (startDate.Ticks == finishDate.Ticks) return distance;
            if (startDate.Ticks > finishDate.Ticks)
            {
                DateTime date = startDate;
                startDate = finishDate;
                finishDate = date;
            }
            // Full days intervals
            distance = getDaysInRange(startDate, finishDate) - 1;
            // Return distance
            return distance;
        }

        /// <summary>
        /// The date's working hours, or 0 for a non-working date.
        /// </summary>
        public double getFullDayDuration(DateTime mDate)
        {
            if (!isWorkingDate(mDate)) return 0;
            //
            return getFullDayDuration2(mDate);
        }

        public double getFullDayDuration2(DateTime mDate)
        {
            double distance = 0;
            // Target hours
            MPXCalendarHours calHours = getCalHours(mDate);
            // 60 × 60 × 1000 × 10000 = 3.6e10 ticks per hour turns each interval's tick length
            // into hours; this version does not check for a working date.
            for (int i = 0; i < 3; i++) distance += getTotalTicks(calHours, i) / (60.0 * 60 * 1000 * 10000);
            // Return
            return distance;
        }

        /// <summary>
        /// Hours of work that currentDate adds to the range startDate..finishDate. The start day
        /// gives the part after startDate, the finish day the part before finishDate, and any other
        /// date its full day. Non-working dates give 0, and reversed bounds are swapped.
        /// </summary>
        public double getDuration3(DateTime currentDate, DateTime startDate, DateTime finishDate)
        {
            double result = 0;
            // Check if current date is working
            if (!isWorkingDate(currentDate)) return result;
            // Check the inteval
            if (startDate.Ticks > finishDate.Ticks)
            {
                DateTime date = startDate;
                startDate = finishDate;
                finishDate = date;
            }
            // Define date cases
            bool firstDate = currentDate.Day == startDate.Day && currentDate.Month == startDate.Month && currentDate.Year == startDate.Year, secondDate = currentDate.Day == finishDate.Day && currentDate.Month == finishDate.Month && currentDate.Year == finishDate.Year;
            // A range within one day counts both partial parts, which adds up to one day too much:
            // 09:00-15:00 on an 08-12/13-17 day gives 7 + 6 - 8 = 5.
            bool sameDay = startDate.Day == finishDate.Day && startDate.Month == finishDate.Month && startDate.Year == finishDate.Year;
            // currentDate is equal to startDate
            if (firstDate) result += getStartDistance2(startDate);
            // currentDate is equal to finishDate
            if (secondDate) result += getFinishDistance2(finishDate);
            // startDate == finishDate (added twice)
            if (sameDay) result -= getFullDayDuration2(startDate);
            // currentDate is within startDate..finishDate
            if (!(firstDate || secondDate)) result += getFullDayDuration2(currentDate);
            // Return
            return result;
        }

        /// <summary>
        /// Same result as getDuration3, written with inline date comparisons.
        /// </summary>
        public double getDuration2(DateTime currentDate, DateTime startDate, DateTime finishDate)
        {
            double result = 0;
            // Check if current date is working
            if (!isWorkingDate(currentDate)) return result;
            // Check the inteval
            if (startDate.Ticks > finishDate.Ticks)
            {
                DateTime date = startDate;
                startDate = finishDate;
                finishDate = date;
            }
            // currentDate is equal to startDate
            if (((currentDate.Year == startDate.Year) && (currentDate.Month == startDate.Month) && (currentDate.Day == startDate.Day))) result += getStartDistance2(startDate);
            // currentDate is equal to finishDate
            if (((currentDate.Year == finishDate.Year) && (currentDate.Month == finishDate.Month) && (currentDate.Day == finishDate.Day))) result += getFinishDistance2(finishDate);
            // startDate == finishDate (added twice)
            if (((startDate.Year == finishDate.Year) && (startDate.Month == finishDate.Month) && (startDate.Day == finishDate.Day))) result -= getFullDayDuration2(startDate);
            // currentDate is within startDate..finishDate
            if (!((currentDate.Year == startDate.Year) && (currentDate.Month == startDate.Month) && (currentDate.Day == startDate.Day)) && !((currentDate.Year == finishDate.Year) && (currentDate.Month == finishDate.Month) && (currentDate.Day == finishDate.Day))) result += getFullDayDuration2(currentDate);
            // Return
            return result;
        }

        /// <summary>
        /// Returns 0 for non-working dates before measuring.
        /// </summary>
        private double getStartDistance(DateTime date)
        {
            // Defends
            if (!isWorkingDate(date)) return 0;
            //
            return getStartDistance2(date);
        }

        /// <summary>
        /// Working hours on date's day from its time to the end of the day. Each interval adds the
        /// smaller of its length and the time left until its end, when that is positive. Example on
        /// an 08-12/13-17 day at 10:00: 2 + 4 = 6.
        /// </summary>
        private double getStartDistance2(DateTime date)
        {
            // Distance
            double distance = 0, track;
            // First and second period hours
            MPXCalendarHours calHours = getCalHours(date);
            // Moves the clock time onto FromTime1's date so it can be subtracted from the stored
            // interval times; seconds are dropped.
            DateTime mDateTime = new DateTime(calHours.FromTime1.Year, calHours.FromTime1.Month, calHours.FromTime1.Day, date.Hour, date.Minute, 0);
            TimeSpan a = calHours.ToTime1.Subtract(calHours.FromTime1);
            TimeSpan b = calHours.ToTime1.Subtract(mDateTime);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0)
                distance += track;
            a = calHours.ToTime2.Subtract(calHours.FromTime2);
            b = calHours.ToTime2.Subtract(mDateTime);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0)
                distance += track;
            a = calHours.ToTime3.Subtract(calHours.FromTime3);
            b = calHours.ToTime3.Subtract(mDateTime);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0)
                distance += track;
            // Return
            return distance;
        }

        private double getFinishDistance(DateTime date)
        {
            // Defends
            if (!isWorkingDate(date)) return 0;
            //
            return getFinishDistance2(date);
        }

        /// <summary>
        /// Mirror image: each interval adds the smaller of its length and the time passed since its
        /// start, so 15:00 on an 08-12/13-17 day gives 4 + 2 = 6.
        /// </summary>
        private double getFinishDistance2(DateTime date)
        {
            // Distance
            double distance = 0, track;
            // First and second period hours
            MPXCalendarHours calHours = getCalHours(date);
            DateTime mDateTime = new DateTime(calHours.FromTime1.Year, calHours.FromTime1.Month, calHours.FromTime1.Day, date.Hour, date.Minute, 0);
            TimeSpan a = calHours.ToTime1.Subtract(calHours.FromTime1);
            TimeSpan b = mDateTime.Subtract(calHours.FromTime1);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0) distance += track;
            a = calHours.ToTime2.Subtract(calHours.FromTime2);
            b = mDateTime.Subtract(calHours.FromTime2);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0) distance += track;
            a = calHours.ToTime3.Subtract(calHours.FromTime3);
            b = mDateTime.Subtract(calHours.FromTime3);
            track = Math.Min(a.TotalHours, b.TotalHours);
            if (track > 0) distance += track;
            // Return
            return distance;
        }

        /// <summary>
        /// Whole calendar days strictly between the two dates: Monday to Thursday gives 2, and two
        /// adjacent days give 0.
        /// </summary>
        private int getFullDaysInRange(DateTime startDate, DateTime endDate)
        {
            DateTime _first = new DateTime(startDate.Year, startDate.Month, startDate.Day), _last = new DateTime(endDate.Year, endDate.Month, endDate.Day);
            _first = _first.AddDays(1);
            return _last.Subtract(_first).Days;
        }

        /// <summary>
        /// Calendar days counting both ends: Monday to Thursday gives 4.
        /// </summary>
        public int getDaysInRange(DateTime startDate, DateTime endDate)
        {
            DateTime _first = new DateTime(startDate.Year, startDate.Month, startDate.Day), _last = new DateTime(endDate.Year, endDate.Month, endDate.Day);
            _last = _last.AddDays(1);
            return _last.Subtract(_first).Days;
        }

        /// <summary>
        /// Counts working dates from startDate's date up to, but not including, endDate's date,
        /// jumping over non-working stretches. It then adds one for the end day unless endDate is
        /// at hour 0. Example on a five-day week, Monday to Wednesday 17:00: 2 + 1 = 3.
        /// </summary>
        public int getWorkingDaysInRange(DateTime startDate, DateTime endDate)
        {
            // Copy
            DateTime _first = new DateTime(startDate.Year, startDate.Month, startDate.Day), _last = new DateTime(endDate.Year, endDate.Month, endDate.Day);
            // Working count
            int workDays = 0;
            // Go through dates
            while (_first < _last)
            {
                // Switch by isWorkingDate
                switch (isWorkingDate(_first))
                {
                    case true:
                        workDays++;
                        _first = _first.AddDays(1);
                        break;
                    case false:
                        // getNextWorkingDate returns a working moment on a later day, so the loop
                        // moves on; it may carry a time of day, which later AddDays calls keep.
                        _first = getNextWorkingDate(_first);
                        break;
                }
            }
            // Adjust
            workDays++;
            if (endDate.Hour == 0) workDays--;
            // Return
            return workDays;
        }

        ///////////////////////////////////////////////////////////////////////////
        // Implementation of ICloneable
        ///////////////////////////////////////////////////////////////////////////
        public object Clone()
        {
            // CloneFromCalendar overwrites the fields this constructor sets, including the base
            // flag and the unique IDs.
            MPXCalendar l_MPXCalendar = new MPXCalendar(m_ParentFile, m_UniqueID);

            l_MPXCalendar.CloneFromCalendar(this);

            return (l_MPXCalendar);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="source">Source MPXCalendar object</param>
        public void CloneFromCalendar(MPXCalendar source)
        {
            // Copies state from source. Arrays and lists become new containers, but list elements
            // stay shared, so exceptions and work weeks are the same objects in both calendars.
            ID = source.ID;
            //
            m_BaseCalendar = source.m_BaseCalendar;
            m_BaseCalendarName = source.m_BaseCalendarName;
            m_BaseCalendarUniqueID = source.m_BaseCalendarUniqueID;
            //
            m_days = source.m_days != null ? (int[])source.m_days.Clone() : null;
            //
            m_exceptions = source.m_exceptions != null ? new List<MPXCalendarException>(source.m_exceptions) : null;
            m_weeks = source.m_weeks != null ? new List<MPXCalendarWorkWeek>(source.m_weeks) : null;
            // The hours array is copied here, and each non-null entry is rebuilt below.
            m_hours = source.m_hours != null ? (MPXCalendarHours[])source.m_hours.Clone() : null;
            //
            m_IsBaseCalendar = source.m_IsBaseCalendar;
            m_Name = source.m_Name;
            m_ParentFile = source.m_ParentFile;
            m_UniqueID = source.m_UniqueID;

            week = source.week != null ? (double[])source.week.Clone() : null;

            m_ResourceID = source.m_ResourceID;

            if (m_hours != null)
            {
                for (int i = 0; i < m_hours.Length; i++)
                {
                    if (m_hours[i] != null)
                    {
                        // Each entry is replaced by a new MPXCalendarHours created from the old
                        // one, with this calendar as owner.
                        m_hours[i] = new MPXCalendarHours(m_ParentFile, this, m_hours[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="source">Source MPXCalendar object</param>
        public MPXCalendar(MPXCalendar source)
        {
            // Copies fields into new arrays and lists whose elements are shared with source; ID,
            // week and m_isStandard keep their defaults.
            m_BaseCalendar = source.m_BaseCalendar;
            m_BaseCalendarName = source.m_BaseCalendarName;
            m_BaseCalendarUniqueID = source.m_BaseCalendarUniqueID;

            m_days = (int[])source.m_days.Clone();

            m_exceptions = new List<MPXCalendarException>(source.m_exceptions);
            m_weeks = new List<MPXCalendarWorkWeek>(source.m_weeks);
            m_hours = (MPXCalendarHours[])source.m_hours.Clone();

            m_IsBaseCalendar = source.m_IsBaseCalendar;
            m_Name = source.m_Name;
            m_ParentFile = source.m_ParentFile;
            m_UniqueID = source.m_UniqueID;

            m_ResourceID = source.m_ResourceID;
        }

        /// <summary>
        /// Resource Calendar merge with Base Calendar
        /// </summary>
        public MPXCalendar(MPXCalendar baseCalendar, MPXCalendar resourceCalendar)
        {
            // Combines a resource calendar with a given base: the resource's own exceptions,
            // weeks, flags and hours in new containers over the same elements, with the base
            // identity fields taken from baseCalendar.
            m_exceptions = new List<MPXCalendarException>(resourceCalendar.m_exceptions);
            m_weeks = new List<MPXCalendarWorkWeek>(resourceCalendar.m_weeks);
            m_days = (int[])resourceCalendar.m_days.Clone();

            m_BaseCalendar = baseCalendar;
            m_BaseCalendarName = baseCalendar.Name;
            m_BaseCalendarUniqueID = baseCalendar.UniqueID;
            m_hours = (MPXCalendarHours[])resourceCalendar.m_hours.Clone();
            m_IsBaseCalendar = false;
            m_isStandard = resourceCalendar.m_isStandard;
            m_Name = resourceCalendar.m_Name;
            m_ParentFile = resourceCalendar.m_ParentFile;
            m_ResourceID = resourceCalendar.m_ResourceID;
            m_UniqueID = resourceCalendar.m_UniqueID;
        }

        /// <summary>
        /// MPXCalendar objects merge
        /// </summary>
        public MPXCalendar(MPXCalendar baseCalendar, List<MPXCalendar> resourceCalendars)
        {
            // Helper
            List<MPXCalendar> baseCalendars = new List<MPXCalendar>();
            // Define variables
            m_exceptions = new List<MPXCalendarException>();
            // Builds a standalone base calendar for a group of resources. Each weekday's hours are
            // the times common to the base and every resource, the flags follow from whether any
            // time remains, and exceptions and weeks are gathered from the resources' base
            // calendars and from the resources themselves.
            m_weeks = new List<MPXCalendarWorkWeek>();
            m_days = new int[7];
            m_hours = (MPXCalendarHours[])baseCalendar.m_hours.Clone();
            m_IsBaseCalendar = true;
            m_ParentFile = baseCalendar.m_ParentFile;

            // Go through resorce calendars
            foreach (MPXCalendar i in resourceCalendars)
            {
                // Combine working hours schedules
                for (int j = 0; j < m_hours.Count<MPXCalendarHours>(); j++) m_hours[j] = Common(m_hours[j], i.m_hours[j]);
                // Combine weeks and exceptions
                if (!baseCalendars.Contains(i.BaseCalendar))
                {
                    // Reading BaseCalendar resolves m_BaseCalendar, which the next two lines read
                    // directly; each distinct base contributes its weeks and exceptions once.
                    baseCalendars.Add(i.BaseCalendar);
                    m_weeks.AddRange(i.m_BaseCalendar.m_weeks);
                    m_exceptions.AddRange(i.m_BaseCalendar.m_exceptions);
                }
            }
            // We are not going to duplicate working days 
            for (int j = 0; j < m_hours.Count<MPXCalendarHours>(); j++) m_days[j] = (m_hours[j].IntervalTotal > 0) ? 1 : 0;

            // Proceed by resource weeks and exceptions
            foreach (MPXCalendar i in resourceCalendars)
            {
                // Resource weeks and exceptions come after the base ones, so getWorkWeekCalHours
                // prefers a base calendar's week when weeks overlap.
                m_weeks.AddRange(i.m_weeks);
                m_exceptions.AddRange(i.m_exceptions);
            }

            // Fix exceptions - change determining work exceptions to be exceptions
            List<MPXCalendarException> exceptions = new List<MPXCalendarException>();
            // A working exception that is not the given base's own is split into one single-day
            // exception per occurrence, each holding the intersection of its hours with the base's
            // weekday hours; other exceptions are kept as they are. The base's non-working
            // exceptions are appended afterwards.
            foreach (MPXCalendarException i in m_exceptions)
                if (i.IsWorking && !baseCalendar.Exceptions.Contains(i))
                {
                    // Construct the sequence
                    foreach (DateTime j in i.getOccurrences())
                    {
                        // Get hours for this date
                        MPXCalendarHours hours = this.Common(i, baseCalendar.getHours(j));
                        // Construct non-standard exception
                        MPXCalendarException ex = getDayException(j, hours);
                        // Assign to exceptions
                        exceptions.Add(ex);
                    }
                }
                else
                {
                    // Keep the exception as it is
                    exceptions.Add(i);
                }
            // Add some of base calendar exceptions
            exceptions.AddRange(baseCalendar.m_exceptions.Where(ex => !ex.IsWorking));
            // Assign to exceptions
            m_exceptions = exceptions;
        }

        /// <summary>
        /// Resource MPXCalendar objects merge
        /// </summary>
        public MPXCalendar(List<MPXCalendar> resourceCalendars)
        {
            // Union-style merge: the first calendar's hours seed the result, and each calendar's
            // hours are combined with peak 1, which keeps time covered by at least one of them. An
            // empty list throws ArgumentOutOfRangeException at the first line.
            MPXCalendar source = resourceCalendars[0];
            // Define variables
            m_exceptions = new List<MPXCalendarException>();
            m_weeks = new List<MPXCalendarWorkWeek>();
            m_days = new int[7];
            m_hours = (MPXCalendarHours[])source.m_hours.Clone();
            m_IsBaseCalendar = true;
            m_ParentFile = source.m_ParentFile;

            // Go through resorce calendars
            foreach (MPXCalendar i in resourceCalendars)
            {
                // Combine working hours schedules
                for (int j = 0; j < m_hours.Count<MPXCalendarHours>(); j++) m_hours[j] = Common(m_hours[j], i.m_hours[j], 1.0f);
                // Reads the already resolved m_BaseCalendar field without starting a lookup, so an
                // unresolved base adds nothing, and a base shared by several resources is added
                // once per resource.
                if (i.m_BaseCalendar != null)
                {
                    m_weeks.AddRange(i.m_BaseCalendar.m_weeks);
                    m_exceptions.AddRange(i.m_BaseCalendar.m_exceptions);
                }

            }
            // We are not going to duplicate working days 
            for (int j = 0; j < m_hours.Count<MPXCalendarHours>(); j++) m_days[j] = (m_hours[j].IntervalTotal > 0) ? 1 : 0;

            // Proceed by resource weeks and exceptions
            foreach (MPXCalendar i in resourceCalendars)
            {
                m_weeks.AddRange(i.m_weeks);
                m_exceptions.AddRange(i.m_exceptions);
            }
        }

        /// <summary>
        /// Combines two days' hours by sweeping their intervals. Each source interval adds a
        /// coverage of 1, processIntervals splits the timeline into segments labelled with their
        /// coverage, and segments covered at least peak times become the result's intervals.
        /// Example with markers in time order, base 08-12 and resource 09-17: segments 08-09 (1),
        /// 09-12 (2), 12-17 (1); peak 2 keeps 09:00-12:00, and peak 1 keeps all three as separate
        /// intervals.
        /// </summary>
        internal MPXCalendarHours Common(MPXCalendarHours baseHours, MPXCalendarHours resHours, double peak = 2)
        {
            // Define return value
            MPXCalendarHours calHours = new MPXCalendarHours(m_ParentFile, this);
            // Define result
            List<IntervalItem> intervals = new List<IntervalItem>();
            // Add intervals
            intervals.AddRange(this.getInterval(baseHours.FromTime1, baseHours.ToTime1, baseHours.Interval1, 1));
            intervals.AddRange(this.getInterval(baseHours.FromTime2, baseHours.ToTime2, baseHours.Interval1, 1));
            intervals.AddRange(this.getInterval(baseHours.FromTime3, baseHours.ToTime3, baseHours.Interval1, 1));
            intervals.AddRange(this.getInterval(resHours.FromTime1, resHours.ToTime1, resHours.Interval1, 1));
            intervals.AddRange(this.getInterval(resHours.FromTime2, resHours.ToTime2, resHours.Interval1, 1));
            intervals.AddRange(this.getInterval(resHours.FromTime3, resHours.ToTime3, resHours.Interval1, 1));
            // Resolve intersections
            this.processIntervals(intervals);
            // Get result
            IntervalItem refer = null;
            TimeSpan diff;
            // k counts kept segments; a fourth or later segment only adds to IntervalTotal.
            int k = 1;
            foreach (IntervalItem item in intervals)
            {
                // Get reference time instance
                if (item.Type == IntervalItemTypes.Start) refer = item;
                // Filter out those with hours value <= 1
                else if (refer.PeakValue >= peak)
                {
                    // Define timespan
                    diff = item.DateValue.Subtract(refer.DateValue);
                    // Construct interval
                    calHours.IntervalTotal += diff.TotalHours;
                    // Different intervals
                    if (k == 1)
                    {
                        calHours.Interval1 = diff.TotalHours;
                        calHours.FromTime1 = refer.DateValue;
                        calHours.ToTime1 = item.DateValue;
                    }
                    if (k == 2)
                    {
                        calHours.Interval2 = diff.TotalHours;
                        calHours.FromTime2 = refer.DateValue;
                        calHours.ToTime2 = item.DateValue;
                    }
                    if (k == 3)
                    {
                        calHours.Interval3 = diff.TotalHours;
                        calHours.FromTime3 = refer.DateValue;
                        calHours.ToTime3 = item.DateValue;
                    }
                    k++;
                }
            }
            // Return
            return calHours;
        }

        /// <summary>
        /// Creates a single-day Daily exception for day's date. Without hours it gets a new hours
        /// object tagged as Monday, with the file's default intervals.
        /// </summary>
        internal MPXCalendarException getDayException(DateTime day, MPXCalendarHours hours = null)
        {
            // Declare exception
            MPXCalendarException ex = new MPXCalendarException(m_ParentFile, this);
            ex.Units = MPXCalendarException.RecurrenceType.Daily;
            ex.FromDate = day.Date;
            ex.ToDate = day.Date;
            // Adjust result hours
            if (hours == null)
            {
                hours = new MPXCalendarHours(ParentFile, this);
                hours.Day = Day.MONDAY;
                hours.SetDefaultIntervals(ParentFile);
            }
            // Attach
            ex.setHours(hours);
            // Return
            return ex;
        }

        /// <summary>
        /// Start and finish markers that carry peak as their coverage weight; a total that is not
        /// positive gives no markers, so empty intervals drop out of the sweep.
        /// </summary>
        internal List<IntervalItem> getInterval(DateTime from, DateTime to, double total, double peak)
        {
            // Result
            List<IntervalItem> result = new List<IntervalItem>();
            // Validate
            if (total > 0)
            {
                // Collect interval
                result.Add(new IntervalItem(from, peak, IntervalItemTypes.Start));
                result.Add(new IntervalItem(to, peak, IntervalItemTypes.Finish));
            }
            // Return
            return result;
        }

        /// <summary>
        /// Sweep over the sorted markers, with tmp holding the running coverage. Each gap between
        /// consecutive markers that has positive coverage and positive length becomes a
        /// start/finish pair weighted by that coverage, and the list is replaced by these pairs.
        /// With fewer than two markers the list stays unchanged.
        /// </summary>
        internal void processIntervals(List<IntervalItem> intervals)
        {
            // Helper
            List<IntervalItem> plusMinus = new List<IntervalItem>();
            //
            if (intervals.Count >= 2)
            {
                //
                bool first = true;
                //
                intervals.Sort(new IntervalItemComparer());
                //
                double tmp = 0;
                DateTime start = DateTime.MinValue;
                //
                foreach (IntervalItem i in intervals)
                {
                    if (first)
                    {
                        first = false;
                        tmp = i.PeakValue;
                        start = i.DateValue;
                    }
                    else
                    {
                        DateTime finish = i.DateValue;
                        // A zero-length gap, such as two markers at the same time, produces no
                        // segment.
                        if (finish.Ticks > start.Ticks && tmp > 0)
                        {
                            // We have approved and easy interval here
                            plusMinus.Add(new IntervalItem(start, tmp, IntervalItemTypes.Start));
                            plusMinus.Add(new IntervalItem(finish, tmp, IntervalItemTypes.Finish));
                        }
                        // Coverage is updated only after the segment ending at this marker has
                        // been added, so each segment carries the coverage in force before the
                        // marker.
                        start = finish;
                        // Add peak value to accumulator
                        if (i.Type == IntervalItemTypes.Start) tmp = tmp + i.PeakValue;
                        else tmp = tmp - i.PeakValue;
                    }
                }
                intervals.Clear();
                intervals.AddRange(plusMinus);
            }
        }

        /// <summary>
        /// Returns finish unchanged when getNextWorkingDate leaves the instant one tick later as it
        /// is; otherwise it returns the start of the next working time.
        /// </summary>
        public DateTime getStart(DateTime finish)
        {
            DateTime next = getNextWorkingDate(finish.AddTicks(1));
            return next == finish.AddTicks(1) ? finish : next;
        }

        /// <summary>
        /// Backward counterpart: finish stays when getPreviousWorkingDay leaves the instant one
        /// tick earlier unchanged; otherwise the end of the previous working day is returned.
        /// </summary>
        public DateTime getFinish(DateTime finish)
        {
            DateTime next = getPreviousWorkingDay(finish.AddTicks(-1));
            return next == finish.AddTicks(-1) ? finish : next;
        }

        /// <summary>
        /// Skips the rest of forDate when no work remains after its time, then any non-working
        /// dates, both times to midnight. It then aligns the result to the start of the next
        /// working interval through getNextTime.
        /// </summary>
        public DateTime getNextWorkingDay(DateTime forDate)
        {
            // Jump through remaining work and non-working days
            if (getRemainingWork(forDate) == 0) forDate = forDate.AddDays(1).Date;
            while (!isWorkingDate(forDate)) forDate = forDate.AddDays(1).Date;
            return getNextTime(forDate);
        }

        /// <summary>
        /// When nothing has been worked before forDate's time, it moves to earlier working dates
        /// and returns the end of that day's last non-empty interval, to the minute; otherwise
        /// forDate is returned as it is.
        /// </summary>
        public DateTime getPreviousWorkingDay(DateTime forDate)
        {
            DateTime result = forDate;
            if (getActualWork(forDate) == 0) forDate = forDate.AddDays(-1).Date;
            while (!isWorkingDate(forDate)) forDate = forDate.AddDays(-1);
            if (result != forDate)
            {
                MPXCalendarHours work = getCalHours(forDate);
                DateTime to = work.ToTime1;
                // The last interval with a positive length supplies the end time.
                if (work.Interval2 > 0) to = work.ToTime2;
                if (work.Interval3 > 0) to = work.ToTime3;
                result = new DateTime(forDate.Year, forDate.Month, forDate.Day, to.Hour, to.Minute, 0);
            }
            return result;
        }

        public DateTime getDate(DateTime date, MPPDuration duration)
        {
            // MppValue is taken as tenths of a minute, so 4800 becomes 480 minutes.
            TimeSpan span = TimeSpan.FromMinutes(duration.MppValue / 10);
            return getDate(date, span);
        }

        public DateTime getDate(DateTime date, TimeSpan span)
        {
            // Zero returns date, and negative spans walk backwards through getPreviousDate.
            if (span.Ticks == 0) return date;
            if (span.Ticks < 0) return getPreviousDate(date, span);
            return getNextDate(date, span);
        }

        /// <summary>
        /// Uses up each day's remaining work from the current position, moving to the next midnight
        /// while the span is larger; getNextTime finishes on the day that holds the rest. Example
        /// on an 08-12/13-17 week, Monday 15:00 plus 4 hours: 2 hours remain on Monday, and Tuesday
        /// from midnight lands at 10:00. A span that exactly uses up the remaining work ends at
        /// 17:00 the same day.
        /// </summary>
        private DateTime getNextDate(DateTime from, TimeSpan span)
        {
            // Resolve as TimeSpan.Ticks
            long duration = span.Ticks;
            // Calculate
            while (duration > 0)
            {
                // Define start
                long start = getRemainingWork(from);
                // Check total
                if (duration > start)
                {
                    // Adjust remaining
                    duration -= start;
                    // Go to next day
                    from = from.AddDays(1).Date;
                }
                else
                {
                    // Add remaining to duration (0 by default)
                    from = getNextTime(from, new TimeSpan(duration));
                    // Force duration off
                    duration = 0;
                }
            }
            // Return the result
            return from;
        }

        /// <summary>
        /// Places span of working time from 'from''s time of day on the same date. point is that
        /// time rebased onto DateTime.MinValue so it can be compared with the stored interval
        /// times. In each interval, a point inside it may use the rest, a point before it jumps to
        /// its start, and a point after it uses nothing. If the day runs out, the result is
        /// wherever the last interval left point.
        /// </summary>
        private DateTime getNextTime(DateTime from, TimeSpan span)
        {
            // Pad to calculate
            long duration = span.Ticks;
            long length;
            // Define calendar
            MPXCalendarHours work = this.getCalHours(from);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime point = origin.Add(from.TimeOfDay);
            // Start descending
            if (work.Interval1 > 0 && duration > 0)
            {
                length = 0;
                if (point < work.ToTime1)
                {
                    if (point > work.FromTime1) length = work.ToTime1.Subtract(point).Ticks;
                    else
                    {
                        point = work.FromTime1;
                        length = TimeSpan.FromHours(work.Interval1).Ticks;
                    }
                }
                // duration may go negative here, which simply stops the later intervals from
                // running.
                point = point.AddTicks(Math.Min(duration, length));
                duration -= length;
            }
            if (work.Interval2 > 0 && duration > 0)
            {
                length = 0;
                if (point < work.ToTime2)
                {
                    if (point > work.FromTime2) length = work.ToTime2.Subtract(point).Ticks;
                    else
                    {
                        point = work.FromTime2;
                        length = TimeSpan.FromHours(work.Interval2).Ticks;
                    }
                }
                point = point.AddTicks(Math.Min(duration, length));
                duration -= length;
            }
            if (work.Interval3 > 0 && duration > 0)
            {
                length = 0;
                if (point < work.ToTime3)
                {
                    if (point > work.FromTime3) length = work.ToTime3.Subtract(point).Ticks;
                    else
                    {
                        point = work.FromTime3;
                        length = TimeSpan.FromHours(work.Interval3).Ticks;
                    }
                }
                point = point.AddTicks(Math.Min(duration, length));
                duration -= length;
            }
            // Return
            return from.Date.AddTicks(point.Ticks);
        }

        /// <summary>
        /// Moves 'from' to the start of the first non-empty interval that is not yet over, or
        /// leaves it where it is inside such an interval; after the last interval 'from' is
        /// returned unchanged.
        /// </summary>
        private DateTime getNextTime(DateTime from)
        {
            // Define calendar
            MPXCalendarHours work = getCalHours(from);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime point = origin.Add(from.TimeOfDay);
            // Move to the start of the nearest working interval
            if (work.Interval1 > 0 && point < work.ToTime1)
            {
                if (point < work.FromTime1) point = work.FromTime1;
                return from.Date.AddTicks(point.Ticks);
            }
            if (work.Interval2 > 0 && point < work.ToTime2)
            {
                if (point < work.FromTime2) point = work.FromTime2;
                return from.Date.AddTicks(point.Ticks);
            }
            if (work.Interval3 > 0 && point < work.ToTime3)
            {
                if (point < work.FromTime3) point = work.FromTime3;
                return from.Date.AddTicks(point.Ticks);
            }
            return from;
        }

        /// <summary>
        /// Backward counterpart of getNextDate, using the work already done before each position.
        /// Midnight counts as the end of the previous day, so moving back from Tuesday 00:00 starts
        /// with Monday's work.
        /// </summary>
        private DateTime getPreviousDate(DateTime to, TimeSpan span)
        {
            // Make negative duration positive
            long duration = span.Negate().Ticks;
            // Calculate
            while (duration > 0)
            {
                // Careful to specific rounding - set it to the previous day to use getActualWork
                if (to == to.Date) to = to.AddDays(-1).Date;
                // Get 
                long length = getActualWork(to);
                // More remains than the work done that day, so that work is used up and the
                // position moves to the day's midnight, which the loop head then turns into the
                // previous day.
                if (duration > length)
                {
                    // Adjust remaining
                    duration -= length;
                    // Go to one day back
                    to = to.Date;
                }
                else
                {
                    // Add remaining to duration (0 by default)
                    to = getPreviousTime(to, new TimeSpan(duration));
                    // Force duration off
                    duration = 0;
                }
            }
            // Return the result
            return to;
        }

        /// <summary>
        /// Mirror of getNextTime that walks intervals 3, 2 and 1 backwards from to's time of day.
        /// </summary>
        private DateTime getPreviousTime(DateTime to, TimeSpan span)
        {
            // Pad to calculate
            long duration = span.Ticks;
            long length;
            // Define calendar
            MPXCalendarHours work = this.getCalHours(to);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime point = origin.Add(to.TimeOfDay);
            // Treats midnight as the end of the day. Otherwise a midnight position would lie
            // before every interval and nothing could be used up.
            if (to == to.Date) point = point.AddDays(1);
            // Start descending from work3
            if (work.Interval3 > 0 && duration > 0)
            {
                length = 0;
                if (point > work.FromTime3)
                {
                    if (point < work.ToTime3) length = point.Subtract(work.FromTime3).Ticks;
                    else
                    {
                        point = work.ToTime3;
                        length = TimeSpan.FromHours(work.Interval3).Ticks;
                    }
                }
                point = point.AddTicks(Math.Min(duration, length) * -1);
                duration -= length;
            }
            if (work.Interval2 > 0 && duration > 0)
            {
                length = 0;
                if (point > work.FromTime2)
                {
                    if (point < work.ToTime2) length = point.Subtract(work.FromTime2).Ticks;
                    else
                    {
                        point = work.ToTime2;
                        length = TimeSpan.FromHours(work.Interval2).Ticks;
                    }
                }
                point = point.AddTicks(Math.Min(duration, length) * -1);
                duration -= length;
            }
            if (work.Interval1 > 0 && duration > 0)
            {
                length = 0;
                if (point > work.FromTime1)
                {
                    if (point < work.ToTime1) length = point.Subtract(work.FromTime1).Ticks;
                    else
                    {
                        point = work.ToTime1;
                        length = TimeSpan.FromHours(work.Interval1).Ticks;
                    }
                }
                point = point.AddTicks(Math.Min(duration, length) * -1);
                duration -= length;
            }
            // Return
            return to.Date.AddTicks(point.Ticks);
        }

        /// <summary>
        /// Ticks of working time on from's date after its time of day. Midnight returns the whole
        /// day, and non-working dates return 0.
        /// </summary>
        internal long getRemainingWork(DateTime from)
        {
            // Pad to return
            long result = 0;
            // Check if work day
            if (!isWorkingDate(from))
            {
                // Return the result
                return result;
            }
            // Define calendar
            MPXCalendarHours work = getCalHours(from);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime point = origin.Add(from.TimeOfDay);
            if (point == point.Date)
            {
                return TimeSpan.FromHours(work.IntervalTotal).Ticks;
            }
            // Calculate for first interval
            if (work.Interval1 > 0)
            {
                if (point < work.ToTime1 || work.ToTime1 == work.ToTime1.Date)
                {
                    if (point > work.FromTime1) result += work.ToTime1.Subtract(point).Ticks;
                    else result += work.ToTime1.Subtract(work.FromTime1).Ticks;
                }
            }
            // Calculate for second interval
            if (work.Interval2 > 0 && point < work.ToTime2)
            {
                if (point > work.FromTime2) result += work.ToTime2.Subtract(point).Ticks;
                else result += work.ToTime2.Subtract(work.FromTime2).Ticks;
            }
            // Calculate for third interval
            if (work.Interval3 > 0 && point < work.ToTime3)
            {
                if (point > work.FromTime3) result += work.ToTime3.Subtract(point).Ticks;
                else result += work.ToTime3.Subtract(work.FromTime3).Ticks;
            }
            // Return
            return result;
        }

        /// <summary>
        /// Ticks of working time on to's date before its time of day. Midnight also returns the
        /// whole day, which getPreviousDate relies on after stepping to an earlier date.
        /// </summary>
        private long getActualWork(DateTime to)
        {
            // Pad to return
            long result = 0;
            // Check if work day
            if (!isWorkingDate(to))
            {
                // Return the result
                return result;
            }
            // Define calendar
            MPXCalendarHours work = getCalHours(to);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime point = origin.Add(to.TimeOfDay);
            if (point == point.Date)
            {
                return TimeSpan.FromHours(work.IntervalTotal).Ticks;
            }
            // Calculate for third interval
            if (work.Interval3 > 0 && point > work.FromTime3)
            {
                if (point < work.ToTime3) result += point.Subtract(work.FromTime3).Ticks;
                else result += work.ToTime3.Subtract(work.FromTime3).Ticks;
            }
            // Calculate for second interval
            if (work.Interval2 > 0 && point > work.FromTime2)
            {
                if (point < work.ToTime2) result += point.Subtract(work.FromTime2).Ticks;
                else result += work.ToTime2.Subtract(work.FromTime2).Ticks;
            }
            // Calculate for first interval - careful to hours calculation in MS Project
            if (work.Interval1 > 0 && point > work.FromTime1)
            {
                if (point < work.ToTime1 || work.ToTime1 == work.ToTime1.Date) result += point.Subtract(work.FromTime1).Ticks;
                else result += work.ToTime1.Subtract(work.FromTime1).Ticks;
            }
            // Return
            return result;
        }

        /// <summary>
        /// Ticks of working time between two times of day, taking the hours from from's date; each
        /// interval adds its overlap with [start, finish]. The date of 'to' is ignored, so callers
        /// pass a 'to' on the same date. Example on an 08-12/13-17 day, 10:00 to 14:00: 2 + 1
        /// hours.
        /// </summary>
        private long getWork(DateTime from, DateTime to)
        {
            // Pad to calculate
            long result = 0;
            // Define calendar
            MPXCalendarHours work = getCalHours(from);
            // Work with time
            DateTime origin = DateTime.MinValue;
            DateTime start = origin.Add(from.TimeOfDay);
            DateTime finish = origin.Add(to.TimeOfDay);
            if (start < finish)
            {
                // Calculate shared for first interval
                if (work.Interval1 > 0)
                {
                    DateTime _start = work.FromTime1 > start ? work.FromTime1 : start;
                    DateTime _finish = work.ToTime1 < finish ? work.ToTime1 : finish;
                    if (_start < _finish) result += _finish.Subtract(_start).Ticks;
                }
                // Calculate shared for second interval
                if (work.Interval2 > 0)
                {
                    DateTime _start = work.FromTime2 > start ? work.FromTime2 : start;
                    DateTime _finish = work.ToTime2 < finish ? work.ToTime2 : finish;
                    if (_start < _finish) result += _finish.Subtract(_start).Ticks;
                }
                // Calculate shared for third interval
                if (work.Interval3 > 0)
                {
                    DateTime _start = work.FromTime3 > start ? work.FromTime3 : start;
                    DateTime _finish = work.ToTime3 < finish ? work.ToTime3 : finish;
                    if (_start < _finish) result += _finish.Subtract(_start).Ticks;
                }
            }
            // Return
            return result;
        }

        /// <summary>
        /// Working time from start to finish: the remaining work of every day before finish's date,
        /// counted from midnight after the first day, plus the work on finish's day up to its time.
        /// Reversed or equal arguments give zero.
        /// </summary>
        public TimeSpan getTimeSpan(DateTime start, DateTime finish)
        {
            // Timespan validate
            if (start.Ticks >= finish.Ticks) return new TimeSpan(0);
            // Pad to calculate
            long result = 0;
            // Iterate
            while (start.Date < finish.Date)
            {
                result += getRemainingWork(start);
                start = start.Date.AddDays(1);
            }
            // Apply remaining work
            result += getWork(start, finish);
            // Return
            return new TimeSpan(result);
        }

        /// <summary>
        /// Same walk as getTimeSpan, except that each day's remaining work is reduced by its
        /// overlap with split periods, which are given as work offsets from the start. past is the
        /// work counted so far and places the day among those offsets. The last day is not reduced.
        /// </summary>
        internal TimeSpan getDuration(DateTime start, DateTime finish, List<Task.Split> splits)
        {
            // Timespan validate
            if (start.Ticks >= finish.Ticks) return new TimeSpan(0);
            // Pad to calculate
            long result = 0;
            long past = 0;
            // Iterate
            while (start.Date < finish.Date)
            {
                long next = getRemainingWork(start);
                long track = this.RemainingDiff(past, next, splits);
                past += next;
                result += next;
                result -= track;
                start = start.Date.AddDays(1);
            }
            // Apply remaining work
            result += getWork(start, finish);
            // Return
            return new TimeSpan(result);
        }

        internal DateTime getDate(DateTime date, TimeSpan span, List<Task.Split> splits)
        {
            // Validate 0
            if (span.Ticks == 0) return date;
            // Validate < 0
            if (span.Ticks < 0) return getPreviousDate(date, span, splits);
            // Validate > 0
            return getNextDate(date, span, splits);
        }

        /// <summary>
        /// Forward walk like getNextDate, except that split periods do not use up the span: a day's
        /// overlap with a split is added back to duration. Example with 8-hour days and a split
        /// over offsets 6h-8h, asking 10 hours: day one overlaps 2 hours, so 10 - 8 + 2 = 4 hours
        /// remain for the second day.
        /// </summary>
        private DateTime getNextDate(DateTime from, TimeSpan span, List<Task.Split> splits)
        {
            // Resolve as TimeSpan.Ticks
            long duration = span.Ticks;
            long remaining = 0;
            // Calculate
            while (duration > 0)
            {
                // Define start
                long next = getRemainingWork(from);
                // Define difference
                long track = this.RemainingDiff(remaining, next, splits);
                // Check total
                if (duration + track > next)
                {
                    // Adjust remaining
                    duration -= next;
                    duration += track;
                    // Go to next day
                    from = from.AddDays(1).Date;
                    // Add split date itinterval
                    remaining = remaining + next;
                }
                else
                {
                    // Get remaining split part
                    track = this.RemainingFinish(remaining, duration, splits);
                    // Add remaining to duration (0 by default)
                    from = getNextTime(from, new TimeSpan(duration + track));
                    // Force duration off
                    duration = 0;
                }
            }
            // Return the result
            return from;
        }

        /// <summary>
        /// Backward walk in which remaining is the offset of the current position from the start
        /// and falls by each day's finished work. PastDiff gives the day's overlap with a split,
        /// which is added back to duration.
        /// </summary>
        private DateTime getPreviousDate(DateTime to, TimeSpan span, List<Task.Split> splits)
        {
            // Make negative duration positive
            long duration = span.Negate().Ticks;
            long remaining = duration;
            // Offsets count from the start, so the end lies at the span plus all split lengths.
            foreach (Task.Split i in splits) remaining += i.Span().Ticks;
            // Calculate
            while (duration > 0)
            {
                // Careful to specific rounding - set it to the previous day to use getActualWork
                if (to == to.Date) to = to.AddDays(-1).Date;
                // Get 
                long length = getActualWork(to);
                // Calc track
                long track = PastDiff(remaining, length, splits);
                // Calc
                if (duration + track > length)
                {
                    // Adjust remaining
                    duration -= length;
                    duration += track;
                    // Go to one day back
                    to = to.Date;
                    // Adjust remaining
                    remaining = remaining - length;
                }
                else
                {
                    // More correction to behind daylight splits
                    track = PastStart(remaining, duration, splits);
                    // Add remaining to duration (0 by default)
                    to = getPreviousTime(to, new TimeSpan(duration + track));
                    // Force duration off
                    duration = 0;
                }
            }
            // Return the result
            return to;
        }

        /// <summary>
        /// Overlap between the work window [past, past + duration] and the first split that ends
        /// after past; later splits are not considered. Example: a split over 6h-8h with past 0 and
        /// duration 8h gives 2h.
        /// </summary>
        private long RemainingDiff(long past, long duration, List<Task.Split> splits)
        {
            foreach (Task.Split i in splits)
            {
                if (i.toFinish.Ticks > past)
                {
                    if (i.fromStart.Ticks >= past + duration) return 0; else return Math.Min(past + duration, i.toFinish.Ticks) - Math.Max(past, i.fromStart.Ticks);
                }
            }
            return 0;
        }

        /// <summary>
        /// Ticks that push the landing point past a split the window reaches: from past to that
        /// split's end, or 0 when the split starts at or after past + duration.
        /// </summary>
        private long RemainingFinish(long past, long duration, List<Task.Split> splits)
        {
            foreach (Task.Split i in splits)
            {
                if (i.toFinish.Ticks > past)
                {
                    if (i.fromStart.Ticks >= past + duration) return 0;
                    else return i.toFinish.Ticks - past;
                }
            }
            return 0;
        }

        /// <summary>
        /// Backward overlap of the window [past - duration, past] with the first split that starts
        /// before past.
        /// </summary>
        private long PastDiff(long past, long duration, List<Task.Split> splits)
        {
            foreach (Task.Split i in splits)
            {
                if (past > i.fromStart.Ticks)
                {
                    if (past - duration >= i.toFinish.Ticks) return 0; else return Math.Min(past, i.toFinish.Ticks) - Math.Max(past - duration, i.fromStart.Ticks);
                }
            }
            return 0;
        }

        /// <summary>
        /// Ticks from that split's start back to past, added so the landing point moves in front of
        /// the split.
        /// </summary>
        private long PastStart(long past, long duration, List<Task.Split> splits)
        {
            foreach (Task.Split i in splits)
            {
                if (past > i.fromStart.Ticks)
                {
                    if (past - duration >= i.toFinish.Ticks) return 0; else return past - i.fromStart.Ticks;
                }
            }
            return 0;
        }

        /// <summary>
        /// Exceptions tools section
        /// </summary>
        public bool HasExceptions()
        {
            return (m_exceptions.Count > 0);
        }

        /// <summary>
        /// Deep-copies the exceptions through their Clone while keeping Index, keyed by the running
        /// count so the first copy gets key 0.
        /// </summary>
        public SortedList CloneExceptions()
        {
            SortedList result = new SortedList();
            foreach (MPXCalendarException exception in this.Exceptions)
            {
                MPXCalendarException item = exception.Clone();
                item.Index = exception.Index;
                result.Add(result.Count, item);
            }
            return result;
        }

        /// <summary>
        /// Replaces the list as a whole with the stored values; Index values are taken as stored,
        /// and no MAX_EXCEPTIONS check is made.
        /// </summary>
        public void RestoreExceptions(SortedList list)
        {
            m_exceptions = list.Values.Cast<MPXCalendarException>().ToList();
        }

        /// <summary>
        /// Work weeks tools section
        /// </summary>
        public bool HasWorkWeeks()
        {
            return (m_weeks.Count > 0);
        }

        /// <summary>
        /// Same snapshot as CloneExceptions, for work weeks.
        /// </summary>
        public SortedList CloneWorkWeeks()
        {
            SortedList result = new SortedList();
            foreach (MPXCalendarWorkWeek week in this.WorkWeeks)
            {
                MPXCalendarWorkWeek item = week.Clone();
                item.Index = week.Index;
                result.Add(result.Count, item);
            }
            return result;
        }

        /// <summary>
        /// Replaces the work-week list as a whole with the stored values.
        /// </summary>
        public void RestoreWorkWeeks(SortedList list)
        {
            m_weeks = list.Values.Cast<MPXCalendarWorkWeek>().ToList();
        }



        /// <summary>
        /// Working hours between two instants, in either order, from the hours objects' untilEnd
        /// and fromStart. For the same day it is the difference of the hours left after each
        /// instant; otherwise the hours left on the start day plus those passed on the finish day,
        /// plus IntervalTotal for every day strictly between.
        /// </summary>
        public double GetIntervalDuration(DateTime start, DateTime finish)
        {
            // Pad calculate work dates covers - proceed by hours
            double result = 0;
            // Define calendars
            MPXCalendarHours fromTime, toTime;
            // Force well distinguished direction
            if (start > finish)
            {
                DateTime date = finish;
                finish = start;
                start = date;
            }
            // Calculate start date...finish date interval work
            if (start.Date == finish.Date)
            {
                // Dates refrer to the same day
                fromTime = getCalHours(start);
                result = fromTime.untilEnd(start) - fromTime.untilEnd(finish);
            }
            else
            {
                // Dates refrer to the different days
                fromTime = getCalHours(start);
                toTime = getCalHours(finish);
                result = fromTime.untilEnd(start) + toTime.fromStart(finish);
            }
            // Iterate the rest of timeline
            // Apply previous calculations to fromTime
            for (DateTime i = start.Date.AddDays(1); i < finish.Date; i = i.AddDays(1)) result += getCalHours(i).IntervalTotal;
            // Return
            return result;
        }

        /// <summary>
        /// Same sum as GetIntervalDuration, but it stops at the first positive amount, so it tells
        /// whether any working time lies between the two instants.
        /// </summary>
        public bool isWorkingRange(DateTime start, DateTime finish)
        {
            // Pad calculate work dates covers - proceed by hours
            double result = 0;
            // Define calendars
            MPXCalendarHours fromTime, toTime;
            // Force well distinguished direction
            if (start > finish)
            {
                DateTime date = finish;
                finish = start;
                start = date;
            }
            // Calculate start date...finish date interval work
            if (start.Date == finish.Date)
            {
                // Dates refrer to the same day
                fromTime = getCalHours(start);
                result = fromTime.untilEnd(start) - fromTime.untilEnd(finish);
            }
            else
            {
                // Dates refrer to the different days
                fromTime = getCalHours(start);
                toTime = getCalHours(finish);
                result = fromTime.untilEnd(start) + toTime.fromStart(finish);
            }
            // Check interval at early state
            if (result > 0) return true;
            // Iterate the rest of timeline
            // Apply previous calculations to fromTime
            for (DateTime i = start.Date.AddDays(1); i < finish.Date; i = i.AddDays(1))
            {
                result += getCalHours(i).IntervalTotal;
                if (result > 0) return true;
            }
            // Return
            return false;
        }

        /// <summary>
        /// A date counts as working when the hours chosen by getCalHours have a positive total, so
        /// exceptions and work weeks override the weekday flags in m_days.
        /// </summary>
        public bool isWorkingDate(DateTime date)
        {
            MPXCalendarHours calHours = this.getCalHours(date);
            return (calHours.IntervalTotal > 0);
        }

        /// <summary>
        /// Skips forward day by day, to midnight, while untilEnd reports no work left. It then
        /// raises the time of day to the start of the interval it comes before; a time inside an
        /// interval, or after the last one, is kept.
        /// </summary>
        public DateTime getNextWorkingDate(DateTime _start)
        {
            DateTime result = _start;
            MPXCalendarHours work = getCalHours(result);
            while (work.untilEnd(result) == 0)
            {
                result = result.AddDays(1).Date;
                work = getCalHours(result);
            }
            // 60 × 60 × 24 × 1000 × 10000 = 864,000,000,000 ticks per day, so the modulo gives the
            // time of day in ticks.
            long time = result.Ticks % (60L * 60 * 24 * 1000 * 10000);
            if (time <= work.FromTime1.Ticks) time = work.FromTime1.Ticks; // Raise to first interval start
            else
                if (time > work.ToTime1.Ticks && time <= work.FromTime2.Ticks) time = work.FromTime2.Ticks; // Raise to second interval start
            else
                    if (time > work.ToTime2.Ticks && time <= work.FromTime3.Ticks) time = work.FromTime3.Ticks; // Raise to third interval start
            return new DateTime(result.Date.Ticks + time);
        }

        /// <summary>
        /// Get standard interval
        /// </summary>
        /// <returns>Interval timespan</returns>
        internal TimeSpan GetDefaultDuration()
        {
            // Hours[1] is Monday, so the default duration is Monday's working total; a null Monday
            // entry throws NullReferenceException.
            return TimeSpan.FromHours(Hours[1].IntervalTotal);
        }

        /// <summary>
        /// Switch base calendar
        /// </summary>
        internal void ChangeBaseCalendar(MPXCalendar baseCalendar)
        {
            // Ignores null targets, ignores the call when this calendar is a base, and ignores
            // targets that are not base calendars.
            if (baseCalendar == null) return;
            if (IsBaseCalendar || !baseCalendar.IsBaseCalendar) return;
            //
            MPXCalendar oldBaseCalendar = BaseCalendar;
            // Reading BaseCalendar resolves the current base first, so the old base may be the
            // default fallback.
            if (baseCalendar == oldBaseCalendar) return;
            for (int i = 0; i < oldBaseCalendar.Hours.Count(); i++)
            {
                // Only weekday slots still holding the old base's hours entry (tested with ==) are
                // switched, together with their flags; slots this calendar replaced keep their own
                // hours and flag.
                if (this.Hours[i] == oldBaseCalendar.Hours[i])
                {
                    this.Hours[i] = baseCalendar.Hours[i];
                    this.Days[i] = baseCalendar.Days[i];
                }
            }
            m_BaseCalendar = baseCalendar;
            m_BaseCalendarName = baseCalendar.Name;
            m_BaseCalendarUniqueID = baseCalendar.UniqueID;
        }

        /// <summary>
        /// Serialization steps in a fixed order. SetSaveStandard must run first, because
        /// CalendarData and AddCalendarFixedMeta read m_isStandard and AddDefaultWeekData reads
        /// m_standard. Each later step reads one entry of the parent file's TBkndCal directory and
        /// passes the old bytes and a new record to SetDocumentEntry.
        /// </summary>
        internal void SetData()
        {
            // Calendar is standart or not
            SetSaveStandard();
            // Set fixed meta
            AddCalendarFixedMeta();
            // Set fixed data
            AddCalendarFixedData();
            // Set fixed2 meta
            AddCalendarFixed2Meta();
            // Set fixed2 data
            AddCalendarFixed2Data();
            // Set var meta
            AddCalendarVarMeta();
            // Set var2 data
            AddCalendarVar2Data();
        }

        /// <summary>
        /// A calendar with unique ID 1 writes no fixed record; AddCalendarFixedMeta handles it in
        /// the header instead.
        /// </summary>
        internal void AddCalendarFixedData()
        {
            if (this.UniqueID == 1) return;
            // Local variables
            string dir = "TBkndCal";
            string file = "FixedData";
            int step = 12;
            // Get existed bytes
            byte[] data = ParentFile.GetDocumentEntry(1, dir, file);
            // Get empty bytes
            byte[] temp = new byte[step];
            // Sets two ints of the existing bytes, at offsets 64 and 68, to -1 before saving.
            MPPUtility.setInt(data, 64, -1);
            MPPUtility.setInt(data, 68, -1);
            // Register data: unique id, base calendar, resource id
            SetFixedField(8, temp);
            SetFixedField(0, temp);
            SetFixedField(4, temp);
            // Save bytes
            ParentFile.SetDocumentEntry(1, dir, file, data, temp);

        }

        /// <summary>
        /// Builds a 10-byte meta entry for the new fixed record. The int read at offset 12 before
        /// the update becomes the entry's value at 4, the header int at 8 grows by one, and the one
        /// at 12 grows by the 12-byte record length. The shorts at 2 and 8 depend on whether this
        /// is a base calendar and whether it matched the standard.
        /// </summary>
        internal void AddCalendarFixedMeta()
        {
            string dir = "TBkndCal";
            string file = "FixedMeta";
            byte[] data = ParentFile.GetDocumentEntry(1, dir, file);
            // Get count of whole calendars
            int temp = MPPUtility.getInt(data, 12);
            // Check for 1
            MPPUtility.IntAdd(data, 8, 1);
            // Add length
            MPPUtility.IntAdd(data, 12, 12);
            // Vector
            byte[] vector = new byte[10];
            // Set name
            MPPUtility.setShort(vector, 2, (short)(IsBaseCalendar ? (m_isStandard ? 1 : 2) : 1));
            // Set count
            MPPUtility.setInt(vector, 4, temp);
            // Set value
            MPPUtility.setShort(vector, 8, (short)(IsBaseCalendar ? (m_isStandard ? 143 : (207)) : 78));
            
            // Unique ID 1 adds no entry: the header changes are undone, and the two values go into
            // the header at positions 58 and 64 instead.
            if (UniqueID == 1)
            {
                vector = new byte[0];
                MPPUtility.IntAdd(data, 8, -1);
                MPPUtility.IntAdd(data, 12, -12);
                // Replace values
                MPPUtility.setShort(data, 58, (short)(m_isStandard ? 1 : 2));
                MPPUtility.setShort(data, 64, (short)(m_isStandard ? 143 : 207));
            }
            // Save parameters
            ParentFile.SetDocumentEntry(1, dir, file, data, vector);
        }

        /// <summary>
        /// Adds a 48-byte record. Records follow a 192-byte header, so count is the number already
        /// present (288 bytes → 2). The first 16 bytes are copied from the first existing record,
        /// then bytes 2 and 3 are overwritten, byte 3 holding 0x84 plus that count. The two longs
        /// are kept in ID1 and ID2.
        /// </summary>
        internal void AddCalendarFixed2Data()
        {
            if (this.UniqueID == 1) return;
            // Local variables
            string dir = "TBkndCal";
            string file = "Fixed2Data";
            // Auxilary
            const int min = 192;
            int increasing, count, shift, track;
            long id1, id2;
            // Data
            byte[] src = ParentFile.GetDocumentEntry(1, dir, file);
            // Create new copy
            byte[] dst = new byte[48];
            // Get increasing
            increasing = dst.Length;
            // Count bandwidth
            count = (src.Length - min) / increasing;
            // Calculate new shift
            shift = 0x84;
            // 0xAA is always set at byte = 2 at Fixed2Data sections
            track = 0xAA;
            // Get the meaningful bytes
            id1 = MPPUtility.getLong(src, min);
            id2 = MPPUtility.getLong(src, min + 8);
            // Copy the meaningful bytes
            MPPUtility.setLong(dst, 0, id1);
            MPPUtility.setLong(dst, 8, id2);
            // Update it
            MPPUtility.setByte(dst, 3, (byte)(shift + count));
            MPPUtility.setByte(dst, 2, (byte)track);
            // Save the meaningful bytes
            ID1 = MPPUtility.getLong(dst, 0);
            ID2 = MPPUtility.getLong(dst, 8);
            // Expand
            ParentFile.SetDocumentEntry(1, dir, file, src, dst);
        }

        /// <summary>
        /// Meta entry for that record: the old int at 12 becomes the entry's value at 4, the count
        /// at 8 grows by one, and the length at 12 grows by the 48-byte record.
        /// </summary>
        internal void AddCalendarFixed2Meta()
        {
            if (this.UniqueID == 1) return;
            // Local variables
            string dir = "TBkndCal";
            string file = "Fixed2Meta";
            // Auxilary
            byte[] src = ParentFile.GetDocumentEntry(1, dir, file);
            byte[] dst = new byte[10];
            int temp = MPPUtility.getInt(src, 12);
            // Adjust parameters
            MPPUtility.IntAdd(src, 8, 1);
            MPPUtility.IntAdd(src, 12, 48);
            MPPUtility.setInt(dst, 0, 0x00);
            MPPUtility.setInt(dst, 4, temp);
            MPPUtility.setShort(dst, 8, 0x2E);
            // Resave
            ParentFile.SetDocumentEntry(1, dir, file, src, dst);
        }

        /// <summary>
        /// Appends the calendar data entry and then the name entry, each as a 4-byte length
        /// followed by the bytes; an empty data block adds nothing. For unique ID 1 the existing
        /// bytes are replaced by an empty array before saving.
        /// </summary>
        internal void AddCalendarVar2Data()
        {
            // Local variables
            string dir = "TBkndCal";
            string file = "Var2Data";
            // Data
            byte[] c = ParentFile.GetDocumentEntry(1, dir, file);
            byte[] data = new byte[0];
            if (this.UniqueID == 1) c = new byte[0];
            // Set field
            SetVarField(CALENDAR_DATA, ref data);
            SetVarField(CALENDAR_NAME, ref data);
            // Write file
            ParentFile.SetDocumentEntry(1, dir, file, c, data);
        }

        /// <summary>
        /// Builds the meta entries that locate the data and name entries appended by
        /// AddCalendarVar2Data.
        /// </summary>
        internal void AddCalendarVarMeta()
        {
            // Local variables
            string dir = "TBkndCal";
            string file = "VarMeta";
            int step = 24;
            // Data
            byte[] data = ParentFile.GetDocumentEntry(1, dir, file);
            // Unique ID 1: drops the 12 bytes after the 24-byte header, lowers the count at 8 by
            // one and resets the running offset at 20 to 0 before the new entries are computed.
            if (UniqueID == 1)
            {
                // Adjust
                byte[] temp = new byte[data.Length - 12];
                Array.Copy(data, temp, step);
                Array.Copy(data, step + 12, temp, step, temp.Length - step);
                MPPUtility.IntAdd(temp, 8, -1);
                MPPUtility.setInt(temp, 20, 0);
                data = temp;
            }
            // Auxilary
            byte[] vector, dataMeta = SetVarMetaField(CALENDAR_DATA, data), nameMeta = SetVarMetaField(CALENDAR_NAME, data);
            // Prepare vector match (data-info)
            vector = new byte[dataMeta.Length + nameMeta.Length];
            // Start with CALENDAR_NAME (not CALENDAR_DATA), following switch branch sequence
            Array.Copy(nameMeta, vector, nameMeta.Length);
            // The offsets inside the two entries come from the order of the SetVarMetaField calls
            // in the declaration, data first and then name, which matches the order in which
            // AddCalendarVar2Data writes them.
            Array.Copy(dataMeta, 0, vector, nameMeta.Length, dataMeta.Length);
            // Write file
            ParentFile.SetDocumentEntry(1, dir, file, data, vector);
        }

        /// <summary>
        /// Refreshes the stored base ID from the base calendar's current unique ID, resolving
        /// BaseCalendar if needed.
        /// </summary>
        internal void UpdateBaseUID()
        {
            if (!this.IsBaseCalendar) m_BaseCalendarUniqueID = BaseCalendar.UniqueID;
        }

        /// <summary>
        /// Common SetFixedField method
        /// </summary>
        /// <param name="fieldId">Internal field id</param>
        internal void SetFixedField(int fieldId, byte[] data)
        {
            // Writes one int into the 12-byte fixed record at the offset equal to fieldId; any
            // other fieldId writes nothing.
            switch (fieldId)
            {
                // Base calendar
                case 0:
                    // Base IDs that are not positive, including -1 for base calendars, are written
                    // as 0.
                    int uid = m_BaseCalendarUniqueID > 0 ? m_BaseCalendarUniqueID : 0;
                    MPPUtility.setInt(data, 0, uid);
                    break;
                // Resource id
                case 4:
                    MPPUtility.setInt(data, 4, m_ResourceID);
                    break;
                // Unique id
                case 8:
                    MPPUtility.setInt(data, 8, m_UniqueID);
                    break;
            }
        }

        /// <summary>
        /// Common SetVarField method
        /// </summary>
        /// <param name="fieldId">Internal field id</param>
        internal void SetVarField(int fieldId, ref byte[] data)
        {
            // Appends the selected field through addKey; an empty value appends nothing.
            switch (fieldId)
            {
                case CALENDAR_NAME:
                    addKey(ref data, ParentFile.getData(m_Name, true));
                    break;
                case CALENDAR_DATA:
                    addKey(ref data, CalendarData());
                    break;
            }
        }

        /// <summary>
        /// Common SetVarMetaField method
        /// </summary>
        /// <param name="fieldId">Internal field id</param>
        internal byte[] SetVarMetaField(int fieldId, byte[] oldData)
        {
            // Set vector
            byte[] vector = new byte[12];

            // k is the offset where this entry's bytes start. The running offset at 20 in oldData
            // then moves past the entry's bytes plus its 4-byte length prefix, matching what
            // addKey appends, so 30 name bytes move it by 34. Each call also raises the entry
            // count at 8 by one.
            int k = MPPUtility.getInt(oldData, 20);
            switch (fieldId)
            {
                case CALENDAR_NAME:
                    byte[] name = ParentFile.getData(m_Name, true);
                    MPPUtility.IntAdd(oldData, 20, name.Length + 4);
                    MPPUtility.setShort(vector, 8, 0x01);
                    break;
                case CALENDAR_DATA:
                    byte[] calendarData = CalendarData();
                    // return empty array if there is nothing to save - handled on the adding level
                    if (calendarData.Length == 0) return new byte[0];
                    MPPUtility.IntAdd(oldData, 20, calendarData.Length + 4);
                    MPPUtility.setShort(vector, 8, 0x08);
                    break;
            }
            //
            MPPUtility.setInt(vector, 0, m_UniqueID);
            // Layout of the 12-byte entry: unique ID at 0, data offset at 4, field tag at 8 and a
            // fixed short at 10.
            MPPUtility.setInt(vector, 4, k);
            // Unknown
            MPPUtility.setShort(vector, 10, 0xD40);
            // Extend metafile
            MPPUtility.IntAdd(oldData, 8, 1);
            // Return
            return vector;
        }

        /// <summary>
        /// Appends a 4-byte length and the value, replacing data with a longer array, and returns
        /// the number of bytes added. Example: 10 existing bytes and a 6-byte value give 20 bytes,
        /// with the length at 10 and the value at 14, and the method returns 10. An empty value
        /// changes nothing and returns 0.
        /// </summary>
        internal int addKey(ref byte[] data, byte[] value)
        {
            int length = 0;
            //
            if (value.Length == 0)
                return 0;
            // Calculate value length
            length = value.Length + 4;
            // Push the new key
            byte[] temp = new byte[data.Length + length];
            Array.Copy(data, temp, data.Length);
            MPPUtility.setInt(temp, data.Length, value.Length);
            Array.Copy(value, 0, temp, data.Length + 4, value.Length);
            data = temp;
            // Return length
            return length;
        }

        /// <summary>
        /// Builds a file-bound calendar with U.S. standard flags and hours; this calendar counts as
        /// standard only if all seven days match it and it has no exceptions or work weeks.
        /// </summary>
        private void SetSaveStandard()
        {
            // Create new standard by default
            m_standard = new MPXCalendar(m_ParentFile);
            // Get u.s. standard
            m_standard.SetUSStandard();
            // Check whether the calendar is standard
            m_isStandard = SameCalendar(m_standard) && !HasExceptions() && !HasWorkWeeks();
        }

        /// <summary>
        /// Compares with a calendar built by SetStandard, which follows the file's standard
        /// calendar when there is one.
        /// </summary>
        internal bool IsStandard()
        {
            MPXCalendar standard = new MPXCalendar(m_ParentFile);
            standard.SetStandard();
            return (SameCalendar(standard));
        }

        /// <summary>
        /// Compares with a calendar built by SetUSStandard, which ignores the file's settings.
        /// </summary>
        internal bool IsUSStandard()
        {
            MPXCalendar standard = new MPXCalendar(m_ParentFile);
            standard.SetUSStandard();
            return (SameCalendar(standard));
        }

        /// <summary>
        /// True only when every one of the seven weekday flags and hour sets matches; stops at the
        /// first difference.
        /// </summary>
        public bool SameCalendar(MPXCalendar standard)
        {
            bool result = true;
            for (int i = 0; i < 7; i++)
            {
                result &= this.SameDay(i, standard);
                if (result == false) break;
            }
            return result;
        }

        /// <summary>
        /// index is 0-based, Sunday = 0.
        /// </summary>
        public bool SameDay(int index, MPXCalendar standard)
        {
            return (this.m_days[index] == standard.m_days[index]) && (this.SameHours(this.m_hours[index], standard.m_hours[index]));
        }

        /// <summary>
        /// Compares start and end of all three intervals; a missing hours object on either side
        /// counts as different.
        /// </summary>
        private bool SameHours(MPXCalendarHours hours1, MPXCalendarHours hours2)
        {
            if ((hours1 == null) || (hours2 == null)) return false;
            return (hours1.FromTime1 == hours2.FromTime1) && (hours1.ToTime1 == hours2.ToTime1)
                && (hours1.FromTime2 == hours2.FromTime2) && (hours1.ToTime2 == hours2.ToTime2)
                && (hours1.FromTime3 == hours2.FromTime3) && (hours1.ToTime3 == hours2.ToTime3);
        }

        /// <summary>
        /// Constructor per als helpers
        /// </summary>
        public MPXCalendar()
        {
            // Parameterless helper with U.S. standard flags and hours and no parent file;
            // SetDefaultIntervals(0) does not need a file.
            m_hours = new MPXCalendarHours[7];
            m_days = new int[7];
            m_exceptions = new List<MPXCalendarException>();
            m_weeks = new List<MPXCalendarWorkWeek>();
            //
            SetUSStandard();
        }

        /// <summary>
        /// Constructor per al helpers
        /// </summary>
        public MPXCalendar(MPPFile file)
        {
            // Leaves every flag at 0 (NON_WORKING), every hours slot null and m_IsBaseCalendar
            // false; callers such as SetSaveStandard fill it with SetStandard or SetUSStandard.
            m_ParentFile = file;
            m_hours = new MPXCalendarHours[7];
            m_days = new int[7];
            m_exceptions = new List<MPXCalendarException>();
            m_weeks = new List<MPXCalendarWorkWeek>();
        }

        public void SetStandard()
        {
            // With a file standard calendar, every day gets the file's default intervals and the
            // flags are copied from it, so non-working days also get intervals. Otherwise Monday
            // to Friday work, and only those days get default intervals.
            MPXCalendar pStandard = m_ParentFile != null ? m_ParentFile.BaseStandardCalendar : null;
            if (pStandard != null)
            {
                for (int i = 0; i < 7; i++)
                {
                    this.addCalendarHours(i + 1).SetDefaultIntervals(m_ParentFile);
                    m_days[i] = pStandard.Days[i];
                }
            }
            else
            {
                // Set up a standard calendar
                //
                this.SetWorkingDay(Day.SUNDAY, (short)NON_WORKING);
                this.SetWorkingDay(Day.MONDAY, (short)WORKING);
                this.SetWorkingDay(Day.TUESDAY, (short)WORKING);
                this.SetWorkingDay(Day.WEDNESDAY, (short)WORKING);
                this.SetWorkingDay(Day.THURSDAY, (short)WORKING);
                this.SetWorkingDay(Day.FRIDAY, (short)WORKING);
                this.SetWorkingDay(Day.SATURDAY, (short)NON_WORKING);

                for (int i = 1; i <= 7; i++)
                {
                    MPXCalendarHours calHours = this.addCalendarHours(i);
                    //
                    if (this.isWorkingDay(i))
                    {
                        calHours.SetDefaultIntervals(m_ParentFile);
                    }
                }
            }
        }

        public void SetUSStandard()
        {
            // Same shape as SetStandard's fallback branch, but the intervals come from
            // SetDefaultIntervals(0) instead of the file.
            this.SetWorkingDay(Day.SUNDAY, (short)NON_WORKING);
            this.SetWorkingDay(Day.MONDAY, (short)WORKING);
            this.SetWorkingDay(Day.TUESDAY, (short)WORKING);
            this.SetWorkingDay(Day.WEDNESDAY, (short)WORKING);
            this.SetWorkingDay(Day.THURSDAY, (short)WORKING);
            this.SetWorkingDay(Day.FRIDAY, (short)WORKING);
            this.SetWorkingDay(Day.SATURDAY, (short)NON_WORKING);

            for (int i = 1; i <= 7; i++)
            {
                MPXCalendarHours calHours = this.addCalendarHours(i);
                //
                if (this.isWorkingDay(i))
                {
                    calHours.SetDefaultIntervals(0);
                }
            }
        }

        /// <summary>
        /// Empty for a standard calendar, which makes SetVarMetaField and addKey skip the data
        /// entry; otherwise the week, exception and work-week blocks joined in that order. Relies
        /// on m_isStandard being set by SetSaveStandard.
        /// </summary>
        private byte[] CalendarData()
        {
            // Skip coding standard
            if (m_isStandard) return new byte[0];
            // Code None-U.S. Standard
            byte[] result;
            // Store pieces of bit by bit
            List<byte[]> data = new List<byte[]>();
            // Default week...........for each weekday (7) - 0x3C bytes
            AddDefaultWeekData(data);
            // Day exceptions.....0x04 bytes + each exception is 0x5C bytes length
            AddExceptionsData(data);
            // Workweeks...........0x04 bytes + each workweek is 0x10 bytes length + 0x08 bytes per weekday * 7 weekdays
            AddWorkWeeksData(data);
            // Combine data to bytes
            result = Combine(data);
            // Return
            return result;
        }

        /// <summary>
        /// Joins the blocks in list order into one array sized by their total length.
        /// </summary>
        private byte[] Combine(List<byte[]> arrays)
        {
            byte[] rv = new byte[arrays.Sum(x => x.Length)];
            int offset = 0;
            foreach (byte[] array in arrays)
            {
                Buffer.BlockCopy(array, 0, rv, offset, array.Length);
                offset += array.Length;
            }
            return rv;
        }

        /// <summary>
        /// Writes one 60-byte record per weekday, starting with Sunday. The leading flag compares
        /// each day with m_standard for a base calendar and with the base calendar's hours for a
        /// derived one.
        /// </summary>
        private void AddDefaultWeekData(List<byte[]> dataList)
        {
            // Storage bytebuffer definition
            byte[] calByte;
            // Ebnable to allow base calendar validation on the "standard" Calendar
            MPXCalendar saveStandard = IsBaseCalendar ? m_standard : m_BaseCalendar;
            // Step
            int step = 0x3c;
            // Get all - write them all
            for (int i = 0; i < 7; i++)
            {
                // Get missed
                calByte = new byte[step];
                // Use correct standard - U.S. or Non U.S.
                SetCalendarHoursData(calByte, 0, m_hours[i], saveStandard.m_hours[i]);
                // Write the default week
                dataList.Add(calByte);
            }
        }

        /// <summary>
        /// Encodes a day's hours at offset: a flag at 0 for whether they match the reference, the
        /// interval count at 2, the total at 4, start times at 8, 10 and 12, lengths at 20, 24 and
        /// 28, and running totals at 40, 44 and 48. Only intervals with positive length are
        /// written. Example on an 08-12/13-17 day: count 2, total 8, lengths 4 and 4, running
        /// totals 4 and 8.
        /// </summary>
        private void SetCalendarHoursData(byte[] data, int offset, MPXCalendarHours hours, MPXCalendarHours standardHours = null)
        {
            short i = 0;
            // A null reference makes the flag false, since SameHours treats null as different.
            MPPUtility.setBool(data, offset, SameHours(hours, standardHours));
            if (hours.Interval1 > 0)
            {
                i++;
                MPPUtility.setTime(data, offset + 8, hours.FromTime1);
                MPPUtility.setDuration(data, offset + 20, hours.Interval1);
                MPPUtility.setDuration(data, offset + 40, hours.Interval1);
            }
            if (hours.Interval2 > 0)
            {
                i++;
                MPPUtility.setTime(data, offset + 10, hours.FromTime2);
                MPPUtility.setDuration(data, offset + 24, hours.Interval2);
                MPPUtility.setDuration(data, offset + 44, hours.Interval1 + hours.Interval2);
            }
            if (hours.Interval3 > 0)
            {
                i++;
                MPPUtility.setTime(data, offset + 12, hours.FromTime3);
                MPPUtility.setDuration(data, offset + 28, hours.Interval3);
                MPPUtility.setDuration(data, offset + 48, hours.Interval1 + hours.Interval2 + hours.Interval3);
            }
            //
            MPPUtility.setShort(data, offset + 2, i);
            MPPUtility.setDuration(data, offset + 4, hours.IntervalTotal);
        }

        /// <summary>
        /// Exceptions data to write
        /// 0.  4 bytes - exceptions count
        /// N = 92 bytes per exceptions: (0.) 2 + (2.) 2
        /// </summary>
        /// <param name="dataList">Data packet to extend</param>
        private void AddExceptionsData(List<byte[]> dataList)
        {
            // Exception count vector
            byte[] excCount = new byte[4];
            // The count is written even when there are no exceptions, so the block always has at
            // least these 4 bytes.
            MPPUtility.setInt(excCount, 0, m_exceptions.Count);
            dataList.Add(excCount);
            // Further processing should be done only it the nonempty exceptions list
            if (HasExceptions())
            {
                byte[] excByte, exceptionData;
                // Each record is 0x5C = 92 bytes. save counts records and is written at 0x50 plus
                // 8 for a base calendar or plus 1 otherwise.
                int step = 0x5C;
                int save = 0;
                // Get all - write them all
                foreach (MPXCalendarException item in m_exceptions)
                {
                    // Get missed
                    excByte = new byte[step];
                    // Set recurring
                    int recurring = (item.Units == MPXCalendarException.RecurrenceType.Daily) ? 0 : 1;
                    // Get amount
                    item.setOccurrences();
                    // Write from,to values
                    MPPUtility.setDateShort(excByte, 0, item.FromDate);
                    // Dates come first, then the occurrence count refreshed by setOccurrences,
                    // then whether the exception recurs, which is 0 only for Daily.
                    MPPUtility.setDateShort(excByte, 2, item.ToDate);
                    // Give units total
                    MPPUtility.setInt(excByte, 4, item.Occurrences);
                    // Set recurring
                    MPPUtility.setInt(excByte, 8, recurring);
                    // Write hours
                    this.SetCalendarHoursData(excByte, 12, item);
                    // Set units
                    MPPUtility.setInt(excByte, 0x48, (int)item.Units);
                    // Write time units unconvertable to date with base unit
                    switch (item.Units)
                    {
                        case MPXCalendarException.RecurrenceType.Daily:
                            // Daily records store at 0x4C a fixed int that depends only on whether
                            // this is a base calendar.
                            MPPUtility.setInt(excByte, 0x4C, (m_IsBaseCalendar) ? -1 : 0x3EF1C000);
                            break;
                        case MPXCalendarException.RecurrenceType.Weekly:
                            // The recurrence details fill 0x4C to 0x4F; weekly records store
                            // WeekDays as a short and the repeat step Every at 0x4E.
                            MPPUtility.setShort(excByte, 0x4C, (short)(int)item.WeekDays);
                            MPPUtility.setShort(excByte, 0x4E, (short)item.Every);
                            break;
                        case MPXCalendarException.RecurrenceType.Monthly:
                            MPPUtility.setByte(excByte, 0x4C, (byte)item.MonthDay.Day);
                            MPPUtility.setShort(excByte, 0x4E, (short)item.Every);
                            break;
                        case MPXCalendarException.RecurrenceType.MonthlyAdv:
                            MPPUtility.setByte(excByte, 0x4C, (byte)(int)item.MonthWeek);
                            MPPUtility.setByte(excByte, 0x4D, (byte)((int)item.WeekDay + 3));
                            MPPUtility.setShort(excByte, 0x4E, (short)item.Every);
                            break;
                        case MPXCalendarException.RecurrenceType.Yearly:
                            // The month is stored zero-based and the day of month unchanged.
                            MPPUtility.setByte(excByte, 0x4C, (byte)(item.YearDate.Month - 1));
                            MPPUtility.setByte(excByte, 0x4D, (byte)(item.YearDate.Day));
                            break;
                        case MPXCalendarException.RecurrenceType.YearlyAdv:
                            MPPUtility.setByte(excByte, 0x4C, (byte)(item.YearMonth - 1));
                            MPPUtility.setByte(excByte, 0x4D, (byte)(int)item.MonthWeek);
                            MPPUtility.setByte(excByte, 0x4E, (byte)((int)item.WeekDay + 3));
                            break;
                    }
                    // Calculate save pointer
                    MPPUtility.setInt(excByte, 0x50, save + (m_IsBaseCalendar ? 8 : 1));
                    // Write exception data
                    dataList.Add(excByte);
                    // Get extended data if passed
                    if (!String.IsNullOrEmpty(item.SaveName))
                    {
                        // The name goes in its own block right after the record. Its length is
                        // written into the record at 0x58 after the record was added; the list
                        // holds the array reference, so the write still ends up in the output.
                        exceptionData = m_ParentFile.getData(item.SaveName, true);
                        MPPUtility.setInt(excByte, 0x58, exceptionData.Length);
                        // Allign
                        Align(ref exceptionData, 4);
                        // Write exception data
                        dataList.Add(exceptionData);
                    }
                    // Calculate save
                    save++;
                }
            }
        }

        /// <summary>
        /// Workweeks data to write
        /// 0.  4 bytes - workweeks count
        /// N = 60 bytes per workweek: (0.) 8 * 7 weekday + (1.) 2 + (2.) 2 + (3.) 4
        /// </summary>
        /// <param name="dataList">Data packet to extend</param>
        private void AddWorkWeeksData(List<byte[]> dataList)
        {
            // Workweek count vector
            byte[] excCount = new byte[4];
            // Count first. Each work week then writes seven 60-byte day records, compared with
            // this calendar's weekday hours, followed by a 16-byte header with its dates, its
            // position at 4 and its name length at 12, and finally the padded name.
            MPPUtility.setInt(excCount, 0, m_weeks.Count);
            dataList.Add(excCount);
            // Further processing should be done only it the nonempty workweeks list
            if (HasWorkWeeks())
            {
                byte[] weekByte, daysByte, exceptionData;
                int step = 0x3c, count = 0x10;
                int save = 0;
                // Get all - write them all
                foreach (MPXCalendarWorkWeek item in m_weeks)
                {
                    // Get missed - 7 weekdays
                    for (int i = 0; i < 7; i++)
                    {
                        // Get missed
                        daysByte = new byte[step];
                        // Write weekday as default times excluded
                        this.SetCalendarHoursData(daysByte, 0, item.Hours[i], m_hours[i]);
                        // Write workweek weekday
                        dataList.Add(daysByte);
                    }
                    // Get missed
                    weekByte = new byte[count];
                    // It is gives by weekdays
                    MPPUtility.setDateShort(weekByte, 0, item.FromDate);
                    MPPUtility.setDateShort(weekByte, 2, item.ToDate);
                    MPPUtility.setInt(weekByte, 4, save);
                    // Write workweek data
                    dataList.Add(weekByte);
                    // Get extended data if passed
                    if (!String.IsNullOrEmpty(item.SaveName))
                    {
                        // As with exceptions, the length at 12 is written after the header was
                        // added, and the shared array reference carries it into the output.
                        exceptionData = m_ParentFile.getData(item.SaveName, true);
                        // Allign
                        Align(ref exceptionData, 4);
                        // Write workweek name data
                        dataList.Add(exceptionData);
                        // Set length
                        MPPUtility.setInt(weekByte, 12, exceptionData.Length);
                    }
                    // Calculate save
                    save++;
                }
            }
        }

        /// <summary>
        /// Pads with zeros to the next multiple of step: 10 bytes become 12, and 12 stay 12.
        /// </summary>
        private void Align(ref byte[] data, int step)
        {
            if (data.Length % step != 0)
            {
                int length = ((data.Length / step) + 1) * step;
                Array.Resize(ref data, length);
            }
        }
        #endregion
    }
}
