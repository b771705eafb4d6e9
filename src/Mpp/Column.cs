using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// One column of a table: the field it shows, its width, alignment and optional title.
    /// </summary>
    public class Column
    {
        public int FieldType;
        public int Width;
        internal AlignTypes AlignData;
        internal AlignTypes AlignTitle;

        /// <summary>
        /// A title typed for this column; empty when the field's own title is shown.
        /// </summary>
        public string Title;

        /// <summary>
        /// True for an enterprise extra field, whose title comes from the file's extra field list.
        /// </summary>
        public bool IsExtra;

        private Table m_table;

        public Column(Table table, int fieldType, int width, int alignData, int alignTitle, string title, bool isExtra)
        {
            m_table = table;
            FieldType = fieldType;
            Width = width;
            AlignData = (AlignTypes)alignData;
            AlignTitle = (AlignTypes)alignTitle;
            Title = title;
            IsExtra = isExtra;
        }

        /// <summary>
        /// The column's own title first, then the field's custom or renamed title, then the
        /// enterprise extra field name, then the built-in title of the field.
        /// </summary>
        public string getTitle(MPPFile mFile)
        {
            if (!string.IsNullOrEmpty(Title))
            {
                return Title;
            }
            bool isResource = m_table.ResourceFlag;
            SortedDictionary<int, ColumnTitle> titles = isResource ? mFile.ColumnsResource : mFile.ColumnsTask;
            if (titles.ContainsKey(FieldType))
            {
                return titles[FieldType].DisplayName;
            }
            if (IsExtra)
            {
                return (string)(isResource ? mFile.Resource_Enterprise_Extra_Fields[FieldType] : mFile.Task_Enterprise_Extra_Fields[FieldType]);
            }
            return isResource ? mFile.Column_Titles.RESOURCE_COLUMNS[FieldType] : mFile.Column_Titles.TASK_COLUMNS[FieldType];
        }
    }
}
