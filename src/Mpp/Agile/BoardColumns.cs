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
        /// Writes the columns to the file.
        /// </summary>
        internal void SetData()
        {
            // The .mpp writer of the board columns belongs to a later issue.
            throw new NotImplementedException();
        }
    }
}
