/*
 * Holds one resource type value tied to a file; the value is set at construction and may later be
 * replaced through ResourceType.
 */
using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A resource's type: work, material or cost.
    /// </summary>
    public class MPPResourceType
    {
        private MPPFile m_file;
        private MPPResourceTypeEnum m_value;

        public MPPResourceType(MPPFile file, MPPResourceTypeEnum value)
        {
            m_file = file;
            m_value = value;
        }

        public MPPResourceTypeEnum ResourceType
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
            // Gives the enum member's name, or its number when the value has no named member.
            return m_value.ToString();
        }
    }
}
