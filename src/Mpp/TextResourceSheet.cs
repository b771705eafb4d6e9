/*
 * Resource sheet text categories numbered zero to four in order.
 */
namespace ValdeTra.Mpp
{
    public enum TextResourceSheet
    {

        HighlightedResources,
        RowColumnTitles,
        AllocatedResources,
        OverallocatedResources,
        ChangedCells
    }
}
