// Stand-in for the maker's statistics model library (VelvarioStatisticsModel_PCL): only what this code uses.

using System;

namespace VelvarioStatisticsModel_PCL
{
    /// <summary>
    /// Figures and feature flags of one project.
    /// </summary>
    public class ProjectStatisticsModel
    {
        public bool IsValid { get; set; }

        public bool CustomCalendarsUsed { get; set; }
        public bool CustomFieldsUsed { get; set; }
        public bool CustomFiltersUsed { get; set; }
        public bool CustomTablesUsed { get; set; }
        public bool CustomViewsUsed { get; set; }
        public bool BaselinesUsed { get; set; }
        public bool GroupByUsed { get; set; }
        public bool OvertimeUsed { get; set; }
        public bool ResourcePoolUsed { get; set; }
        public bool SubprojectsUsed { get; set; }
        public bool RecurringTasksUsed { get; set; }
        public bool MilestonesUsed { get; set; }
        public bool LinkedTasksUsed { get; set; }
        public bool SplitTasksUsed { get; set; }
        public bool TaskConstraintsUsed { get; set; }
        public bool TaskNotesUsed { get; set; }
        public bool MaterialResourceType { get; set; }
        public bool CostResourceType { get; set; }
        public bool WorkResourceType { get; set; }
        public bool ShowBottomTier { get; set; }
        public bool ShowMiddleTier { get; set; }
        public bool ShowTopTier { get; set; }

        public DateTime CreationDateForMpp { get; set; }
        public DateTime ProjectStart { get; set; }
        public DateTime ProjectFinish { get; set; }

        public string Currency { get; set; }
        public string DayOfWeekStart { get; set; }
        public string DefaultScheduleMode { get; set; }
        public string DefaultTaskType { get; set; }
        public string DefaultView { get; set; }
        public string DurationType { get; set; }
        public string ResourceTypes { get; set; }
        public string DefaultColumns { get; set; }

        public double DaysPerMonth { get; set; }
        public double HoursPerDay { get; set; }
        public double HoursPerWeek { get; set; }
        public double ProjectDuration { get; set; }
        public double TotalProjectCost { get; set; }
        public double TotalWorkHours { get; set; }

        public int NumberOfResources { get; set; }
        public int NumberOfTasks { get; set; }
        public int OutlineLevels { get; set; }
        public int CriticalPathTasks { get; set; }
        public int OverallocatedResources { get; set; }
    }
}
