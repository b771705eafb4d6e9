using System;
using System.Collections.Generic;

namespace ValdeTra.support.CopyPasteCutDelete
{
    /// <summary>
    /// The selected cells of a sheet: one flag per row and column. Setting a cell beyond the
    /// current size grows the matrix, so a selection may reach past the last item (the blank row
    /// a paste appends at).
    /// </summary>
    public class BitMatrix
    {
        public struct Coord
        {
            public readonly int row;
            public readonly int col;

            public Coord(int row, int col)
            {
                this.row = row;
                this.col = col;
            }
        }

        private bool[,] m_cells;

        public BitMatrix(int rows, int cols)
        {
            m_cells = new bool[rows, cols];
        }

        public void Set(int row, int col, bool value)
        {
            Grow(row + 1, col + 1);
            m_cells[row, col] = value;
        }

        public void SetRow(int row, bool value)
        {
            Grow(row + 1, 0);
            for (int col = 0; col < m_cells.GetLength(1); col++)
            {
                m_cells[row, col] = value;
            }
        }

        public void SetColumn(int col, bool value)
        {
            Grow(0, col + 1);
            for (int row = 0; row < m_cells.GetLength(0); row++)
            {
                m_cells[row, col] = value;
            }
        }

        /// <summary>
        /// The selected cells, row by row and left to right within a row.
        /// </summary>
        public List<Coord> GetSelectedCells()
        {
            List<Coord> cells = new List<Coord>();
            for (int row = 0; row < m_cells.GetLength(0); row++)
            {
                for (int col = 0; col < m_cells.GetLength(1); col++)
                {
                    if (m_cells[row, col])
                    {
                        cells.Add(new Coord(row, col));
                    }
                }
            }
            return cells;
        }

        /// <summary>
        /// The rows selected in the column, in ascending order.
        /// </summary>
        public List<int> GetSelectedCellsInColumn(int col)
        {
            List<int> rows = new List<int>();
            for (int row = 0; row < m_cells.GetLength(0); row++)
            {
                if (m_cells[row, col])
                {
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// The rows whose every cell is selected, in ascending order.
        /// </summary>
        public List<int> GetSelectedRows()
        {
            List<int> rows = new List<int>();
            for (int row = 0; row < m_cells.GetLength(0); row++)
            {
                bool all = true;
                for (int col = 0; col < m_cells.GetLength(1) && all; col++)
                {
                    all = m_cells[row, col];
                }
                if (all)
                {
                    rows.Add(row);
                }
            }
            return rows;
        }

        private void Grow(int rows, int cols)
        {
            int oldRows = m_cells.GetLength(0);
            int oldCols = m_cells.GetLength(1);
            if (rows <= oldRows && cols <= oldCols)
            {
                return;
            }
            bool[,] cells = new bool[Math.Max(rows, oldRows), Math.Max(cols, oldCols)];
            for (int row = 0; row < oldRows; row++)
            {
                for (int col = 0; col < oldCols; col++)
                {
                    cells[row, col] = m_cells[row, col];
                }
            }
            m_cells = cells;
        }
    }
}
