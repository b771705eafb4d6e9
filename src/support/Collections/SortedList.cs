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

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
                yield return item;
        }
    }
}
