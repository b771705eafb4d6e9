namespace ValdeTra.Support.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The non-generic sorted list of the portable profile; it enumerates its items as KeyValuePair&lt;object, object&gt;, as the portable profile's did.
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

        public new IEnumerator<object> GetEnumerator()
        {
            foreach (DictionaryEntry entry in (IDictionary)this)
                yield return new KeyValuePair<object, object>(entry.Key, entry.Value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
