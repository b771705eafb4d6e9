using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Orders interval items by date. On the same date a Start item comes before a Finish item,
    /// so a sweep that seeds its running peak from the first item always starts from a Start, and
    /// a zero-length interval is added before it is taken off.
    /// </summary>
    internal class IntervalItemComparer : IComparer<object>, System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            IntervalItem i1 = (IntervalItem)x;
            IntervalItem i2 = (IntervalItem)y;
            int result = i1.DateValue.CompareTo(i2.DateValue);
            if (result == 0 && i1.Type != i2.Type)
            {
                result = i1.Type == IntervalItemTypes.Start ? -1 : 1;
            }
            return result;
        }
    }
}
