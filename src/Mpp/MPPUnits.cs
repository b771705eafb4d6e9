using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// An assignment units value, shared as its percent (100 for one full-time resource).
    /// </summary>
    public class MPPUnits
    {
        private MPPFile m_file;
        private decimal m_percent;

        public MPPUnits(MPPFile file, decimal percent)
        {
            m_file = file;
            m_percent = percent;
        }

        public decimal Percent
        {
            get
            {
                return m_percent;
            }
        }
    }
}
