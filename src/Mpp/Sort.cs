using System;
using System.Collections.Generic;
using System.Linq;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    public class Sort
    {
        public bool KeepOutlineStructure;

        /// <summary>
        /// The items in the order of their IDs (tasks and resources by ID, assignments by their
        /// task's ID), ties kept in list order.
        /// </summary>
        public ArrayList SortList(ArrayList items)
        {
            return SortList(items, (a, b) => ItemID(a).CompareTo(ItemID(b)));
        }

        private static int ItemID(object item)
        {
            return item is Task ? ((Task)item).ID : item is Resource ? ((Resource)item).ID : item is ResourceAssignment && ((ResourceAssignment)item).Task != null ? ((ResourceAssignment)item).Task.ID : 0;
        }

        /// <summary>
        /// The items ordered by compare, ties kept in list order. With KeepOutlineStructure the
        /// tasks are ordered among their siblings only and each task is followed by its
        /// subtasks; a task whose parent is not in the list starts a tree of its own.
        /// </summary>
        internal ArrayList SortList(ArrayList items, Comparison<object> compare)
        {
            Comparer<object> comparer = Comparer<object>.Create(compare);
            if (!KeepOutlineStructure || !items.OfType<Task>().Any())
            {
                return new ArrayList(items.OrderBy(i => i, comparer).ToList());
            }
            Hashtable children = new Hashtable();
            List<object> roots = new List<object>();
            Hashtable inList = new Hashtable();
            foreach (object item in items)
            {
                inList[item] = item;
            }
            foreach (object item in items)
            {
                Task parent = item is Task ? ((Task)item).ParentTask : null;
                if (parent != null && parent != item && inList.ContainsKey(parent))
                {
                    if (children[parent] == null)
                    {
                        children[parent] = new List<object>();
                    }
                    ((List<object>)children[parent]).Add(item);
                }
                else
                {
                    roots.Add(item);
                }
            }
            ArrayList result = new ArrayList();
            AddSorted(result, roots, children, comparer);
            return result;
        }

        private static void AddSorted(ArrayList result, List<object> siblings, Hashtable children, Comparer<object> comparer)
        {
            foreach (object item in siblings.OrderBy(i => i, comparer).ToList())
            {
                result.Add(item);
                if (children[item] != null)
                {
                    AddSorted(result, (List<object>)children[item], children, comparer);
                }
            }
        }
    }
}
