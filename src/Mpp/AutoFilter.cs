using System.Collections.Generic;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The auto-filter of a view: one ColumnAutoFilter per field shown in the view's table.
    /// </summary>
    public class AutoFilter
    {
        private MPPFile m_file;

        public bool ShowSummaryRows;

        /// <summary>
        /// Keyed by field type.
        /// </summary>
        public Dictionary<int, ColumnAutoFilter> Columns = new Dictionary<int, ColumnAutoFilter>();

        public AutoFilter(MPPFile file)
        {
            m_file = file;
        }

        public void AddColumn(int fieldType, ColumnAutoFilter column)
        {
            Columns.Add(fieldType, column);
        }

        /// <summary>
        /// The items that pass every column (through a TreeFilterEngine holding each column's
        /// values), in their order. With ShowSummaryRows the summary rows of the items kept stay
        /// too; group rows stay above the items kept.
        /// </summary>
        public ArrayList AutoFilterList(ArrayList items, string viewName)
        {
            TreeFilterEngine engine = new TreeFilterEngine();
            foreach (ColumnAutoFilter column in Columns.Values)
            {
                foreach (object value in column.Values)
                {
                    engine.AddFilter(column.FieldType, value);
                }
            }
            Hashtable kept = new Hashtable();
            foreach (object item in items)
            {
                bool isGroupRow = item is Task ? ((Task)item).IsCreatedByAGroupStyle : item is Resource && ((Resource)item).IsCreatedByAGroupStyle;
                if (!isGroupRow && engine.IsItemValid(item))
                {
                    kept[item] = item;
                }
            }
            return Filter.KeepParents(items, kept, viewName, ShowSummaryRows, true);
        }
    }
}
