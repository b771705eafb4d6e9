namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's options (Project Options dialog).
    /// </summary>
    public class Options
    {
        public Options()
        {
            Schedule = new ScheduleOptions();
        }

        public ScheduleOptions Schedule { get; }

        /// <summary>
        /// Schedule options: the units in which durations and work are entered.
        /// </summary>
        public class ScheduleOptions
        {
            public TimeUnitsEnum DurationTypeUnits { get; set; } = TimeUnitsEnum.DAYS;

            /// <summary>
            /// A TimeUnitsEnum value as int
            /// </summary>
            public int WorkTypeUnits { get; set; } = (int)TimeUnitsEnum.HOURS;
        }
    }
}
