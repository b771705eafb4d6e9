using System;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A view filter: a list of rows, each a test of one field against values, joined by AND/OR.
    /// A filter with no rows shows every item.
    /// </summary>
    public class Filter : ICloneable
    {
        /// <summary>
        /// How a row joins the rows before it. The values are the block codes of the file: 25 and
        /// 26 join rows inside a group, 27 and 28 start a new group.
        /// </summary>
        public enum AndOrTypes
        {
            DEFAULT = 0,
            AND = 25,
            OR = 26,
            GROUP_AND = 27,
            GROUP_OR = 28
        }

        /// <summary>
        /// The kind of a criteria block while the reader walks a filter.
        /// </summary>
        public enum ColumnTypes
        {
            NONE,
            TEST,
            FIELD_NAME,
            VALUES,
            AND_OR
        }

        /// <summary>
        /// The test of a row, stored as its block code (1000 and above): 1000 plus the test's
        /// number in the filter dialog's list.
        /// </summary>
        public enum TestTypes
        {
            WITHIN = 1000,
            GREATER = 1001,
            LESS = 1002,
            GREATER_OR_EQUAL = 1003,
            LESS_OR_EQUAL = 1004,
            EQUALS = 1005,
            NOT_EQUALS = 1006,
            CONTAINS = 1007,
            NOT_WITHIN = 1008,
            NOT_CONTAINS = 1009,
            CONTAINS_EXACTLY = 1010
        }

        public class Row
        {
            public AndOrTypes AndOr;
            public int FieldID;
            public TestTypes Test;
            public ArrayList Values = new ArrayList();

            /// <summary>
            /// The item's field FieldID put to Test against Values (FilterValue): two values
            /// bound WITHIN and NOT_WITHIN (in either order), the other tests take the first.
            /// Text tests ignore case, except CONTAINS_EXACTLY. A field the item lacks has no value,
            /// which equals nothing and is neither greater nor less than anything.
            /// </summary>
            internal bool IsItemValid(object item)
            {
                object value = MPPTypes.ToComparable(FilterValue.GetField(item, FieldID));
                object first = Values.Count > 0 ? ((FilterValue)Values[0]).GetComparable(item) : null;
                switch (Test)
                {
                    case TestTypes.WITHIN:
                    case TestTypes.NOT_WITHIN:
                        object second = Values.Count > 1 ? ((FilterValue)Values[1]).GetComparable(item) : first;
                        bool within = value != null && first != null && second != null
                            && (Math.Min(MPPTypes.CompareValues(value, first), MPPTypes.CompareValues(second, value)) >= 0
                            || Math.Min(MPPTypes.CompareValues(first, value), MPPTypes.CompareValues(value, second)) >= 0);
                        return (Test == TestTypes.WITHIN) == within;
                    case TestTypes.EQUALS:
                        return value != null && first != null && MPPTypes.CompareValues(value, first) == 0;
                    case TestTypes.NOT_EQUALS:
                        return !(value != null && first != null && MPPTypes.CompareValues(value, first) == 0);
                    case TestTypes.GREATER:
                        return value != null && first != null && MPPTypes.CompareValues(value, first) > 0;
                    case TestTypes.LESS:
                        return value != null && first != null && MPPTypes.CompareValues(value, first) < 0;
                    case TestTypes.GREATER_OR_EQUAL:
                        return value != null && first != null && MPPTypes.CompareValues(value, first) >= 0;
                    case TestTypes.LESS_OR_EQUAL:
                        return value != null && first != null && MPPTypes.CompareValues(value, first) <= 0;
                    case TestTypes.CONTAINS:
                    case TestTypes.NOT_CONTAINS:
                        bool contains = value != null && first != null && value.ToString().IndexOf(first.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
                        return (Test == TestTypes.CONTAINS) == contains;
                    case TestTypes.CONTAINS_EXACTLY:
                        return value != null && first != null && value.ToString().Contains(first.ToString());
                }
                return false;
            }
        }

        public int ID;
        public string Name;
        public ClassType Type;
        public bool ShowInMenu;
        public bool ShowSummaryRows;
        public bool RequestValues;
        public ArrayList Rows = new ArrayList();

        /// <summary>
        /// Returns the items that pass the filter, in their order. A filter with no rows passes
        /// every item, so the result is a copy of the list. Rows are evaluated in their order,
        /// each joined to the result so far by its And/Or; a row with only a group And/Or (no
        /// test) closes the rows before it into a group joined to the next one. With
        /// ShowSummaryRows the summary rows (parents in this view) of the items kept are kept
        /// too, and group rows are kept when an item under them is; not in highlight mode, where
        /// the callers keep every row and mark just the items returned.
        /// </summary>
        public ArrayList FilterList(ArrayList items, bool highlight, string viewName)
        {
            if (Rows.Count == 0)
            {
                return (ArrayList)items.Clone();
            }
            Hashtable kept = new Hashtable();
            foreach (object item in items)
            {
                if (!IsGroupRow(item) && IsItemValid(item))
                {
                    kept[item] = item;
                }
            }
            return highlight ? KeepParents(items, kept, viewName, false, false) : KeepParents(items, kept, viewName, ShowSummaryRows, true);
        }

        /// <summary>
        /// The items of the list that are in kept, with, when asked, the group rows and the
        /// summary rows above them, in the order of the list.
        /// </summary>
        internal static ArrayList KeepParents(ArrayList items, Hashtable kept, string viewName, bool withSummaries, bool withGroupRows)
        {
            foreach (object item in new ArrayList(kept.Keys))
            {
                for (object parent = GetParent(item, viewName); parent != null && !kept.ContainsKey(parent); parent = GetParent(parent, viewName))
                {
                    if (IsGroupRow(parent) ? withGroupRows : withSummaries)
                    {
                        kept[parent] = parent;
                    }
                }
            }
            ArrayList result = new ArrayList();
            foreach (object item in items)
            {
                if (kept.ContainsKey(item))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        private static object GetParent(object item, string viewName)
        {
            Hashtable parents = item is Task ? ((Task)item).ParentItem : item is Resource ? ((Resource)item).ParentItem : item is ResourceAssignment ? ((ResourceAssignment)item).ParentItem : null;
            object parent = parents == null ? null : parents[viewName ?? ""];
            return parent is Hashtable ? null : parent;
        }

        private static bool IsGroupRow(object item)
        {
            return item is Task ? ((Task)item).IsCreatedByAGroupStyle : item is Resource && ((Resource)item).IsCreatedByAGroupStyle;
        }

        /// <summary>
        /// True when the item passes the rows. An assignment is tested on its task in a task
        /// filter and on its resource in a resource filter.
        /// </summary>
        internal bool IsItemValid(object item)
        {
            if (item is ResourceAssignment)
            {
                item = Type == ClassType.RESOURCE ? (object)((ResourceAssignment)item).Resource : ((ResourceAssignment)item).Task;
            }
            bool result = true;
            bool group = true;
            bool first = true;
            bool groupStarted = false;
            AndOrTypes groupJoin = AndOrTypes.GROUP_AND;
            foreach (Row row in Rows)
            {
                if (row.AndOr == AndOrTypes.GROUP_AND || row.AndOr == AndOrTypes.GROUP_OR)
                {
                    result = Join(result, group, groupJoin, first);
                    groupJoin = row.AndOr;
                    first = false;
                    group = true;
                    groupStarted = false;
                    continue;
                }
                // The first row of a group starts it; a later row without And/Or joins by And.
                bool test = row.IsItemValid(item);
                group = !groupStarted ? test : row.AndOr == AndOrTypes.OR ? group || test : group && test;
                groupStarted = true;
            }
            return Join(result, group, groupJoin, first);
        }

        private static bool Join(bool result, bool group, AndOrTypes join, bool first)
        {
            return first ? group : join == AndOrTypes.GROUP_OR ? result || group : result && group;
        }

        /// <summary>
        /// Rows is a shallow copy, so the Row objects are shared with the original.
        /// </summary>
        public object Clone()
        {
            Filter result = new Filter();
            result.ID = ID;
            result.Name = Name;
            result.Type = Type;
            result.ShowInMenu = ShowInMenu;
            result.ShowSummaryRows = ShowSummaryRows;
            result.RequestValues = RequestValues;
            result.Rows = (ArrayList)Rows.Clone();
            return result;
        }
    }
}
