/*
 * Calendar bar style categories numbered from zero in declaration order.
 */
namespace ValdeTra.Mpp
{
    public enum BarCalendar
    {

        Noncritical,
        Critical,
        Summary,
        Milestone,
        Marked,
        Highlighted,
        ProjectSummary,
        ExternalTasks
    }
}
