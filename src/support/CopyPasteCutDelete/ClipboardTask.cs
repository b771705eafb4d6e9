/*
 * Holds a snapshot of a task for the clipboard. SetFieldFrom copies a Task's values into plain
 * fields that can be serialized, wraps durations and work in SDuration and SWork, and reads the
 * Gantt bar and text styles when they are present. Equality and hashing use only UniqueID, so sets
 * and dictionaries treat two snapshots of the same task as one. A task flagged IsNull keeps only
 * its IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.support.SharedMPPFieldTypes;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class ClipboardTask
    {
        public List<BarStyleGanttChartEx> BarStyleGanttChartExs;

        public decimal? BaselineCost;

        public SDuration BaselineDuration;

        public DateTime? BaselineFinish;

        public DateTime? BaselineStart;

        public SWork BaselineWork;

        public string Calendar;

        public DateTime? ConstraintDate;

        public ConstraintTypeEnum? ConstraintType;

        public SDuration Duration;

        public decimal? FixedCost;

        public bool HideBar;

        public string Hyperlink;

        public string HyperlinkAddress;

        public string HyperlinkSubAddress;

        public bool Milestone;

        public MPPTaskModeEnum? Mode;

        public string Name;

        public string Notes;

        public int OutlineLevel;

        public string PercentComplete;

        public string Predecessors;

        public int Priority;

        public bool? Recurring;

        public RecurringTask RecurringTask;

        public string ResourceGroup;

        public string ResourceNames;

        public bool RollUp;

        public MPPStatusTypeEnum? StatusType;

        public Dictionary<int, TextStyleEx> TextStyleExs;

        public MPPTaskTypeEnum? Type;

        public int ID;
        public int UniqueID;
        public string WBS;
        public SWork Work;
        public string ManualStart;
        public string ManualFinish;
        public string ManualDuration;

        public DateTime? Start;
        public DateTime? Finish;
        public bool IsNull;
        public List<TimeSpan> Splits;

        internal Task newTask;

        /// <summary>
        /// Equal UniqueIDs give equal hashes, as Equals needs. IDs 5 and 1005 share the hash 5 but
        /// still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return UniqueID % 1000;
        }
        /// <summary>
        /// Any object that is not a ClipboardTask, including null, is unequal; all fields other
        /// than UniqueID are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ClipboardTask;
            if (other == null) return false;
            return other.UniqueID == this.UniqueID;
        }

        /// <summary>
        /// Builds a snapshot without a Task, for example during JSON deserialization.
        /// </summary>
        public ClipboardTask()
        {
        }

        public ClipboardTask(Task task)
        {
            SetFieldFrom(task);
        }

        public void SetFieldFrom(Task task)
        {
            ID = task.ID;
            UniqueID = task.UniqueID;
            // ID and UniqueID are copied first, so an IsNull task still keeps its identity and
            // equality; every other field stays at its default.
            if (task.IsNull)
            {
                IsNull = true;
                return;
            }
            Name = task.Name;
            // Members read with ?. become null when the source value is absent. Predecessors,
            // ResourceNames, ResourceGroup, Rollup, HideBar, Milestone, Start and Finish are read
            // without it, so the task must supply them.
            ConstraintType = task.ConstraintType?.Type;
            ConstraintDate = task.ConstraintDate?.Date;
            Notes = task.Notes;
            OutlineLevel = task.OutlineLevel;
            Priority = task.Priority;
            // Durations and work are wrapped in new SDuration and SWork objects; a missing value
            // stays null.
            Duration = task.Duration == null?null: new SDuration(task.Duration);
            Predecessors = task.Predecessors.ToString();
            ResourceNames = task.ResourceNames.ToString();
            PercentComplete = task.PercentComplete?.ToString();
            FixedCost = task.FixedCost?.Cost;
            RollUp = task.Rollup.Bool;
            HideBar = task.HideBar.Bool;
            ResourceGroup = task.ResourceGroup.ToString();
            Recurring = task.Recurring?.Bool;
            // RecurringTask is stored by reference, and Calendar keeps only the calendar's name.
            if (task.RecurringTask != null)
            {
                RecurringTask = task.RecurringTask;
            }
            if (task.TaskCalendar != null)
            {
                Calendar = task.TaskCalendar.Name;
            }
            StatusType = task.Status?.StatusType;
            Mode = task.TaskMode?.TaskMode;
            Hyperlink = task.Hyperlink;
            HyperlinkAddress = task.HyperlinkAddress;
            HyperlinkSubAddress = task.HyperlinkSubAddress;
            BaselineCost = task.BaselineCost?.Cost;
            BaselineDuration = task.BaselineDuration == null ? null : new SDuration(task.BaselineDuration);
            BaselineWork = task.BaselineWork == null ? null : new SWork(task.BaselineWork);
            BaselineStart = task.BaselineStart?.Date;
            BaselineFinish = task.BaselineFinish?.Date;
            Type = task.Type?.TaskType;
            Milestone = task.Milestone.Bool;
            WBS = task.CustomWBS;
            Splits = task.GetSplitsArray();
            Work = task.Work == null ? null : new SWork(task.Work);
            // Styles is indexed by the view key that the file's language dictionary gives for
            // kView_Gantt_Chart. When no Format is stored under that key, BarStyleGanttChartExs
            // and TextStyleExs stay null.
            if (task.Styles[task.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]] != null)
            {
                var format = (Format)task.Styles[task.ParentFile.Lang.HPVDictionary["kView_Gantt_Chart"]];
                var arrayList = format.BarStyles;
                var hashtable = format.TextStyles;
                // Cast throws InvalidCastException if any bar style is not a BarStyleGanttChartEx.
                BarStyleGanttChartExs = arrayList.Cast<BarStyleGanttChartEx>().ToList();

                TextStyleExs = new Dictionary<int, TextStyleEx>();
                // Each text style entry must have an int key and a TextStyleEx value, or the casts
                // throw.
                foreach (KeyValuePair<object, object> item in hashtable)
                {
                    TextStyleExs.Add((int)item.Key, (TextStyleEx)item.Value);
                }
            }
            ManualDuration = task.ManualDurationText;
            ManualStart = task.ManualStartText;
            ManualFinish = task.ManualFinishText;
            Start = task.Start.Date;
            Finish = task.Finish.Date;
        }
    }
}
