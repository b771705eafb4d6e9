using System.Globalization;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The date and currency formats a new file starts with: copies of the current culture's,
        /// so that each file can change its own (as UpdateCurrencyFormat does).
        /// </summary>
        private static class Number
        {
            internal static DateTimeFormatInfo DATE_FORMAT
            {
                get { return (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone(); }
            }

            internal static NumberFormatInfo CURRENCY_FORMAT
            {
                get { return (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone(); }
            }
        }
    }
}
