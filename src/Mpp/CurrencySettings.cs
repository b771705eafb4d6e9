using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// How the file shows costs: the currency symbol and its place, the number of decimal
    /// digits and the currency's ISO name.
    /// </summary>
    public sealed class CurrencySettings : MPXRecord
    {
        private MPPFile m_ParentFile;
        private string m_CurrencyName;

        public CurrencySettings(MPPFile file)
        {
            m_ParentFile = file;
            CurrencySymbol = "$";
            CurrencyDigits = 2;
            SymbolPosition = 0;
            m_CurrencyName = "USD";
        }

        public string CurrencySymbol { get; set; }
        public int CurrencyDigits { get; set; }

        /// <summary>
        /// Place of the symbol, as .NET's CurrencyPositivePattern: 0 before ($1), 1 after (1$),
        /// 2 before with a space ($ 1), 3 after with a space (1 $)
        /// </summary>
        public int SymbolPosition { get; set; }

        /// <summary>
        /// ISO 4217 name of the currency, e.g. "USD"
        /// </summary>
        public string getCurrencyName()
        {
            return m_CurrencyName;
        }

        internal void setCurrencyName(string name)
        {
            m_CurrencyName = name;
        }

        /// <summary>
        /// Takes the values of an MPX currency settings record.
        /// </summary>
        internal void update(Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
