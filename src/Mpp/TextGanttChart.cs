/*
 * Gantt chart text categories numbered zero to eighteen in declaration order; inserting a member
 * renumbers every later one, including InactiveTasks.
 */
namespace ValdeTra.Mpp
{
    public enum TextGanttChart
    {
        HighlightedTasks,
        RowColumnTitles,
        NoncriticalTasks,
        CriticalTasks,
        SummaryTasks,
        MilestoneTasks,
        MiddleTimescaleTier,
        BottomTimescaleTier,
        BarTextLeft,
        BarTextRight,
        BarTextTop,
        BarTextBottom,
        BarTextInside,
        MarkedTasks,
        ProjectSummaryTasks,
        ExternalTasks,
        TopTimescaleTier,
        ChangedCells,
        InactiveTasks
    }
}
