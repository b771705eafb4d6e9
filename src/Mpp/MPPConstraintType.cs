using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A task's constraint type.
    /// </summary>
    public class MPPConstraintType
    {
        private MPPFile m_file;
        private ConstraintTypeEnum m_value;

        public MPPConstraintType(MPPFile file, ConstraintTypeEnum value)
        {
            m_file = file;
            m_value = value;
        }

        /// <summary>
        /// Field text: the value's name, in any case and with spaces for underscores (e.g.
        /// "Start No Earlier Than"), or its number. Text that does not parse gives the first value.
        /// </summary>
        public MPPConstraintType(string value)
        {
            Enum.TryParse((value ?? string.Empty).Trim().Replace(' ', '_'), true, out m_value);
        }

        public ConstraintTypeEnum Type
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
        /// The value's name, e.g. "AS_SOON_AS_POSSIBLE", which the text constructor reads back.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
