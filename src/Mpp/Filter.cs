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
        /// The test of a row, stored as its block code (1000 and above).
        /// </summary>
        public enum TestTypes
        {
        }

        public class Row
        {
            public AndOrTypes AndOr;
            public int FieldID;
            public TestTypes Test;
            public ArrayList Values = new ArrayList();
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
        /// every item, so the result is a copy of the list.
        /// </summary>
        public ArrayList FilterList(ArrayList items, bool highlight, string viewName)
        {
            if (Rows.Count == 0)
            {
                return (ArrayList)items.Clone();
            }
            throw new NotImplementedException("Filter.FilterList: filters with rows");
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
