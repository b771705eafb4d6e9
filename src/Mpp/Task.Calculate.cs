/*
 * Does the scheduling arithmetic for a task inside its project file. It runs a backward pass for
 * late dates and slack, rolls dates, work and cost up from children into summary tasks, and finds
 * a work-driven finish by sweeping resource calendar intervals. Relation lists are gathered from
 * the task and its ancestors, and summary tasks reached through relations are recalculated as they
 * are gathered, so the late-date pass reads rolled-up dates. Manual-mode helpers clear or copy
 * manual start, finish and duration text, and assignment helpers keep resource assignments in step
 * with the task's dates, units and work. Most methods write straight into the task's m_ fields and
 * call into assignments, resources and the parent file, so children's dates and work must be
 * current before a summary is rolled up.
 */
#region namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using ValdeTra.Support.Collections;

#endregion

// ReSharper disable LoopCanBeConvertedToQuery
// ReSharper disable RedundantCaseLabel
namespace ValdeTra.Mpp
{
    public partial class Task : ICloneable
    {
        #region calculate dates

        /// <summary>
        /// Backward pass for one task. It computes late start and late finish from its successors,
        /// its constraint and the project finish, then total slack and the critical flag.
        /// Successors' late dates are read as they stand, so successors need their late dates set
        /// before this runs.
        /// </summary>
        public void SetLateDates()
        {
            // Null rows have no schedule.
            if (m_isnull) return;

            // Summary tasks get their late dates from their children through CalculateSummary, not
            // from this pass.
            if (m_Summary.Bool) return;

            // Recorded actual dates pin the late dates, and a task with an actual finish can no
            // longer be critical.
            if (m_ActualStart.Date != DateTime.MinValue)
                m_LateStart.Date = m_ActualStart.Date;

            if (m_ActualFinish.Date != DateTime.MinValue)
            {
                m_LateFinish.Date = m_ActualFinish.Date;
                m_Critical.Bool = false;
            }

            // Any progress ends the pass here, so slack and the critical flag are not recomputed
            // for started tasks.
            if (m_PercentComplete.Percent > 0) return;

            var cal = GetCalendar();

            // Starts from the project finish and only ever moves earlier: each successor yields a
            // latest allowed finish and the smallest one wins.
            var effectiveLF = ParentFile.ProjectHeader.FinishDate;
            var duration = TimeSpan.FromMinutes(m_Duration.MppValue / 10);
            DateTime lateStart;

            // Includes successors inherited from every ancestor, minus any link that leads back to
            // this task.
            var effectiveSuccList = (GetAllSuccessors());
            foreach (var prel in effectiveSuccList)
            {
                // With MaxValue as the default, a relation type outside the four cases never
                // tightens the finish.
                var finish = DateTime.MaxValue;

                switch (prel.Type)
                {
                    // For finish-start, the successor's late start, adjusted by the relation's
                    // lag, bounds this task's finish. Finish-finish does the same with the
                    // successor's late finish.
                    case RelationEnum.FINISH_START:
                        finish = getDate(cal, (DateTime)prel.RelTask.LateStart, prel.Duration, -1);
                        break;
                    case RelationEnum.FINISH_FINISH:
                        finish = getDate(cal, (DateTime)prel.RelTask.LateFinish, prel.Duration, -1);
                        break;
                    // Start-based links first give this task's latest start, then add the task's
                    // own duration on the calendar to turn it into a latest finish.
                    case RelationEnum.START_START:
                        var start = getDate(cal, (DateTime)prel.RelTask.LateStart, prel.Duration, -1);
                        finish = getDate(cal, start, duration, false, true);
                        break;
                    case RelationEnum.START_FINISH:
                        start = getDate(cal, (DateTime)prel.RelTask.LateFinish, prel.Duration, -1);
                        finish = getDate(cal, start, duration, false, true);
                        break;
                }

                if (finish < effectiveLF)
                    effectiveLF = finish;
            }

            // Late start is the late finish less the duration in working time; after that the
            // finish is snapped by the calendar's getFinish.
            lateStart = getDate(cal, effectiveLF, duration.Negate(), false, true);
            effectiveLF = cal.getFinish(effectiveLF);

            // Constraints are checked in turn. The "must" types override unconditionally, while
            // the "no earlier/later than" types apply only when the computed date breaks them, and
            // each rewrite recomputes the partner date from the duration. The constraint date is
            // cast to DateTime, so these types rely on it being set.
            if (m_ConstraintType.Type == ConstraintTypeEnum.MUST_START_ON)
            {
                lateStart = (DateTime)m_ConstraintDate;
                effectiveLF = getDate(cal, lateStart, duration, false, true);
            }

            if (m_ConstraintType.Type == ConstraintTypeEnum.START_NO_EARLIER_THAN && lateStart < (DateTime)m_ConstraintDate)
            {
                lateStart = (DateTime)m_ConstraintDate;
                effectiveLF = getDate(cal, lateStart, duration, false, true);
            }

            if (m_ConstraintType.Type == ConstraintTypeEnum.START_NO_LATER_THAN && lateStart > (DateTime)m_ConstraintDate)
            {
                lateStart = (DateTime)m_ConstraintDate;
                effectiveLF = getDate(cal, lateStart, duration, false, true);
            }

            // Finish constraints work from the finish side: the constraint date becomes the late
            // finish, and late start is taken back from it by the duration.
            if (m_ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON)
            {
                effectiveLF = (DateTime)m_ConstraintDate;
                lateStart = getDate(cal, effectiveLF, duration.Negate(), false, true);
            }

            if (m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_EARLIER_THAN && effectiveLF < (DateTime)m_ConstraintDate)
            {
                effectiveLF = (DateTime)m_ConstraintDate;
                lateStart = getDate(cal, effectiveLF, duration.Negate(), false, true);
            }

            if (m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN && effectiveLF > (DateTime)m_ConstraintDate)
            {
                effectiveLF = (DateTime)m_ConstraintDate;
                lateStart = getDate(cal, effectiveLF, duration.Negate(), false, true);
            }

            // Only late start is snapped to a working start on the task calendar, after all
            // adjustments; late finish is stored as computed.
            lateStart = cal.getStart(lateStart);

            m_LateStart.Date = lateStart;
            m_LateFinish.Date = effectiveLF; //should be the end of the day

            //Calculate total slack
            m_TotalSlack = new MPPDuration(ParentFile, m_EarlyStart.Date, m_LateStart.Date, cal,
                m_parentfile.Options.Schedule.DurationTypeUnits);

            // Slack is the span from early start to late start on the task calendar, in the file's
            // duration units. Only exactly zero marks the task critical, so a negative slack
            // leaves it non-critical.
            m_Critical.Bool = (m_TotalSlack.MppValue == 0);
        }

        /// <summary>
        /// Returns the direct predecessors plus, for non-summary tasks, those of every ancestor. A
        /// related summary task is rolled up through CalculateSummary before it is added, so its
        /// early and late dates are current for the caller.
        /// </summary>
        internal List<MPPRelation> GetAllPredecessors()
        {
            var all = new List<MPPRelation>();

            foreach (MPPRelation rel in m_Predecessors)
            {
                if (rel.RelTask.Summary.Bool)
                    rel.RelTask.CalculateSummary();
                all.Add(rel);
            }
            if (!m_Summary.Bool)
                foreach (var t in GetAllParents())
                    all.AddRange(t.GetAllPredecessors());
            return all;
        }

        /// <summary>
        /// Works like GetAllPredecessors for successors, with one extra rule. initialTask is fixed
        /// to the first caller that has ancestors and is passed up the chain, and any relation
        /// pointing at that task is removed. When this task is a summary or has no parents,
        /// initialTask stays null and nothing is filtered.
        /// </summary>
        internal List<MPPRelation> GetAllSuccessors(Task initialTask = null)
        {
            var all = new List<MPPRelation>();

            foreach (MPPRelation rel in m_Successors)
            {
                if (rel.RelTask.Summary.Bool)
                    rel.RelTask.CalculateSummary();
                all.Add(rel);
            }
            if (!m_Summary.Bool)
                foreach (var t in GetAllParents())
                {
                    if (initialTask == null)
                        initialTask = this;
                    all.AddRange(t.GetAllSuccessors(initialTask));
                }

            // On retire de la liste toute relation ayant l'id de la tâche initiale...
            if (initialTask != null)
                all.RemoveAll(rel => rel.RelTask.ID == initialTask.ID);

            return all;
        }

        /// <summary>
        /// Returns ancestors nearest first. A task whose m_parent is itself marks the top of the
        /// chain, so the walk stops there instead of looping; a null parent also ends it.
        /// </summary>
        internal List<Task> GetAllParents()
        {
            var af = new List<Task>();

            for (var t = (m_parent != this) ? m_parent : null; t != null; t = (t != t.m_parent ? t.m_parent : null))
                af.Add(t);
            return af;
        }

        /// <summary>
        /// Returns the nearest manually scheduled ancestor, or null when none exists, using the
        /// same self-parent stop as GetAllParents.
        /// </summary>
        internal Task GetManualParent()
        {
            Task t = null;

            for (var pt = (m_parent != this) ? m_parent : null; pt != null; pt = (pt != pt.m_parent ? pt.m_parent : null))
            {
                if (pt.IsManual)
                {
                    t = pt;
                    break;
                }
            }

            return t;
        }
        /// <summary>
        /// Redirects the start, finish and duration field codes to their manual counterparts when
        /// the task is manually scheduled. Any other field, or any field on an auto-scheduled task,
        /// comes back unchanged.
        /// </summary>
        private int SwitchManual(int field)
        {
            var changed = field;
            if (m_TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED)
            {
                switch (field)
                {
                    case 35: //MPPF.TaskStart
                        changed = 1285;
                        break; //MPPF.TaskStartManual
                    case 36: //MPPF.TaskFinish
                        changed = 1286;
                        break; //MPPF.TaskFinishManual
                    case 29: //MPPF.TaskDuration
                        changed = 1287;
                        break; //MPPF.TaskDurationManual
                    default:
                        break;
                }
            }

            return changed;
        }

        #endregion

        /// <summary>
        /// True only when this task and every child of its parent are manual and blank. Summary
        /// tasks, tasks without a parent, children of the parent with unique ID 0 and children of a
        /// manual parent always give false.
        /// </summary>
        internal bool AllBlank()
        {
            if (Summary.Bool
                || ParentTask == null
                || ParentTask.UniqueID == 0
                || ParentTask.IsManual)
                return false;

            // Starts from this task's own state, so a false here skips the sibling loop at once;
            // the loop also stops at the first sibling that fails.
            var all = IsManual && IsBlank;
            foreach (Task child in ParentTask.ChildTasks)
            {
                if (!all) break;
                all &= child.IsManual && child.IsBlank;
            }
            return all;
        }

        /// <summary>
        /// Copies this task's start, finish and duration to every other child of the same parent,
        /// early dates included. ParentTask is dereferenced without a check, so call this only
        /// where it is set, as after AllBlank returns true.
        /// </summary>
        internal void SetBlankGroup()
        {
            foreach (Task child in ParentTask.ChildTasks)
                if (child != this)
                {
                    child.EarlyStart.Date = child.Start.Date = Start.Date;
                    child.EarlyFinish.Date = child.Finish.Date = Finish.Date;
                    child.Duration = new MPPDuration(child.ParentFile, Duration);
                }
        }

        /// <summary>
        /// A manual task with nothing entered loses its manual start, finish and duration text. If
        /// it is also a summary, it switches to auto-scheduling.
        /// </summary>
        internal void SetMode()
        {
            if (IsManual && IsBlank)
            {
                m_ManualDurationText = null;
                m_ManualFinishText = null;
                m_ManualStartText = null;

                if (m_Summary.Bool)
                    m_TaskMode.TaskMode = MPPTaskModeEnum.AUTO_SCHEDULED;
            }
        }

        /// <summary>
        /// For manual tasks, clears the manual start and finish text. The duration text is kept
        /// unless it is empty, in which case it becomes null.
        /// </summary>
        internal void SetRelMode()
        {
            if (IsManual)
            {
                if (string.IsNullOrEmpty(m_ManualDurationText))
                    m_ManualDurationText = null;
                m_ManualFinishText = null;
                m_ManualStartText = null;
            }
        }

        /// <summary>
        /// A manual, unscheduled task drops its manual text once at least two of duration, start
        /// and finish are real values. A real start and finish with a placeholder duration
        /// qualifies; a real start alone does not.
        /// </summary>
        internal void SetScheduled()
        {
            if (IsManual && IsUnscheduled)
                if ((!PlaceholderDuration && !PlaceholderStart) ||
                    ((!PlaceholderDuration && !PlaceholderFinish) || (!PlaceholderStart && !PlaceholderFinish)))
                    ClearManualData();
        }

        private void ClearManualData()
        {
            m_ManualDurationText = null;
            m_ManualStartText = null;
            m_ManualFinishText = null;
        }

        /// <summary>
        /// Stores the new work and then adjusts either the schedule or the assignments, depending
        /// on the task type. Returns true when resource figures changed.
        /// </summary>
        private bool SetWork(MPPWork oldValue, MPPWork newValue)
        {
            var updateResources = false;

            m_Work = newValue;

            // Here work drives duration. Each work assignment's peak is reset from its units (100%
            // gives 1.0), splits are discarded, the finish is recomputed from start plus work
            // across the resources' calendars, and duration follows from start and finish. A task
            // with no work resource returns false right after storing the work.
            if (Type.TaskType != MPPTaskTypeEnum.FIXED_DURATION)
            {
                if (!hasWork) return false;

                foreach (ResourceAssignment ra in m_assignments)
                    if (ra.isWork)
                        ra.AssignmentPeakUnits = ra.Units.Percent / 100;

                m_splits.Clear();
                m_Finish.Date = getFinishWork((DateTime)m_Start, newValue.Span());
                SetDuration();

                updateResources = true;
            }
            else
            {
                // Ratio of new to old work scales each work assignment's peak, so work 16h over
                // old 8h gives 2 and doubles the units. With an old work of zero the units are
                // left unscaled.
                var percent = oldValue.MppValue != 0 ? (decimal)(newValue.MppValue / oldValue.MppValue) : 1m;

                foreach (ResourceAssignment ra in m_assignments)
                    if (ra.isWork)
                    {
                        // After scaling, each work assignment recomputes its work and cost, and
                        // its resource's totals are refreshed.
                        ra.AssignmentPeakUnits *= percent;
                        ra.SetWork();
                        ra.SetCost();
                        ra.Resource.SetWorkCost();

                        updateResources = true;
                    }
            }

            return updateResources;
        }

        /// <summary>
        /// Actual duration is the duration times percent complete, rounded to two decimals and then
        /// cast to int, so any fraction is dropped: 50% of 4801 gives 2400.5, stored as 2400.
        /// Remaining duration is the rest.
        /// </summary>
        private void SetActualAndRemainingDuration()
        {
            m_ActualDuration = new MPPDuration(m_parentfile, (int)Math.Round(m_Duration.MppValue * (double)m_PercentComplete.Percent / 100, 2), m_Duration.TypeAsInt);

            m_RemainingDuration = m_Duration - m_ActualDuration;

            // Only non-summary tasks set whether 100% may be shown, which happens when actual and
            // full duration match exactly.
            if (!Summary) m_PercentComplete.CanShow100Percent = (m_ActualDuration.MppValue == m_Duration.MppValue);
        }

        /// <summary>
        /// Checks a start or finish date through the file's alert callback. Returns false to reject
        /// the date and true to accept it. Tasks under a recurring parent skip all checks.
        /// </summary>
        internal bool CheckDate(DateTime date, bool isStart)
        {
            var go = true;

            var result = MPPFile.AlertResult.DEFAULT_OPTION;

            if (m_parent != null && m_parent.m_Recurring.Bool) return go;

            // Uses the task calendar, or the project calendar when the task has none, rather than
            // the combined resource calendar that GetCalendar builds.
            var cal = TaskCalendar != null ? TaskCalendar : ParentFile.GetProjectCalendar();

            if (!cal.isWorkingDate(date))
            {
                result = (MPPFile.AlertResult)m_parentfile.alert(isStart ? MPPFile.AlertType.START_ONNONWORKING : MPPFile.AlertType.FINISH_ONNONWORKING);
                if (result == MPPFile.AlertResult.FIRST_OPTION) return false;

                // On the second option, the calendar's exception for that day is inserted at the
                // head of its exception list and the date is accepted.
                if (result == MPPFile.AlertResult.SECOND_OPTION)
                {
                    var ex = cal.getDayException(date);
                    cal.Exceptions.Insert(0, ex);
                }
            }

            // A start before the project start is refused on either the first or the second
            // option; any other answer accepts it.
            if (isStart && date < m_parentfile.ProjectHeader.StartDate)
            {
                result = (MPPFile.AlertResult)m_parentfile.alert(MPPFile.AlertType.START_BEFOREPROJECTSTART);
                if (result == MPPFile.AlertResult.FIRST_OPTION) return false;
                if (result == MPPFile.AlertResult.SECOND_OPTION) return false;
            }

            return go;
        }

        /// <summary>
        /// Predicts which alert a field value would raise, without calling the alert callback.
        /// Fields 35 and 1283 count as start fields and 36 and 1284 as finish fields. Any other
        /// field, or a value ParseDate rejects, yields NONE, and a non-working date takes
        /// precedence over a start before the project start.
        /// </summary>
        public MPPFile.AlertType GetAlertType(int field, string value)
        {
            var type = MPPFile.AlertType.NONE;

            if (m_parent != null && m_parent.m_Recurring.Bool) return type;

            var go = false;

            switch (field)
            {
                case 35: //MPPF.TaskStart
                case 36: //MPPF.TaskFinish
                case 1283:
                case 1284:

                    DateTime target;
                    if (ParseDate(value, out target))
                    {
                        var cal = GetCalendar();
                        go = (field == 35 || field == 1283);

                        if (!cal.isWorkingDate(target))
                        {
                            type = go ? MPPFile.AlertType.START_ONNONWORKING : MPPFile.AlertType.FINISH_ONNONWORKING;
                        }
                        else
                        {
                            if (go && target < m_parentfile.ProjectHeader.StartDate)
                                type = MPPFile.AlertType.START_BEFOREPROJECTSTART;
                        }
                    }

                    break;
                default:
                    type = MPPFile.AlertType.NONE;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Replaces the file's alert callback so that the given alert type answers with alertResult
        /// and every other type answers 1. The replacement stays in place for all later alerts
        /// until it is set again.
        /// </summary>
        public void SetAlertResult(MPPFile.AlertType alertType, MPPFile.AlertResult alertResult)
        {
            m_parentfile.alert = type => type == alertType ? (int)alertResult : 1;
        }

        /// <summary>
        /// Unlinks both ends: the relation leaves this task's predecessors, and its mirror entry
        /// leaves the other task's successors.
        /// </summary>
        internal void RemoveRelation(MPPRelation prel)
        {
            m_Predecessors.remove(prel);
            var srel = prel.RelTask.Successors.RelationForTask(this);
            prel.RelTask.Successors.remove(srel);
        }

        /// <summary>
        /// With a null resource, clears every assignment and leaves one empty assignment with zero
        /// work. With a resource, links the new assignment to both the task and the resource. A
        /// value of -1 means the defaults, peak 1 and cost 0; otherwise a cost resource takes the
        /// value as its cost with peak 0, and any other resource takes it as its peak with cost 0,
        /// so 0.5 gives units of 50%.
        /// </summary>
        internal void CreateAssignment(Resource res, decimal value = -1)
        {
            ResourceAssignment ra;

            var peak = (decimal)1.0;
            var cost = (decimal)0.0;

            if (res == null)
            {
                // Walks a snapshot, because each Remove may change the assignment list while it is
                // being walked.
                foreach (ResourceAssignment ra2 in m_assignments.ToList()) ra2.Remove();

                ra = addResourceAssignment();
                ra.AssignmentUniqueID = m_parentfile.ResourceAssignmentUniqueID;

                m_Work = new MPPWork(m_parentfile, 0L);
            }
            else
            {
                ra = addResourceAssignment(res);
                res.addResourceAssignment(ra);

                peak = (value != -1) ? (res.IsCost() ? (decimal)0.0 : value) : peak;
                cost = (value != -1) ? (res.IsCost() ? value : (decimal)0.0) : cost;
            }

            // SetWork and SetCost run last, once the calendar, dates, units, peak and cost are all
            // in place.
            ra.SetCalendar();

            ra.Start = new MPPDate(m_parentfile, (DateTime)m_Start);
            ra.Finish = new MPPDate(m_parentfile, (DateTime)m_Finish);

            ra.Units = new MPPPercent(m_parentfile, peak * 100);

            ra.AssignmentPeakUnits = peak;

            ra.Cost = new MPPCost(m_parentfile, cost);
            ra.SetWork();
            ra.SetCost();
        }

        /// <summary>
        /// Creates a resource, gives it the file's next unique ID and ID, adds it to the file and
        /// schedules it. Initials are the first character of the name, or empty for an empty or
        /// null name. Material resources get unitsName as their label and work resources an empty
        /// label.
        /// </summary>
        internal Resource CreateResource(string name, bool isWork, string unitsName)
        {
            var r = new Resource();
            r.ParentFile = m_parentfile;
            r.InitFields();

            r.UniqueID = m_parentfile.ResourceUniqueID;
            r.Created = new MPPDate(m_parentfile, DateTime.Now);
            r.ID = m_parentfile.ResourceID;
            m_parentfile.AllResources.Add(r);

            r.Name = name;
            r.Initials = string.IsNullOrEmpty(name)? "" :name.Substring(0, 1);
            r.Type.ResourceType = isWork ? MPPResourceTypeEnum.WORK : MPPResourceTypeEnum.MATERIAL;
            r.MaterialLabel = isWork ? string.Empty : unitsName;
            r.Schedule(true);
            r.SetPublicResource();
            return r;
        }

        /// <summary>
        /// Always returns a new calendar object. A task that has a work resource, is not
        /// fixed-duration and does not ignore resource calendars gets the combined calendars of its
        /// work assignments' resources, layered with the task calendar when one is set. Otherwise
        /// the result wraps the task calendar, or the project calendar when the task has none.
        /// </summary>
        public MPXCalendar GetCalendar()
        {
            var c = TaskCalendar != null ? TaskCalendar : ParentFile.GetProjectCalendar();
            if (hasWork && !IsFixedDuration && !IgnoreResourceCalendar)
            {
                var l = new List<MPXCalendar>();
                foreach (ResourceAssignment ra in ResourceAssignments)
                    if (ra.isWork)
                        l.Add(ra.Resource.ResourceCalendar);

                if (TaskCalendar != null)
                    c = new MPXCalendar(TaskCalendar, l);
                else c = new MPXCalendar(l);
            }
            else
                c = new MPXCalendar(c);

            return c;
        }

        /// <summary>
        /// True once any assignment has a work-type resource; empty assignments and other resource
        /// types do not count.
        /// </summary>
        internal bool hasWork
        {
            get
            {
                foreach (ResourceAssignment ra in ResourceAssignments)
                    if (ra.Resource != null &&
                        ra.Resource.Type.ResourceType == MPPResourceTypeEnum.WORK)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// True when any assignment has a resource of any type.
        /// </summary>
        internal bool hasAssignment
        {
            get
            {
                foreach (ResourceAssignment ra in ResourceAssignments)
                    if (ra.Resource != null)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Finds when the task's work is done, going forward from start one day at a time, with
        /// work measured in ticks. For each day it sums the work every work resource can still do
        /// from the current moment. If that falls short of what is left, the day is consumed and
        /// the search moves to midnight of the next day; otherwise the day's working periods are
        /// merged into segments with combined peaks and the finish is found inside them.
        /// </summary>
        internal DateTime getFinishWork(DateTime start, TimeSpan work)
        {
            var intervals = new List<IntervalItem>();
            var finish = start;

            double dwork = work.Ticks;

            while (dwork > 0)
            {
                //find resources present at start's date
                var peakWork = 0.0;
                foreach (ResourceAssignment ra in m_assignments)
                {
                    if (ra.Resource == null || !ra.Resource.IsWork()) continue;
                    peakWork += ra.getRemainingWork(start);
                    // Once the day's sum covers the remaining work, the other resources need not
                    // be summed.
                    if (peakWork > dwork)
                        break;
                }

                if (peakWork < dwork)
                {
                    dwork -= peakWork;
                    // Later days start at midnight, so addIntervals covers the whole day.
                    start = start.Date.AddDays(1);
                }
                else
                {
                    //find resources with the most work spread in the period starting in start
                    foreach (ResourceAssignment ra in m_assignments)
                        if (ra.Resource != null && ra.Resource.IsWork())
                            addIntervals(start, ra, intervals);

                    //sort intervals and process intervals. Adjust the peak work at the assignment interval overlaps.
                    processIntervals(intervals);

                    //calculate the finish date.
                    IntervalItem previous = null;

                    // Walks the merged segments in pairs: each Start item carries the segment's
                    // peak and the next Finish item closes it. Example: with 3 hours left and
                    // segments 08:00–10:00 at peak 1 and 10:00–12:00 at peak 1.5, the first
                    // segment uses 2 hours and leaves 1. The second segment would give 3, so the
                    // finish is 10:00 plus 1h/1.5, which is 10:40.
                    var lwork = dwork;

                    foreach (var item in intervals)
                    {
                        if (item.Type == IntervalItemTypes.Start)
                        {
                            previous = item;
                            continue;
                        }

                        // item is a Finish here, so previous is the Start that opened the segment.
                        var interval = item.DateValue.Subtract(previous.DateValue);

                        var xwork = interval.Ticks * previous.PeakValue;

                        if (xwork < lwork)
                        {
                            lwork -= xwork;
                            continue;
                        }

                        finish = previous.DateValue.AddTicks((long)(lwork / previous.PeakValue));
                        dwork = 0.0;
                        break;
                    }
                }
            }

            return finish;
        }

        /// <summary>
        /// Adds a Start/Finish pair for each of the three working periods of the assignment's
        /// calendar on start's day, clipped to the span from start to midnight, each carrying the
        /// assignment's peak units. A day with no working time adds nothing.
        /// </summary>
        internal void addIntervals(DateTime start, ResourceAssignment ra, List<IntervalItem> intervals)
        {
            //Create intervals
            var finish = start.Date.AddDays(1);
            MPXCalendarHours cal;

            cal = ra.Calendar.getCalHours(start);

            if (cal.IntervalTotal > 0)
            {
                intervals.AddRange(getInterval(start, finish, cal.FromTime1, cal.ToTime1, cal.Interval1, (double)ra.AssignmentPeakUnits));
                intervals.AddRange(getInterval(start, finish, cal.FromTime2, cal.ToTime2, cal.Interval2, (double)ra.AssignmentPeakUnits));
                intervals.AddRange(getInterval(start, finish, cal.FromTime3, cal.ToTime3, cal.Interval3, (double)ra.AssignmentPeakUnits));
            }
        }

        /// <summary>
        /// Returns either an empty list or one Start/Finish pair. from and to hold times of day as
        /// offsets from DateTime.MinValue, laid onto start's date, and the period is then clipped
        /// to start and finish. Example: start 10:30 with a period of 08:00–12:00 gives
        /// 10:30–12:00, while a period ending at or before start gives nothing.
        /// </summary>
        internal List<IntervalItem> getInterval(DateTime start, DateTime finish, DateTime from, DateTime to, double total, double peak)
        {
            //prepare interval
            var al = new List<IntervalItem>();

            // A period with no working total is skipped.
            if (!(total > 0)) return al;

            DateTime period_from, period_to;

            var tFrom = from.Subtract(DateTime.MinValue);
            var tTo = to.Subtract(DateTime.MinValue);

            period_from = start.Date.Add(tFrom);
            period_to = start.Date.Add(tTo);

            //fix overlaps

            if (!(start < period_to)) return al;

            if (start > period_from)
                period_from = start;

            if (period_to > finish)
                period_to = finish;

            // Clipping can leave an empty or inverted span, which is dropped.
            if (period_to <= period_from) return al;

            al.Add(new IntervalItem(period_from, peak, IntervalItemTypes.Start));
            al.Add(new IntervalItem(period_to, peak, IntervalItemTypes.Finish));
            
            return al;
        }

        /// <summary>
        /// Merges overlapping Start/Finish pairs into back-to-back segments with summed peaks,
        /// replacing the list's contents. After sorting, a running peak rises at each Start and
        /// falls at each Finish, and each gap between consecutive item dates with a positive peak
        /// becomes a segment. Example: 08–12 at 1 and 10–14 at 0.5 give 08–10 at 1, 10–12 at 1.5
        /// and 12–14 at 0.5. A list of fewer than two items is left as it is.
        /// </summary>
        internal void processIntervals(List<IntervalItem> intervals)
        {
            var al = new List<IntervalItem>();

            if (intervals.Count >= 2)
            {
                var first = true;

                intervals.Sort(new IntervalItemComparer());

                var peak = 0.0;
                var previous = DateTime.MinValue;

                foreach (var item in intervals)
                {
                    if (first)
                    {
                        // The first item opens the sweep and is taken as a Start, so its peak
                        // begins the running total.
                        peak = item.PeakValue;
                        previous = item.DateValue;
                        first = false;
                        continue;
                    }

                    var start = item.DateValue;

                    // Equal dates produce no zero-length segment, and stretches with no active
                    // assignment are skipped.
                    if (start.Ticks > previous.Ticks && peak > 0)
                    {
                        //build new interval
                        al.Add(new IntervalItem(previous, peak, IntervalItemTypes.Start));
                        al.Add(new IntervalItem(start, peak, IntervalItemTypes.Finish));
                    }

                    previous = start;

                    if (item.Type == IntervalItemTypes.Start)
                        peak += item.PeakValue;
                    else
                        peak -= item.PeakValue;
                }

                intervals.Clear();
                intervals.AddRange(al);
            }
        }

        internal void SetPeak()
        {
            foreach (ResourceAssignment ra in m_assignments)
                ra.SetPeak();
        }

        /// <summary>
        /// Pushes the task's start and finish onto each assignment and recomputes its work and
        /// cost.
        /// </summary>
        internal void SetAssignments()
        {
            foreach (ResourceAssignment ra in m_assignments)
            {
                ra.Start = new MPPDate(m_parentfile, (DateTime)m_Start);
                ra.Finish = new MPPDate(m_parentfile, (DateTime)m_Finish);

                ra.SetWork();
                ra.SetCost();
            }
        }

        /// <summary>
        /// Recomputes this task and then, when asked, each ancestor in turn, stopping at the task
        /// that is its own parent.
        /// </summary>
        internal void SetWorkCost(bool RecalculateParents)
        {
            SetWorkCost();

            if (!RecalculateParents) return;

            var t = m_parent;
            while (t != null)
            {
                t.SetWorkCost();
                if (t == t.m_parent) break; // Error propagation since parent tasks may be set myself
                t = t.m_parent;
            }
        }

        /// <summary>
        /// Rolls work and cost up from the assignments and, for summaries, from the children, then
        /// derives the remaining values. Each assignment's progress and its resource's totals are
        /// refreshed first, so resource figures follow the task.
        /// </summary>
        internal void SetWorkCost()
        {
            var tp = new TimeSpan();
            var cost = (decimal)0;
            var actualCost = (decimal)0;

            foreach (ResourceAssignment ra in m_assignments)
            {
                ra.SetProgress();

                if (ra.Resource != null)
                {
                    ra.Resource.SetWorkCost();
                    ra.Resource.SetStartFinish();
                    ra.Resource.SetTPD();
                }

                // Empty assignments and work resources add to work, while every assignment adds
                // its cost whatever the resource type.
                if (ra.Resource == null || ra.Resource.IsWork())
                    tp += ra.Work.Span();
                cost += ra.Cost.Cost;
                actualCost += ra.ActualCost.Cost;
            }

            if (m_Summary.Bool) //hay que sumarizar
            {
                // A summary's actual work starts from its own assignments' work times percent work
                // complete, rounded to whole seconds, and then adds each child's actual work.
                var tsp = TimeSpan.FromSeconds(Math.Round(tp.TotalSeconds * (double)m_PercentWorkComplete.Percent / 100));
                foreach (Task t in ChildTasks)
                {
                    tp += t.Work.Span();
                    cost += t.Cost.Cost;

                    tsp += t.ActualWork.Span();
                    actualCost += t.ActualCost.Cost;
                }

                m_Work = new MPPWork(m_parentfile, tp);
                m_ActualWork = new MPPWork(m_parentfile, tsp);
                // Fixed cost counts in full toward cost and in proportion to percent complete
                // toward actual cost; a fixed cost of 200 at 25% adds 50.
                m_Cost = new MPPCost(m_parentfile, cost + m_FixedCost.Cost);
                m_ActualCost = new MPPCost(m_parentfile, actualCost + m_FixedCost.Cost * m_PercentComplete.Percent / 100);
            }
            else
            {
                // Without resource names the current work is kept. Actual work is that work times
                // percent work complete.
                if ((m_ResourceNames.Count() > 0))
                    m_Work = new MPPWork(m_parentfile, tp);
                m_ActualWork = new MPPWork(m_parentfile, m_Work.Work * m_PercentWorkComplete.Percent / 100);
                m_Cost = new MPPCost(m_parentfile, cost + m_FixedCost.Cost);
                m_ActualCost = new MPPCost(m_parentfile, actualCost + m_FixedCost.Cost * m_PercentComplete.Percent / 100);
            }

            // Remaining work and remaining cost are each the total less the actual.
            m_RemainingWork = new MPPWork(m_parentfile, m_Work.Work - m_ActualWork.Work);
            m_RemainingCost = new MPPCost(m_parentfile, m_Cost.Cost - m_ActualCost.Cost);
        }

        /// <summary>
        /// Sets the summary flag to match whether the task has children, and acts only when the
        /// flag changes. Becoming a summary makes the task fixed-duration and as soon as possible
        /// with no constraint date, removes all its links on both ends, drops empty assignments,
        /// resets the peak of the rest, and clears milestone and splits. Losing summary status
        /// restores the file's default task type and, when no assignments are left, adds one empty
        /// assignment with zero work.
        /// </summary>
        internal void SetSummary()
        {
            var summary = ChildTasks.Count > 0;

            if (m_Summary.Bool != summary)
            {
                m_Summary.Bool = summary;
                m_PercentComplete.IsFromSummary = summary;
                if (summary)
                {
                    SetMode();

                    m_Type.TaskType = MPPTaskTypeEnum.FIXED_DURATION;
                    m_ConstraintType.Type = ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
                    m_ConstraintDate.Date = DateTime.MinValue;

                    foreach (MPPRelation pr in m_Predecessors)
                    {
                        // Each link is also removed from the other task's list, so no one-sided
                        // relation remains.
                        var prel = pr.RelTask.Successors.RelationForTask(this);
                        pr.RelTask.Successors.remove(prel);
                    }

                    m_Predecessors.removeAll();

                    foreach (MPPRelation sr in m_Successors)
                    {
                        var prel = sr.RelTask.Predecessors.RelationForTask(this);
                        sr.RelTask.Predecessors.remove(prel);
                    }

                    m_Successors.removeAll();

                    // Walks a snapshot, because Remove can change the assignment list.
                    foreach (ResourceAssignment ra in ResourceAssignments.ToList())
                    {
                        if (ra.Resource != null)
                            ra.SetPeak();
                        else
                            ra.Remove();
                    }

                    m_Milestone.Bool = false;
                    m_splits.Clear();
                }
                else
                {
                    m_Type.TaskType = m_parentfile.DefaultSettings.DefaultTaskType;
                    if (ResourceAssignments.Count == 0)
                    {
                        m_Work = new MPPWork(m_parentfile, 0L);
                        CreateAssignment(null, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last non-null task before this one in file order with the same outline
        /// level, or null when none precedes it.
        /// </summary>
        private Task AboveSameLevel()
        {
            Task t1 = null;

            foreach (Task t2 in ParentFile.AllTasks)
            {
                if (t2 == this) break;
                if (t2.IsNull || t2.OutlineLevel != OutlineLevel) continue;
                t1 = t2;
            }

            return t1;
        }

        /// <summary>
        /// Returns the task just before this one in file order, so this task must not be the first.
        /// </summary>
        private Task AboveTask()
        {
            return (Task)ParentFile.AllTasks[ParentFile.AllTasks.IndexOf(this) - 1];
        }

        /// <summary>
        /// Moves to this task those children of oldParent that follow it in ID order and sit deeper
        /// in the outline, stopping at the first later child at this task's level or higher. A
        /// snapshot is walked because the loop edits oldParent's children.
        /// </summary>
        private void BelowSameLevel(Task oldParent)
        {
            foreach (Task t in new ArrayList(oldParent.m_children.OrderBy(x => ((Task)x).ID)))
            {
                if (t.ID <= ID || t.IsNull) continue;
                if (t.OutlineLevel <= OutlineLevel) break;
                
                t.m_parent = this;
                oldParent.m_children.Remove(t);
                m_children.Add(t);
            }
        }

        /// <summary>
        /// Shifts every descendant's outline level by step, recursively, resets each original level
        /// to the new value and rechecks each descendant's predecessors. Example: a step of -1
        /// moves a level-3 grandchild to level 2.
        /// </summary>
        public void SetChildrenOutline(int step)
        {
            foreach (Task st in m_children)
            {
                st.m_OutlineLevel = st.m_OutlineLevel + step;
                st.m_OutlineLevelOriginal = st.m_OutlineLevel;
                st.CheckPredecessors();
                st.SetChildrenOutline(step);
            }
        }

        /// <summary>
        /// Full roll-up of a summary from its children: dates, critical and estimated flags and
        /// least total slack, then percent complete, duration, work, cost and actual dates. With
        /// RecalculateParents it continues up the ancestors, and SetMetrics runs for each task
        /// reached.
        /// </summary>
        public void CalculateSummary(bool RecalculateParents)
        {
            // If any child sits at this task's own outline level, nothing is done, not even the
            // parent recursion or SetMetrics.
            if (m_children.Any(t => ((Task)t).OutlineLevel == OutlineLevel))
                return;

            var s1 = DateTime.MaxValue;
            var f1 = DateTime.MinValue;
            var s2 = DateTime.MaxValue;
            var f2 = DateTime.MinValue;
            var s3 = DateTime.MaxValue;
            var f3 = DateTime.MinValue;
            var slack = double.MaxValue;

            if (m_Summary.Bool)
            {
                bool add1;
                bool add2;
                var cal = GetCalendar();

                m_Critical.Bool = false;
                m_Estimated.Bool = false;

                foreach (Task t in m_children)
                {
                    // By default a child contributes both its start side and its finish side.
                    add1 = add2 = true;
                    if (t.IsManual)
                    {
                        // A manual summary child also contributes its scheduled dates, ahead of
                        // its regular dates below. A manual ordinary child leaves out whichever
                        // side is a placeholder.
                        if (t.Summary.Bool)
                        {
                            if (t.ScheduledStart.Date < s1) s1 = t.ScheduledStart.Date;
                            if (t.ScheduledFinish.Date > f1) f1 = t.ScheduledFinish.Date;
                        }
                        else
                        {
                            add1 = !t.PlaceholderStart;
                            add2 = !t.PlaceholderFinish;
                        }
                    }

                    if (add1)
                    {
                        if (t.Start.Date < s1) s1 = t.Start.Date;
                        if (t.EarlyStart.Date < s2) s2 = t.EarlyStart.Date;
                        if (t.LateStart.Date < s3) s3 = t.LateStart.Date;
                    }

                    if (add2)
                    {
                        if (t.Finish.Date > f1) f1 = t.Finish.Date;
                        if (t.EarlyFinish.Date > f2) f2 = t.EarlyFinish.Date;
                        if (t.LateFinish.Date > f3) f3 = t.LateFinish.Date;
                    }

                    // Any critical or estimated child makes the summary critical or estimated;
                    // slack is the smallest among the children.
                    m_Critical.Bool |= t.Critical.Bool;
                    m_Estimated.Bool |= t.Estimated.Bool;

                    if (t.TotalSlack.MppValue < slack) slack = t.TotalSlack.MppValue;
                }

                // Dates are written only when at least one child contributed a start and one a
                // finish; otherwise the summary keeps its dates.
                if (s1 != DateTime.MaxValue && f1 != DateTime.MinValue)
                {
                    // A manual summary records only scheduled dates and percent, while an
                    // automatic one takes all the rolled-up values.
                    if (IsManual)
                    {
                        m_ScheduledStart.Date = s1;
                        m_ScheduledFinish.Date = f1;
                        SetSummaryPercent();
                    }
                    else
                    {
                        m_Start.Date = s1;
                        m_Finish.Date = f1;

                        m_EarlyStart.Date = s2;
                        m_EarlyFinish.Date = f2;

                        m_LateStart.Date = s3;
                        m_LateFinish.Date = f3;

                        m_TotalSlack.SetMPPValue(slack);

                        SetSummaryPercent();
                        SetDuration();
                        SetWorkCost();

                        // Percent work complete is actual work over work, so 6h of 8h gives 75;
                        // with no work it is 0.
                        m_PercentWorkComplete.Percent = m_Work.MppValue > 0 ? (decimal)(m_ActualWork.MppValue / m_Work.MppValue * 100) : (decimal)0;

                        // Actual start is the rolled-up start once any progress exists, and actual
                        // finish is set only when the task is complete.
                        ActualStart.Date = (m_PercentComplete.Percent > 0) ? s1 : DateTime.MinValue;
                        ActualFinish.Date = m_PercentComplete.IsCompleted ? f1 : DateTime.MinValue;


                        // Stop and resume both sit at actual start plus actual duration on the
                        // task calendar.
                        m_Stop.Date = cal.getDate(m_ActualStart.Date, m_ActualDuration);
                        m_Resume.Date = m_Stop.Date;
                    }
                }
            }

            // The self-parent check keeps the recursion from calling this task again.
            if ((m_parent != null && !ReferenceEquals(m_parent, this)) && RecalculateParents)
                m_parent.CalculateSummary(RecalculateParents);

            SetMetrics(false);
        }

        /// <summary>
        /// Lighter roll-up of an automatic summary's dates, used while relations are gathered.
        /// Start and finish come only from manual summary children's scheduled dates, and early and
        /// late dates come from every child. Each date is written only when at least one child
        /// supplied it, so other values keep their previous state.
        /// </summary>
        internal void CalculateSummary()
        {
            var s1 = DateTime.MaxValue;
            var f1 = DateTime.MinValue;
            var s2 = DateTime.MaxValue;
            var f2 = DateTime.MinValue;
            var s3 = DateTime.MaxValue;
            var f3 = DateTime.MinValue;

            if (m_Summary.Bool && !IsManual)
            {
                GetCalendar();

                foreach (Task t in m_children)
                {
                    if (t.Summary.Bool && t.IsManual)
                    {
                        if (t.ScheduledStart.Date < s1) s1 = t.ScheduledStart.Date;
                        if (t.ScheduledFinish.Date > f1) f1 = t.ScheduledFinish.Date;
                    }

                    if (t.EarlyStart.Date < s2) s2 = t.EarlyStart.Date;
                    if (t.EarlyFinish.Date > f2) f2 = t.EarlyFinish.Date;

                    if (t.LateStart.Date < s3) s3 = t.LateStart.Date;
                    if (t.LateFinish.Date > f3) f3 = t.LateFinish.Date;
                }

                if (s1 != DateTime.MaxValue) m_Start.Date = s1;
                if (f1 != DateTime.MinValue) m_Finish.Date = f1;

                if (s2 != DateTime.MaxValue) m_EarlyStart.Date = s2;
                if (f2 != DateTime.MinValue) m_EarlyFinish.Date = f2;

                if (s3 != DateTime.MaxValue) m_LateStart.Date = s3;
                if (f3 != DateTime.MinValue) m_LateFinish.Date = f3;
            }
        }

        /// <summary>
        /// Moves a manual task to start at newValue and lets the early-date pass settle it.
        /// Automatic or fixed tasks are left alone, and with onlyPlaceholders only tasks whose
        /// start and finish are both placeholders move.
        /// </summary>
        internal void MoveManual(DateTime newValue, bool onlyPlaceholders = false)
        {
            DateTime es, ef;
            bool isMil, hasSSucc;

            if ((!IsManual) || (IsFixed) || (onlyPlaceholders && (PlaceholderStart == false || PlaceholderFinish == false)))
                return;

            m_Start.Date = newValue;
            // The finish is recomputed from the new start before the early-date pass, which is
            // given this finish.
            SetFinish(false);

            es = DateTime.MinValue;
            ef = DateTime.MinValue;
            isMil = false;
            hasSSucc = false;

            ComputeEarlyDatesPDM(out es, out ef, ref isMil, out hasSSucc, DateTime.MinValue, (DateTime)m_Finish, false);

            // When the pass finds an early start, start and finish are replaced by the early
            // dates; otherwise the moved dates stand.
            if (es != DateTime.MinValue)
            {
                m_Start.Date = m_EarlyStart.Date = es;
                m_Finish.Date = m_EarlyFinish.Date = ef;
            }

            SetMetrics(false);
        }
    }
}
