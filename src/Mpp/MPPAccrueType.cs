using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// How a fixed cost or a resource cost accrues: at start, at end or prorated.
    /// </summary>
    public class MPPAccrueType
    {
        private MPPFile m_file;
        private MPPAccrueAtEnum m_value;

        public MPPAccrueType(MPPFile file, MPPAccrueAtEnum value)
        {
            m_file = file;
            m_value = value;
        }

        public MPPAccrueAtEnum AccrueAt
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

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
