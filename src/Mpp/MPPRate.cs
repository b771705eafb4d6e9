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
        /// Field text such as "$10.00/hr", "80/d" or "12.5" (per hour). A rate per other time units
        /// is turned into a rate per hour with the file's hours per day and week, so "$80/d" is
        /// $10.00/hr with 8-hour days. Text that does not parse gives 0.
        /// </summary>
        public MPPRate(MPPFile file, string text) : base(file, Amount(text))
        {
            int slash = text == null ? -1 : text.IndexOf('/');
            decimal value;
            TimeUnitsEnum type;
            bool estimated;
            if (slash >= 0 && MPPDuration.TryParse("1" + text.Substring(slash + 1), TimeUnitsEnum.HOURS, true, out value, out type, out estimated))
            {
                Cost = Cost * 60 / (decimal)MPPDuration.MinutesPerUnit(file, type);
            }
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

        private static string Amount(string text)
        {
            int slash = text == null ? -1 : text.IndexOf('/');
            return slash < 0 ? text : text.Substring(0, slash);
        }
    }
}
