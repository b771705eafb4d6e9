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

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
                yield return item;
        }
    }
}
