using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A task's scheduling mode, auto or manual.
    /// </summary>
    public class MPPTaskMode
    {
        private MPPFile m_file;
        private MPPTaskModeEnum m_value;

        public MPPTaskMode(MPPFile file, MPPTaskModeEnum value)
        {
            m_file = file;
            m_value = value;
        }

        /// <summary>
        /// Field text: the value's name, in any case and with spaces for underscores (e.g.
        /// "Manually Scheduled"), or its number. Text that does not parse gives the first value.
        /// </summary>
        public MPPTaskMode(MPPFile file, string value)
        {
            m_file = file;
            Enum.TryParse((value ?? string.Empty).Trim().Replace(' ', '_'), true, out m_value);
        }

        public MPPTaskModeEnum TaskMode
        {
            get
            {
                return m_value;
            }

            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// The value's name, e.g. "AUTO_SCHEDULED", which the text constructor reads back.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
