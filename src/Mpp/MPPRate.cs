using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A resource rate (standard or overtime): a cost per hour, or per unit of material when
    /// HasUnits is false.
    /// </summary>
    public class MPPRate : MPPCost
    {
        private bool m_hasUnits = true;

        /// <summary>
        /// The rate itself (not the stored × 100 form).
        /// </summary>
        public MPPRate(MPPFile file, double rate) : base(file, (decimal)rate)
        {
        }

        /// <summary>
        /// True for a rate per hour ("$10.00/hr"), false for a material rate ("$10.00").
        /// </summary>
        public bool HasUnits
        {
            get
            {
                return m_hasUnits;
            }

            set
            {
                m_hasUnits = value;
            }
        }

        public override string ToString()
        {
            return base.ToString() + (m_hasUnits ? "/hr" : "");
        }
    }
}
