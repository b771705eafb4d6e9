/*
 * Initializes, resets and schedules the fields of a Task that belongs to a project file.
 * InitFields gives the custom, tracking and baseline fields neutral defaults: false, zero, empty
 * string or DateTime.MinValue, which marks an unset date throughout. It then ends with
 * InitAgileFields. Schedule sets what InitFields leaves alone, namely start, finish, duration,
 * constraint and mode, and places the task at the project start. SetNull switches a row between
 * blank and real: blanking detaches the task, and un-blanking runs InitFields, then Schedule, then
 * attaches the task under the row above it in the active view. SetEarlyDates works out this task's
 * early start and finish from its actual dates, its predecessor relations and its constraint.
 */
using System;
using System.Collections.Generic;
using ValdeTra.Support.Collections;
using System.Linq;

namespace ValdeTra.Mpp
{
	public partial class Task : ICloneable
	{
		/// <summary>
		/// Pulls the rolled-up values of the subproject file's project task into this task, after
		/// dropping this task's own assignments. Dates, costs and percents are written into this
		/// task's existing wrappers. Durations and work get new wrappers built against
		/// m_parentfile. SetMetrics(false) runs before CalculateProject, so the file-wide
		/// recalculation sees this task's refreshed metrics.
		/// </summary>
		public void SetFromSubproject()
		{
			// SubPrjInfo and its subFile must be set. If either is null this line throws
			// NullReferenceException, and nothing has been changed yet.
			Task task = SubPrjInfo.subFile.ProjectTask;
			ClearAssignments();
			Name = task.Name;
			Start.Date = task.Start.Date;
			EarlyStart.Date = task.EarlyStart.Date;
			LateStart.Date = task.LateStart.Date;
			ActualStart.Date = task.ActualStart.Date;
			ScheduledStart.Date = task.ScheduledStart.Date;
			Finish.Date = task.Finish.Date;
			EarlyFinish.Date = task.EarlyFinish.Date;
			LateFinish.Date = task.LateFinish.Date;
			ActualFinish.Date = task.ActualFinish.Date;
			ScheduledFinish.Date = task.ScheduledFinish.Date;
			Duration = new MPPDuration(m_parentfile, task.Duration);
			ScheduledDuration = new MPPDuration(m_parentfile, task.ScheduledDuration);
			ActualDuration = new MPPDuration(m_parentfile, task.ActualDuration);
			RemainingDuration = new MPPDuration(m_parentfile, task.RemainingDuration);
			Work = new MPPWork(m_parentfile, task.Work);
			ActualWork = new MPPWork(m_parentfile, task.ActualWork);
			RemainingWork = new MPPWork(m_parentfile, task.RemainingWork);
			Cost.Cost = task.Cost.Cost;
			FixedCost.Cost = task.FixedCost.Cost;
			ActualCost.Cost = task.ActualCost.Cost;
			RemainingCost.Cost = task.RemainingCost.Cost;
			PercentComplete.Percent = task.PercentComplete.Percent;
			PercentWorkComplete.Percent = task.PercentWorkComplete.Percent;
			SetMetrics(false);
			m_parentfile.CalculateProject();
		}

		/// <summary>
		/// Does not touch Start, Finish, Duration, ConstraintType or Name. Schedule sets those, or
		/// they keep whatever value they had before.
		/// </summary>
		public void InitFields()
		{
			m_Rollup = new MPPBool(m_parentfile, false);
			m_HideBar = new MPPBool(m_parentfile, false);
			m_Marked = new MPPBool(m_parentfile, false);
			m_Summary = new MPPBool(m_parentfile, false);
			m_Critical = new MPPBool(m_parentfile, false);
			m_Milestone = new MPPBool(m_parentfile, false);
			m_ExternalTask = new MPPBool(m_parentfile, false);
			IgnoreResourceCalendar = new MPPBool(ParentFile, false);
			m_PercentComplete = new MPPPercent(m_parentfile, 0d);
			m_PercentWorkComplete = new MPPPercent(m_parentfile, 0d);
			m_ActualStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_ActualFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Recurring = new MPPBool(m_parentfile, false);
			m_Deadline = new MPPDate(m_parentfile, DateTime.MinValue);
			m_EarlyStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_LateStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_EarlyFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_LateFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_ScheduledStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_ScheduledFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			// Assigns whatever m_Successors and m_Predecessors hold at this moment to the
			// unique-ID relation fields.
			m_UniqueIDSuccessors = m_Successors;
			m_UniqueIDPredecessors = m_Predecessors;
			m_Work = new MPPWork(m_parentfile, 0L);
			m_OvertimeWork = new MPPWork(m_parentfile, 0L);
			m_OvertimeCost = new MPPCost(m_parentfile, 0L);
			m_Text1 = string.Empty;
			m_Text2 = string.Empty;
			m_Text3 = string.Empty;
			m_Text4 = string.Empty;
			m_Text5 = string.Empty;
			m_Text6 = string.Empty;
			m_Text7 = string.Empty;
			m_Text8 = string.Empty;
			m_Text9 = string.Empty;
			m_Text10 = string.Empty;
			m_Text11 = string.Empty;
			m_Text12 = string.Empty;
			m_Text13 = string.Empty;
			m_Text14 = string.Empty;
			m_Text15 = string.Empty;
			m_Text16 = string.Empty;
			m_Text17 = string.Empty;
			m_Text18 = string.Empty;
			m_Text19 = string.Empty;
			m_Text20 = string.Empty;
			m_Text21 = string.Empty;
			m_Text22 = string.Empty;
			m_Text23 = string.Empty;
			m_Text24 = string.Empty;
			m_Text25 = string.Empty;
			m_Text26 = string.Empty;
			m_Text27 = string.Empty;
			m_Text28 = string.Empty;
			m_Text29 = string.Empty;
			m_Text30 = string.Empty;
			m_Flag1 = new MPPBool(m_parentfile, false);
			m_Flag2 = new MPPBool(m_parentfile, false);
			m_Flag3 = new MPPBool(m_parentfile, false);
			m_Flag4 = new MPPBool(m_parentfile, false);
			m_Flag5 = new MPPBool(m_parentfile, false);
			m_Flag6 = new MPPBool(m_parentfile, false);
			m_Flag7 = new MPPBool(m_parentfile, false);
			m_Flag8 = new MPPBool(m_parentfile, false);
			m_Flag9 = new MPPBool(m_parentfile, false);
			m_Flag10 = new MPPBool(m_parentfile, false);
			m_Flag11 = new MPPBool(m_parentfile, false);
			m_Flag12 = new MPPBool(m_parentfile, false);
			m_Flag13 = new MPPBool(m_parentfile, false);
			m_Flag14 = new MPPBool(m_parentfile, false);
			m_Flag15 = new MPPBool(m_parentfile, false);
			m_Flag16 = new MPPBool(m_parentfile, false);
			m_Flag17 = new MPPBool(m_parentfile, false);
			m_Flag18 = new MPPBool(m_parentfile, false);
			m_Flag19 = new MPPBool(m_parentfile, false);
			m_Flag20 = new MPPBool(m_parentfile, false);
			m_Number1 = new MPPNumber(m_parentfile, 0d);
			m_Number2 = new MPPNumber(m_parentfile, 0d);
			m_Number3 = new MPPNumber(m_parentfile, 0d);
			m_Number4 = new MPPNumber(m_parentfile, 0d);
			m_Number5 = new MPPNumber(m_parentfile, 0d);
			m_Number6 = new MPPNumber(m_parentfile, 0d);
			m_Number7 = new MPPNumber(m_parentfile, 0d);
			m_Number8 = new MPPNumber(m_parentfile, 0d);
			m_Number9 = new MPPNumber(m_parentfile, 0d);
			m_Number10 = new MPPNumber(m_parentfile, 0d);
			m_Number11 = new MPPNumber(m_parentfile, 0d);
			m_Number12 = new MPPNumber(m_parentfile, 0d);
			m_Number13 = new MPPNumber(m_parentfile, 0d);
			m_Number14 = new MPPNumber(m_parentfile, 0d);
			m_Number15 = new MPPNumber(m_parentfile, 0d);
			m_Number16 = new MPPNumber(m_parentfile, 0d);
			m_Number17 = new MPPNumber(m_parentfile, 0d);
			m_Number18 = new MPPNumber(m_parentfile, 0d);
			m_Number19 = new MPPNumber(m_parentfile, 0d);
			m_Number20 = new MPPNumber(m_parentfile, 0d);
			m_Date1 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date2 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date3 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date4 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date5 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date6 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date7 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date8 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date9 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Date10 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start1 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start2 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start3 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start4 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start5 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start6 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start7 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start8 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start9 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Start10 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish1 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish2 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish3 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish4 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish5 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish6 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish7 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish8 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish9 = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Finish10 = new MPPDate(m_parentfile, DateTime.MinValue);
			// Custom durations start at zero in the file's default duration units, so
			// m_parentfile.Options must already be available when InitFields runs.
			m_Duration1 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration2 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration3 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration4 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration5 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration6 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration7 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration8 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration9 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Duration10 = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_Cost1 = new MPPCost(m_parentfile, 0L);
			m_Cost2 = new MPPCost(m_parentfile, 0L);
			m_Cost3 = new MPPCost(m_parentfile, 0L);
			m_Cost4 = new MPPCost(m_parentfile, 0L);
			m_Cost5 = new MPPCost(m_parentfile, 0L);
			m_Cost6 = new MPPCost(m_parentfile, 0L);
			m_Cost7 = new MPPCost(m_parentfile, 0L);
			m_Cost8 = new MPPCost(m_parentfile, 0L);
			m_Cost9 = new MPPCost(m_parentfile, 0L);
			m_Cost10 = new MPPCost(m_parentfile, 0L);
			m_Hyperlink = string.Empty;
			m_HyperlinkAddress = string.Empty;
			m_HyperlinkHref = string.Empty;
			m_HyperlinkSubAddress = string.Empty;
			m_FixedCost = new MPPCost(m_parentfile, 0L);
			m_Cost = new MPPCost(m_parentfile, 0L);
			m_ActualCost = new MPPCost(m_parentfile, 0L);
			m_RemainingCost = new MPPCost(m_parentfile, 0L);
			m_ActualDuration = new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			// The remaining duration starts from the current duration, zero while there is none
			// yet (AddTaskAtEnd calls Schedule, which sets the duration, after this).
			m_RemainingDuration = m_Duration != null ? new MPPDuration(m_parentfile, m_Duration) : new MPPDuration(m_parentfile, Decimal.Zero, m_parentfile.Options.Schedule.DurationTypeUnits);
			m_ActualWork = new MPPWork(m_parentfile, 0L);
			m_RemainingWork = new MPPWork(m_parentfile, 0L);
			m_BaselineCost = new MPPCost(m_parentfile, 0L);
			m_BaselineDuration = new MPPDuration(m_parentfile, TimeSpan.Zero);
			m_BaselineFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_BaselineStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_BaselineWork = new MPPWork(m_parentfile, 0L);
			m_Stop = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Resume = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Status = new MPPStatus(m_parentfile);
			m_Priority = 500;
			m_Baseline1Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline1Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline2Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline2Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline3Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline3Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline4Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline4Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline5Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline5Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline6Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline6Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline7Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline7Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline8Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline8Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline9Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline9Start = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline10Finish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_Baseline10Start = new MPPDate(m_parentfile, DateTime.MinValue);
			// InitAgileFields runs last, so every call to InitFields also resets the agile board
			// and sprint state.
			Active = new MPPBool(m_parentfile, true);
			InitAgileFields();
		}

		/// <summary>
		/// Marks the task as agile and points Sprint and BoardStatus at the entries with unique ID
		/// 0 in ParentFile's Sprints and BoardColumns collections. It also resets both pairs of
		/// column-ordering counters to zero. ParentFile must be set.
		/// </summary>
		public void InitAgileFields()
		{
			Agile = new MPPBool(m_parentfile, true);
			Sprint = ParentFile.Sprints.GetByUniqueId(0);
			SprintColumnOrderingId = 0d;
			NextAvailableSprintColumnOrderingId = 0d;
			BoardStatus = ParentFile.BoardColumns.GetByUniqueId(0);
			BoardStatusColumnOrderingId = 0d;
			NextAvailableBoardStatusColumnOrderingId = 0d;
		}

		/// <summary>
		/// Resets only the unnumbered baseline cost, duration, dates and work. Baseline1–10 start
		/// and finish are left as they are. SetMetrics then refreshes the values derived from them.
		/// </summary>
		internal void BaselineClear()
		{
			m_BaselineCost = new MPPCost(m_parentfile, 0L);
			m_BaselineDuration = new MPPDuration(m_parentfile, TimeSpan.Zero);
			m_BaselineFinish = new MPPDate(m_parentfile, DateTime.MinValue);
			m_BaselineStart = new MPPDate(m_parentfile, DateTime.MinValue);
			m_BaselineWork = new MPPWork(m_parentfile, 0L);
			SetMetrics(false);
		}

		/// <summary>
		/// Takes a snapshot of the current cost, duration, finish, start and work into the
		/// unnumbered baseline. Blank rows are skipped, so their baseline keeps its previous value.
		/// </summary>
		internal void BaselineSet()
		{
			if (m_isnull)
			{
				return;
			}
			m_BaselineCost = new MPPCost(m_parentfile, m_Cost.Cost);
			m_BaselineDuration = new MPPDuration(m_parentfile, m_Duration);
			m_BaselineFinish = new MPPDate(m_parentfile, m_Finish.Date);
			m_BaselineStart = new MPPDate(m_parentfile, m_Start.Date);
			m_BaselineWork = new MPPWork(m_parentfile, m_Work.Work);
			SetMetrics(false);
		}

		/// <summary>
		/// Removes this task's assignments and unlinks its relations in both directions. For each
		/// relation, the mirror entry on the other task is found with RelationForTask(this) and
		/// removed from that task's list. Only the other tasks' lists change inside the loops, so
		/// this task's own lists are not modified while they are enumerated. Afterwards they are
		/// replaced with empty lists.
		/// </summary>
		internal void ClearFields(bool refreshDates = false)
		{
			List<Task> tlist = new List<Task>();
			ClearAssignments();
			foreach (MPPRelation p in Predecessors)
			{
				MPPRelation pinv = p.RelTask.Successors.RelationForTask(this);
				p.RelTask.Successors.remove(pinv);
			}
			foreach (MPPRelation s in Successors)
			{
				MPPRelation sinv = s.RelTask.Predecessors.RelationForTask(this);
				s.RelTask.Predecessors.remove(sinv);
				// Former successors are collected because losing this predecessor can move their
				// dates. Former predecessors are not collected.
				tlist.Add(s.RelTask);
			}
			Predecessors = new MPPRelationList(m_parentfile, string.Empty);
			Successors = new MPPRelationList(m_parentfile, string.Empty);
			if (refreshDates)
			{
				// Recomputes dates only for the former successors, and only when the caller asks
				// for it.
				ParentFile.SetDates(tlist, false);
			}
		}

		/// <summary>
		/// Each assignment leaves the file-wide list. If it has a resource, it also leaves that
		/// resource's list, and the resource's work, cost, start and finish are recomputed. Entries
		/// with a null resource only leave the file list.
		/// </summary>
		internal void ClearAssignments()
		{
			foreach (ResourceAssignment a in ResourceAssignments)
			{
				ParentFile.AllResourceAssignments.Remove(a);
				if (a.Resource != null)
				{
					a.Resource.ResourceAssignments.Remove(a);
					a.Resource.SetWorkCost();
					a.Resource.SetStartFinish();
				}
			}
			// Clearing after the loop keeps the collection unchanged while it is enumerated.
			ResourceAssignments.Clear();
		}

		/// <summary>
		/// Create and initialize fields required for scheduling.
		/// </summary>
		public void Schedule()
		{
			MPXCalendar cal = GetCalendar();

			// The time of day is dropped before the calendar moves the date with
			// getNextWorkingDay.
			DateTime pStart = ParentFile.ProjectHeader.StartDate.Date;
			pStart = cal.getNextWorkingDay(pStart);
			m_Start = new MPPDate(m_parentfile, pStart);
			m_Estimated = new MPPBool(m_parentfile, true);

			// Durations are stored in tenths of a minute. For example, a default of 8 hours gives
			// 8 × 600 = 4800, which SetEarlyDates turns back into 480 minutes. The int cast
			// truncates any fraction. The duration is flagged as estimated.
			TimeSpan dur = cal.GetDefaultDuration();
			m_Duration = new MPPDuration(m_parentfile, (int)(dur.TotalHours * 600), MPPUtility.getDurationUnits(m_parentfile.Options.Schedule.DurationTypeUnits), m_Estimated.Bool);
			m_ScheduledDuration = new MPPDuration(m_parentfile, m_Duration);
			// The finish is found by walking the calendar forward from the start by the default
			// duration.
			m_Finish = new MPPDate(m_parentfile, getDate(cal, m_Start.Date, dur, false, true));
			m_ConstraintType = new MPPConstraintType(m_parentfile, ConstraintTypeEnum.AS_SOON_AS_POSSIBLE);
			m_ConstraintDate = new MPPDate(m_parentfile, DateTime.MinValue);
			// A new, unlinked task has no slack, so its early, late and scheduled dates all equal
			// its start and finish, and total slack is zero days.
			m_EarlyStart = new MPPDate(m_parentfile, m_Start.Date);
			m_LateStart = new MPPDate(m_parentfile, m_Start.Date);
			m_ScheduledStart = new MPPDate(m_parentfile, m_Start.Date);
			m_EarlyFinish = new MPPDate(m_parentfile, m_Finish.Date);
			m_LateFinish = new MPPDate(m_parentfile, m_Finish.Date);
			m_ScheduledFinish = new MPPDate(m_parentfile, m_Finish.Date);
			m_Critical = new MPPBool(m_parentfile, false);
			m_TotalSlack = new MPPDuration(m_parentfile, Decimal.Zero, TimeUnitsEnum.DAYS);
			m_Type = new MPPTaskType(m_parentfile, m_parentfile.DefaultSettings.DefaultTaskType);
			m_TaskMode = new MPPTaskMode(m_parentfile, m_parentfile.DefaultSettings.DefaultTaskMode);
			m_OutlineNumber = string.Empty;
			m_ComputedWBS = " ";
			// The three manual text fields are empty strings when the file's default task mode is
			// MANUALLY_SCHEDULED, and null otherwise.
			m_ManualDurationText = (m_parentfile.DefaultSettings.DefaultTaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED) ? string.Empty : null;
			m_ManualStartText = (m_parentfile.DefaultSettings.DefaultTaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED) ? string.Empty : null;
			m_ManualFinishText = (m_parentfile.DefaultSettings.DefaultTaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED) ? string.Empty : null;
			m_Notes = string.Empty;
			m_notestext = string.Empty;
			m_isnull = false;
			SetWBSCode("");
			// Creates an assignment with no resource. ClearAssignments and SetNull handle such
			// null-resource entries.
			CreateAssignment(null, Decimal.MinusOne);
			SetMetrics(false);
		}

		/// <summary>
		/// Switches the row between blank and real. Calling it with the current state does nothing.
		/// </summary>
		public void SetNull(bool isNull)
		{
			if (m_isnull == isNull)
			{
				return;
			}
			m_isnull = isNull;
			if (isNull)
			{
				// The task is only detached from its parent when that parent has a ChildTasks
				// list.
				if ((ParentTask != null) && (ParentTask.ChildTasks != null))
				{
					ParentTask.ChildTasks.Remove(this);
					ParentTask = null;
				}
				foreach (ResourceAssignment a in ResourceAssignments)
				{
					m_parentfile.AllResourceAssignments.Remove(a);
					if (a.Resource != null)
					{
						a.Resource.ResourceAssignments.Remove(a);
						a.Resource.SetWorkCost();
						a.Resource.SetStartFinish();
					}
				}
				ResourceAssignments.Clear();
				// The blanked row keeps its previous start, finish, duration and relations,
				// because InitFields does not reset them.
				m_Name = null;
				InitFields();
				return;
			}
			// InitFields must run before Schedule: Schedule then sets the start, finish and
			// duration that InitFields leaves untouched.
			InitFields();
			Schedule();

			MPPFile pf = ParentFile;
			// Climbs the subproject chain to the outermost file, because that file's
			// ActiveViewData supplies the row above this task.
			while (pf.ParentTask != null)
			{
				pf = pf.ParentTask.ParentFile;
			}
			Task ptask = (pf.ActiveViewData).AboveTask(this, true);
			// If the row above is an expanded summary that is not a subproject, or is the project
			// task (UniqueID 0), this task becomes its child one level deeper. Otherwise this task
			// becomes a sibling of that row, taking its parent and outline level. If the row above
			// has no parent, the row itself becomes the parent, and the level is at least 1.
			if ((ptask.Summary.Bool && !ptask.Collapsed && !ptask.IsSubproject) || (ptask.UniqueID == 0))
			{
				ParentTask = ptask;
				OutlineLevel = ptask.OutlineLevel + 1;
			}
			else
			{
				ParentTask = (ptask.ParentTask != null) ? ptask.ParentTask : ptask;
				OutlineLevel = (ptask.OutlineLevel > 0) ? ptask.OutlineLevel : 1;
			}
			// The chosen parent is marked as a summary, and WBS codes are recomputed across the
			// file because sibling positions may have shifted.
			ParentTask.ChildTasks.Add(this);
			ParentTask.Summary.Bool = true;
			m_parentfile.UpdateWBSCode();
		}

		/// <summary>
		/// A manually entered code only sets CustomWBS. Otherwise autoWBS is built from the
		/// parent's autoWBS plus "." plus this task's 1-based position among its siblings ordered
		/// by ID. For example, if the parent's code is "2" and this is the third child by ID, the
		/// result is "2.3". A parent at outline level 0 adds no prefix, and no parent gives "0". A
		/// task missing from its parent's ChildTasks gets position 0. The parent's autoWBS must
		/// already be current, so parents must be updated before their children.
		/// </summary>
		internal void SetWBSCode(string code, bool manuallyEntered = false)
		{
			if (manuallyEntered)
			{
				CustomWBS = code;
				return;
			}
			string root = ((m_parent != null) && (m_parent.OutlineLevel > 0)) ? (m_parent.autoWBS + ".") : "";
			string childnum = (m_parent != null) ? (((IEnumerable<object>)m_parent.ChildTasks).OrderBy(t => ((Task)t).ID).ToList().IndexOf(this) + 1).ToString() : "0";
			autoWBS = root + childnum;
			m_ComputedWBS = autoWBS;
			m_OutlineNumber = m_ComputedWBS;
		}

		/// <summary>
		/// Uses the same computation as the automatic path of SetWBSCode, but blank rows are
		/// skipped.
		/// </summary>
		internal void UpdateWBSCode()
		{
			if (m_isnull)
			{
				return;
			}
			string root = ((m_parent != null) && (m_parent.OutlineLevel > 0)) ? (m_parent.autoWBS + ".") : "";
			string childnum = (m_parent != null) ? (((IEnumerable<object>)m_parent.ChildTasks).OrderBy(t => ((Task)t).ID).ToList().IndexOf(this) + 1).ToString() : "0";
			autoWBS = root + childnum;
			m_ComputedWBS = autoWBS;
			m_OutlineNumber = m_ComputedWBS;
		}

		/// <summary>
		/// Sets only m_ComputedWBS. autoWBS and the outline number are unchanged, and the next
		/// UpdateWBSCode overwrites this value.
		/// </summary>
		public void SetComputedWBS(string wbs)
		{
			m_ComputedWBS = wbs;
		}

		/// <summary>
		/// Forward pass for a single task. Blank rows and summaries are skipped, because summary
		/// dates are not computed here. An actual start or actual finish pins that end of the task,
		/// and a pinned start also skips the predecessor and constraint logic.
		/// </summary>
		public void SetEarlyDates()
		{
			if (m_isnull)
			{
				return;
			}
			if (m_Summary.Bool)
			{
				return;
			}

			bool astart = false;
			bool afinish = false;
			MPXCalendar cal = GetCalendar();

			DateTime checkStart = DateTime.MinValue;
			DateTime checkFinish = DateTime.MinValue;
			if (m_ActualStart.Date != DateTime.MinValue)
			{
				checkStart = m_ActualStart.Date;
				astart = true;
			}
			if (m_ActualFinish.Date != DateTime.MinValue)
			{
				checkFinish = m_ActualFinish.Date;
				afinish = true;
			}

			List<MPPRelation> allpreds = GetAllPredecessors();

			// MppValue is in tenths of a minute: 4800 / 10.0 gives 480 minutes, which is 8 hours.
			TimeSpan durationSpan = TimeSpan.FromMinutes(m_Duration.MppValue / 10.0);
			DateTime pstart = cal.getNextWorkingDay(ParentFile.ProjectHeader.StartDate);
			bool endmatchescalendarstart = false;

			// Here "critical" only means the task has at least one predecessor. Without
			// predecessors, the start/finish constraints below apply their date unconditionally.
			bool iscritical = allpreds.Count > 0;
			Task manualparent = GetManualParent();

			if (!astart)
			{
				// The lower bound starts at the manual parent's start, moved to a working day. It
				// starts at MinValue when there is no manual parent or that parent has no start.
				DateTime earlystart = (manualparent == null || manualparent.Start.Date.Date == DateTime.MinValue)
					  ? DateTime.MinValue
					  : cal.getNextWorkingDay(manualparent.Start.Date);
				checkStart = earlystart;
				foreach (MPPRelation rel in allpreds)
				{
					DateTime checkDate = DateTime.MinValue;
					switch (rel.Type)
					{
						// Finish-to-start: the start can be no earlier than the predecessor's
						// early finish plus the lag in rel.Duration.
						case RelationEnum.FINISH_START:
							{
								checkDate = getDate(cal, (DateTime)rel.RelTask.EarlyFinish, rel.Duration, 1);
								break;
							}
						case RelationEnum.START_START:
							{
								checkDate = getDate(cal, (DateTime)rel.RelTask.EarlyStart, rel.Duration, 1);
								break;
							}
						// Skipped when the constraint is START_NO_LATER_THAN. The predecessor's
						// early start plus the lag gives a finish bound, and subtracting the
						// duration gives the start. The flag records whether that bound falls
						// exactly on a calendar start, so the finish is later snapped to it. Only
						// the last start-to-finish relation sets the flag.
						case RelationEnum.START_FINISH:
							{
								if (m_ConstraintType.Type != ConstraintTypeEnum.START_NO_LATER_THAN)
								{
									var date = getDate(cal, (DateTime)rel.RelTask.EarlyStart, rel.Duration, 1);
									checkDate = getDate(cal, date, durationSpan.Negate(), false, true);
									endmatchescalendarstart = (date == cal.getStart(date));
								}
								break;
							}
						// Finish-to-finish: the candidate start is used only if it is not before
						// the project's first working day. Otherwise this relation does not move
						// the start.
						case RelationEnum.FINISH_FINISH:
							{
								var date = getDate(cal, (DateTime)rel.RelTask.EarlyFinish, rel.Duration, 1);
								var subtractduration = getDate(cal, date, durationSpan.Negate(), false, true);
								if (subtractduration >= pstart)
								{
									checkDate = subtractduration;
								}
								break;
							}
					}
					// The latest bound across all predecessors wins.
					if (checkDate > checkStart)
					{
						checkStart = checkDate;
					}
				}
			}

			// With no actual start, no manual parent start and no binding predecessor, the task
			// starts on the project's first working day.
			if (checkStart == DateTime.MinValue)
			{
				checkStart = pstart;
			}

			if (!afinish)
			{
				checkFinish = getDate(cal, checkStart, durationSpan, false, true);
				if (endmatchescalendarstart)
				{
					checkFinish = cal.getStart(checkFinish);
				}
			}

			// Constraints apply only when there is no actual start. Only one branch can match,
			// because m_ConstraintType holds a single value.
			if (!astart)
			{
				bool iscalc = true;
				// MUST_START_ON fixes the start and clears iscalc, so this start is not snapped
				// below.
				if (m_ConstraintType.Type == ConstraintTypeEnum.MUST_START_ON)
				{
					checkStart = (DateTime)m_ConstraintDate;
					checkFinish = getDate(cal, checkStart, durationSpan, false, true);
					iscalc = false;
				}
				if (m_ConstraintType.Type == ConstraintTypeEnum.START_NO_EARLIER_THAN)
				{
					// For example, a task with no predecessors and a START_NO_EARLIER_THAN date
					// before the computed start still moves back to that date.
					if ((checkStart < (DateTime)m_ConstraintDate) || (!iscritical))
					{
						checkStart = (DateTime)m_ConstraintDate;
						checkFinish = getDate(cal, checkStart, durationSpan, false, true);
					}
				}
				if (m_ConstraintType.Type == ConstraintTypeEnum.START_NO_LATER_THAN)
				{
					if ((checkStart > (DateTime)m_ConstraintDate) || (!iscritical))
					{
						checkStart = (DateTime)m_ConstraintDate;
						checkFinish = getDate(cal, checkStart, durationSpan, false, true);
					}
				}
				if (m_ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON)
				{
					checkFinish = (DateTime)m_ConstraintDate;
					checkStart = getDate(cal, checkFinish, durationSpan.Negate(), false, true);
				}
				if (m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_EARLIER_THAN)
				{
					if ((checkFinish < (DateTime)m_ConstraintDate) || (!iscritical))
					{
						checkFinish = (DateTime)m_ConstraintDate;
						checkStart = getDate(cal, checkFinish, durationSpan.Negate(), false, true);
					}
				}
				if (m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN)
				{
					if ((checkFinish > (DateTime)m_ConstraintDate) || (!iscritical))
					{
						checkFinish = (DateTime)m_ConstraintDate;
						checkStart = getDate(cal, checkFinish, durationSpan.Negate(), false, true);
					}
				}
				// Starts with a positive duration are snapped to a calendar working start.
				// Milestones keep their exact time.
				if ((durationSpan.Ticks > 0) && (iscalc))
				{
					checkStart = cal.getStart(checkStart);
				}
			}

			// Unless there is an actual finish, the finish is always recomputed from the final
			// start. The finish constraints therefore take effect through the start they derived.
			if (!afinish)
			{
				checkFinish = getDate(cal, checkStart, durationSpan, false, true);
				if (endmatchescalendarstart)
				{
					checkFinish = cal.getStart(checkFinish);
				}
			}

			// Manual tasks always update their scheduled dates, but their early dates are only
			// filled in while unset, which keeps user-set dates. Automatic tasks always overwrite
			// their early dates.
			if (IsManual)
			{
				m_ScheduledStart.Date = checkStart;
				m_ScheduledFinish.Date = checkFinish;
				if ((m_EarlyStart.Date == DateTime.MinValue) || (m_EarlyFinish.Date == DateTime.MinValue))
				{
					m_EarlyStart.Date = checkStart;
					m_EarlyFinish.Date = checkFinish;
				}
			}
			else
			{
				m_EarlyStart.Date = checkStart;
				m_EarlyFinish.Date = checkFinish;
			}
		}
	}
}
