using System;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A view table: the ordered list of columns shown in a sheet, for tasks or for resources.
    /// </summary>
    public class Table
    {
        public int ID;
        public string Name;
        public string FullName;
        public string EnglishName;
        public bool ResourceFlag;
        public bool ShowInMenu;
        public bool AutoAdjust;
        public bool LockFirstColumn;
        public int DateFormat;
        public int RowHeight;
        public ArrayList Columns = new ArrayList();
        internal MPPFile mFile;

        public Table()
        {
        }

        /// <summary>
        /// Builds one of the predefined tables by name.
        /// </summary>
        public Table(string name, bool resourceFlag, Lang lang)
        {
            throw new NotImplementedException("Table: predefined table " + name);
        }

        /// <summary>
        /// Returns the first column that shows the field, or null.
        /// </summary>
        public Column getColumn(int fieldType)
        {
            foreach (Column column in Columns)
            {
                if (column.FieldType == fieldType)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Prepares the table records of the file before each table is written by SetData.
        /// </summary>
        internal static void InitData(MPPFile file)
        {
            throw new NotImplementedException("Table.InitData");
        }

        /// <summary>
        /// Writes this table into the file's table records.
        /// </summary>
        internal void SetData()
        {
            throw new NotImplementedException("Table.SetData");
        }
    }
}
