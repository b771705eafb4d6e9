namespace ValdeTra.Support.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The non-generic hash table of the portable profile; it enumerates its DictionaryEntry items as objects.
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
            foreach (System.Collections.DictionaryEntry entry in (IDictionary)this)
                clone.Add(entry.Key, entry.Value);
            return clone;
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
                yield return item;
        }
    }
}
