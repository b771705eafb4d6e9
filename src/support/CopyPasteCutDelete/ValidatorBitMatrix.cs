/*
 * Checks that a BitMatrix selection forms a block. Every column with a selected cell must return
 * the same set from GetSelectedCellsInColumn as the first such column, or a SelectionException is
 * thrown. A null or empty selection also throws. On success the distinct selected columns are
 * returned in first-seen order.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.support.CopyPasteCutDelete
{
    class ValidatorBitMatrix
    {
        // validate if a given bit matrix is valid against the rules
        public static List<int> ValidateAndReturnColumns(BitMatrix bitMatrix)
        {
            if (bitMatrix.GetSelectedCells() == null || bitMatrix.GetSelectedCells().Count == 0)
            {
                throw new SelectionException("At least one cell need to be selected");
            }
            var columns = bitMatrix.GetSelectedCells().Select(cell => cell.col).Distinct().ToList();
            HashSet<int> last = null;
            foreach (int col in columns)
            {
                var selectedCellsInColumn = bitMatrix.GetSelectedCellsInColumn(col);
                if (last == null)
                {
                    last = new HashSet<int>(selectedCellsInColumn);
                }

                // For example, column 0 with {1,2} and column 1 with {1} fails here.
                if (!last.SetEquals(selectedCellsInColumn))
                {
                    throw new SelectionException("Invalid selection");
                }
            }
            return columns;
        }
    }
}
