namespace ValdeTra.Support.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The non-generic sorted list of the portable profile; it enumerates its DictionaryEntry items as objects.
    /// </summary>
    public class SortedList : System.Collections.SortedList, IEnumerable<object>
    {
        public SortedList()
        {
        }

        public SortedList(IDictionary map) : base(map)
        {
        }

        /// <summary>
        /// A shallow copy of the same type, so that callers can cast it back.
        /// </summary>
        public override object Clone()
        {
            return new SortedList(this);
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
                yield return item;
        }
    }
}
