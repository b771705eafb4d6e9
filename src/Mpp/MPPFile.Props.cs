using System;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The keys of the project properties that SetProps114 rewrites in the "   114" Props
        /// stream. The key numbers are part of the .mpp format and come with the .mpp reader
        /// (process); until then every key throws.
        /// </summary>
        internal static class Props
        {
            internal static int START { get { return Key(); } }
            internal static int FINISH { get { return Key(); } }
            internal static int DATE_STATUS { get { return Key(); } }
            internal static int DATE_LAST_UPDATED { get { return Key(); } }
            internal static int WEEK_START_DAY { get { return Key(); } }
            internal static int NAME { get { return Key(); } }
            internal static int CALENDAR { get { return Key(); } }
            internal static int HOURS_PER_DAY { get { return Key(); } }
            internal static int HOURS_PER_WEEK { get { return Key(); } }
            internal static int DAYS_PER_MONTH { get { return Key(); } }
            internal static int DURATION_UNITS { get { return Key(); } }
            internal static int WORK_UNITS { get { return Key(); } }
            internal static int TASK_TYPE { get { return Key(); } }
            internal static int TASK_MODE { get { return Key(); } }
            internal static int CURRENCY_SYMBOL { get { return Key(); } }
            internal static int CURRENCY_NAME { get { return Key(); } }
            internal static int CURRENCY_PLACEMENT { get { return Key(); } }
            internal static int CURRENCY_DIGITS { get { return Key(); } }
            internal static int START_TIME { get { return Key(); } }
            internal static int END_TIME { get { return Key(); } }
            internal static int SUBPROJECTS { get { return Key(); } }

            private static int Key()
            {
                throw new NotImplementedException("MPPFile.Props: the Props keys of the .mpp reader");
            }
        }
    }
}
