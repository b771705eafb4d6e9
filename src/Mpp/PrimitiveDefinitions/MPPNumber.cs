using System;
using System.Globalization;

namespace ValdeTra.Mpp.PrimitiveDefinitions
{
    /// <summary>
    /// A number field value (Number1 to Number20 and the like).
    /// </summary>
    public class MPPNumber
    {
        private MPPFile m_file;
        private decimal m_value;

        public MPPNumber(MPPFile file, double value)
        {
            m_file = file;
            m_value = (decimal)value;
        }

        /// <summary>
        /// Field text in the current culture, else in the invariant one; text that does not parse
        /// gives 0.
        /// </summary>
        public MPPNumber(MPPFile file, string value)
        {
            m_file = file;
            if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out m_value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out m_value);
            }
        }

        public decimal Number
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
            return m_value.ToString("0.##", CultureInfo.CurrentCulture);
        }
    }
}
