/*
 * Schedules manually scheduled tasks, gathers the task and link sets that scheduling reads, and
 * exposes agile and field values as properties over backing fields.
 * CalculateScheduledDatesForManual picks a start and finish from actual dates, fixed-date
 * constraints, a manual parent, child tasks or predecessor-based early dates. It then bounds them
 * by the no-earlier and no-later constraints and writes them to ScheduledStart and
 * ScheduledFinish. LateDatesSuccesors pulls a caller's start and finish pair back from the late
 * dates of successor tasks. The collectors walk ChildTasks downward or ParentTask upward, and most
 * of them leave out tasks or links whose task has a placeholder.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace ValdeTra.Mpp
{
    public partial class Task : Support.Collections.ICloneable
    {
        #region ManualPlaceholders
        /// <summary>
        /// Narrows the start and finish passed in by the caller to the earliest pair that the
        /// successor links allow; span is this task's own length. Each link yields td1 as a
        /// candidate start and td2 as a candidate finish. The first three link types replace the
        /// pair when td1 is earlier than start, and finish-to-finish replaces it when td2 is
        /// earlier than finish. Each test compares against the pair left by the links before it, so
        /// the order of relations can change the result.
        /// </summary>
        private void LateDatesSuccesors(MPXCalendar calendar, TimeSpan span, ref DateTime start, ref DateTime finish, IEnumerable<MPPRelation> relations)
        {
            foreach (var r in relations)
            {
                // MaxValue is only an initial value: every branch that reaches a comparison
                // assigns both td1 and td2 first, and a relation of any other type never compares.
                DateTime td1 = DateTime.MaxValue;
                DateTime td2 = DateTime.MaxValue;

                // A successor that is already complete places no limit on this task.
                if (r.RelTask.PercentComplete == 100)
                    continue;

                // Finish-to-start: this task must finish by the successor's late start minus the
                // lag. MppValue / 10 is used as minutes, so a lag value of 4800 becomes 480
                // minutes.
                if (r.Type == RelationEnum.FINISH_START)
                    {
                        // An elapsed lag is plain clock arithmetic on the late start, with no
                        // calendar step and no progress adjustment.
                        if (r.Duration.IsElapsed())
                        {
                            td2 = r.RelTask.LateStart.Date + TimeSpan.FromMinutes(-r.Duration.MppValue / 10);
                        }
                        else
                        {
                            // A working-time lag goes through getDate on the calendar. The offset
                            // also adds the successor's completed share of its duration: at 50
                            // percent of a duration value of 4800, the extra term is 0.5 * 4800 /
                            // 10 = 240 minutes.
                            td2 = getDate(calendar, (DateTime)r.RelTask.LateStart, TimeSpan.FromMinutes(-r.Duration.MppValue / 10)
                                                        + TimeSpan.FromMinutes((double)((double)r.RelTask.PercentComplete.Percent / 100) * r.RelTask.Duration.MppValue / 10),
                                                        false, true);
                        }
                        // The candidate start is derived backward from the finish bound by this
                        // task's span.
                        td1 = getDate(calendar, td2, span.Negate(), false, true);
                        // Keeping the pair only when it starts earlier means the earliest start
                        // across these links wins.
                        if (start > td1)
                        {
                            start = td1;
                            finish = td2;
                        }
                    }
                    else if (r.Type == RelationEnum.START_START)
                    {
                        // A successor that has started blocks only through a positive lag. With a
                        // zero or negative lag, the link is skipped.
                        if (r.RelTask.PercentComplete > 0 && r.Duration.MppValue <= 0)
                            continue;

                        // Start-to-start bounds this task's start rather than its finish. It uses
                        // the same offset of late start minus lag plus progress, and the finish is
                        // then projected forward by span.
                        if (r.Duration.IsElapsed())
                        {
                            td1 = r.RelTask.LateStart.Date + TimeSpan.FromMinutes(-r.Duration.MppValue / 10);
                        }
                        else
                        {
                            td1 = getDate(calendar, (DateTime)r.RelTask.LateStart, TimeSpan.FromMinutes(-r.Duration.MppValue / 10)
                                + TimeSpan.FromMinutes((double)((double)r.RelTask.PercentComplete.Percent / 100) * r.RelTask.Duration.MppValue / 10),
                                false, true);
                        }
                        td2 = getDate(calendar, td1, span, false, true);
                        // The same earliest-start test as for finish-to-start.
                        if (start > td1)
                        {
                            start = td1;
                            finish = td2;
                        }
                    }
                    else if (r.Type == RelationEnum.START_FINISH)
                    {
                        // Start-to-finish is skipped once the successor shows any progress. Its
                        // bound is the successor's late finish minus the lag, with no progress
                        // term, and becomes this task's candidate start.
                        if (r.RelTask.PercentComplete > 0)
                            continue;
                        if (r.Duration.IsElapsed())
                        {
                            // An elapsed lag again uses clock time, here counted back from the
                            // late finish.
                            td1 = r.RelTask.LateFinish.Date + TimeSpan.FromMinutes(-r.Duration.MppValue / 10);
                        }
                        else
                        {
                            td1 = getDate(calendar, (DateTime)r.RelTask.LateFinish, TimeSpan.FromMinutes(-r.Duration.MppValue / 10), false, true);
                        }
                        td2 = getDate(calendar, td1, span, false, true);
                        // Earliest start wins here too; the finish is td1 moved forward by span.
                        if (start > td1)
                        {
                            start = td1;
                            finish = td2;
                        }                        
                    }
                    else if (r.Type == RelationEnum.FINISH_FINISH)
                    {
                        // Finish-to-finish bounds the finish by the successor's late finish minus
                        // the lag, with no progress term. The start is then derived backward by
                        // span.
                        if (r.Duration.IsElapsed())
                        {
                            td2 = r.RelTask.LateFinish.Date + TimeSpan.FromMinutes(-r.Duration.MppValue / 10);
                        }
                        else
                        {
                            td2 = getDate(calendar, (DateTime)r.RelTask.LateFinish,
                                                        TimeSpan.FromMinutes(-r.Duration.MppValue / 10),
                                                        false, true);
                        }

                        td1 = getDate(calendar, td2, span.Negate(), false, true);
                        // This branch compares finishes, not starts, so it keeps the pair with the
                        // earlier finish.
                        if (finish > td2)
                        {
                            start = td1;
                            finish = td2;
                            // A finish past the project header's finish date is clamped to that
                            // date. The start is then recomputed backward, so the pair still
                            // covers span.
                            if (finish > ParentFile.ProjectHeader.FinishDate)
                            {
                                finish = ParentFile.ProjectHeader.FinishDate;
                                start = getDate(calendar, finish, span.Negate(), false, true);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Runs only for non-null manual tasks. ss and sf record which end is fixed by actual dates
        /// or a must-on constraint. Only when neither end is fixed does the method derive dates
        /// from the parent, children or links and apply the no-earlier and no-later constraints. It
        /// ends by writing firstDate and lastDate into ScheduledStart and ScheduledFinish.
        /// </summary>
        public void CalculateScheduledDatesForManual()
        {
            if (IsNull || !IsManual) return;

            // firstDate begins at the project start, and lastDate at MinValue, which the later
            // fallbacks read as a finish not yet known.
            DateTime firstDate = ParentFile.ProjectHeader.StartDate;
            DateTime lastDate = DateTime.MinValue;
            bool ss = false;
            bool sf = false;

            // Actual dates take precedence over any constraint because the constraint tests are
            // else branches. ActualFinish is read only together with an ActualStart. With only
            // ActualStart set, ss is true and sf false, so the derivation block is skipped and
            // lastDate stays MinValue until the fallback projects it from the duration.
            if (ActualStart.Date != DateTime.MinValue)
            {
                firstDate = ActualStart.Date;
                ss = true;
                if (ActualFinish.Date != DateTime.MinValue)
                {
                    lastDate = ActualFinish.Date;
                    sf = true;
                }
            }

            // add support for Must Start On
            else if ((int)ConstraintType.Type == (int)Features.Constants.MPPConstants.ConstraintTypeEnum.MUST_START_ON)
            {
                // Must-start-on fixes the start at the constraint date and projects the finish
                // forward by the duration.
                firstDate = ConstraintDate.Date;
                lastDate = GetDateStartingFrom(firstDate, Duration.Span());
                ss = true;
            }
            // add support for Must Finish On
            else if ((int)ConstraintType.Type == (int)Features.Constants.MPPConstants.ConstraintTypeEnum.MUST_FINISH_ON)
            {
                // Must-finish-on fixes the finish and walks the start back by the negated duration
                // span. Setting sf alone is enough to skip the derivation block below.
                lastDate = ConstraintDate.Date;
                firstDate = GetDateStartingFrom(lastDate, Duration.Span().Negate());
                sf = true;
            }


            if (!ss && !sf)
            {
                MPXCalendar cal = GetCalendar();

                // Under a parent that is not manual, the project start is first passed through the
                // calendar's getStart.
                if (ParentTask != null && !ParentTask.IsManual && !ss)
                {
                    firstDate = cal.getStart(firstDate);
                }

                // When GetManualParent returns a task that has at least one of start, finish or
                // duration given, that task's scheduled start replaces firstDate. This overrides
                // the calendar step above.
                Task pf = GetManualParent();

                if (pf != null)
                {
                    if (!pf.PlaceholderStart || !pf.PlaceholderFinish || !pf.PlaceholderDuration)
                    {
                        firstDate = pf.ScheduledStart.Date;
                    }
                }

                // The default finish is the start projected by the duration; the branches below
                // may replace both dates.
                lastDate = GetDateStartingFrom(firstDate, Duration.Span());
                // A summary widens its range to cover its children's early dates, so firstDate
                // only moves earlier and lastDate only moves later. With no qualifying children,
                // the defaults above stay.
                if (Summary)
                {
                    foreach (Task c in ChildTasks)
                    {
                        if (c.IsNull) continue;
                        // A null Active counts as active; only an explicit false leaves the child
                        // out.
                        if (c.Active != null && !c.Active.Bool) continue;

                        // A child whose start, finish and duration are all placeholders adds no
                        // dates.
                        if (c.PlaceholderStart && c.PlaceholderFinish && c.PlaceholderDuration) continue;
                        if (c.EarlyStart.Date < firstDate)
                        {
                            firstDate = c.EarlyStart.Date;
                        }
                        if (c.EarlyFinish.Date > lastDate)
                        {
                            lastDate = c.EarlyFinish.Date;
                        }
                    }
                }
                else
                {
                    // A task that is not a summary takes its dates from ComputeEarlyDatesPDM,
                    // seeded with the current dates.
                    bool diffCalendar = false;
                    bool calendarFound = false;

                    DateTime potentialFirstDate;
                    DateTime potentialLastDate;

                    ComputeEarlyDatesPDM(out potentialFirstDate, out potentialLastDate,
                        ref diffCalendar, out calendarFound,
                        firstDate, lastDate, false);

                    // A MinValue start from ComputeEarlyDatesPDM means no result was found, so the
                    // default dates are kept.
                    if (potentialFirstDate != DateTime.MinValue)
                    {
                        firstDate = potentialFirstDate;
                        lastDate = potentialLastDate;
                    }
                }

                // No-earlier and no-later constraints only bound the derived dates, and each one
                // keeps the duration by recomputing the other end. When the dates already satisfy
                // the constraint, nothing changes.
                switch (ConstraintType.Type)
                {
                    case Features.Constants.MPPConstants.ConstraintTypeEnum.START_NO_EARLIER_THAN:
                        // Example: if firstDate falls before a start-no-earlier-than date,
                        // firstDate moves to that date and lastDate is pushed out by the duration.
                        if (firstDate < ConstraintDate.Date)
                        {
                            firstDate = ConstraintDate.Date;
                            lastDate = GetDateStartingFrom(firstDate, Duration.Span());
                        }
                        break;
                    case Features.Constants.MPPConstants.ConstraintTypeEnum.START_NO_LATER_THAN:
                        if (firstDate > ConstraintDate.Date)
                        {
                            firstDate = ConstraintDate.Date;
                            lastDate = GetDateStartingFrom(firstDate, Duration.Span());
                        }
                        break;
                    case Features.Constants.MPPConstants.ConstraintTypeEnum.FINISH_NO_EARLIER_THAN:
                        // A finish earlier than the finish-no-earlier-than date is moved up to it,
                        // and the start is walked back by the duration from there.
                        if (lastDate < ConstraintDate.Date)
                        {
                            lastDate = ConstraintDate.Date;
                            firstDate = GetDateStartingFrom(lastDate, Duration.Span().Negate());
                        }
                        break;
                    case Features.Constants.MPPConstants.ConstraintTypeEnum.FINISH_NO_LATER_THAN:
                        if (lastDate > ConstraintDate.Date)
                        {
                            lastDate = ConstraintDate.Date;
                            firstDate = GetDateStartingFrom(lastDate, Duration.Span().Negate());
                        }
                        break;
                    default:
                        break;
                }
            }

            // If no usable start was found, both dates fall back to the task's own early dates.
            if (firstDate == DateTime.MinValue || firstDate == DateTime.MaxValue)
            {
                firstDate = EarlyStart.Date;
                lastDate = EarlyFinish.Date;
            }

            // A finish that is still missing, as when only ActualStart is known, is projected from
            // the start by the duration.
            if (lastDate == DateTime.MinValue || lastDate == DateTime.MaxValue)
                lastDate = GetDateStartingFrom(firstDate, Duration.Span());

            // When ScheduledStart is the very object held by Start, setting its Date would change
            // Start as well, so a new MPPDate is created to separate them. For a placeholder start
            // the shared object is kept, and the in-place write below changes Start too.
            if (IsManual && ReferenceEquals(ScheduledStart, Start) &&
                !PlaceholderStart
                )
            {
                ScheduledStart = new MPPDate(ParentFile, firstDate);
            }
            else
            {
                ScheduledStart.Date = firstDate;
            }


            // The same separation applies to the finish, checked against Finish and
            // PlaceholderFinish.
            if (IsManual && ReferenceEquals(ScheduledFinish, Finish) &&
                !PlaceholderFinish
                )
            {
                ScheduledFinish = new MPPDate(ParentFile, lastDate);
            }
            else
            {
                ScheduledFinish.Date = lastDate;
            }
        }

        /// <summary>
        /// Collects the direct children, and descends only into children that are manual summaries.
        /// Children of automatic summaries are never reached.
        /// </summary>
        public List<Task> GetAllSubtasksPDMTest()
        {
            List<Task> subtasksList = new List<Task>();

            foreach (Task c in ChildTasks)
            {
                // A child is left out only when it is a manual summary whose start, finish and
                // duration are all placeholders. Its own children are still gathered by the
                // recursion below.
                if (!c.IsManual || !c.Summary.Bool || !c.PlaceholderStart || !c.PlaceholderFinish || !c.PlaceholderDuration)
                    subtasksList.Add(c);
                if (c.IsManual && c.Summary.Bool)
                    subtasksList.AddRange(c.GetAllSubtasksPDMTest());
            }

            return subtasksList;
        }
        /// <summary>
        /// Returns all descendants in pre-order. Without includePlaceholders, a task with a
        /// placeholder is kept only when both ManualStartText and ManualFinishText are null.
        /// </summary>
        public List<Task> GetAllSubtasksPDM(bool includePlaceholders = false)
        {
            List<Task> subtasksList = new List<Task>();

            foreach (Task c in ChildTasks)
            {
                if (includePlaceholders || !c.HasPlaceholder || (c.HasPlaceholder && c.ManualStartText == null && c.ManualFinishText == null))
                    subtasksList.Add(c);

                // Every child is recursed into, whether or not it was kept. So the descendants of
                // a task that was left out can still appear.
                subtasksList.AddRange(c.GetAllSubtasksPDM(includePlaceholders));
            }

            return subtasksList;
        }

        /// <summary>
        /// Returns every descendant in pre-order, each task before its own children, with no
        /// filtering. A task with no children gives an empty list.
        /// </summary>
        public List<Task> GetAllChildrenPDM()
        {
            List<Task> subtasksList = new List<Task>();

            foreach (Task c in ChildTasks)
            {
                subtasksList.Add(c);
                subtasksList.AddRange(c.GetAllChildrenPDM());
            }

            return subtasksList;
        }

        /// <summary>
        /// Collects this task's predecessor links whose other task has no placeholder, then
        /// inherits links from ancestors. The walk ends at a null parent, at a task with ID 0, or
        /// at the first manual ancestor, and the links of whichever ancestor ends it are not taken.
        /// Example: a child of automatic A, which sits under manual M, gets its own links and A's,
        /// but not M's.
        /// </summary>
        public List<MPPRelation> GetAllPredecessors2PDM()
        {
            List<MPPRelation> predecessorList = new List<MPPRelation>();
            foreach (MPPRelation r in Predecessors)
            {
                if (!r.RelTask.HasPlaceholder)
                    predecessorList.Add(r);
            }

            // The walk starts at the parent because the task's own links were added above.
            Task t = ParentTask;
            while (t != null && t.ID != 0)
            {
                if (t.IsManual)
                    break;

                if (t.Predecessors.Count() > 0 && !t.IsManual)
                    foreach (MPPRelation r in t.Predecessors)
                    {
                        // Inherited links are filtered the same way as the task's own links.
                        if (!r.RelTask.HasPlaceholder)
                            predecessorList.Add(r);
                    }

                t = t.ParentTask;
            }

            return predecessorList;
        }
        /// <summary>
        /// Collects this task's own successor links whose other task has no placeholder, then
        /// climbs the ancestors only until one of them contributes a link. Unlike the predecessor
        /// walk, it does not stop at manual ancestors or at ID 0. Example: if all of the parent's
        /// successors have placeholders, the grandparent is tried next.
        /// </summary>
        public List<MPPRelation> GetAllSuccessors2PDM()
        {
            List<MPPRelation> successorList = new List<MPPRelation>();
            foreach (MPPRelation r in Successors)
            {
                if (!r.RelTask.HasPlaceholder)
                    successorList.Add(r);
            }

            Task t = ParentTask;
            while (t != null)
            {
                bool added = false;
                if (t.Successors.Count() > 0)
                {
                    foreach (MPPRelation r in t.Successors)
                    {
                        if (!r.RelTask.HasPlaceholder)
                        {
                            added = true;
                            successorList.Add(r);
                        }
                    }
                }
                // Stop at the nearest ancestor that added at least one link; ancestors above it
                // add nothing.
                if (added) break;

                t = t.ParentTask;
            }

            return successorList;
        }

        /// <summary>
        /// True when task is a strict ancestor of this one, so a task is never its own subtask.
        /// With no parent it returns false without reading task; otherwise a null task throws.
        /// </summary>
        internal bool IsSubtaskOf(Task task)
        {
            Task p = this.ParentTask;
            while (p != null)
            {
                // The match is by UniqueID, not by reference, so a different object carrying the
                // same UniqueID also counts.
                if (task.UniqueID == p.UniqueID)
                {
                    return true;
                }
                p = p.ParentTask;
            }
            return false;
        }
        #endregion

        #region AGILE 
		//Agile
		public MPPBool Agile { get { return m_Agile; } set { m_Agile = value; } }

		//Board Status
		/// <summary>
		/// The setter does not assign BoardStatus.Task, so its dates are parented to whatever Task
		/// the column already holds.
		/// </summary>
		public ValdeTra.src.mpp.Agile.BoardColumn BoardStatus { get { return m_BoardStatus; } set { m_BoardStatus = value; } }

		//Board Status Column Ordering Id
		public double BoardStatusColumnOrderingId { get { return m_BoardStatusColumnOrderingId; } set { m_BoardStatusColumnOrderingId = value; } }

		//Next Available Board Status Column Ordering Id
		public double NextAvailableBoardStatusColumnOrderingId { get { return m_NextAvailableBoardStatusColumnOrderingId; } set { m_NextAvailableBoardStatusColumnOrderingId = value; } }

		//Sprint
		/// <summary>
		/// The setter does not assign Sprint.Task. SprintStart and SprintFinish read through Sprint
		/// and throw while it is null.
		/// </summary>
		public ValdeTra.src.mpp.Agile.Sprint Sprint { get { return m_Sprint; } set { m_Sprint = value; } }

		//Sprint Column Ordering Id
		public double SprintColumnOrderingId { get { return m_SprintColumnOrderingId; } set { m_SprintColumnOrderingId = value; } }

		//Next Available Sprint Column Ordering Id
		public double NextAvailableSprintColumnOrderingId { get { return m_NextAvailableSprintColumnOrderingId; } set { m_NextAvailableSprintColumnOrderingId = value; } }


		//Sprint Start
		public MPPDate SprintStart { get { return Sprint.Start; } }

		//Sprint Finish
		public MPPDate SprintFinish { get { return Sprint.Finish; } }

		//Task Summary Name
		public string TaskSummaryName { get { return ParentTask != null ? ParentTask.UniqueID == 0? "" : ParentTask.Name : ""; } }
        #endregion
        #region Properties
        //Percent Complete
        /// <summary>
        /// IsFromSummary is copied only when Summary was set first, so assign Summary before
        /// PercentComplete. A null value throws.
        /// </summary>
        public MPPPercent PercentComplete { get { return m_PercentComplete; } set { m_PercentComplete = value; if(m_Summary != null) m_PercentComplete.IsFromSummary = m_Summary.Bool; } }

		//Percent Complete
        public MPPPercent PercentWorkComplete { get { return m_PercentWorkComplete; } set { m_PercentWorkComplete = value; } }

		//Active
        public MPPBool Active { get { return m_Active; } set { m_Active = value; } }

		//Actual Cost
        public MPPCost ActualCost { get { return m_ActualCost; } set { m_ActualCost = value; } }

		//Actual Duration
        public MPPDuration ActualDuration { get { return m_ActualDuration; } set { m_ActualDuration = value; } }

		//Actual Finish
        /// <summary>
        /// Scheduling of manual tasks reads this only when ActualStart is also set.
        /// </summary>
        public MPPDate ActualFinish { get { return m_ActualFinish; } set { m_ActualFinish = value; } }

		//Actual Overtime Cost
        public MPPCost ActualOvertimeCost { get { return m_ActualOvertimeCost; } set { m_ActualOvertimeCost = value; } }

		//Actual Overtime Work
        public MPPWork ActualOvertimeWork { get { return m_ActualOvertimeWork; } set { m_ActualOvertimeWork = value; } }

		//Actual Overtime Work Protected
        public MPPWork ActualOvertimeWorkProtected { get { return m_ActualOvertimeWorkProtected; } set { m_ActualOvertimeWorkProtected = value; } }

		//Actual Start
        /// <summary>
        /// DateTime.MinValue means no actual start; manual scheduling then falls back to
        /// constraints and links.
        /// </summary>
        public MPPDate ActualStart { get { return m_ActualStart; } set { m_ActualStart = value; } }

		//Actual Work
        public MPPWork ActualWork { get { return m_ActualWork; } set { m_ActualWork = value; } }

		//Actual Work Protected
        public MPPWork ActualWorkProtected { get { return m_ActualWorkProtected; } set { m_ActualWorkProtected = value; } }

		//ACWP
        public MPPCost ACWP { get { return m_ACWP; } set { m_ACWP = value; } }

		//Assignment
        public MPPBool Assignment { get { return m_Assignment; } set { m_Assignment = value; } }

		//Assignment Delay
        public MPPDuration AssignmentDelay { get { return m_AssignmentDelay; } set { m_AssignmentDelay = value; } }

		//Assignment Units
        public MPPPercent AssignmentUnits { get { return m_AssignmentUnits; } set { m_AssignmentUnits = value; } }

		//Baseline Cost
        public MPPCost BaselineCost { get { return m_BaselineCost; } set { m_BaselineCost = value; } }

		//Baseline Duration
        public MPPDuration BaselineDuration { get { return m_BaselineDuration; } set { m_BaselineDuration = value; } }

		//Baseline Finish
        public MPPDate BaselineFinish { get { return m_BaselineFinish; } set { m_BaselineFinish = value; } }

		//Baseline Start
        public MPPDate BaselineStart { get { return m_BaselineStart; } set { m_BaselineStart = value; } }

		//Baseline Work
        public MPPWork BaselineWork { get { return m_BaselineWork; } set { m_BaselineWork = value; } }

		//Baseline 1 Cost
        public MPPCost Baseline1Cost { get { return m_Baseline1Cost; } set { m_Baseline1Cost = value; } }

		//Baseline 1 Duration
        public MPPDuration Baseline1Duration { get { return m_Baseline1Duration; } set { m_Baseline1Duration = value; } }

		//Baseline 1 Finish
        public MPPDate Baseline1Finish { get { return m_Baseline1Finish; } set { m_Baseline1Finish = value; } }

		//Baseline 1 Start
        public MPPDate Baseline1Start { get { return m_Baseline1Start; } set { m_Baseline1Start = value; } }

		//Baseline 1 Work
        public MPPWork Baseline1Work { get { return m_Baseline1Work; } set { m_Baseline1Work = value; } }

		//Baseline 2 Cost
        public MPPCost Baseline2Cost { get { return m_Baseline2Cost; } set { m_Baseline2Cost = value; } }

		//Baseline 2 Duration
        public MPPDuration Baseline2Duration { get { return m_Baseline2Duration; } set { m_Baseline2Duration = value; } }

		//Baseline 2 Finish
        public MPPDate Baseline2Finish { get { return m_Baseline2Finish; } set { m_Baseline2Finish = value; } }

		//Baseline 2 Start
        public MPPDate Baseline2Start { get { return m_Baseline2Start; } set { m_Baseline2Start = value; } }

		//Baseline 2 Work
        public MPPWork Baseline2Work { get { return m_Baseline2Work; } set { m_Baseline2Work = value; } }

		//Baseline 3 Cost
        public MPPCost Baseline3Cost { get { return m_Baseline3Cost; } set { m_Baseline3Cost = value; } }

		//Baseline 3 Duration
        public MPPDuration Baseline3Duration { get { return m_Baseline3Duration; } set { m_Baseline3Duration = value; } }

		//Baseline 3 Finish
        public MPPDate Baseline3Finish { get { return m_Baseline3Finish; } set { m_Baseline3Finish = value; } }

		//Baseline 3 Start
        public MPPDate Baseline3Start { get { return m_Baseline3Start; } set { m_Baseline3Start = value; } }

		//Baseline 3 Work
        public MPPWork Baseline3Work { get { return m_Baseline3Work; } set { m_Baseline3Work = value; } }

		//Baseline 4 Cost
        public MPPCost Baseline4Cost { get { return m_Baseline4Cost; } set { m_Baseline4Cost = value; } }

		//Baseline 4 Duration
        public MPPDuration Baseline4Duration { get { return m_Baseline4Duration; } set { m_Baseline4Duration = value; } }

		//Baseline 4 Finish
        public MPPDate Baseline4Finish { get { return m_Baseline4Finish; } set { m_Baseline4Finish = value; } }

		//Baseline 4 Start
        public MPPDate Baseline4Start { get { return m_Baseline4Start; } set { m_Baseline4Start = value; } }

		//Baseline 4 Work
        public MPPWork Baseline4Work { get { return m_Baseline4Work; } set { m_Baseline4Work = value; } }

		//Baseline 5 Cost
        public MPPCost Baseline5Cost { get { return m_Baseline5Cost; } set { m_Baseline5Cost = value; } }

		//Baseline 5 Duration
        public MPPDuration Baseline5Duration { get { return m_Baseline5Duration; } set { m_Baseline5Duration = value; } }

		//Baseline 5 Finish
        public MPPDate Baseline5Finish { get { return m_Baseline5Finish; } set { m_Baseline5Finish = value; } }

		//Baseline 5 Start
        public MPPDate Baseline5Start { get { return m_Baseline5Start; } set { m_Baseline5Start = value; } }

		//Baseline 5 Work
        public MPPWork Baseline5Work { get { return m_Baseline5Work; } set { m_Baseline5Work = value; } }

		//Baseline 6 Cost
        public MPPCost Baseline6Cost { get { return m_Baseline6Cost; } set { m_Baseline6Cost = value; } }

		//Baseline 6 Duration
        public MPPDuration Baseline6Duration { get { return m_Baseline6Duration; } set { m_Baseline6Duration = value; } }

		//Baseline 6 Finish
        public MPPDate Baseline6Finish { get { return m_Baseline6Finish; } set { m_Baseline6Finish = value; } }

		//Baseline 6 Start
        public MPPDate Baseline6Start { get { return m_Baseline6Start; } set { m_Baseline6Start = value; } }

		//Baseline 6 Work
        public MPPWork Baseline6Work { get { return m_Baseline6Work; } set { m_Baseline6Work = value; } }

		//Baseline 7 Cost
        public MPPCost Baseline7Cost { get { return m_Baseline7Cost; } set { m_Baseline7Cost = value; } }

		//Baseline 7 Duration
        public MPPDuration Baseline7Duration { get { return m_Baseline7Duration; } set { m_Baseline7Duration = value; } }

		//Baseline 7 Finish
        public MPPDate Baseline7Finish { get { return m_Baseline7Finish; } set { m_Baseline7Finish = value; } }

		//Baseline 7 Start
        public MPPDate Baseline7Start { get { return m_Baseline7Start; } set { m_Baseline7Start = value; } }

		//Baseline 7 Work
        public MPPWork Baseline7Work { get { return m_Baseline7Work; } set { m_Baseline7Work = value; } }

		//Baseline 8 Cost
        public MPPCost Baseline8Cost { get { return m_Baseline8Cost; } set { m_Baseline8Cost = value; } }

		//Baseline 8 Duration
        public MPPDuration Baseline8Duration { get { return m_Baseline8Duration; } set { m_Baseline8Duration = value; } }

		//Baseline 8 Finish
        public MPPDate Baseline8Finish { get { return m_Baseline8Finish; } set { m_Baseline8Finish = value; } }

		//Baseline 8 Start
        public MPPDate Baseline8Start { get { return m_Baseline8Start; } set { m_Baseline8Start = value; } }

		//Baseline 8 Work
        public MPPWork Baseline8Work { get { return m_Baseline8Work; } set { m_Baseline8Work = value; } }

		//Baseline 9 Cost
        public MPPCost Baseline9Cost { get { return m_Baseline9Cost; } set { m_Baseline9Cost = value; } }

		//Baseline 9 Duration
        public MPPDuration Baseline9Duration { get { return m_Baseline9Duration; } set { m_Baseline9Duration = value; } }

		//Baseline 9 Finish
        public MPPDate Baseline9Finish { get { return m_Baseline9Finish; } set { m_Baseline9Finish = value; } }

		//Baseline 9 Start
        public MPPDate Baseline9Start { get { return m_Baseline9Start; } set { m_Baseline9Start = value; } }

		//Baseline 9 Work
        public MPPWork Baseline9Work { get { return m_Baseline9Work; } set { m_Baseline9Work = value; } }

		//Baseline 10 Cost
        public MPPCost Baseline10Cost { get { return m_Baseline10Cost; } set { m_Baseline10Cost = value; } }

		//Baseline 10 Duration
        public MPPDuration Baseline10Duration { get { return m_Baseline10Duration; } set { m_Baseline10Duration = value; } }

		//Baseline 10 Finish
        public MPPDate Baseline10Finish { get { return m_Baseline10Finish; } set { m_Baseline10Finish = value; } }

		//Baseline 10 Start
        public MPPDate Baseline10Start { get { return m_Baseline10Start; } set { m_Baseline10Start = value; } }

		//Baseline 10 Work
        public MPPWork Baseline10Work { get { return m_Baseline10Work; } set { m_Baseline10Work = value; } }

		//BCWP
        public MPPCost BCWP { get { return m_BCWP; } set { m_BCWP = value; } }

		//BCWS
        public MPPCost BCWS { get { return m_BCWS; } set { m_BCWS = value; } }

		//Booking Type
        public MPPBookingType BookingType { get { return m_BookingType; } set { m_BookingType = value; } }

		//Confirmed
        public MPPBool Confirmed { get { return m_Confirmed; } set { m_Confirmed = value; } }

		//Constraint Date
        /// <summary>
        /// This is read only for the constraint types handled in manual scheduling.
        /// </summary>
        public MPPDate ConstraintDate { get { return m_ConstraintDate; } set { m_ConstraintDate = value; } }

		//Constraint Type
        /// <summary>
        /// Must-start-on and must-finish-on fix a date outright; the four no-earlier and no-later
        /// types only bound derived dates.
        /// </summary>
        public MPPConstraintType ConstraintType { get { return m_ConstraintType; } set { m_ConstraintType = value; } }

		//Contact
        public string Contact { get { return m_Contact; } set { m_Contact = value; } }

		//Cost
        public MPPCost Cost { get { return m_Cost; } set { m_Cost = value; } }

        //Cost Variance
        public MPPCost CostVariance { get { return m_Cost - m_BaselineCost; } }


		//Cost 1
        public MPPCost Cost1 { get { return m_Cost1; } set { m_Cost1 = value; } }

		//Cost 2
        public MPPCost Cost2 { get { return m_Cost2; } set { m_Cost2 = value; } }

		//Cost 3
        public MPPCost Cost3 { get { return m_Cost3; } set { m_Cost3 = value; } }

		//Cost 4
        public MPPCost Cost4 { get { return m_Cost4; } set { m_Cost4 = value; } }

		//Cost 5
        public MPPCost Cost5 { get { return m_Cost5; } set { m_Cost5 = value; } }

		//Cost 6
        public MPPCost Cost6 { get { return m_Cost6; } set { m_Cost6 = value; } }

		//Cost 7
        public MPPCost Cost7 { get { return m_Cost7; } set { m_Cost7 = value; } }

		//Cost 8
        public MPPCost Cost8 { get { return m_Cost8; } set { m_Cost8 = value; } }

		//Cost 9
        public MPPCost Cost9 { get { return m_Cost9; } set { m_Cost9 = value; } }

		//Cost 10
        public MPPCost Cost10 { get { return m_Cost10; } set { m_Cost10 = value; } }

		//CPI
        public MPPNumber CPI { get { return m_CPI; } set { m_CPI = value; } }

		//Created
        public MPPDate Created { get { return m_Created; } set { m_Created = value; } }

		//Critical
        public MPPBool Critical { get { return m_Critical; } set { m_Critical = value; } }

		//CV
        public MPPCost CV { get { return m_CV; } set { m_CV = value; } }

		//CV Percent
        public MPPPercent CVPercent { get { return m_CVPercent; } set { m_CVPercent = value; } }

		//Date1
        public MPPDate Date1 { get { return m_Date1; } set { m_Date1 = value; } }

		//Date2
        public MPPDate Date2 { get { return m_Date2; } set { m_Date2 = value; } }

		//Date3
        public MPPDate Date3 { get { return m_Date3; } set { m_Date3 = value; } }

		//Date4
        public MPPDate Date4 { get { return m_Date4; } set { m_Date4 = value; } }

		//Date5
        public MPPDate Date5 { get { return m_Date5; } set { m_Date5 = value; } }

		//Date6
        public MPPDate Date6 { get { return m_Date6; } set { m_Date6 = value; } }

		//Date7
        public MPPDate Date7 { get { return m_Date7; } set { m_Date7 = value; } }

		//Date8
        public MPPDate Date8 { get { return m_Date8; } set { m_Date8 = value; } }

		//Date9
        public MPPDate Date9 { get { return m_Date9; } set { m_Date9 = value; } }

		//Date10
        public MPPDate Date10 { get { return m_Date10; } set { m_Date10 = value; } }

		//Deadline
        public MPPDate Deadline { get { return m_Deadline; } set { m_Deadline = value; } }

		//Duration
        /// <summary>
        /// Duration.Span() derives the missing end whenever manual scheduling fixes one end.
        /// </summary>
        public MPPDuration Duration { get { return m_Duration; } set { m_Duration = value; } }


        //Duration Variance
        public MPPDuration DurationVariance { get { return m_Duration - m_BaselineDuration; } }

		//Duration 1
        public MPPDuration Duration1 { get { return m_Duration1; } set { m_Duration1 = value; } }

		//Duration 2
        public MPPDuration Duration2 { get { return m_Duration2; } set { m_Duration2 = value; } }

		//Duration 3
        public MPPDuration Duration3 { get { return m_Duration3; } set { m_Duration3 = value; } }

		//Duration 4
        public MPPDuration Duration4 { get { return m_Duration4; } set { m_Duration4 = value; } }

		//Duration 5
        public MPPDuration Duration5 { get { return m_Duration5; } set { m_Duration5 = value; } }

		//Duration 6
        public MPPDuration Duration6 { get { return m_Duration6; } set { m_Duration6 = value; } }

		//Duration 7
        public MPPDuration Duration7 { get { return m_Duration7; } set { m_Duration7 = value; } }

		//Duration 8
        public MPPDuration Duration8 { get { return m_Duration8; } set { m_Duration8 = value; } }

		//Duration 9
        public MPPDuration Duration9 { get { return m_Duration9; } set { m_Duration9 = value; } }

		//Duration 10
        public MPPDuration Duration10 { get { return m_Duration10; } set { m_Duration10 = value; } }

		//EAC
        public MPPCost EAC { get { return m_EAC; } set { m_EAC = value; } }

		//Early Finish
        /// <summary>
        /// Manual scheduling uses this as a fallback finish, and summaries use it to widen their
        /// range.
        /// </summary>
        public MPPDate EarlyFinish { get { return m_EarlyFinish; } set { m_EarlyFinish = value; } }

		//Early Start
        /// <summary>
        /// Manual scheduling uses this as a fallback start, and summaries use it to widen their
        /// range.
        /// </summary>
        public MPPDate EarlyStart { get { return m_EarlyStart; } set { m_EarlyStart = value; } }

		//Earned Value Method
        public MPPEarnedValueMethod EarnedValueMethod { get { return m_EarnedValueMethod; } set { m_EarnedValueMethod = value; } }

		//Effort Driven
        public MPPBool EffortDriven { get { return m_EffortDriven; } set { m_EffortDriven = value; } }

		//Enterprise Cost 1
        public MPPCost EnterpriseCost1 { get { return m_EnterpriseCost1; } set { m_EnterpriseCost1 = value; } }

		//Enterprise Cost 2
        public MPPCost EnterpriseCost2 { get { return m_EnterpriseCost2; } set { m_EnterpriseCost2 = value; } }

		//Enterprise Cost 3
        public MPPCost EnterpriseCost3 { get { return m_EnterpriseCost3; } set { m_EnterpriseCost3 = value; } }

		//Enterprise Cost 4
        public MPPCost EnterpriseCost4 { get { return m_EnterpriseCost4; } set { m_EnterpriseCost4 = value; } }

		//Enterprise Cost 5
        public MPPCost EnterpriseCost5 { get { return m_EnterpriseCost5; } set { m_EnterpriseCost5 = value; } }

		//Enterprise Cost 6
        public MPPCost EnterpriseCost6 { get { return m_EnterpriseCost6; } set { m_EnterpriseCost6 = value; } }

		//Enterprise Cost 7
        public MPPCost EnterpriseCost7 { get { return m_EnterpriseCost7; } set { m_EnterpriseCost7 = value; } }

		//Enterprise Cost 8
        public MPPCost EnterpriseCost8 { get { return m_EnterpriseCost8; } set { m_EnterpriseCost8 = value; } }

		//Enterprise Cost 9
        public MPPCost EnterpriseCost9 { get { return m_EnterpriseCost9; } set { m_EnterpriseCost9 = value; } }

		//Enterprise Cost 10
        public MPPCost EnterpriseCost10 { get { return m_EnterpriseCost10; } set { m_EnterpriseCost10 = value; } }

		//Enterprise Date 1
        public MPPDate EnterpriseDate1 { get { return m_EnterpriseDate1; } set { m_EnterpriseDate1 = value; } }

		//Enterprise Date 2
        public MPPDate EnterpriseDate2 { get { return m_EnterpriseDate2; } set { m_EnterpriseDate2 = value; } }

		//Enterprise Date 3
        public MPPDate EnterpriseDate3 { get { return m_EnterpriseDate3; } set { m_EnterpriseDate3 = value; } }
        #endregion
    }
}
