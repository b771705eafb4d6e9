// Stand-in for the maker's statistics model library (VelvarioStatisticsModel): only what this code uses.

namespace VelvarioStatisticsModel.StatisticsBase
{
    /// <summary>
    /// Task field codes. The values are the task field ids this code uses everywhere (Name 14,
    /// Start 35, Finish 36, the low word of the field's PjField number); TaskText stands for Text1.
    /// </summary>
    public enum TaskFields
    {
        TaskWork = 0,
        TaskBaselineWork = 1,
        TaskActualWork = 2,
        TaskRemainingWork = 4,
        TaskCost = 5,
        TaskBaselineCost = 6,
        TaskActualCost = 7,
        TaskRemainingCost = 10,
        TaskName = 14,
        TaskPercentWorkComplete = 33,
        TaskStart = 35,
        TaskFinish = 36,
        TaskActualStart = 41,
        TaskActualFinish = 42,
        TaskBaselineStart = 43,
        TaskBaselineFinish = 44,
        TaskText = 51,
        TaskProject = 84,
        TaskUniqueID = 86,
        TaskLinkedFields = 98,
        TaskParentTask = 135,
        TaskOvertimeWork = 163,
        TaskWorkContour = 256
    }
}
