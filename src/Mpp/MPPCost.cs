using System;
using System.Globalization;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A cost value in the project currency. The .mpp file stores costs as doubles × 100; the
    /// double constructor takes that stored form, the decimal and long ones the amount itself.
    /// </summary>
    public class MPPCost
    {
        private MPPFile m_file;
        private decimal m_cost;

        public MPPCost(MPPFile file, decimal cost)
        {
            m_file = file;
            m_cost = cost;
        }

        public MPPCost(MPPFile file, long cost) : this(file, (decimal)cost)
        {
        }

        /// <summary>
        /// A stored value, the amount × 100.
        /// </summary>
        public MPPCost(MPPFile file, double mppValue) : this(file, (decimal)mppValue / 100)
        {
        }

        /// <summary>
        /// Field text, with or without the currency symbol, in the file's currency format, else
        /// in the current or the invariant culture. Text that does not parse gives 0.
        /// </summary>
        public MPPCost(MPPFile file, string text)
        {
            m_file = file;
            string s = text == null ? string.Empty : text.Trim();
            if (!decimal.TryParse(s, NumberStyles.Currency, Format, out m_cost)
                && !decimal.TryParse(s, NumberStyles.Currency, CultureInfo.CurrentCulture, out m_cost))
            {
                decimal.TryParse(s, NumberStyles.Currency, CultureInfo.InvariantCulture, out m_cost);
            }
        }

        public decimal Cost
        {
            get
            {
                return m_cost;
            }

            set
            {
                m_cost = value;
            }
        }

        public static MPPCost operator +(MPPCost a, MPPCost b)
        {
            return new MPPCost(a.m_file, a.m_cost + b.m_cost);
        }

        public static MPPCost operator -(MPPCost a, MPPCost b)
        {
            return new MPPCost(a.m_file, a.m_cost - b.m_cost);
        }

        /// <summary>
        /// The amount in the file's currency format ("$1,234.50").
        /// </summary>
        public override string ToString()
        {
            return m_cost.ToString("C", Format);
        }

        private NumberFormatInfo Format
        {
            get
            {
                return m_file != null && m_file.CurrencyFormat != null ? m_file.CurrencyFormat : NumberFormatInfo.CurrentInfo;
            }
        }
    }
}
