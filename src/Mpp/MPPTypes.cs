using System;

using ValdeTra.Mpp.PrimitiveDefinitions;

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

        /// <summary>
        /// The value in a form that compares with others of its kind: a number (durations and
        /// work in tenths of a minute, costs in currency units, flags as 1 or 0), a DateTime, a
        /// string, or null for no value.
        /// </summary>
        public static object ToComparable(object value)
        {
            if (value == null) return null;
            if (value is MPPDate) return ((MPPDate)value).Date;
            if (value is DateTime) return value;
            if (value is MPPBool) return ((MPPBool)value).Bool ? 1.0 : 0.0;
            if (value is bool) return (bool)value ? 1.0 : 0.0;
            if (value is MPPDuration) return ((MPPDuration)value).MppValue;
            if (value is MPPWork) return ((MPPWork)value).MppValue;
            double d = GetNumber(value);
            return double.IsNaN(d) ? (object)value.ToString() : d;
        }

        /// <summary>
        /// Compares two values of ToComparable. No value comes first; numbers and dates compare
        /// as such, anything else by its text, ignoring case.
        /// </summary>
        public static int CompareValues(object a, object b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (a is double && b is double) return ((double)a).CompareTo((double)b);
            if (a is DateTime && b is DateTime) return ((DateTime)a).CompareTo((DateTime)b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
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
