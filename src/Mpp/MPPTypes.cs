using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Reads field values of any MPP type as numbers, for grouping by interval and by percent
    /// band.
    /// </summary>
    internal static class MPPTypes
    {
        /// <summary>
        /// Sets number to the value as a number, or NaN when it has none, and text to its text.
        /// </summary>
        public static void GetValue(object value, ref double number, ref string text)
        {
            number = GetNumber(value);
            text = value.ToString();
        }

        /// <summary>
        /// -1, 0 or 1 as the value is below, equal to or above the number. A value that is not a
        /// number gives 1.
        /// </summary>
        public static int Compare(object value, int number)
        {
            double d = GetNumber(value);
            return double.IsNaN(d) ? 1 : Math.Sign(d.CompareTo((double)number));
        }

        private static double GetNumber(object value)
        {
            if (value is MPPPercent) return Convert.ToDouble(((MPPPercent)value).Percent);
            if (value is MPPNumber) return Convert.ToDouble(((MPPNumber)value).Number);
            if (value is MPPCost) return Convert.ToDouble(((MPPCost)value).Cost);
            if (value is MPPWork) return Convert.ToDouble(((MPPWork)value).Work);
            if (value is MPPDuration) return Convert.ToDouble(((MPPDuration)value).Duration);
            if (value is int || value is long || value is short || value is double || value is float || value is decimal) return Convert.ToDouble(value);
            return double.NaN;
        }
    }
}
