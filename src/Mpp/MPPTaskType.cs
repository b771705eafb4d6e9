using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A task's type: fixed units, fixed duration or fixed work.
    /// </summary>
    public class MPPTaskType
    {
        private MPPFile m_file;
        private MPPTaskTypeEnum m_value;

        public MPPTaskType(MPPFile file, MPPTaskTypeEnum value)
        {
            m_file = file;
            m_value = value;
        }

        /// <summary>
        /// Field text: the value's name, in any case and with spaces for underscores (e.g.
        /// "Fixed Duration"), or its number. Text that does not parse gives the first value.
        /// </summary>
        public MPPTaskType(MPPFile file, string value)
        {
            m_file = file;
            Enum.TryParse((value ?? string.Empty).Trim().Replace(' ', '_'), true, out m_value);
        }

        public MPPTaskTypeEnum TaskType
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
        /// The value's name, e.g. "FIXED_UNITS", which the text constructor reads back.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
