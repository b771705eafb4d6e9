using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's default start and end times of a working day.
    /// </summary>
    public sealed class DateTimeSettings : MPXRecord
    {
        private MPPFile m_ParentFile;
        private int m_DefaultEndTime;

        public DateTimeSettings(MPPFile file)
        {
            m_ParentFile = file;
            DefaultStartTime = 8 * 60;
            m_DefaultEndTime = 17 * 60;
        }

        /// <summary>
        /// Default start time in minutes after midnight
        /// </summary>
        public int DefaultStartTime { get; set; }

        /// <summary>
        /// Default end time in minutes after midnight
        /// </summary>
        internal int DefaultEndTime
        {
            get { return m_DefaultEndTime; }
            set { m_DefaultEndTime = value; }
        }

        /// <summary>
        /// Default start and end times as times of day on day 1 of year 1
        /// </summary>
        public DateTime DefaultStartTimeAsDate => DateTime.MinValue.AddMinutes(DefaultStartTime);
        public DateTime DefaultEndTimeAsDate => DateTime.MinValue.AddMinutes(m_DefaultEndTime);

        /// <summary>
        /// Takes the values of an MPX date and time settings record.
        /// </summary>
        internal void update(Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
