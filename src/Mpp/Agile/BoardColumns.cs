namespace ValdeTra.src.mpp.Agile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ValdeTra.Mpp;

    /// <summary>
    /// The columns of the file's task board, in board order.
    /// </summary>
    public sealed class BoardColumns
    {
        public readonly MPPFile ParentFile;

        private List<BoardColumn> columns = new List<BoardColumn>();

        internal BoardColumns(MPPFile parentFile)
        {
            this.ParentFile = parentFile;
        }

        public int Count { get { return columns.Count; } }

        /// <summary>
        /// The column at the given board position.
        /// </summary>
        public BoardColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>
        /// Id 0 (no status) gives the first column, any other id the column with that unique
        /// id; null when there is none.
        /// </summary>
        public BoardColumn GetByUniqueId(int uniqueId)
        {
            if (uniqueId == 0)
            {
                return columns.FirstOrDefault();
            }
            return columns.FirstOrDefault(x => x.UniqueId == uniqueId);
        }

        /// <summary>
        /// Adds a column at the end of the board (the .mpp reader).
        /// </summary>
        internal void Add(BoardColumn column)
        {
            columns.Add(column);
        }

        internal void Clear()
        {
            columns.Clear();
        }

        /// <summary>
        /// Writes the columns to "   114/TBkndBoard", laid out as Sprints.SetData lays out
        /// TBkndSprint: FixedMeta a 16-byte header and a 10-byte item per column, FixedData an
        /// 8-byte record per column (board position, unique id), VarMeta a 24-byte header and a
        /// 12-byte entry per column (unique id, title offset, type), Var2Data the titles, each a
        /// 4-byte length and the UTF-16 text with its terminator.
        /// </summary>
        internal void SetData()
        {
            var magic = new byte[] { 0xBA, 0xAD, 0xDF, 0xFA };
            int titles = columns.Sum(c => 4 + ((c.Title ?? "").Length + 1) * 2);
            byte[] fixedMeta = new byte[16 + 10 * Count];
            byte[] fixedData = new byte[8 * Count];
            byte[] varMeta = new byte[24 + 12 * Count];
            byte[] var2Data = new byte[titles];
            MPPUtility.SetBytes(fixedMeta, 0, magic, 0, 4);
            MPPUtility.setInt(fixedMeta, 4, 4);
            MPPUtility.setInt(fixedMeta, 8, Count);
            MPPUtility.setInt(fixedMeta, 12, fixedData.Length);
            MPPUtility.SetBytes(varMeta, 0, magic, 0, 4);
            MPPUtility.setInt(varMeta, 8, Count);
            MPPUtility.setInt(varMeta, 20, var2Data.Length);
            int offset = 0;
            for (int i = 0; i < Count; i++)
            {
                BoardColumn column = columns[i];
                string title = column.Title ?? "";
                MPPUtility.setShort(fixedMeta, 16 + i * 10 + 2, 1);
                MPPUtility.setInt(fixedMeta, 16 + i * 10 + 4, i * 8);
                MPPUtility.setInt(fixedData, i * 8, i);
                MPPUtility.setInt(fixedData, i * 8 + 4, column.UniqueId);
                MPPUtility.setInt(varMeta, 24 + i * 12, column.UniqueId);
                MPPUtility.setInt(varMeta, 24 + i * 12 + 4, offset);
                MPPUtility.setShort(varMeta, 24 + i * 12 + 8, 1);
                MPPUtility.setInt(var2Data, offset, (title.Length + 1) * 2);
                MPPUtility.setUnicode(var2Data, offset + 4, title);
                offset += 4 + (title.Length + 1) * 2;
            }
            ParentFile.SetDocumentEntry(1, "TBkndBoard", "FixedMeta", fixedMeta);
            ParentFile.SetDocumentEntry(1, "TBkndBoard", "FixedData", fixedData);
            ParentFile.SetDocumentEntry(1, "TBkndBoard", "VarMeta", varMeta);
            ParentFile.SetDocumentEntry(1, "TBkndBoard", "Var2Data", var2Data);
        }
    }
}
