/*
 * Task sheet text categories numbered zero to ten; ChangedCells and InactiveTasks close the list.
 */
namespace ValdeTra.Mpp
{
    public enum TextTaskSheet
    {

        HighlightedTasks,
        RowColumnTitles,
        NoncriticalTasks,
        CriticalTasks,
        SummaryTasks,
        MilestoneTasks,
        MarkedTasks,
        ProjectSummaryTasks,
        ExternalTasks,
        ChangedCells,
        InactiveTasks
    }
}
