/*
 * Team Planner bar categories, same eight names and order as BarCalendar.
 */
namespace ValdeTra.Mpp
{
    public enum BarTeamPlanner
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
