/*
 * Holds the recurring-interval settings for progress lines as public fields: one group each for
 * daily, weekly and monthly repeats, and one for where they begin. All four groups are created
 * with the object, so none is null. The DateTime fields stay at DateTime.MinValue until they are
 * set.
 */
using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Progress lines shown at recurring intervals: daily, weekly or monthly (Value picks which),
    /// from the project start or from a given date.
    /// </summary>
    public class ProgressLinesRecurringIntervals
    {
        public class RecurringDaily
        {
            public int Every;
            public int Day;
        }

        public class RecurringWeekly
        {
            public int Every;
            /// <summary>
            /// Each day has its own flag, and all of them are false until set.
            /// </summary>
            public bool Sun;
            public bool Mon;
            public bool Tue;
            public bool Wed;
            public bool Thu;
            public bool Fri;
            public bool Sat;
        }

        public class RecurringMonthly
        {
            public enum WhenEnum
            {
                FIRST,
                LAST
            }

            public int Value;
            public int DayEvery;
            public int Every;
            public int DayValue;
            public int Type;
            /// <summary>
            /// Defaults to FIRST, the enum's first member, until it is set.
            /// </summary>
            public WhenEnum When;
        }

        public class BeginAtInfo
        {
            public int Begin;
            public DateTime DateCustom;
        }

        public bool Status;
        public int Value;
        public RecurringDaily IntervalDaily = new RecurringDaily();
        public RecurringWeekly IntervalWeekly = new RecurringWeekly();
        public RecurringMonthly IntervalMonthly = new RecurringMonthly();
        public BeginAtInfo BeginAt = new BeginAtInfo();
    }
}
