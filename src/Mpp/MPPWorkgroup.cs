/*
 * Wraps a resource's workgroup messaging setting as an enum value that Workgroup reads and
 * replaces and ToString shows.
 */
using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A resource's workgroup messaging setting.
    /// </summary>
    public class MPPWorkgroup
    {
        private MPPFile m_file;
        private MPPWorkgroupEnum m_value;

        public MPPWorkgroup(MPPFile file, MPPWorkgroupEnum value)
        {
            m_file = file;
            m_value = value;
        }

        public MPPWorkgroupEnum Workgroup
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
        /// Gives the enum member's name, or its number when the value matches no defined member.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
