/*
 * Computes schedule dates and slack for project tasks: a forward pass sets early dates, a backward
 * pass sets late dates, scheduled dates are chosen from these, and summary tasks roll up values
 * from their children. Each task reads values already stored on other tasks: predecessors' early
 * dates, successors' late dates, and parents' and subtasks' dates. Callers therefore have to
 * process tasks in an order where those values are current. The static methods only loop over a
 * sequence in its own order. Any exception inside SetEarlyDatesPDM or ComputeSlacks is swallowed.
 */
using System;
using System.Collections.Generic;
using ValdeTra.Support;
using ValdeTra.Support.Collections;
using System.Linq;

namespace ValdeTra.Mpp
{

    public partial class Task : ValdeTra.Support.Collections.ICloneable
    {
        /// <summary>
        /// Recomputes rollup values when this task is a summary, then optionally recurses up the
        /// parent chain. SetMetrics(false) runs at the end unless the guard below returns early, in
        /// which case nothing is changed or recursed. Non-summary tasks skip the rollup but still
        /// recurse and run SetMetrics.
        /// </summary>
        public void CalculateSummaryPDM(bool RecalculateParents)
        {
            // Prevent inifinite recursion
            // If I have children in my outline level that are YOUNGER than me, I shouldn't try to calculate my parents yet
            // I can't actually calculate my numbers yet either since the children haven't been calculated
            // By just exiting here, the children will be calculated and then will call this function again
            // (since their tasks thought they should be calculated at this time)
            // But now there will be no children in my outline level, so I can finish calculating myself
            if (m_children.Any(t => ((Task)t).OutlineLevel == OutlineLevel))
            {
                // Leaves every field untouched, including the parent recursion and SetMetrics.
                // This depends on the child at the same outline level later calling this method
                // again.
                return;
            }

            // For a summary, the manual branch only refreshes progress, assignments and work/cost.
            // The automatic branch also sets Estimated, the dates, the actual dates and the
            // stop/resume dates.
            if (m_Summary.Bool)
            {
                // A manual summary keeps its entered dates and actual dates. Only percent
                // complete, assignments and work/cost are refreshed.
                if (IsManual)
                {
                    SetSummaryPercent();
                    // In both branches SetAssignments runs before SetWorkCost.
                    SetAssignments();
                    SetWorkCost();
                }
                else
                {
                    // Calculate Estimated
                    Estimated.Bool = ChildTasks.Any<object>(t => { Task a = (Task)t; return a.IsManual == false && a.Estimated.Bool;  });

                    // Calculate PercentComplete
                    SetSummaryPercent();

                    // Calculate Duration, Start, Finish
                    SetDuration();

                    // Calculate Assignments and Resources, and compute Work and Cost
                    SetAssignments();
                    // SetWorkCost runs before the ratio on the next statement, which reads m_Work
                    // and m_ActualWork. For example, ActualWork 30 and Work 120 give 30/120*100 =
                    // 25 percent. Zero or negative Work gives 0, which avoids division by zero.
                    SetWorkCost();

                    // Calculate PercentWorkComplete
                    m_PercentWorkComplete.Percent = (m_Work.MppValue > 0) ? (decimal)((m_ActualWork.MppValue / m_Work.MppValue) * 100) : (decimal)0;

                    // Adjust Start and Finish If Manually Rolling or PercentComplete Changes
                    if (PercentComplete.Percent > (decimal)0)
                    {
                        // ActualStart counts as unset when it is MinValue or MaxValue. Only then
                        // is it filled from Start, and if the task is complete ActualFinish is
                        // filled from Finish. An actual start already recorded is kept.
                        if (((DateTime)ActualStart == DateTime.MinValue) | ((DateTime)ActualStart == DateTime.MaxValue))
                        {
                            ActualStart.Date = (DateTime)Start;
                            if (PercentComplete.IsCompleted)
                            {
                                ActualFinish.Date = (DateTime)Finish;
                            }
                        }
                    }
                    // At zero percent the actual start is cleared whatever it held before.
                    if (PercentComplete.Percent == (decimal)0)
                    {
                        ActualStart.Date = DateTime.MinValue;
                    }
                    if (PercentComplete.IsCompleted)
                    {
                        // A completed task with no recorded actual finish takes Finish. At 40
                        // percent, for example, the next check clears ActualFinish, so only
                        // completed tasks keep one.
                        if (((DateTime)ActualFinish == DateTime.MinValue) | ((DateTime)ActualFinish == DateTime.MaxValue))
                        {
                            ActualFinish.Date = (DateTime)Finish;
                        }
                    }
                    if (PercentComplete.IsCompleted == false)
                    {
                        ActualFinish.Date = DateTime.MinValue;
                    }

                    // Set Stop and Resume Times
                    m_Stop.Date = GetCalendar().getDate(m_ActualStart.Date, m_ActualDuration);
                    // Stop is the calendar date reached by advancing m_ActualDuration from
                    // m_ActualStart. Resume is set to the same moment. For a task at zero percent,
                    // ActualStart was just cleared to MinValue.
                    m_Resume.Date = m_Stop.Date;
                }
            }

            // The reference check stops a task that is its own parent from recursing forever. The
            // non-short-circuit '&' still evaluates both sides, and recursion continues up to a
            // task without a parent.
            if ((m_parent is object && !ReferenceEquals(m_parent, this)) & RecalculateParents)
            {
                // The recursion happens before this task's SetMetrics. As a result, ancestors run
                // their SetMetrics first, from the top of the chain down.
                m_parent.CalculateSummaryPDM(RecalculateParents);
            }
            // Runs last, after any ancestor recalculation has finished.
            SetMetrics(false);
        }

        /// <summary>
        /// Calculates total and free slack for this task.
        /// </summary>
        /// <remarks>
        /// Normally called from the CalculateScheduleStatisticsPDM function when all the other task statistics have been calculated.
        /// </remarks>
        public void ComputeSlacks()
        {

            // Every slack value is measured as working time on this calendar, not as wall-clock
            // time.
            MPXCalendar projectCalendar = GetCalendar();

            // Any exception is swallowed. Slack properties assigned before the failure keep their
            // new values, and the rest keep their previous ones.
            try
            {
                // Start slack is the calendar working time from EarlyStart to LateStart. Finish
                // slack, on the next line, measures EarlyFinish to LateFinish the same way.
                StartSlack = new MPPDuration(ParentFile, (TimeSpan)projectCalendar.getDurationInMinutes((DateTime)EarlyStart, (DateTime)LateStart));
                FinishSlack = new MPPDuration(ParentFile, (TimeSpan)projectCalendar.getDurationInMinutes((DateTime)EarlyFinish, (DateTime)LateFinish));

                // Total slack is the smaller of the two. On a tie FinishSlack is taken. For
                // example, a start slack of 2 days and a finish slack of 1 day give a total of 1
                // day.
                if (StartSlack.Span() < FinishSlack.Span())
                {
                    TotalSlack = StartSlack;
                }
                else
                {
                    TotalSlack = FinishSlack;
                }

                // A task with no successors has free slack equal to total slack.
                if (Successors.Count() == 0)
                {
                    FreeSlack = TotalSlack;
                }
                else
                {
                    // Stays null until the first successor is measured, then holds the smallest
                    // gap seen so far.
                    double? smallestFreeSlack = null;
                    foreach (MPPRelation successor in Successors)
                    {
                        double computedDurationHours = 0;
                        // Each relation type moves this task's anchor date (EarlyFinish for FF/FS,
                        // EarlyStart for SF/SS) forward by the lag through getDate. It then
                        // measures the working time to the successor's early finish or start. A
                        // relation type not listed leaves the gap at 0.
                        switch (successor.Type)
                        {
                            case RelationEnum.FINISH_FINISH:
                                computedDurationHours = projectCalendar.getDurationInMinutes(getDate(projectCalendar, (DateTime)EarlyFinish, successor.Duration, 1), (DateTime)successor.RelTask.EarlyFinish).Duration;
                                break;
                            case RelationEnum.FINISH_START:
                                computedDurationHours = projectCalendar.getDurationInMinutes(getDate(projectCalendar, (DateTime)EarlyFinish, successor.Duration, 1), (DateTime)successor.RelTask.EarlyStart).Duration;
                                break;
                            case RelationEnum.START_FINISH:
                                computedDurationHours = projectCalendar.getDurationInMinutes(getDate(projectCalendar, (DateTime)EarlyStart, successor.Duration, 1), (DateTime)successor.RelTask.EarlyFinish).Duration;
                                break;
                            case RelationEnum.START_START:
                                computedDurationHours = projectCalendar.getDurationInMinutes(getDate(projectCalendar, (DateTime)EarlyStart, successor.Duration, 1), (DateTime)successor.RelTask.EarlyStart).Duration;
                                break;
                        }
                        // Keeps a strict minimum, so an equal or larger gap is skipped. For
                        // example, gaps of 120, 60 and 90 leave 60.
                        if (smallestFreeSlack.HasValue && computedDurationHours >= smallestFreeSlack)
                        {
                            continue;
                        }
                        smallestFreeSlack = computedDurationHours;
                    }
                    if (!smallestFreeSlack.HasValue)
                    {
                        FreeSlack = TotalSlack;
                    }
                    else
                    {
                        // The minimum gap is converted with TimeSpan.FromMinutes. A negative gap
                        // passes through as negative free slack.
                        FreeSlack = new MPPDuration(ParentFile, TimeSpan.FromMinutes((double)smallestFreeSlack.Value));
                    }
                }

                // All four slacks are converted to the unit type of this task's Duration, so they
                // are expressed in the same unit as the duration.
                StartSlack.ChangeUnits(Duration.Type);
                FinishSlack.ChangeUnits(Duration.Type);
                FreeSlack.ChangeUnits(Duration.Type);
                TotalSlack.ChangeUnits(Duration.Type);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the scheduled dates of tasks for PDM projects.
        /// </summary>
        public static void SetScheduledDatesPDM(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            // Each task is handled in the order the sequence yields it. Summary tasks read their
            // children's early dates, and ALAP tasks their own late dates, so those must already
            // be set.
            foreach (var t in tasks)
            {
                t.SetScheduledDatesPDM();
            }
        }

        /// <summary>
        /// Runs the per-task forward pass in sequence order. Each task reads its predecessors' and
        /// ancestors' early dates as they stand, so those tasks need to come earlier in the
        /// sequence. An empty sequence returns at once.
        /// </summary>
        public static void SetEarlyDatesPDM(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            if (tasks.Count() == 0)
            {
                return;
            }

            // Set early dates for all tasks
            foreach (var t in tasks)
            {
                t.SetEarlyDatesPDM();
            }
        }

        /// <summary>
        /// Proposes an early start and finish for this task from each active predecessor and keeps
        /// the latest start, then raises it to the parent's early start if needed.
        /// schedulingConflict is never written. shouldRespectConstraint becomes false as soon as
        /// any active predecessor is seen.
        /// </summary>
        public void ComputeEarlyDatesPDM(out DateTime earlyStart, out DateTime earlyFinish, ref bool schedulingConflict, out bool shouldRespectConstraint, DateTime calculatedStart, DateTime calculatedFinish, bool getDateFromSummary = true)
        {
            // MinValue is the result when no predecessor applies. SetEarlyDatesPDM checks for this
            // to fall back to parent or project dates.
            earlyStart = DateTime.MinValue;
            earlyFinish = DateTime.MinValue;
            shouldRespectConstraint = true;

            MPXCalendar projectCalendar = GetCalendar();
            // Duration.MppValue divided by 10 is taken as minutes. For example, 4800 becomes 480
            // minutes, which is 8 hours. The same conversion is used for lags below.
            TimeSpan durationTimeSpanHours = TimeSpan.FromMinutes(Duration.MppValue / 10);

            foreach (MPPRelation pred in GetAllPredecessors2PDM())
            {
                // If this task is explicitly inactive, every predecessor counts. Otherwise a
                // predecessor counts only when it has a related task whose Active is null or true.
                bool is_active = (Active is object && !Active.Bool) ? true : (pred.RelTask is object && (!(pred.RelTask.Active is object) || (pred.RelTask.Active is object && pred.RelTask.Active.Bool)));
                if (is_active)
                {
                    shouldRespectConstraint = false;

                    DateTime proposed_early_start = DateTime.MinValue;
                    DateTime proposed_early_finish = DateTime.MinValue;
                    switch (pred.Type)
                    {
                        case RelationEnum.FINISH_START:
                            // An elapsed lag is added as plain clock minutes, ignoring the
                            // calendar. A lag of MppValue 14400 (1440 minutes) after a Friday
                            // 17:00 finish gives Saturday 17:00.
                            if (pred.Duration.IsElapsed())
                            {
                                proposed_early_start = (DateTime)pred.RelTask.EarlyFinish + TimeSpan.FromMinutes(pred.Duration.MppValue / 10);
                            }
                            else
                            {
                                // A working-time lag is counted on the calendar. Only tasks with
                                // non-zero duration are moved to a working start, so a
                                // zero-duration task can sit exactly at the predecessor's finish.
                                proposed_early_start = getDate(projectCalendar, (DateTime)pred.RelTask.EarlyFinish, TimeSpan.FromMinutes(pred.Duration.MppValue / 10), false, false);
                                if (Duration.MppValue != 0d)
                                {
                                    proposed_early_start = projectCalendar.getStart(proposed_early_start);
                                }
                            }
                            // The finish follows from the proposed start plus this task's duration
                            // on the calendar.
                            proposed_early_finish = getDate(projectCalendar, proposed_early_start, durationTimeSpanHours, false, true);
                            break;
                        case RelationEnum.START_START:
                            if (pred.Duration.IsElapsed())
                            {
                                proposed_early_start = (DateTime)pred.RelTask.EarlyStart + TimeSpan.FromMinutes(pred.Duration.MppValue / 10);
                            }
                            else
                            {
                                // Start-to-start with a working-time lag is always snapped to a
                                // working start, whatever the task's duration.
                                proposed_early_start = projectCalendar.getStart(getDate(projectCalendar, (DateTime)pred.RelTask.EarlyStart, TimeSpan.FromMinutes(pred.Duration.MppValue / 10), false, true));
                            }
                            proposed_early_finish = getDate(projectCalendar, proposed_early_start, durationTimeSpanHours, false, true);
                            break;
                        case RelationEnum.START_FINISH:
                            if (pred.Duration.IsElapsed())
                            {
                                // For start-to-finish the lag from the predecessor's early start
                                // fixes this task's finish. The start is then found by counting
                                // the duration backwards.
                                proposed_early_finish = (DateTime)pred.RelTask.EarlyStart + TimeSpan.FromMinutes(pred.Duration.MppValue / 10);
                            }
                            else
                            {
                                proposed_early_finish = getDate(projectCalendar, (DateTime)pred.RelTask.EarlyStart, TimeSpan.FromMinutes(pred.Duration.MppValue / 10), false, true);
                            }
                            proposed_early_start = getDate(projectCalendar, proposed_early_finish, durationTimeSpanHours.Negate(), false, true);
                            break;
                        case RelationEnum.FINISH_FINISH:
                            if (pred.Duration.IsElapsed())
                            {
                                proposed_early_finish = (DateTime)pred.RelTask.EarlyFinish + TimeSpan.FromMinutes(pred.Duration.MppValue / 10);
                            }
                            else
                            {
                                proposed_early_finish = getDate(projectCalendar, (DateTime)pred.RelTask.EarlyFinish, TimeSpan.FromMinutes(pred.Duration.MppValue / 10), false, true);
                            }

                            // Counting back from the finish and then forward again aligns the
                            // finish with the calendar's working time.
                            proposed_early_start = getDate(projectCalendar, proposed_early_finish, durationTimeSpanHours.Negate(), false, true);
                            proposed_early_finish = getDate(projectCalendar, proposed_early_start, durationTimeSpanHours, false, true);
                            // If the finish from this link is earlier than the finish passed in by
                            // the caller, the start is cleared to MinValue. This link then cannot
                            // win the maximum below.
                            if (proposed_early_finish < calculatedFinish)
                            {
                                proposed_early_start = DateTime.MinValue;
                            }
                            break;
                    }

                    // Update the early start and finish for this task
                    // Make sure they are updated to the maximum values
                    if (earlyStart < proposed_early_start)
                    {
                        // Only a strictly later start replaces the current one, and its paired
                        // finish comes with it. For example, proposals Mon 09:00 and Tue 13:00
                        // keep Tue 13:00 and that link's finish, even if another link proposed a
                        // later finish.
                        earlyStart = proposed_early_start;
                        earlyFinish = proposed_early_finish;
                    }
                }
            }

            // Check manual parent constraints for this task
            // If there are no predecessors to this task, we will get the early start of the parent task
            if (getDateFromSummary && ParentTask is object && ParentTask.EarlyStart.Date > earlyStart)
            {
                // The parent's early start acts as a floor, including when no predecessor gave a
                // date. Callers can turn this off with getDateFromSummary.
                earlyStart = ParentTask.EarlyStart.Date;
                earlyFinish = getDate(projectCalendar, earlyStart, durationTimeSpanHours, false, true);
            }
        }

        /// <summary>
        /// Forward pass for one task. It first picks baseline dates by task kind, then for
        /// automatic detail tasks recomputes them from predecessors. After that it applies
        /// constraints, then actual dates, then fills in a missing finish. The results are written
        /// to the early dates, and for manual tasks also to the scheduled dates.
        /// </summary>
        internal void SetEarlyDatesPDM()
        {
            // This method writes the task's dates only in its final block. An exception anywhere
            // is swallowed before that block and leaves them as they were.
            try
            {
                if (m_isnull)
                {
                    return;
                }

                if (IsSubproject)
                {
                    return;
                }

                // respectActualStart and respectActualFinish are set only in the actual-date step.
                // shouldRespectConstraint is cleared by the ancestor walks, by predecessors and by
                // actual dates.
                bool schedulingConflict = false, respectActualStart = false, respectActualFinish = false, shouldRespectConstraint = true;
                MPXCalendar projectCalendar = GetCalendar();

                // Starts from the current early dates, so any branch that does not assign a date
                // keeps the stored value.
                DateTime tempStartDate = EarlyStart.Date, tempFinishDate = EarlyFinish.Date;
                TimeSpan durationTimeSpanHours = TimeSpan.FromMinutes(m_Duration.MppValue / 10);
                // f becomes true when this task or one of its ancestors has a predecessor whose
                // related task is not a placeholder.
                bool f = false;

                Task manualParent;

                // A manual summary with a placeholder starts at the project start when its parent
                // has ID 0, otherwise at the parent's early start. Its finish is that start plus
                // its duration.
                if (Summary.Bool && IsManual && HasPlaceholder)
                {
                    if (ParentTask.ID == 0)
                    {
                        tempStartDate = ParentFile.ProjectHeader.StartDate;
                    }
                    else
                    {
                        tempStartDate = ParentTask.EarlyStart.Date;
                    }
                    tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                }
                else if (IsManual && !HasPlaceholder)
                {
                    // A manual task without a placeholder uses its entered Start and Finish
                    // unchanged.
                    tempStartDate = Start.Date;
                    tempFinishDate = Finish.Date;
                }
                else if (Summary.Bool)
                {
                    // An automatic summary rolls its dates up from its subtasks instead of from
                    // predecessors.
                    List<Task> subtasks = GetAllSubtasksPDMTest();

                    // No subtasks calculation
                    if (subtasks.Count() == 0)
                    {
                        // With no subtasks, the summary starts at the first working moment from
                        // the project start and runs for its own duration.
                        tempStartDate = projectCalendar.getStart(ParentFile.ProjectHeader.StartDate);
                        tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                    }
                    else
                    {
                        // Subproject calculation
                        // Get the lowest of the subtasks' early dates and set our dates to that (we're a rollup)
                        var startActiveSubtasks = subtasks.Where(task => !task.PlaceholderStart && (task.Active == null || (task.Active != null && task.Active.Bool) || !(Active == null) && (!Active.Bool))
                            && task.EarlyStart.Date != DateTime.MinValue);

                        // A subtask counts toward the earliest start when its start is not a
                        // placeholder, it is active (or this summary is inactive), and its early
                        // start is set. For example, qualifying starts on Mon and Wed give Mon.
                        if (startActiveSubtasks.Count() > 0)
                        {
                            tempStartDate = startActiveSubtasks.OrderBy(task => task.EarlyStart.Date).First().EarlyStart.Date;
                        }

                        var finishActiveSubtasks = subtasks.Where(task => !task.PlaceholderFinish && (task.Active == null || (task.Active != null && task.Active.Bool) || !(Active == null) && (!Active.Bool))
                            && task.EarlyFinish.Date != DateTime.MinValue);

                        if (finishActiveSubtasks.Count() > 0)
                        {
                            // The finish is the latest early finish among subtasks whose finish is
                            // not a placeholder and is set, using the same activity rule as for
                            // the start.
                            tempFinishDate = finishActiveSubtasks.OrderByDescending(task => task.EarlyFinish.Date).First().EarlyFinish.Date;
                        }

                        // MinValue or MaxValue means no usable subtask start was found, so the
                        // project start snapped to the calendar is used.
                        if (tempStartDate == DateTime.MinValue || tempStartDate == DateTime.MaxValue)
                        {
                            tempStartDate = projectCalendar.getStart(ParentFile.ProjectHeader.StartDate);
                        }

                        if (tempFinishDate == DateTime.MinValue || tempFinishDate == DateTime.MaxValue)
                        {
                            // Without a usable subtask finish, the finish is derived from the
                            // start plus this summary's own duration.
                            tempFinishDate = GetDateStartingFrom(tempStartDate, durationTimeSpanHours);
                        }
                    }
                }
                else if (IsManual && HasPlaceholder && !ParentTask.HasPlaceholder)
                {
                    // A manual placeholder task under a parent without a placeholder is placed
                    // exactly like a manual placeholder summary.
                    if (ParentTask.ID == 0)
                    {
                        tempStartDate = ParentFile.ProjectHeader.StartDate;
                    }
                    else
                    {
                        tempStartDate = ParentTask.EarlyStart.Date;
                    }
                    tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                }
                else
                {
                    // Manual Parent calculation
                    // Find out if any of our parents are manual tasks
                    // If one is found, use the early date of that task to compute our early dates
                    // We also want to find out whether we should respect the constraints later in the function if there is a manual parent

                    Task manualParentLocated = ParentTask;
                    // Walks up the ancestors. It stops at the first manual ancestor without a
                    // placeholder, or at the first automatic ancestor that has a predecessor whose
                    // task is not a placeholder. Either stop clears shouldRespectConstraint.
                    // Manual placeholder ancestors are passed over.
                    Task manualParentFoundTask = null;
                    while (manualParentLocated != null)
                    {
                        if (manualParentLocated.IsManual && !(manualParentLocated.HasPlaceholder))
                        {
                            manualParentFoundTask = manualParentLocated;
                            shouldRespectConstraint = false;
                            break;
                        }
                        else
                        {
                            if (manualParentLocated.IsManual == false)
                            {
                                if (manualParentLocated.Predecessors.Count() > 0)
                                {
                                    foreach (MPPRelation pred in manualParentLocated.Predecessors)
                                    {
                                        if (!(pred.RelTask.HasPlaceholder))
                                        {
                                            shouldRespectConstraint = false;
                                            manualParentFoundTask = manualParentLocated;
                                            break;
                                        }
                                    }

                                    if (!(manualParentFoundTask is null))
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        manualParentLocated = manualParentLocated.ParentTask;
                    }

                    // The found ancestor's early start is used only when it is set. Otherwise the
                    // baseline is the project start. Either way the finish is the start plus
                    // duration.
                    if (manualParentFoundTask is object && (manualParentFoundTask.EarlyStart.Date != DateTime.MinValue))
                    {
                        tempStartDate = manualParentFoundTask.EarlyStart.Date;
                    }
                    else
                    {
                        tempStartDate = ParentFile.ProjectHeader.StartDate;
                    }
                    tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                }

                // Uses and is primarily driven off of relationship/predecessors to the current task

                // Find our manual parent
                manualParent = this;
                // Second walk, starting with this task itself. It stops with f true at the first
                // task having a non-placeholder predecessor, or with f false at the first manual
                // task with no predecessors. An automatic task with no predecessors under a manual
                // parent with none ends with f false.
                f = false;
                while (manualParent != null)
                {
                    if (manualParent.Predecessors.Count() > 0)
                    {
                        foreach (MPPRelation predecessor in manualParent.Predecessors)
                        {
                            if (!(predecessor.RelTask.HasPlaceholder))
                            {
                                f = true;
                                shouldRespectConstraint = false;
                                break;
                            }
                        }
                        if (f)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (manualParent.IsManual)
                        {
                            f = false;
                            break;
                        }
                    }
                    manualParent = manualParent.ParentTask;
                }

                // Only automatic detail tasks are rescheduled from predecessors. Manual tasks and
                // summaries keep the baseline chosen above.
                if (!(IsManual) && !(Summary.Bool))
                {
                    if (!(IsManual) || HasPlaceholder)
                    {
                        if (f)
                        {
                            // The last two arguments are passed by value, so ComputeEarlyDatesPDM
                            // receives the baseline dates while writing the new ones through the
                            // out parameters. shouldRespectConstraint is reset by that call.
                            ComputeEarlyDatesPDM(out tempStartDate, out tempFinishDate, ref schedulingConflict, out shouldRespectConstraint, tempStartDate, tempFinishDate);

                            // If your predecessor is in another part of the tree that is a manual task, you can't start until the manual task starts
                            // This accounts for that
                            Task tempManualParent = GetManualParent();
                            // A manual ancestor's early start is a floor even when the predecessor
                            // chain would allow an earlier start.
                            if (tempManualParent is object && tempStartDate < tempManualParent.EarlyStart.Date)
                            {
                                tempStartDate = tempManualParent.EarlyStart.Date;
                                tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                            }
                        }

                        // If our start is DateTime.Min, we don't have a valid start computed based upon our predecessors
                        // We will use our parent's logic to instead set our start
                        if (tempStartDate == DateTime.MinValue)
                        {
                            // With no predecessor-driven start, the task starts at the manual
                            // ancestor's Start, or at the project start if there is none. It is
                            // moved to the next working day, and constraints are again applied
                            // strictly.
                            Task manParent = GetManualParent();
                            tempStartDate = ParentFile.ProjectHeader.StartDate;

                            if (manParent is object)
                            {
                                tempStartDate = manParent.Start.Date;
                            }

                            tempStartDate = projectCalendar.getNextWorkingDay(tempStartDate);
                            tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                            shouldRespectConstraint = true;
                        }
                    }
                }

                // Our constraints take effect here for our task (a computed manual task has no constraints)
                if (!(IsManual) && !(respectActualStart && respectActualFinish))
                {
                    // Only MUST_START_ON turns this off, so that exact constraint time is not
                    // moved to a working start at the end of this step.
                    bool shouldClampStart = true;

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.MUST_START_ON))
                    {
                        // MUST_START_ON overrides every earlier result, and the finish follows
                        // from the duration.
                        tempStartDate = (DateTime)m_ConstraintDate;
                        tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                        shouldClampStart = false;
                    }

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.START_NO_EARLIER_THAN) && !respectActualStart)
                    {
                        // START_NO_EARLIER_THAN moves a start that is too early up to the
                        // constraint date. When the parent is manual and the task has no
                        // predecessors, or shouldRespectConstraint is set, the start is moved to
                        // the constraint date even when it was later.
                        if ((tempStartDate < (DateTime)m_ConstraintDate) | ((ParentTask is object && ParentTask.IsManual) && Predecessors.Count == 0) | shouldRespectConstraint)
                        {
                            tempStartDate = (DateTime)m_ConstraintDate;
                            tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                        }
                    }

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.START_NO_LATER_THAN) && !respectActualStart)
                    {
                        // START_NO_LATER_THAN only pulls a start that is too late back to the
                        // constraint date.
                        if (tempStartDate > (DateTime)m_ConstraintDate)
                        {
                            tempStartDate = (DateTime)m_ConstraintDate;
                            tempFinishDate = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);
                        }
                    }

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON))
                    {
                        // MUST_FINISH_ON fixes the finish and counts the duration backwards for
                        // the start. That start is still snapped to working time below.
                        tempFinishDate = (DateTime)m_ConstraintDate;
                        tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                    }

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_EARLIER_THAN))
                    {
                        // FINISH_NO_EARLIER_THAN follows the same rule as START_NO_EARLIER_THAN,
                        // but applied to the finish.
                        if ((tempFinishDate < (DateTime)m_ConstraintDate) | ((ParentTask is object && ParentTask.IsManual) && Predecessors.Count == 0) | shouldRespectConstraint)
                        {
                            tempFinishDate = (DateTime)m_ConstraintDate;
                            tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                        }
                    }

                    if ((m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN))
                    {
                        // FINISH_NO_LATER_THAN pulls a late finish back, or sets the finish to the
                        // constraint date outright when constraints are being respected.
                        if ((tempFinishDate > (DateTime)m_ConstraintDate) | shouldRespectConstraint)
                        {
                            tempFinishDate = (DateTime)m_ConstraintDate;
                            tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                        }
                    }

                    // The task holds one constraint type, so at most one branch above changed the
                    // dates. The start is then snapped to a working moment only for detail tasks
                    // with positive duration that are not milestones.
                    if ((durationTimeSpanHours.Ticks > 0) & shouldClampStart && !(Summary.Bool) && !(Milestone.Bool))
                    {
                        tempStartDate = projectCalendar.getStart(tempStartDate);
                    }
                }

                // For the early start date, if our actual start is less than that from the previous computation, coerce it to be the lower value
                if (Summary.Bool)
                {
                    // For a summary, actual dates can only widen the range: an earlier actual
                    // start or a later actual finish replaces the computed one.
                    if ((ActualStart.Date != DateTime.MinValue) && (ActualStart.Date < tempStartDate))
                    {
                        tempStartDate = ActualStart.Date;
                        respectActualStart = true;
                    }
                    if ((ActualFinish.Date != DateTime.MinValue) && (ActualFinish.Date > tempFinishDate))
                    {
                        tempFinishDate = ActualFinish.Date;
                        respectActualFinish = true;
                    }
                }
                else
                {
                    // If we are not a summary task, set the actual start/finish to overwrite the early start/finish
                    // Everything is the legal way. we respect the actual start date and finish without exception.
                    if (ActualStart.Date != DateTime.MinValue)
                    {
                        // An actual start earlier than the computed start clears the finish. The
                        // finish is then recomputed from the actual start in the next step.
                        if (ActualStart.Date < tempStartDate)
                        {
                            tempFinishDate = DateTime.MinValue;
                        }
                        shouldRespectConstraint = false;
                        tempStartDate = ActualStart.Date;
                        respectActualStart = true;
                    }

                    if (ActualFinish.Date != DateTime.MinValue)
                    {
                        // An actual finish replaces the computed finish outright and stops
                        // constraints from being forced.
                        shouldRespectConstraint = false;
                        tempFinishDate = ActualFinish.Date;
                        respectActualFinish = true;
                    }
                }

                // The finish is recomputed when it is missing, or when an actual start exists
                // without an actual finish. tempfinish is the start plus the duration on the
                // calendar.
                if (tempFinishDate == DateTime.MinValue || (respectActualStart && !respectActualFinish))
                {
                    DateTime tempfinish = getDate(projectCalendar, tempStartDate, durationTimeSpanHours, false, true);

                    if (IsManual == false)
                    {

                        // For MUST_FINISH_ON the finish is reset to the constraint date and the
                        // start is derived backwards, even after an actual start was applied.
                        if (ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON)
                        {
                            tempFinishDate = ConstraintDate.Date;
                            tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                            if ((durationTimeSpanHours.Ticks > 0) && !(Summary.Bool) && !(Milestone.Bool))
                            {
                                tempStartDate = projectCalendar.getStart(tempStartDate);
                            }
                        }
                        else if (ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_EARLIER_THAN)
                        {
                            // For FINISH_NO_EARLIER_THAN the constraint date is applied if the
                            // duration-based finish falls before it, or when constraints are being
                            // respected.
                            if ((tempfinish < ConstraintDate.Date) | shouldRespectConstraint)
                            {
                                tempFinishDate = ConstraintDate.Date;
                                tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                                if ((durationTimeSpanHours.Ticks > 0) &&
                                    !(Summary.Bool) && !(Milestone.Bool))
                                {
                                    tempStartDate = projectCalendar.getStart(tempStartDate);
                                }
                            }
                        }

                        else if (ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN)
                        {
                            // For FINISH_NO_LATER_THAN the constraint date is applied if the
                            // duration-based finish falls after it, or when constraints are being
                            // respected.
                            if (tempfinish > ConstraintDate.Date | shouldRespectConstraint)
                            {
                                tempFinishDate = ConstraintDate.Date;
                                tempStartDate = getDate(projectCalendar, tempFinishDate, durationTimeSpanHours.Negate(), false, true);
                                if ((durationTimeSpanHours.Ticks > 0) &&
                                    !(Summary.Bool) && !(Milestone.Bool))
                                {
                                    tempStartDate = projectCalendar.getStart(tempStartDate);
                                }
                            }
                        }
                        else if (tempFinishDate < tempfinish)
                        {

                            // With no finish constraint, the finish is only ever extended to the
                            // start plus duration, never shortened.
                            tempFinishDate = tempfinish;
                        }

                        // When constraints are not respected, the finish is never left before
                        // start plus duration. For example, an FNLT date of Tue over a
                        // start-plus-duration of Thu ends up as Thu.
                        if (shouldRespectConstraint == false && (tempFinishDate == DateTime.MinValue || tempFinishDate < tempfinish))
                        {
                            tempFinishDate = tempfinish;
                        }
                    }

                    // Manual tasks that are roll-ups (child of manual task, has a predecessor, is therefore computed) takes the lowest dates
                    else
                    {
                        // Manual tasks here only have their finish pushed out to start plus
                        // duration.
                        if (tempFinishDate < tempfinish)
                        {
                            tempFinishDate = tempfinish;
                        }
                    }
                }



                // Set the early start/finish dates based upon how the calculation went
                if (IsManual)
                {

                    // The internal values need to be set
                    ScheduledStart.Date = tempStartDate;
                    // Manual tasks store the computed dates as scheduled dates. Their early dates
                    // follow the entered Start/Finish unless manual text is present.
                    ScheduledFinish.Date = tempFinishDate;

                    if (ManualStartText is null)
                    {
                        // With no manual start text, the early start is the task's entered Start.
                        EarlyStart.Date = Start.Date;
                    }
                    else
                    {
                        EarlyStart.Date = tempStartDate;
                    }

                    if (ManualFinishText is null)
                    {
                        EarlyFinish.Date = Finish.Date;
                    }
                    else
                    {
                        // With manual finish text, the early finish is recomputed from the early
                        // start just chosen plus the duration.
                        EarlyFinish.Date = getDate(projectCalendar, EarlyStart.Date, durationTimeSpanHours, false, true);
                    }
                }
                else
                {
                    // Set the early start and finish of this task to the calculated values
                    EarlyStart.Date = tempStartDate;
                    // Automatic tasks take the computed dates directly.
                    EarlyFinish.Date = tempFinishDate;
                }
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks the dates the task is shown as scheduled on. A summary uses the earliest and
        /// latest dates of its active children. Other tasks use early dates, or late dates when the
        /// constraint is AS_LATE_AS_POSSIBLE. Automatic tasks then copy these into Start and
        /// Finish.
        /// </summary>
        internal void SetScheduledDatesPDM()
        {

            if (IsNull)
            {
                return;
            }

            if (IsSubproject)
            {
                return;
            }

            if (Summary.Bool)
            {
                // First get the core estimated scheduled dates based upon the children (this is like a rollup except we use the lowest/highest date)
                // Start with the lowest/highest date being far higher/lower than the actual ranges

                ScheduledStart.Date = DateTime.MaxValue;
                // The sentinels start outside any real range, so the first qualifying child always
                // replaces them.
                ScheduledFinish.Date = DateTime.MinValue;

                foreach (Task subtask in ChildTasks)
                {

                    // A child counts when it has no Active flag or is active. When this summary is
                    // itself inactive, every child counts.
                    if ((subtask.Active == null || (subtask.Active != null && subtask.Active.Bool) || !(Active == null) && (!Active.Bool)))
                    {
                        if (subtask.IsManual && subtask.Summary.Bool)
                        {

                            // If our subtask has a placeholder (from a manual child being encapsulated, we don't exactly care about their scheduled dates
                            // Check the start/finish of the subtask against the early dates of the subtask

                            if (!(subtask.PlaceholderStart))
                            {
                                // A manual summary child without a start placeholder contributes
                                // the earlier of its early and scheduled start.
                                DateTime startDate = subtask.EarlyStart.Date > subtask.ScheduledStart.Date ? subtask.ScheduledStart.Date : subtask.EarlyStart.Date;
                                if (ScheduledStart.Date > startDate)
                                {
                                    ScheduledStart.Date = startDate;
                                }
                            }
                            else
                            {
                                // With a start placeholder, only the child's scheduled start is
                                // considered.
                                if (ScheduledStart.Date > subtask.ScheduledStart.Date)
                                {
                                    ScheduledStart.Date = subtask.ScheduledStart.Date;
                                }
                            }

                            if (!(subtask.PlaceholderFinish))
                            {
                                // Likewise, the later of its early and scheduled finish, unless
                                // the finish is a placeholder.
                                DateTime finishDate = subtask.EarlyFinish.Date < subtask.ScheduledFinish.Date ? subtask.ScheduledFinish.Date : subtask.EarlyFinish.Date;
                                if (ScheduledFinish.Date < finishDate)
                                {
                                    ScheduledFinish.Date = finishDate;
                                }
                            }
                            else
                            {
                                if (ScheduledFinish.Date < subtask.ScheduledFinish.Date)
                                {
                                    ScheduledFinish.Date = subtask.ScheduledFinish.Date;
                                }
                            }
                        }
                        else
                        {
                            // By default, just compare Schedule Dates as normal
                            if (ScheduledStart.Date > subtask.EarlyStart.Date)
                            {
                                // Any other child contributes its early dates. For example,
                                // children starting Mon and Wed give Mon.
                                ScheduledStart.Date = subtask.EarlyStart.Date;
                            }
                            if (ScheduledFinish.Date < subtask.EarlyFinish.Date)
                            {
                                ScheduledFinish.Date = subtask.EarlyFinish.Date;
                            }
                        }
                    }
                }

                if (ScheduledStart.Date == DateTime.MaxValue)
                {
                    // No qualifying child moved the sentinel, so the summary falls back to its own
                    // early dates.
                    ScheduledStart.Date = EarlyStart.Date;
                }

                if (ScheduledFinish.Date == DateTime.MinValue)
                {
                    ScheduledFinish.Date = EarlyFinish.Date;
                }
            }
            else if (ConstraintType.Type != ConstraintTypeEnum.AS_LATE_AS_POSSIBLE)
            {
                ScheduledStart.Date = EarlyStart.Date;
                ScheduledFinish.Date = EarlyFinish.Date;
            }
            else
            {
                // AS_LATE_AS_POSSIBLE tasks are scheduled on their late dates.
                ScheduledStart.Date = LateStart.Date;
                ScheduledFinish.Date = LateFinish.Date;
            }
            if (!(IsManual))
            {
                // Only automatic tasks overwrite Start and Finish. Manual tasks keep what was
                // entered.
                Start = (MPPDate)ScheduledStart;
                Finish = (MPPDate)ScheduledFinish;
            }

        }

        /// <summary>
        /// Gives the earliest start and latest finish over the subtasks from
        /// GetAllSubtasksPDM(true). Manual subtasks contribute early dates and automatic ones late
        /// dates. Because finish starts at this task's EarlyFinish it never ends earlier than that,
        /// and start is clamped to no earlier than EarlyStart.
        /// </summary>
        private void GetLateDatesFromSubtasks(out DateTime start, out DateTime finish)
        {
            start = DateTime.MaxValue;
            finish = EarlyFinish.Date;
            foreach (Task subtask in GetAllSubtasksPDM(true))
            {
                DateTime s, f;
                // If manual take the scheduled dates and not the late ones
                if (subtask.IsManual)
                {
                    s = subtask.EarlyStart.Date;
                    f = subtask.EarlyFinish.Date;
                }
                else
                {
                    s = subtask.LateStart.Date;
                    f = subtask.LateFinish.Date;
                }
                if (start > s)
                {
                    start = s;
                }
                if (finish < f)
                {
                    finish = f;
                }

            }
            // A start still at MaxValue (no subtasks) or before this task's early start becomes
            // the early start. For example, subtask late starts of Mon under an early start of Tue
            // give Tue.
            if (start == DateTime.MaxValue || start < EarlyStart.Date)
            {
                start = EarlyStart.Date;
            }
            if (finish == DateTime.MinValue)
            {
                finish = EarlyFinish.Date;
            }
        }

        /// <summary>
        /// Computes the latest time this task can start and end.
        /// </summary>
        public static void SetLateDatesPDM(MPPFile projectFile, IEnumerable<Task> tasks)
        {

            if (tasks.Count() == 0)
            {
                return;
            }

            foreach (var t in tasks)
            {
                t.SetLateDatesPDM();
            }
        }

        /// <summary>
        /// Backward pass for one task. A summary takes its range from its children. A detail task
        /// derives it from successors or the project finish, then applies constraints, calendar
        /// snapping, the project-finish cap, a floor at the early dates, and actual dates.
        /// </summary>
        public void SetLateDatesPDM()
        {

            if (IsNull)
            {
                return;
            }

            if (IsSubproject)
            {
                return;
            }

            // Starts from the stored late dates, so a path that does not assign them keeps those
            // values.
            DateTime lateStart = LateStart.Date, lateFinish = LateFinish.Date;
            MPXCalendar projectCalendar = GetCalendar();
            TimeSpan durationTimeSpanHours = TimeSpan.FromMinutes(Duration.MppValue / 10);

            if (Summary.Bool)
            {
                if (HasPlaceholder)
                {
                    // Find all of the children tasks that are actually manual, get their late dates
                    // If we want all of the encapsulated manual tasks to have the SAME late dates (a subproject for example),
                    // we need to use their EARLY dates as if they are late dates, that way it's as if all of the dates are in sync
                    var tasks = GetAllChildrenPDM().Where(task => task.IsManual).ToList();
                    // With no manual descendants, the summary's late dates are its own early
                    // dates.
                    if (!tasks.Any()) // If we fail somehow at getting the main summary task of the manual task, just slap the dates on it and we're fine
                    {
                        lateStart = EarlyStart.Date;
                        lateFinish = EarlyFinish.Date;
                    }
                    else
                    {
                        // Seeded from the first manual descendant, then widened to the earliest
                        // early start and latest early finish among them. Early dates are used so
                        // that all the encapsulated manual tasks share one range.
                        lateStart =(DateTime)tasks[0].EarlyStart;
                        lateFinish = (DateTime)tasks[0].EarlyFinish;
                        foreach (Task task in tasks)
                        {
                            if (lateStart > task.EarlyStart.Date)
                            {
                                lateStart = task.EarlyStart.Date;
                            }
                            if (lateFinish < task.EarlyFinish.Date)
                            {
                                lateFinish = task.EarlyFinish.Date;
                            }
                        }
                    }
                }
                else
                {
                    GetAllSubtasksPDM(false);

                    lateStart = DateTime.MaxValue;
                    lateFinish = EarlyFinish.Date;

                    // An automatic summary takes its late range from its subtasks, as computed by
                    // GetLateDatesFromSubtasks.
                    GetLateDatesFromSubtasks(out lateStart, out lateFinish);
                }
            }
            else
            {

                // Get the late dates of the successors.
                List<MPPRelation> successors = GetSuccessorsLateDates();

                // If there are no successors, the late start/finish is equal to the project finish
                // By default you will finish only when the project finishes

                if (!(successors.Count > 0))
                {

                    // With no relevant successors, the task may finish as late as the project
                    // finish. Its start is counted backwards by its duration.
                    lateFinish = ParentFile.ProjectHeader.FinishDate;
                    lateStart = getDate(projectCalendar, lateFinish, durationTimeSpanHours.Negate(), false, true);
                }
                else if (PercentComplete.IsCompleted == false)
                {
                    // Only unfinished tasks with successors take late dates from them. A completed
                    // task keeps its stored late dates at this point.
                    LateDatesSuccesors(projectCalendar, durationTimeSpanHours, ref lateStart, ref lateFinish, successors);
                }

                // A late start still at MaxValue is treated as unset. It falls back to the project
                // finish, capped by a manual ancestor's late finish when that is earlier.
                if (lateStart == DateTime.MaxValue)
                {
                    lateFinish = ParentFile.ProjectHeader.FinishDate;
                    Task manParent = GetManualParent();

                    if (manParent is object && manParent.LateFinish.Date < lateFinish)
                    {
                        lateFinish = manParent.LateFinish.Date;
                    }

                    lateStart = getDate(projectCalendar, lateFinish, durationTimeSpanHours.Negate(), false, true);
                }

                // Handle the constraints on the task
                if ((m_ConstraintType.Type == ConstraintTypeEnum.MUST_START_ON))
                {
                    // The constraint branches run in sequence, but a task holds one constraint
                    // type, so at most one of them fires. MUST_START_ON fixes the start, and SNET
                    // raises a start that is too early.
                    lateStart = (DateTime)m_ConstraintDate;
                    lateFinish = getDate(projectCalendar, lateStart, durationTimeSpanHours, false, true);
                }

                if ((m_ConstraintType.Type == ConstraintTypeEnum.START_NO_EARLIER_THAN) && lateStart < (DateTime)m_ConstraintDate)
                {
                    lateStart = (DateTime)m_ConstraintDate;
                    lateFinish = getDate(projectCalendar, lateStart, durationTimeSpanHours, false, true);
                }

                if ((m_ConstraintType.Type == ConstraintTypeEnum.START_NO_LATER_THAN) && lateStart > (DateTime)m_ConstraintDate)
                {
                    lateStart = (DateTime)m_ConstraintDate;
                    lateFinish = getDate(projectCalendar, lateStart, durationTimeSpanHours, false, true);
                }

                if ((m_ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON))
                {
                    lateFinish = (DateTime)m_ConstraintDate;
                    // MUST_FINISH_ON fixes the finish and derives the start backwards.
                    // FINISH_NO_LATER_THAN only pulls a later finish back.
                    lateStart = getDate(projectCalendar, lateFinish, durationTimeSpanHours.Negate(), false, true);
                }

                if ((m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN) && lateFinish > (DateTime)m_ConstraintDate)
                {
                    lateFinish = (DateTime)m_ConstraintDate;
                    lateStart = getDate(projectCalendar, lateFinish, durationTimeSpanHours.Negate(), false, true);
                }
            }

            if (!(IsManual) && !(Summary.Bool) && Duration.MppValue > 0)
            {
                // Automatic detail tasks with positive duration are aligned to working time: the
                // start to a working start and the finish to a working finish.
                lateStart = projectCalendar.getStart(lateStart);
                lateFinish = projectCalendar.getFinish(lateFinish);
            }

            LateStart.Date = lateStart;
            LateFinish.Date = lateFinish;

            if (!(Summary.Bool))
            {
                if ((DateTime)LateFinish > ParentFile.ProjectHeader.FinishDate)
                {
                    // A detail task's late finish never passes the project finish. The start is
                    // recomputed to keep the duration.
                    LateFinish.Date = ParentFile.ProjectHeader.FinishDate;
                    LateStart.Date = getDate(projectCalendar, LateFinish.Date, durationTimeSpanHours.Negate(), false, true);
                }

                if (LateFinish.Date < EarlyFinish.Date)
                {
                    // A late finish before the early finish is replaced by the early dates, which
                    // leaves zero slack. For example, late finish Mon with early finish Wed gives
                    // late finish Wed.
                    LateStart.Date = EarlyStart.Date;
                    LateFinish.Date = EarlyFinish.Date;
                }
            }

            // Automatic tasks with any progress, and completed manual tasks, pin their late dates
            // to the recorded actual dates. Summaries are excluded.
            if (((!(IsManual) && PercentComplete.Percent > (decimal)0) || (IsManual && PercentComplete.IsCompleted)))
            {
                if (!(Summary.Bool))
                {
                    if (m_ActualStart.Date != DateTime.MinValue)
                    {
                        m_LateStart.Date = m_ActualStart.Date;
                    }

                    if (m_ActualFinish.Date != DateTime.MinValue)
                    {
                        m_LateFinish.Date = m_ActualFinish.Date;
                        // A task with an actual finish is marked not critical.
                        m_Critical.Bool = false;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the successor links that limit this task's late dates. It takes this task's own
        /// links and those of every ancestor, and drops links whose successor task has a
        /// placeholder.
        /// </summary>
        internal List<MPPRelation> GetSuccessorsLateDates()
        {
            Task parent = this;
            List<MPPRelation> thesuccs = new List<MPPRelation>();
            while (parent != null)
            {
                foreach (MPPRelation rel in parent.Successors)
                {
                    // For this task itself, when it is automatic, every link type is kept. For
                    // ancestors, and for a manual task itself, start-to-start and start-to-finish
                    // links are skipped. For example, an ancestor's FS link is kept but its SS
                    // link is not.
                    if (!(parent.IsManual) && (object)(parent) == (object)(this))
                    {
                        //link between this and our manual parent, use it
                    }
                    else if (rel.Type == RelationEnum.START_START || rel.Type == RelationEnum.START_FINISH)
                    {
                        // connection with outside task irrelevant
                        continue;
                    }
                    if (!(rel.RelTask.HasPlaceholder))
                    {
                        thesuccs.Add(rel);
                    }
                }
                // Moves to the next ancestor. The loop ends once there is no parent.
                parent = parent.ParentTask;
                if (parent is null)
                {
                    break;
                }
            }
            return thesuccs;
        }
    }
}
