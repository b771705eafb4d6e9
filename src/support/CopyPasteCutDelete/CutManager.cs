/*
 * Cuts a selection by first building its clipboard data and then deleting it. The copy must run
 * first, while the rows and values still exist.
 */
using ValdeTra.Mpp;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class CutManager
    {
        public static ClipboardData CutSelection(ViewData viewData, BitMatrix bitMatrix)
        {
            var clipboardData = CopyPasteManager.ClipboardDataForSelection(viewData, bitMatrix, true);
            DeleteManager.DeteleForSelection(viewData, bitMatrix);
            return clipboardData;
        }
    }
}
