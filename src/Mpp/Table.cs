using System;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A view table: the ordered list of columns shown in a sheet, for tasks or for resources.
    /// In the file, tables live in "   214/CTable": FixedMeta (10-byte items: the record's offset
    /// in FixedData at 4, flags at 8: 23, or 31 when shown in the menu), FixedData (one 230-byte
    /// record per table: ID short at 0, name at 4, 108 the resource flag, 109 the options bits
    /// (1 auto adjust, 2 lock first column), 110 the date format, 112 the row height, 136 the
    /// English name) and VarMeta/Var2Data (one block of type 1 per table ID: the column count as
    /// a short, then per column the field short, the width short, the data and title alignment
    /// bytes, the extra-field byte, a zero byte and the title, UTF-16 and zero-terminated).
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

        internal const string DIRECTORY = "CTable";
        internal const int FIXED_SIZE = 230;
        internal const int COLUMNS_TYPE = 1;

        /// <summary>
        /// The Indicators column (the icons before the name). It has no value of its own.
        /// </summary>
        internal const int INDICATORS = 205;

        /// <summary>
        /// The built-in tables by English name and resource flag, with their columns by field id.
        /// The task Entry table and the resource Entry table have the layout that Import trims for
        /// a new project (task mode at 2; overtime rate at 9 and accrue at 11).
        /// </summary>
        private static readonly object[][] BuiltIn =
        {
            new object[] { "Entry", false, new int[] { 23, INDICATORS, 1280, 14, 29, 35, 36, 47, 49 } },
            new object[] { "Cost", false, new int[] { 23, 14, 8, 5, 6, 9, 7, 10 } },
            new object[] { "Hyperlink", false, new int[] { 23, INDICATORS, 14, 217, 218, 219 } },
            new object[] { "Schedule", false, new int[] { 23, 14, 35, 36, 39, 40, 21, 22 } },
            new object[] { "Summary", false, new int[] { 23, 14, 29, 35, 36, 32, 5, 0 } },
            new object[] { "Tracking", false, new int[] { 23, 14, 41, 42, 32, 28, 31, 7, 2 } },
            new object[] { "Usage", false, new int[] { 23, INDICATORS, 14, 0, 29, 35, 36 } },
            new object[] { "Variance", false, new int[] { 23, 14, 35, 36, 43, 44, 45, 46 } },
            new object[] { "Work", false, new int[] { 23, 14, 0, 1, 3, 2, 4, 33 } },
            new object[] { "Entry", true, new int[] { 0, INDICATORS, 1, 300, 299, 2, 3, 4, 6, 7, 18, 19, 5, 10 } },
            new object[] { "Cost", true, new int[] { 0, 1, 12, 17, 11 } },
            new object[] { "Summary", true, new int[] { 0, 1, 3, 4, 6, 12, 13 } },
            new object[] { "Usage", true, new int[] { 0, INDICATORS, 1, 13 } },
            new object[] { "Work", true, new int[] { 0, 1, 13, 15, 14 } },
            new object[] { "Entry - Material Resources", true, new int[] { 0, 1, 300, 299, 2, 3, 6, 18, 10 } },
            new object[] { "Entry - Work Resources", true, new int[] { 0, 1, 300, 2, 3, 4, 6, 7, 18, 5, 10 } },
            new object[] { "Team Planner", true, new int[] { 0, 1 } },
        };

        public Table()
        {
        }

        /// <summary>
        /// Builds one of the predefined tables by name, given in English or in the language of
        /// lang. The name becomes the localized name when lang has one. An unknown name gives a
        /// table with no columns.
        /// </summary>
        public Table(string name, bool resourceFlag, Lang lang)
        {
            Name = FullName = EnglishName = name;
            ResourceFlag = resourceFlag;
            ShowInMenu = true;
            AutoAdjust = true;
            foreach (object[] entry in BuiltIn)
            {
                string englishName = (string)entry[0];
                string localName = lang != null ? lang.GetTableDisplayName(new Table { Name = englishName, EnglishName = englishName }) : englishName;
                if ((bool)entry[1] == resourceFlag && (name == englishName || name == localName))
                {
                    Name = FullName = localName;
                    EnglishName = englishName;
                    foreach (int field in (int[])entry[2])
                    {
                        Columns.Add(new Column(this, field, DefaultWidth(field, resourceFlag), field == 14 || (resourceFlag && field == 1) ? 0 : 2, 1, "", false));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The English names of the built-in tables of one kind, in the order a new project lists
        /// them (the team planner table is made by its view and is not listed).
        /// </summary>
        internal static string[] BuiltInNames(bool resourceFlag)
        {
            ArrayList names = new ArrayList();
            foreach (object[] entry in BuiltIn)
            {
                if ((bool)entry[1] == resourceFlag && (string)entry[0] != "Team Planner")
                {
                    names.Add(entry[0]);
                }
            }
            string[] result = new string[names.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (string)names[i];
            }
            return result;
        }

        private static int DefaultWidth(int field, bool resourceFlag)
        {
            if (field == INDICATORS || (!resourceFlag && field == 23) || (resourceFlag && field == 0))
            {
                return 6;
            }
            return (!resourceFlag && field == 14) || (resourceFlag && field == 1) ? 24 : 12;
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
        /// Prepares the table records of the file before each table is written by SetData: the
        /// template's tables are dropped, leaving the four streams in their empty form.
        /// </summary>
        internal static void InitData(MPPFile file)
        {
            byte[] fixedMeta = new byte[16];
            MPPUtility.setInt(fixedMeta, 0, unchecked((int)0xFADFADBA));
            byte[] varMeta = new byte[24];
            MPPUtility.setInt(varMeta, 0, unchecked((int)0xFADFADBA));
            file.SetDocumentEntry(2, DIRECTORY, "FixedMeta", fixedMeta);
            file.SetDocumentEntry(2, DIRECTORY, "FixedData", new byte[0]);
            file.SetDocumentEntry(2, DIRECTORY, "VarMeta", varMeta);
            file.SetDocumentEntry(2, DIRECTORY, "Var2Data", new byte[0]);
        }

        /// <summary>
        /// Writes this table into the file's table records: one FixedMeta item, one FixedData
        /// record, one VarMeta entry and its column block in Var2Data.
        /// </summary>
        internal void SetData()
        {
            byte[] fixedMeta = mFile.GetDocumentEntry(2, DIRECTORY, "FixedMeta");
            byte[] meta = new byte[10];
            MPPUtility.setInt(meta, 4, MPPUtility.getInt(fixedMeta, 12));
            MPPUtility.setByte(meta, 8, ShowInMenu ? 31 : 23);
            MPPUtility.IntAdd(fixedMeta, 8, 1);
            MPPUtility.IntAdd(fixedMeta, 12, FIXED_SIZE);
            mFile.SetDocumentEntry(2, DIRECTORY, "FixedMeta", fixedMeta, meta);

            byte[] data = new byte[FIXED_SIZE];
            MPPUtility.setShort(data, 0, ID);
            MPPUtility.setUnicodeString(data, 4, FullName ?? Name ?? "", 102);
            MPPUtility.setByte(data, 108, ResourceFlag ? 1 : 0);
            MPPUtility.setByte(data, 109, (AutoAdjust ? 1 : 0) | (LockFirstColumn ? 2 : 0));
            MPPUtility.setShort(data, 110, DateFormat);
            MPPUtility.setShort(data, 112, RowHeight);
            MPPUtility.setUnicodeString(data, 136, EnglishName ?? "", 92);
            mFile.SetDocumentEntry(2, DIRECTORY, "FixedData", mFile.GetDocumentEntry(2, DIRECTORY, "FixedData"), data);

            byte[] block = new byte[2];
            MPPUtility.setShort(block, 0, Columns.Count);
            foreach (Column column in Columns)
            {
                byte[] title = mFile.getData(column.Title ?? "", true, true);
                byte[] item = new byte[8 + title.Length];
                MPPUtility.setShort(item, 0, column.FieldType);
                MPPUtility.setShort(item, 2, column.Width);
                MPPUtility.setByte(item, 4, (int)column.AlignData);
                MPPUtility.setByte(item, 5, (int)column.AlignTitle);
                MPPUtility.setByte(item, 6, column.IsExtra ? 1 : 0);
                Array.Copy(title, 0, item, 8, title.Length);
                byte[] joined = new byte[block.Length + item.Length];
                Array.Copy(block, joined, block.Length);
                Array.Copy(item, 0, joined, block.Length, item.Length);
                block = joined;
            }

            byte[] varMeta = mFile.GetDocumentEntry(2, DIRECTORY, "VarMeta");
            byte[] entry = new byte[12];
            MPPUtility.setInt(entry, 0, ID);
            MPPUtility.setInt(entry, 4, MPPUtility.getInt(varMeta, 20));
            MPPUtility.setShort(entry, 8, COLUMNS_TYPE);
            MPPUtility.IntAdd(varMeta, 8, 1);
            MPPUtility.IntAdd(varMeta, 20, block.Length + 4);
            mFile.SetDocumentEntry(2, DIRECTORY, "VarMeta", varMeta, entry);

            byte[] var2 = new byte[4 + block.Length];
            MPPUtility.setInt(var2, 0, block.Length);
            Array.Copy(block, 0, var2, 4, block.Length);
            mFile.SetDocumentEntry(2, DIRECTORY, "Var2Data", mFile.GetDocumentEntry(2, DIRECTORY, "Var2Data"), var2);
        }
    }
}
