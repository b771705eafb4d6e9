/*
 * Deletes what a BitMatrix selects in the current resource or task sheet. Fully selected rows are
 * removed as whole items, and each other selected cell has its column's field set to an empty
 * string. Rows past the end of the sheet are ignored. The resource and task branches are separate
 * checks, so both run when a view counts as both.
 */
using System.Collections.Generic;
using ValdeTra.Mpp;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class DeleteManager
    {
        public static void DeteleForSelection(ViewData viewData, BitMatrix bitMatrix)
        {
            // The returned columns are discarded; the call is made for its validation alone.
            ValidatorBitMatrix.ValidateAndReturnColumns(bitMatrix);

            if (Utils.IsScreenResource(viewData))
            {
                DeleteResourcesForSelection(viewData, bitMatrix);
            }

            if (Utils.IsScreenTask(viewData))
            {
                DeleteTasksForSelection(viewData, bitMatrix);
            }
        }

        private static void DeleteResourcesForSelection(ViewData viewData, BitMatrix bitMatrix)
        {
            var rowsToSetDefaultValues = new HashSet<int>();
            var resourcesToDelete = new Support.Collections.ArrayList();

            // With a null row list nothing is deleted, and only the cell pass runs.
            if (bitMatrix.GetSelectedRows() != null)
            {
                var rowSelected = bitMatrix.GetSelectedRows();
                foreach (var row in rowSelected)
                {
                    if (row < viewData.AllResources.Count)
                    {
                        resourcesToDelete.Add(viewData.AllResources[row]);
                        rowsToSetDefaultValues.Add(row);
                    }
                }
            }
            // Whole rows are deleted in one call before any cells are cleared, and cells in those
            // rows are skipped through rowsToSetDefaultValues.
            viewData.DeleteResources(resourcesToDelete);

            foreach (BitMatrix.Coord cell in bitMatrix.GetSelectedCells())
            {
                // A cell is cleared by writing an empty string to the field of its column, found
                // through viewData.Table.Columns[cell.col].FieldType.
                if (!rowsToSetDefaultValues.Contains(cell.row) && cell.row < viewData.AllResources.Count)
                {
                    ((Resource)viewData.AllResources[cell.row]).SetField(((Column)viewData.Table.Columns[cell.col]).FieldType, "");
                }
            }
        }

        private static void DeleteTasksForSelection(ViewData viewData, BitMatrix bitMatrix)
        {
            var rowsToSetDefaultValues = new HashSet<int>();
            var tasksToDelete = new Support.Collections.ArrayList();

            if (bitMatrix.GetSelectedRows() != null)
            {
                var rowSelected = bitMatrix.GetSelectedRows();
                foreach (var row in rowSelected)
                {
                    if (row < viewData.AllTasks.Count)
                    {
                        tasksToDelete.Add(viewData.AllTasks[row]);
                        rowsToSetDefaultValues.Add(row);
                    }
                }
            }

            viewData.DeleteTasks(tasksToDelete);

            foreach (BitMatrix.Coord cell in bitMatrix.GetSelectedCells())
            {
                // For tasks, cells on hidden rows and on IsNull tasks are also skipped and get no
                // field written.
                if (!rowsToSetDefaultValues.Contains(cell.row) && cell.row < viewData.AllTasks.Count &&
                    !((Task)viewData.AllTasks[cell.row]).IsHidden)
                {
                    Task task = (Task)viewData.AllTasks[cell.row];
                    if (!task.IsNull)
                        task.SetField(((Column)viewData.Table.Columns[cell.col]).FieldType, "", true);
                }
            }
        }
    }
}
