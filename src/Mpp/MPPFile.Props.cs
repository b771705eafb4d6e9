namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The keys of the project properties that SetProps114 rewrites in the "   114" Props
        /// stream and MPP14File.processProps114 reads back. They share the high word 0x0240 of
        /// the agile keys that the writer fixes (37753823, 37753824 = 0x024013DF, 0x024013E0).
        /// </summary>
        internal static class Props
        {
            internal const int START = 37748737;              // 0x02400001, date
            internal const int FINISH = 37748738;             // 0x02400002, date
            internal const int DATE_STATUS = 37748739;        // 0x02400003, date
            internal const int DATE_LAST_UPDATED = 37748740;  // 0x02400004, date
            internal const int WEEK_START_DAY = 37748741;     // 0x02400005, short
            internal const int NAME = 37748742;               // 0x02400006, UTF-16 string
            internal const int CALENDAR = 37748743;           // 0x02400007, UTF-16 string
            internal const int HOURS_PER_DAY = 37748744;      // 0x02400008, int minutes
            internal const int HOURS_PER_WEEK = 37748745;     // 0x02400009, int minutes
            internal const int DAYS_PER_MONTH = 37748746;     // 0x0240000A, short
            internal const int DURATION_UNITS = 37748747;     // 0x0240000B, short
            internal const int WORK_UNITS = 37748748;         // 0x0240000C, short
            internal const int TASK_TYPE = 37748749;          // 0x0240000D, short
            internal const int TASK_MODE = 37748750;          // 0x0240000E, short
            internal const int CURRENCY_SYMBOL = 37748751;    // 0x0240000F, UTF-16 string
            internal const int CURRENCY_NAME = 37748752;      // 0x02400010, UTF-16 string
            internal const int CURRENCY_PLACEMENT = 37748753; // 0x02400011, short
            internal const int CURRENCY_DIGITS = 37748754;    // 0x02400012, short
            internal const int START_TIME = 37748755;         // 0x02400013, short tenths of a minute
            internal const int END_TIME = 37748756;           // 0x02400014, short tenths of a minute
            internal const int SUBPROJECTS = 37748757;        // 0x02400015, KeyList(0x40) data

            /// <summary>The agile keys, appended by SetProps114 when absent.</summary>
            internal const int AGILE_METHODOLOGY = 37753823;  // 0x024013DF, short
            internal const int AGILE_CUSTOM_DATE = 37753824;  // 0x024013E0, date

            /// <summary>
            /// The keys of the "   214" Props stream (SetProps214). FONTS is the first record:
            /// its value starts at 28 and holds the 68-byte font slots from offset 204 on.
            /// </summary>
            internal const int FONTS_214 = 54525953;          // 0x03400001
            internal const int DEFAULT_VIEW_214 = 54525959;   // 0x03400007, UTF-16 string
            internal const int SHOW_SUMMARY_214 = 54525961;   // 0x03400009, short
            internal const int PAGE_START_214 = 54525981;     // 0x0340001D, date
            internal const int PAGE_FINISH_214 = 54525982;    // 0x0340001E, date

            /// <summary>The custom-field name block of the TBkndTask and TBkndRsc Props.</summary>
            internal const int CUSTOM_FIELDS = 71303169;      // 0x04400001
        }
    }
}
