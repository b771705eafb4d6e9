namespace ValdeTra.Support.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The non-generic list of the portable profile, also an IEnumerable&lt;object&gt; so that LINQ runs on it.
    /// </summary>
    public class ArrayList : System.Collections.ArrayList, IEnumerable<object>
    {
        public ArrayList()
        {
        }

        public ArrayList(IEnumerable items)
        {
            foreach (object item in items)
                Add(item);
        }

        public void Sort(IComparer<object> comparer)
        {
            base.Sort(Comparer<object>.Create(comparer.Compare));
        }

        /// <summary>
        /// A shallow copy of the same type, so that callers can cast it back.
        /// </summary>
        public override object Clone()
        {
            return new ArrayList(this);
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
                yield return item;
        }
    }
}
