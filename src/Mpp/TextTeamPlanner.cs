/*
 * Team Planner text categories zero to nine, ResourceName first, RowColumnTitles last.
 */
namespace ValdeTra.Mpp
{
    public enum TextTeamPlanner
    {

        ResourceName,
        AutoScheduled,
        ActualWork,
        ExternalTask,
        LateTask,
        ManuallyScheduled,
        TopTimescaleTier,
        MiddleTimescaleTier,
        BottomTimescaleTier,
        RowColumnTitles
    }
}
