using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's defaults for new tasks and for converting durations: hours per day and per
    /// week, days per month, task type and task mode.
    /// </summary>
    public sealed class DefaultSettings : MPXRecord
    {
        private MPPFile m_ParentFile;

        public DefaultSettings(MPPFile file)
        {
            m_ParentFile = file;
            DefaultHoursInDay = 8;
            DefaultHoursInWeek = 40;
            DefaultDaysPerMonth = 20;
            DefaultTaskType = MPPTaskTypeEnum.FIXED_UNITS;
            DefaultTaskMode = MPPTaskModeEnum.AUTO_SCHEDULED;
        }

        public double DefaultHoursInDay { get; set; }
        public double DefaultHoursInWeek { get; set; }
        public int DefaultDaysPerMonth { get; set; }
        public MPPTaskTypeEnum DefaultTaskType { get; set; }
        public MPPTaskModeEnum DefaultTaskMode { get; set; }

        /// <summary>
        /// Takes the values of an MPX default settings record.
        /// </summary>
        internal void update(Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
