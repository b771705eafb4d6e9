/*
 * Calendar text categories numbered zero to seventeen in declaration order, so inserting a member
 * renumbers every later one.
 */
namespace ValdeTra.Mpp {
    public enum TextCalendar {

        HighlightedTasks,
        WeeklyTitles,
        NoncriticalTasks,
        CriticalTasks,
        SummaryTasks,
        MilestoneTasks,
        DailyTitles,
        MonthlyTitles,
        DateBoxTopRight,
        DateBoxTopLeft,
        DateBoxBottomRight,
        DateBoxBottomLeft,
        MarkedTasks,
        PreviousNextMonths,
        ProjectSummaryTasks,
        ExternalTasks,
        InactiveTasks,
        ManuallyScheduledTasks

    }
}
