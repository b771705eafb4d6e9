/*
 * Task usage text categories zero to fourteen; the first eight share names and positions with
 * TextTaskSheet, then usage-only entries follow.
 */
namespace ValdeTra.Mpp
{
    public enum TextTaskUsage
    {

        HighlightedTasks,
        RowColumnTitles,
        NoncriticalTasks,
        CriticalTasks,
        SummaryTasks,
        MilestoneTasks,
        MarkedTasks,
        ProjectSummaryTasks,
        AssignmentRow,
        MiddleTimescaleTier,
        BottomTimescaleTier,
        ExternalTasks,
        TopTimescaleTier,
        ChangedCells,
        InactiveTasks
    }
}
