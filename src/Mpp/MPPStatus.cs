using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A task's status (complete, on schedule, late, future task), NONE until worked out.
    /// </summary>
    public class MPPStatus
    {
        private MPPFile m_file;
        private MPPStatusTypeEnum m_value = MPPStatusTypeEnum.NONE;

        public MPPStatus(MPPFile file)
        {
            m_file = file;
        }

        public MPPStatusTypeEnum StatusType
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
            return m_value == MPPStatusTypeEnum.NONE ? string.Empty : m_value.ToString();
        }
    }
}
