/*
 * Pairs a booking type value with the file it came from. The value can be read and replaced
 * through BookingType, and ToString returns its name.
 */
using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A resource's booking type, proposed or committed.
    /// </summary>
    public class MPPBookingType
    {
        private MPPFile m_file;
        private MPPBookingTypeEnum m_value;

        public MPPBookingType(MPPFile file, MPPBookingTypeEnum value)
        {
            m_file = file;
            m_value = value;
        }

        public MPPBookingTypeEnum BookingType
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
        /// Gives the enum member's name, or its number if the value matches no named member.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
