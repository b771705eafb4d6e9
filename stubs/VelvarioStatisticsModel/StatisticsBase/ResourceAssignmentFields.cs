// Stand-in for the maker's statistics model library (VelvarioStatisticsModel): only what this code uses.

namespace VelvarioStatisticsModel.StatisticsBase
{
    /// <summary>
    /// Assignment field codes: the low word of the assignment field's PjAssignmentField number.
    /// </summary>
    public enum ResourceAssignmentFields
    {
        RA_UniqueID = 0,
        RA_ResourceName = 6,
        RA_Work = 8,
        RA_OvertimeWork = 9,
        RA_ActualWork = 10,
        RA_RemainingWork = 12,
        RA_BaselineWork = 16,
        RA_Start = 20,
        RA_Finish = 21,
        RA_ActualStart = 22,
        RA_ActualFinish = 23,
        RA_Cost = 26,
        RA_ActualCost = 28,
        RA_RemainingCost = 29,
        RA_BaselineCost = 32,
        RA_WorkContour = 39,
        RA_PercentWorkComplete = 43,
        RA_Project = 44,
        RA_Notes = 71,
        RA_LinkFields = 132,
        RA_BaselineStart = 146,
        RA_BaselineFinish = 147
    }
}
