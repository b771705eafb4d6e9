/*
 * Resource usage text categories zero to nine; the first four match TextResourceSheet's values.
 */
namespace ValdeTra.Mpp
{
    public enum TextResourceUsage
    {

        HighlightedResources,
        RowColumnTitles,
        AllocatedResources,
        OverallocatedResources,
        AssignmentRow,
        MiddleTimescaleTier,
        BottomTimescaleTier,
        TopTimescaleTier,
        ChangedCells,
        InactiveTasks
    }
}
