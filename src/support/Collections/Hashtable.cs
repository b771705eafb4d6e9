namespace ValdeTra.Support.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The non-generic hash table of the portable profile; it enumerates its items as KeyValuePair&lt;object, object&gt;, as the portable profile's did.
    /// </summary>
    public class Hashtable : System.Collections.Hashtable, IEnumerable<object>
    {
        public Hashtable()
        {
        }

        public Hashtable(IEqualityComparer comparer) : base(comparer)
        {
        }

        /// <summary>
        /// A shallow copy of the same type, so that callers can cast it back.
        /// </summary>
        public override object Clone()
        {
            Hashtable clone = new Hashtable();
            foreach (DictionaryEntry entry in (IDictionary)this)
                clone.Add(entry.Key, entry.Value);
            return clone;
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
