using System;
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

        public ArrayList AutoFilterList(ArrayList items, string viewName)
        {
            throw new NotImplementedException("AutoFilter.AutoFilterList");
        }
    }
}
