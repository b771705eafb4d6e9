/*
 * Applies one edited value, given as text, to one field of a task and keeps the schedule
 * consistent afterwards. SetField first checks the text against the owning project file and
 * records an undo entry. It then dispatches on the field number to a branch that parses the text
 * and updates the task's dates, durations, links, assignments, outline position or custom values.
 * The branches only raise flags, and the follow-up work runs once after the switch, in this order:
 * project-wide recalculation, WBS renumbering, the baseline tooltip reset and the user-activity
 * record. An exception thrown while the change is applied is rolled back through the undo manager
 * and gives a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdeTra.Support.Collections;
using ValdeTra.src.schedule;
using ValdeTra.src.schedule.PDM;
using ValdeTra.src.mpp.Agile;

namespace ValdeTra.Mpp
{
    public partial class Task
    {
        /// <summary>
        /// Returns false when the change is refused before the switch (a subproject, failed
        /// validation, or a hand-off to TaskSetFieldAction), when a custom or baseline duration
        /// does not parse, or when an exception occurs. Otherwise it returns true, even when the
        /// text parsed but changed nothing. Passing calculateProject as false lets a caller apply
        /// several edits and run PDM.CalculateProject once at the end.
        /// </summary>
        public bool SetField(int field, string value, bool calculateProject = true)
        {
            // A subproject task accepts only outline-level changes. Every other field is refused
            // here, before validation and before any undo entry is taken.
            if (IsSubproject && field != (int)MPPConst.TASK_OUTLINE_LEVEL) return false;
            Boolean prev = false;
            // Validation receives the field number as mapped by SwitchManual, while the switch
            // below dispatches on the unmapped field number.
            if (!m_parentfile.IsFieldCorrect(ClassType.TASK, SwitchManual(field), value))
                return false;
            // When the project file has this delegate set, the edit is handed to it and not
            // applied here, and false tells the caller that this task did not change.
            if (m_parentfile.TaskSetFieldAction != null)
            {
                m_parentfile.TaskSetFieldAction(this, field, value);
                return false;
            }
            // Undo is registered only for a task whose name is already set. A task with a null
            // name gets an empty name instead, so its next edit will register. prev records
            // whether an entry was taken and not paused, and the catch block relies on it before
            // calling Undo.
            if (m_Name != null)
            {
                m_parentfile.undoManager.RegisterAction(UndoRedo.ActionType.Cell, this, ClassType.TASK, field);
                prev = m_parentfile.undoManager.IsRegisteringPaused == false;
            }
            else
                m_Name = "";
            Boolean tocalculate = false;
            Boolean changedInit = false;
            Boolean level = false;
            // The old text is read before any branch runs and is rendered the same way as the new
            // text at the end. The history therefore gets an entry only when the displayed value
            // differs.
            String oldfieldvalue = String.Empty;
            if (m_parentfile.UserActivityHistory.Enable)
            {
                oldfieldvalue = GetTaskFieldText(field, m_parentfile.OptionsViewDate.Default, m_parentfile.Lang);
            }
            // Everything after undo registration sits inside this try, so a failure part-way
            // through a branch is rolled back as a whole.
            try
            {
                GetCalendar();
                SetNull(false);
                switch (field)
                {
                    case (int)MPPConst.TASK_NAME:
                        // Trailing carriage returns and line feeds are dropped, so a pasted cell
                        // does not carry a line break into the name. The task with unique ID 0
                        // also copies its name into the project header's ProjectTab.
                        m_Name = value == null ? null : value.TrimEnd('\r', '\n');
                        if (m_UniqueID == 0)
                            m_parentfile.ProjectHeader.ProjectTab = m_Name;
                        tocalculate = true;
                        break;

                    case (int)MPPConst.TASK_DURATION:
                        // The old duration is kept so that the auto-scheduled branch can rescale
                        // percent complete against it.
                        MPPDuration oldduration = m_Duration, newduration = new MPPDuration(ParentFile, value);
                        // Text that does not parse as a duration is kept verbatim only on a
                        // manually scheduled task. An auto-scheduled task ignores it, and the
                        // method still returns true.
                        if (!newduration.correct)
                        {
                            if (IsManual)
                                m_ManualDurationText = value;
                        }
                        else if (IsManual)
                        {
                            // Pending free text counts as a change even when the number is
                            // unchanged, so re-entering the same valid duration clears the stored
                            // text.
                            if (oldduration.Duration != newduration.Duration || oldduration.Type != newduration.Type ||
                                m_ManualDurationText != null)
                            {
                                m_ManualDurationText = null;
                                m_Duration = newduration;
                                // The order matters: splits and the milestone flag follow the new
                                // duration, then actual and remaining duration, then scheduled
                                // values, then Finish. That way EarlyFinish copies the freshly
                                // computed Finish before metrics are refreshed.
                                UpdateSplits();
                                // A zero duration makes the task a milestone, and any other
                                // duration clears the flag.
                                m_Milestone.Bool = m_Duration.Duration == 0;
                                m_Estimated.Bool = m_Duration.Estimated;
                                SetActualAndRemainingDuration();
                                SetScheduled();
                                SetFinish(false);
                                m_EarlyFinish.Date = m_Finish.Date;
                                SetMetrics(false);
                                tocalculate = true;
                            }
                        }
                        else if (!Summary.Bool)
                        {
                            // Reached only for auto-scheduled non-summary tasks, because an
                            // auto-scheduled summary task ignores direct duration edits.
                            m_Duration = newduration;
                            UpdateSplits();
                            m_Milestone.Bool = m_Duration.Duration == 0;
                            m_Estimated.Bool = m_Duration.Estimated;
                            // Existing progress is multiplied by the old duration value divided by
                            // the new one. When the old value is not positive, the factor is 0 and
                            // percent complete drops to zero.
                            if (m_PercentComplete.Percent > 0)
                            {
                                m_PercentComplete.Percent *= (decimal)(oldduration.MppValue > 0 ? oldduration.MppValue / newduration.MppValue : 0);
                                // A rescaled value at or above 100 is capped at 100, and the
                                // actual finish is pinned to the newly computed finish. Below 100
                                // the actual finish is cleared to DateTime.MinValue.
                                if (m_PercentComplete.Percent >= 100M)
                                {
                                    m_PercentComplete.Percent = 100M;
                                    SetFinish(false);
                                    m_ActualFinish.Date = (DateTime)m_Finish;
                                }
                                else
                                {
                                    SetFinish(false);
                                    m_ActualFinish.Date = DateTime.MinValue;
                                }
                                // After rescaling, percent work complete is forced to match
                                // percent complete.
                                m_PercentWorkComplete.Percent = m_PercentComplete.Percent;
                            }
                            // Actual and remaining duration and the peak value are refreshed
                            // whether or not the percentage was rescaled.
                            SetActualAndRemainingDuration();
                            SetPeak();
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_WORK:
                        // m_Work takes the new value unconditionally. SetWork runs only when the
                        // stored value changed and the task has work, and its return value decides
                        // whether the project is recalculated.
                        MPPWork oldwork = m_Work, newwork = new MPPWork(ParentFile, value);
                        m_Work = newwork;
                        if (newwork.MppValue != oldwork.MppValue && hasWork)
                        {
                            tocalculate = SetWork(oldwork, newwork);
                        }
                        break;

                    case (int)MPPConst.TASK_RESOURCE_NAMES:
                        // Resource names are never edited on the task with unique ID 0.
                        if (UniqueID != 0)
                        {
                            // Old and new names are both resolved through the project file into
                            // maps keyed by name and compared by name alone. For example, old A;B
                            // and new B;C give C added, A removed and B unchanged.
                            var oldNames = m_ResourceNames.getItems(m_parentfile);
                            m_ResourceNames = new MPPTextList(m_parentfile, value);
                            var newNames = m_ResourceNames.getItems(m_parentfile);
                            var addedItems = newNames.Values.Where(val => !oldNames.ContainsKey(val.name)).ToList();
                            var removedItems = oldNames.Values.Where(val => !newNames.ContainsKey(val.name)).ToList();
                            var notChangedItems = newNames.Values.Where(val => oldNames.ContainsKey(val.name)).ToList();
                            // The assignments are copied into a list before any are removed or
                            // created, so the lookups below see the assignments as they were
                            // before this edit.
                            var assignments = m_assignments.Cast<ResourceAssignment>().ToList();
                            // Clearing every name on a non-summary task creates an assignment with
                            // a null resource and units of -1.
                            if (oldNames.Count > 0 && newNames.Count == 0 && !IsSummary)
                            {
                                CreateAssignment(null, -1);
                            }
                            // Going from no names to some removes an unassigned assignment first.
                            // Any stops at the first assignment for which Remove returns true, so
                            // at most one is removed.
                            if (oldNames.Count == 0 && newNames.Count > 0)
                            {
                                assignments.Any(ra => { return !ra.isAssigned && ra.Remove(); });
                            }
                            // Only the first assignment carrying a removed name is removed. A name
                            // with no matching assignment is skipped by the null-conditional call.
                            foreach (var name in removedItems)
                            {
                                assignments.FirstOrDefault(ra => ra.ResourceName == name.name)?.Remove();
                            }
                            foreach (var value2 in addedItems)
                            {
                                // A name with no existing resource gets a new resource built from
                                // the parsed name, work flag and unit name before its assignment
                                // is created.
                                if (value2.res == null)
                                    value2.res = CreateResource(value2.name, value2.isWork, value2.unitName);
                                CreateAssignment(value2.res, value2.units);
                            }
                            // A name without bracket text (units -1) keeps its assignment's units.
                            foreach (var name in notChangedItems.Where(n => n.units != -1))
                            {
                                assignments.FirstOrDefault(ra => ra.ResourceName == name.name)?.SetUnits(name.units);
                            }
                            // Because && binds tighter than ||, this is true for fixed-work tasks,
                            // or for fixed-units tasks that kept at least one resource.
                            Boolean islabour = IsFixedWork || IsFixedUnits && notChangedItems.Count > 0;
                            if (!IsSummary & islabour)
                            {
                                // When work is present, Finish is recomputed from Start plus the
                                // work span, and the duration is then derived from that finish.
                                if (m_Work.Work > 0)
                                {
                                    m_Finish.Date = getFinishWork(m_Start.Date, m_Work.Span());
                                    SetDuration();
                                }
                            }
                            // Assignments and cost are refreshed after all additions, removals and
                            // unit changes, so they reflect the final set.
                            SetAssignments();
                            SetWorkCost();
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_START:
                        DateTime olddatetime = m_Start.Date, newdatetime;
                        // When ParseDate fails, a manual task keeps the raw text as its displayed
                        // start and an auto task ignores the input.
                        if (!ParseDate(value, out newdatetime))
                        {
                            if (IsManual)
                                m_ManualStartText = value;
                        }
                        else if (IsManual)
                        {
                            if (newdatetime != olddatetime || m_ManualStartText != null)
                            {
                                // AllBlank is evaluated before the new start is stored, so
                                // SetBlankGroup runs only when the task was blank before this
                                // edit.
                                Boolean all = AllBlank();
                                m_ManualStartText = null;
                                m_Start.Date = newdatetime;
                                m_EarlyStart.Date = m_Start.Date;
                                SetScheduled();
                                SetFinish(false);
                                m_EarlyFinish.Date = m_Finish.Date;
                                SetMetrics(false);
                                if (all)
                                    SetBlankGroup();
                                tocalculate = true;
                            }
                            // This break ends the case for manual tasks whether or not the start
                            // changed.
                            break;
                        }
                        else if (!Summary.Bool && CheckDate(newdatetime, true))
                        {
                            // For auto tasks, a date accepted by CheckDate is moved to the next
                            // working day of the task's calendar. It is pinned as a
                            // start-no-earlier-than constraint, and Start itself is not written
                            // here.
                            newdatetime = GetCalendar().getNextWorkingDay(newdatetime);
                            if (newdatetime != olddatetime)
                            {
                                m_ConstraintType.Type = ConstraintTypeEnum.START_NO_EARLIER_THAN;
                                m_ConstraintDate.Date = newdatetime;
                                // With exactly one finish-to-start link of zero lag whose
                                // predecessor's early finish falls on a later day than the new
                                // constraint, that link is removed. Otherwise the link would hold
                                // the task later than the requested start.
                                if (m_Predecessors.Count == 1)
                                {
                                    MPPRelation rel = m_Predecessors[0];
                                    if (rel.Type == RelationEnum.FINISH_START && rel.Duration.Duration == 0 && rel.RelTask.EarlyFinish.Date.Date > m_ConstraintDate.Date.Date)
                                    {
                                        RemoveRelation(rel);
                                    }
                                }
                                tocalculate = true;
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_FINISH:
                        DateTime oldFinish = m_Finish.Date, newFinish;
                        // As with the start: on a parse failure, a manual task keeps the raw text
                        // as its displayed finish and an auto task ignores the input.
                        if (!ParseDate(value, out newFinish))
                        {
                            if (IsManual)
                                m_ManualFinishText = value;
                        }
                        else if (IsManual)
                        {
                            if (newFinish != oldFinish || m_ManualFinishText != null)
                            {
                                // AllBlank is checked before the new finish is stored, for the
                                // same reason as in the start case.
                                Boolean all = AllBlank();
                                m_ManualFinishText = null;
                                m_Finish.Date = newFinish;
                                m_EarlyFinish.Date = m_Finish.Date;
                                SetScheduled();
                                // A scheduled manual task keeps the finish as entered. If that
                                // finish now precedes the start, the start is pulled back to it
                                // and the task becomes a milestone, and then the duration is
                                // derived.
                                if (!IsUnscheduled)
                                {
                                    if (m_Finish.Date < m_Start.Date)
                                    {
                                        m_Start.Date = m_Finish.Date;
                                        m_EarlyStart.Date = m_EarlyFinish.Date;
                                        m_Milestone.Bool = true;
                                    }
                                    SetDuration();
                                }
                                else
                                {
                                    // An unscheduled manual task derives its start from the new
                                    // finish instead of deriving a duration.
                                    SetStart();
                                    m_EarlyStart.Date = m_Start.Date;
                                }
                                SetMetrics(false);
                                if (all)
                                    SetBlankGroup();
                                tocalculate = true;
                            }
                        }
                        else if (!Summary.Bool && CheckDate(newFinish, false))
                        {
                            // Auto tasks move the date back to the previous working day. Unless
                            // the task already has a start-no-earlier-than constraint, the new
                            // finish becomes a finish-no-earlier-than constraint. When that start
                            // constraint is kept, Finish is written directly and the duration is
                            // recomputed to reach it.
                            newFinish = GetCalendar().getPreviousWorkingDay(newFinish);
                            if (newFinish != oldFinish)
                            {
                                if (m_ConstraintType.Type != ConstraintTypeEnum.START_NO_EARLIER_THAN)
                                {
                                    m_ConstraintType.Type = ConstraintTypeEnum.FINISH_NO_EARLIER_THAN;
                                    m_ConstraintDate.Date = newFinish;
                                }
                                else
                                {
                                    m_Finish.Date = newFinish;
                                    SetDuration();
                                }
                                tocalculate = true;
                            }
                            // A task at 100 percent gets its actual finish set to the snapped
                            // finish, even when that equals the old finish.
                            if (m_PercentComplete.Percent == 100M)
                            {
                                m_ActualFinish.Date = newFinish;
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_START_SLACK:
                        // This case works on the start date. The entered day is combined with the
                        // time of day of the current start. For example, a current start at 08:00
                        // and an entered day with no time give that day at 08:00.
                        DateTime oldTime = m_Start.Date, takva;
                        if (DateTime.TryParse(value, out takva))
                        {
                            takva = takva.Date;
                            takva = takva.Add(oldTime.TimeOfDay);
                            if (CheckDate(takva, true))
                            {
                                // After snapping to a working day, a date later than the early
                                // start becomes a start-no-earlier-than constraint, and any other
                                // date becomes start-no-later-than. The date is stored only as the
                                // constraint date, and Start is not written.
                                takva = GetCalendar().getNextWorkingDay(takva);
                                if (takva != oldTime)
                                {
                                    if (takva > m_EarlyStart.Date)
                                    {
                                        m_ConstraintType.Type = ConstraintTypeEnum.START_NO_EARLIER_THAN;
                                    }
                                    else
                                    {
                                        m_ConstraintType.Type = ConstraintTypeEnum.START_NO_LATER_THAN;
                                    }
                                    m_ConstraintDate.Date = takva;
                                    tocalculate = true;
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_END_SLACK:
                        // The entered day is combined with the current finish's time of day, as in
                        // the previous case.
                        DateTime oldator = m_Finish.Date, ator;
                        if (DateTime.TryParse(value, out ator))
                        {
                            ator = ator.Date;
                            ator = ator.Add(oldator.TimeOfDay);
                            // Manual tasks write Finish and EarlyFinish directly, with no
                            // CheckDate and no working-day snapping, and derive the duration from
                            // them.
                            if (IsManual)
                            {
                                if (ator != oldator)
                                {
                                    m_EarlyFinish.Date = m_Finish.Date = ator;
                                    SetDuration();
                                    tocalculate = true;
                                }
                            }
                            else if (CheckDate(ator, false))
                            {
                                // Auto tasks snap back to the previous working day and write
                                // Finish only, and the duration follows.
                                ator = GetCalendar().getPreviousWorkingDay(ator);
                                if (ator != oldator)
                                {
                                    m_Finish.Date = ator;
                                    SetDuration();
                                    tocalculate = true;
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_IGNORE_RESOURCE_CALENDAR:
                        bool newignorevalue;
                        // Boolean.TryParse accepts only true or false, in any letter case. Any
                        // other text leaves the flag unchanged, and the method still returns true.
                        if (Boolean.TryParse(value, out newignorevalue))
                        {
                            IgnoreResourceCalendar.Bool = newignorevalue;
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_MILESTONE:
                        bool isMilestone;
                        if (Boolean.TryParse(value, out isMilestone))
                        {
                            // The milestone and hide-bar flags are stored without marking the
                            // project for recalculation.
                            m_Milestone.Bool = isMilestone;
                        }
                        break;
                    case (int)MPPConst.TASK_HIDEBAR:
                        bool isHideBar;
                        if (Boolean.TryParse(value, out isHideBar))
                        {
                            m_HideBar.Bool = isHideBar;
                        }
                        break;

                    case (int)MPPConst.TASK_ROLLUP:
                        bool newrolluppvalue;
                        if (Boolean.TryParse(value, out newrolluppvalue))
                        {
                            m_Rollup.Bool = newrolluppvalue;
                            // Only non-summary tasks register for rollup. Each ancestor, starting
                            // from the parent, gains or loses this task in its RollupTasks. The
                            // walk stops at null or at a task that is its own parent.
                            if (!m_Summary.Bool)
                            {
                                for (Task ancestor = m_parent; ancestor != null && ancestor != ancestor.ParentTask; ancestor = ancestor.ParentTask)
                                {
                                    if (newrolluppvalue)
                                    {
                                        ancestor.RollupTasks.Add(this);
                                    }
                                    else
                                    {
                                        ancestor.RollupTasks.Remove(this);
                                    }
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_OUTLINE_LEVEL:
                        // Task 0 is never moved in the outline. A request must parse to a positive
                        // level that differs from the current one.
                        if (UniqueID == 0)
                            break;
                        int oldoutlinelevel = m_OutlineLevel;
                        int newOutlineLevel;
                        if (int.TryParse(value, out newOutlineLevel) && newOutlineLevel != oldoutlinelevel && newOutlineLevel > 0)
                        {
                            // Indenting always moves exactly one level, whatever number was
                            // entered: asking a level-2 task for 5 ends at 3. The task becomes a
                            // child of the task returned by AboveSameLevel. The move is refused
                            // when that task or AboveTask is null or is already the parent, or
                            // when the new parent is a subproject.
                            if (newOutlineLevel > m_OutlineLevel)
                            {
                                Task taskboth = AboveSameLevel();
                                Task taskas = AboveTask();
                                Task oldParent = m_parent;
                                if (taskboth == oldParent || taskboth == null || taskas == oldParent || taskas == null || taskboth.IsSubproject)
                                {
                                    break;
                                }
                                // The parent pointer and both child lists are updated before
                                // either SetSummary call, so each task re-evaluates its summary
                                // state from its new children.
                                m_parent = taskboth;
                                newOutlineLevel = oldoutlinelevel + 1;
                                taskboth.ChildTasks.Add(this);
                                oldParent.ChildTasks.Remove(this);
                                taskboth.SetSummary();
                                oldParent.SetSummary();
                                m_OutlineLevelOriginal = m_OutlineLevel = newOutlineLevel;
                                // Predecessor checks and the shift of this task's children run
                                // after the level is stored. SetChildrenOutline receives the
                                // change in level, +1 here.
                                CheckPredecessors();
                                SetChildrenOutline(newOutlineLevel - oldoutlinelevel);
                            }
                            else
                            {
                                // Outdenting always moves exactly one level, under the
                                // grandparent. A parent that is its own parent marks the top of
                                // the tree, where no outdent is possible.
                                Task grand = m_parent.m_parent;
                                Task old = m_parent;
                                if (grand == old)
                                {
                                    break;
                                }
                                m_parent = grand;
                                newOutlineLevel = oldoutlinelevel - 1;
                                grand.ChildTasks.Add(this);
                                old.ChildTasks.Remove(this);
                                grand.SetSummary();
                                m_OutlineLevelOriginal = m_OutlineLevel = newOutlineLevel;
                                m_OutlineLevelOriginal = m_OutlineLevel;
                                // SetChildrenOutline receives -1 here. BelowSameLevel(old) runs
                                // before the old parent's SetSummary, and this task's own summary
                                // state is re-evaluated last.
                                CheckPredecessors();
                                SetChildrenOutline(newOutlineLevel - oldoutlinelevel);
                                BelowSameLevel(old);
                                old.SetSummary();
                                SetSummary();
                            }
                            // Ancestors changed, so rollup membership is rebuilt for the whole
                            // file. The level flag makes WBS codes update after the recalculation.
                            ParentFile.SetRollupTasks(true);
                            tocalculate = true;
                            level = true;
                        }
                        break;

                    case (int)MPPConst.TASK_PREDECESSORS:
                        MPPRelationList newRels = new MPPRelationList(m_parentfile, value);
                        // The relations are compared by their string form, so text that yields the
                        // same list as the current predecessors changes nothing.
                        if (newRels.ToString() != m_Predecessors.ToString())
                        {
                            // A summary task accepts only finish-to-start and start-to-start
                            // links. A single link of another type refuses the whole list and
                            // keeps the old predecessors.
                            if (Summary.Bool && newRels.Any(rel => {
                                    MPPRelation rel2 = (MPPRelation)rel;
                                    return rel2.Type != RelationEnum.FINISH_START && rel2.Type != RelationEnum.START_START;
                                }))
                            {
                                break;
                            }
                            // Each old link is removed from both sides: first the mirrored
                            // successor entry on the predecessor task, then this task's own list.
                            // The old predecessor tasks are remembered so that new links can be
                            // told apart from kept ones.
                            List<Task> otherPreds = new List<Task>();
                            foreach (MPPRelation rel in m_Predecessors)
                            {
                                MPPRelation altrel = rel.RelTask.Successors.RelationForTask(this);
                                rel.RelTask.Successors.remove(altrel);
                                otherPreds.Add(rel.RelTask);
                            }
                            m_Predecessors.removeAll();
                            Boolean manual = false;
                            foreach (MPPRelation rel in newRels)
                            {
                                // A relation is added only when CheckForCicles returns false for
                                // this task and that predecessor. A rejected relation is dropped
                                // silently while the others are still added.
                                if (!m_parentfile.CheckForCicles(this, rel.RelTask))
                                {
                                    m_Predecessors.add(rel);
                                    // The successor side gets a new relation that points back at
                                    // this task, with the same type and lag.
                                    MPPRelation altrel = new MPPRelation(m_parentfile);
                                    altrel.Duration = rel.Duration;
                                    altrel.RelTask = this;
                                    altrel.Type = rel.Type;
                                    rel.RelTask.Successors.add(altrel);
                                    // Only predecessors that were not linked before switch the
                                    // relation mode of both tasks. For a manual non-summary task,
                                    // such a predecessor also triggers the date update below.
                                    if (!otherPreds.Contains(rel.RelTask))
                                    {
                                        SetRelMode();
                                        rel.RelTask.SetRelMode();
                                        if (IsManual & !Summary.Bool)
                                            manual = true;
                                    }
                                }
                            }
                            if (manual)
                            {
                                // The PDM early-date pass runs against the new predecessors, and
                                // the start and finish it returns replace both the early and the
                                // scheduled dates. A DateTime.MinValue start means no date was
                                // produced, and the dates stay as they were.
                                DateTime predEarlyStart = DateTime.MinValue;
                                DateTime predEarlyFinish = DateTime.MinValue;
                                Boolean hasOpenEndPred = false;
                                Boolean hasOpenBeginPred = false;
                                ComputeEarlyDatesPDM(out predEarlyStart, out predEarlyFinish, ref hasOpenEndPred, out hasOpenBeginPred, DateTime.MinValue, (DateTime)m_EarlyFinish, false);
                                if (predEarlyStart != DateTime.MinValue)
                                {
                                    m_EarlyStart.Date = m_Start.Date = predEarlyStart;
                                    m_EarlyFinish.Date = m_Finish.Date = predEarlyFinish;
                                }
                            }
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_CALENDAR:
                        MPXCalendar oldcalendar = m_TaskCalendar;
                        m_TaskCalendar = null;
                        // Calendar names match case-insensitively. Text that matches no base
                        // calendar sets the task calendar to null. Recalculation runs only when
                        // the calendar reference changed.
                        foreach (MPXCalendar calendar in m_parentfile.BaseCalendars)
                        {
                            if (calendar.Name.ToLower() == value.ToLower())
                            {
                                m_TaskCalendar = calendar;
                                break;
                            }
                        }
                        if (m_TaskCalendar != oldcalendar)
                        {
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_CONSTRAINT_DATE:
                        // Summary tasks ignore constraint dates, and unparsable text leaves the
                        // date unchanged.
                        if (!m_Summary.Bool)
                        {
                            DateTime cd;
                            if (ParseDate(value, out cd))
                            {
                                m_ConstraintDate.Date = cd;
                                tocalculate = true;
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_CONSTRAINT_TYPE:
                        MPPConstraintType newConstraint = new MPPConstraintType(value);
                        m_ConstraintType.Type = newConstraint.Type;
                        // The finish-type constraints are finish-no-earlier-than,
                        // finish-no-later-than and must-finish-on. Every other type gets the
                        // start-type handling below.
                        bool finishType = m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_EARLIER_THAN ||
                               m_ConstraintType.Type == ConstraintTypeEnum.FINISH_NO_LATER_THAN ||
                               m_ConstraintType.Type == ConstraintTypeEnum.MUST_FINISH_ON;
                        // An existing constraint date keeps its day, but its time is reset to
                        // 17:00 for finish types and 08:00 otherwise. For example, a date at 13:30
                        // switched to must-finish-on becomes 17:00 on the same day.
                        if ((DateTime)m_ConstraintDate != DateTime.MinValue)
                        {
                            if (finishType)
                            {
                                m_ConstraintDate.Date = m_ConstraintDate.Date.Date.AddHours(17.0);
                            }
                            else
                            {
                                m_ConstraintDate.Date = m_ConstraintDate.Date.Date.AddHours(8.0);
                            }
                        }
                        else if (m_ConstraintType.Type != ConstraintTypeEnum.AS_SOON_AS_POSSIBLE && m_ConstraintType.Type != ConstraintTypeEnum.AS_LATE_AS_POSSIBLE)
                        {
                            // With no date yet, the task's own start (start types) or finish
                            // (finish types) is the date, so the task stays where it is.
                            m_ConstraintDate.Date = finishType ? m_Finish.Date : m_Start.Date;
                        }
                        tocalculate = true;
                        break;

                    case (int)MPPConst.TASK_TYPE:
                        // Summary tasks ignore changes to the task type.
                        if (!m_Summary.Bool)
                        {
                            MPPTaskType newTaks = new MPPTaskType(ParentFile, value);
                            m_Type.TaskType = newTaks.TaskType;
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_MODE:
                        MPPTaskMode newmode = new MPPTaskMode(m_parentfile, value);
                        if (m_TaskMode.TaskMode != newmode.TaskMode)
                        {
                            // Any mode change clears the stored free-text duration, start and
                            // finish. Only a switch to manual scheduling also resets the
                            // constraint to as-soon-as-possible with no date.
                            Boolean canChange = newmode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED;
                            m_TaskMode.TaskMode = newmode.TaskMode;
                            m_ManualDurationText = null;
                            m_ManualStartText = null;
                            m_ManualFinishText = null;
                            if (canChange)
                            {
                                m_ConstraintType.Type = ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
                                m_ConstraintDate.Date = DateTime.MinValue;
                            }
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_TEXT1:
                    case (int)MPPConst.TASK_TEXT2:
                    case (int)MPPConst.TASK_TEXT3:
                    case (int)MPPConst.TASK_TEXT4:
                    case (int)MPPConst.TASK_TEXT5:
                    case (int)MPPConst.TASK_TEXT6:
                    case (int)MPPConst.TASK_TEXT7:
                    case (int)MPPConst.TASK_TEXT8:
                    case (int)MPPConst.TASK_TEXT9:
                    case (int)MPPConst.TASK_TEXT10:
                    case (int)MPPConst.TASK_TEXT11:
                    case (int)MPPConst.TASK_TEXT12:
                    case (int)MPPConst.TASK_TEXT13:
                    case (int)MPPConst.TASK_TEXT14:
                    case (int)MPPConst.TASK_TEXT15:
                    case (int)MPPConst.TASK_TEXT16:
                    case (int)MPPConst.TASK_TEXT17:
                    case (int)MPPConst.TASK_TEXT18:
                    case (int)MPPConst.TASK_TEXT19:
                    case (int)MPPConst.TASK_TEXT20:
                    case (int)MPPConst.TASK_TEXT21:
                    case (int)MPPConst.TASK_TEXT22:
                    case (int)MPPConst.TASK_TEXT23:
                    case (int)MPPConst.TASK_TEXT24:
                    case (int)MPPConst.TASK_TEXT25:
                    case (int)MPPConst.TASK_TEXT26:
                    case (int)MPPConst.TASK_TEXT27:
                    case (int)MPPConst.TASK_TEXT28:
                    case (int)MPPConst.TASK_TEXT29:
                    case (int)MPPConst.TASK_TEXT30:
                        {
                            // Text fields store the string unchanged through MPPFields and do not
                            // trigger recalculation.
                            object obj = value;
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_START1:
                    case (int)MPPConst.TASK_FINISH1:
                    case (int)MPPConst.TASK_START2:
                    case (int)MPPConst.TASK_FINISH2:
                    case (int)MPPConst.TASK_START3:
                    case (int)MPPConst.TASK_FINISH3:
                    case (int)MPPConst.TASK_START4:
                    case (int)MPPConst.TASK_FINISH4:
                    case (int)MPPConst.TASK_START5:
                    case (int)MPPConst.TASK_FINISH5:
                    case (int)MPPConst.TASK_DATE1:
                    case (int)MPPConst.TASK_DATE2:
                    case (int)MPPConst.TASK_DATE3:
                    case (int)MPPConst.TASK_DATE4:
                    case (int)MPPConst.TASK_DATE5:
                    case (int)MPPConst.TASK_DATE6:
                    case (int)MPPConst.TASK_DATE7:
                    case (int)MPPConst.TASK_DATE8:
                    case (int)MPPConst.TASK_DATE9:
                    case (int)MPPConst.TASK_DATE10:
                    case (int)MPPConst.TASK_START6:
                    case (int)MPPConst.TASK_FINISH6:
                    case (int)MPPConst.TASK_START7:
                    case (int)MPPConst.TASK_FINISH7:
                    case (int)MPPConst.TASK_START8:
                    case (int)MPPConst.TASK_FINISH8:
                    case (int)MPPConst.TASK_START9:
                    case (int)MPPConst.TASK_FINISH9:
                    case (int)MPPConst.TASK_START10:
                    case (int)MPPConst.TASK_FINISH10:
                        {
                            DateTime dval;
                            // An empty value, or NA in any letter case, clears the date to
                            // DateTime.MinValue. Other text that DateTime.TryParse rejects leaves
                            // the field unchanged.
                            if (value == String.Empty || value.ToUpper() == "NA")
                            {
                                dval = DateTime.MinValue;
                            }
                            else if (!DateTime.TryParse(value, out dval))
                            {
                                break;
                            }
                            object obj = new MPPDate(m_parentfile, dval);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_DURATION1:
                    case (int)MPPConst.TASK_DURATION2:
                    case (int)MPPConst.TASK_DURATION3:
                    case (int)MPPConst.TASK_DURATION4:
                    case (int)MPPConst.TASK_DURATION5:
                    case (int)MPPConst.TASK_DURATION6:
                    case (int)MPPConst.TASK_DURATION7:
                    case (int)MPPConst.TASK_DURATION8:
                    case (int)MPPConst.TASK_DURATION9:
                    case (int)MPPConst.TASK_DURATION10:
                        {
                            MPPDuration customDuration = new MPPDuration(m_parentfile, value);
                            // An unparsable custom duration returns false at once. No exception is
                            // thrown, so no undo runs, and neither recalculation nor history is
                            // recorded.
                            if (!customDuration.correct)
                            {
                                return false;
                            }
                            object obj = customDuration;
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_COST1:
                    case (int)MPPConst.TASK_COST2:
                    case (int)MPPConst.TASK_COST3:
                    case (int)MPPConst.TASK_COST4:
                    case (int)MPPConst.TASK_COST5:
                    case (int)MPPConst.TASK_COST6:
                    case (int)MPPConst.TASK_COST7:
                    case (int)MPPConst.TASK_COST8:
                    case (int)MPPConst.TASK_COST9:
                    case (int)MPPConst.TASK_COST10:
                        {
                            // Custom costs are wrapped in MPPCost and stored without further
                            // checks or recalculation, and the number and flag cases below do the
                            // same with MPPNumber and MPPBool.
                            object obj = new MPPCost(m_parentfile, value);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_NUMBER1:
                    case (int)MPPConst.TASK_NUMBER2:
                    case (int)MPPConst.TASK_NUMBER3:
                    case (int)MPPConst.TASK_NUMBER4:
                    case (int)MPPConst.TASK_NUMBER5:
                    case (int)MPPConst.TASK_NUMBER6:
                    case (int)MPPConst.TASK_NUMBER7:
                    case (int)MPPConst.TASK_NUMBER8:
                    case (int)MPPConst.TASK_NUMBER9:
                    case (int)MPPConst.TASK_NUMBER10:
                    case (int)MPPConst.TASK_NUMBER11:
                    case (int)MPPConst.TASK_NUMBER12:
                    case (int)MPPConst.TASK_NUMBER13:
                    case (int)MPPConst.TASK_NUMBER14:
                    case (int)MPPConst.TASK_NUMBER15:
                    case (int)MPPConst.TASK_NUMBER16:
                    case (int)MPPConst.TASK_NUMBER17:
                    case (int)MPPConst.TASK_NUMBER18:
                    case (int)MPPConst.TASK_NUMBER19:
                    case (int)MPPConst.TASK_NUMBER20:
                        {
                            object obj = new MPPNumber(m_parentfile, value);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_FLAG1:
                    case (int)MPPConst.TASK_FLAG2:
                    case (int)MPPConst.TASK_FLAG3:
                    case (int)MPPConst.TASK_FLAG4:
                    case (int)MPPConst.TASK_FLAG5:
                    case (int)MPPConst.TASK_FLAG6:
                    case (int)MPPConst.TASK_FLAG7:
                    case (int)MPPConst.TASK_FLAG8:
                    case (int)MPPConst.TASK_FLAG9:
                    case (int)MPPConst.TASK_FLAG10:
                    case (int)MPPConst.TASK_FLAG11:
                    case (int)MPPConst.TASK_FLAG12:
                    case (int)MPPConst.TASK_FLAG13:
                    case (int)MPPConst.TASK_FLAG14:
                    case (int)MPPConst.TASK_FLAG15:
                    case (int)MPPConst.TASK_FLAG16:
                    case (int)MPPConst.TASK_FLAG17:
                    case (int)MPPConst.TASK_FLAG18:
                    case (int)MPPConst.TASK_FLAG19:
                    case (int)MPPConst.TASK_FLAG20:
                        {
                            object obj = new MPPBool(m_parentfile, value);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_HYPERLINK:
                        // For the display text, an empty value clears the address, subaddress and
                        // href, together with isHyperlinkHrefDangerous.
                        if (value != Hyperlink)
                        {
                            Hyperlink = value;
                            if (String.IsNullOrEmpty(Hyperlink))
                            {
                                HyperlinkHref = HyperlinkSubAddress = HyperlinkAddress = String.Empty;
                                isHyperlinkHrefDangerous = false;
                            }
                            else
                            {
                                if (String.IsNullOrEmpty(HyperlinkAddress))
                                {
                                    HyperlinkAddress = value.StartsWith("http://") || value.StartsWith("https://") ? value : "http://" + value;
                                }
                                if (String.IsNullOrEmpty(HyperlinkHref))
                                {
                                    HyperlinkHref = value.StartsWith("http://") || value.StartsWith("https://") ? value : "http://" + value;
                                    if (!String.IsNullOrEmpty(HyperlinkSubAddress))
                                    {
                                        HyperlinkHref += "#" + HyperlinkSubAddress;
                                    }
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_HYPERLINK_ADDRESS:
                        if (value != HyperlinkAddress)
                        {
                            HyperlinkAddress = value;
                            if (String.IsNullOrEmpty(HyperlinkAddress))
                            {
                                HyperlinkHref = HyperlinkSubAddress = Hyperlink = String.Empty;
                                isHyperlinkHrefDangerous = false;
                            }
                            else
                            {
                                if (!HyperlinkAddress.Contains("://") && HyperlinkAddress != String.Empty)
                                {
                                    HyperlinkAddress = HyperlinkAddress.StartsWith("http://") || HyperlinkAddress.StartsWith("https://")
                                                       ? HyperlinkAddress : "http://" + HyperlinkAddress;
                                }
                                if (String.IsNullOrEmpty(Hyperlink))
                                {
                                    Hyperlink = value;
                                }
                                if (String.IsNullOrEmpty(HyperlinkAddress))
                                {
                                    HyperlinkHref = String.Empty;
                                    if (HyperlinkSubAddress != String.Empty)
                                    {
                                        HyperlinkHref = "#" + HyperlinkSubAddress;
                                    }
                                }
                                else
                                {
                                    HyperlinkHref = HyperlinkAddress;
                                    if (HyperlinkSubAddress != String.Empty)
                                    {
                                        HyperlinkHref += "#" + HyperlinkSubAddress;
                                    }
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_HYPERLINK_SUBADDRESS:
                        // The display text defaults to the subaddress. An empty href becomes
                        // #subaddress. An existing href is rebuilt as the address plus
                        // #subaddress, or emptied when the new subaddress is empty.
                        if (value != HyperlinkSubAddress)
                        {
                            HyperlinkSubAddress = value;
                            if (String.IsNullOrEmpty(Hyperlink))
                            {
                                Hyperlink = value;
                            }
                            if (String.IsNullOrEmpty(HyperlinkHref))
                            {
                                if (HyperlinkSubAddress != String.Empty)
                                {
                                    HyperlinkHref = "#" + HyperlinkSubAddress;
                                }
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(HyperlinkSubAddress))
                                {
                                    HyperlinkHref = HyperlinkAddress;
                                }
                                else
                                {
                                    HyperlinkHref = String.Empty;
                                }
                                if (HyperlinkSubAddress != String.Empty)
                                {
                                    HyperlinkHref += "#" + HyperlinkSubAddress;
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_NOTES:
                        // MPPNote yields both an RTF form and a plain-text form of the value, and
                        // both are stored. Notes never trigger recalculation.
                        MPPNote sa = new MPPNote(value);
                        m_Notes = sa.RTFText;
                        m_notestext = sa.PlainText;
                        break;
                    case (int)MPPConst.TASK_FIXED_COST:
                        MPPCost fcost = new MPPCost(m_parentfile, value);
                        // The fixed cost is replaced outright, and the recalculation then folds it
                        // into the task's total cost.
                        m_FixedCost = fcost;
                        tocalculate = true;
                        break;

                    case (int)MPPConst.TASK_COST:
                        // A total-cost entry is turned into a fixed cost: the non-fixed part of
                        // the current cost is kept, and the fixed cost absorbs the difference. For
                        // example, cost 500 with fixed 100 leaves 400, so entering 700 makes the
                        // fixed cost 300.
                        MPPCost ofcost = m_Cost - m_FixedCost;
                        MPPCost tcost = new MPPCost(m_parentfile, value);
                        tcost -= ofcost;
                        m_FixedCost = tcost;
                        tocalculate = true;
                        break;

                    case (int)MPPConst.TASK_PERCENT_COMPLETE:
                        MPPPercent perc = new MPPPercent(m_parentfile, value);
                        // The percentage must parse and fall within range, or nothing happens. A
                        // summary task passes the value to PercentCalculatorForSummaryTasks with
                        // the list from GetAllChildren, and a plain task applies it through
                        // SetPercent.
                        if (perc.correct && perc.inrange)
                        {
                            if (Summary.Bool)
                            {
                                PercentCalculatorForSummaryTasks.SetPercent(m_parentfile, perc, GetAllChildren());
                            }
                            else
                                SetPercent(perc);
                            tocalculate = true;
                        }
                        break;

                    case (int)MPPConst.TASK_BASELINE_COST:
                        {
                            // The baseline cost is stored through MPPFields, with no metrics
                            // refresh and no recalculation.
                            object obj = new MPPCost(m_parentfile, value);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_BASELINE_DURATION:
                        MPPDuration tduration = new MPPDuration(m_parentfile, value);
                        // An unparsable baseline duration returns false, so the tooltip is not
                        // reset. A valid one sets changedInit, so BaselineTooltipText is cleared
                        // after the switch.
                        if (tduration.correct)
                        {
                            object obj = tduration;
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        else
                        {
                            return false;
                        }
                        changedInit = true;
                        break;

                    case (int)MPPConst.TASK_BASELINE_START:
                    case (int)MPPConst.TASK_BASELINE_FINISH:
                        {
                            DateTime dval;
                            // Baseline start and finish follow the same empty, NA and parse rules
                            // as custom dates, then refresh the metrics.
                            if (value == String.Empty || value.ToUpper() == "NA")
                            {
                                dval = DateTime.MinValue;
                            }
                            else if (!DateTime.TryParse(value, out dval))
                            {
                                break;
                            }
                            object obj = new MPPDate(m_parentfile, dval);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                            SetMetrics(false);
                        }
                        break;
                    case (int)MPPConst.TASK_BASELINE_WORK:
                        MPPWork basework = new MPPWork(ParentFile, value);
                        // Baseline work is stored as parsed by MPPWork, with no recalculation.
                        m_BaselineWork = basework;
                        break;
                    case (int)MPPConst.TASK_WBS:
                        // The WBS text is passed to SetWBSCode with true as its second argument.
                        SetWBSCode(value, true);
                        break;
                    case (int)MPPConst.TASK_DEADLINE:
                        {
                            DateTime dval;
                            // The deadline follows the same empty, NA and parse rules as custom
                            // dates, then refreshes the metrics.
                            if (value == String.Empty || value.ToUpper() == "NA")
                            {
                                dval = DateTime.MinValue;
                            }
                            else if (!DateTime.TryParse(value, out dval))
                            {
                                break;
                            }
                            object obj = new MPPDate(m_parentfile, dval);
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                            SetMetrics(false);
                        }
                        break;
                    case (int)MPPConst.TASK_SPLITS:
                        // Editing a split takes two calls. This one stores the split start and
                        // clears any stored split finish. A failed parse leaves splitStart at
                        // DateTime.MinValue, which blocks the resume step. Both values stay on the
                        // task between calls.
                        splitStart = DateTime.MinValue;
                        splitFinish = DateTime.MinValue;
                        if (!DateTime.TryParse(value, out splitStart))
                        {
                            break;
                        }
                        break;
                    case (int)MPPConst.TASK_RESUME:
                        // Resuming needs a split start from an earlier call. The finish is the
                        // stored split finish when set, and is otherwise parsed from this value.
                        if (splitStart != DateTime.MinValue &&
                           (splitFinish != DateTime.MinValue || DateTime.TryParse(value, out splitFinish)))
                        {
                            // AddSplit returns the span it added, and zero means nothing changed.
                            // A fixed-duration task grows its duration by that span. Finish and
                            // duration are then recomputed, and a manual task also updates its
                            // relation mode and copies Finish into EarlyFinish.
                            TimeSpan res = AddSplit(splitStart, splitFinish);
                            tocalculate = res != TimeSpan.Zero;
                            if (tocalculate)
                            {
                                if (IsFixedDuration)
                                {
                                    m_Duration.Change(res);
                                }
                                SetFinish(false);
                                SetDuration();
                                if (IsManual)
                                {
                                    SetRelMode();
                                    m_EarlyFinish.Date = m_Finish.Date;
                                }
                            }
                        }
                        break;

                    case (int)MPPConst.TASK_AGILE:
                        MPPBool agile = new MPPBool(m_parentfile, value);
                        // The agile flag is written only when it changes, and it does not trigger
                        // recalculation.
                        if (Agile.Bool != agile.Bool)
                        {
                            Agile.Bool = agile.Bool;
                        }
                        break;

                    case (int)MPPConst.TASK_SPRINT:
                        // Sprints are matched by exact, case-sensitive title. The loop keeps the
                        // last sprint it looked at, so text that matches no title selects the last
                        // sprint. An empty sprint list throws here, and the catch turns that into
                        // false.
                        Sprint currentSprint = ParentFile.Sprints[0];
                        for (int i = 0; i < ParentFile.Sprints.Count; i++)
                        {
                            currentSprint = ParentFile.Sprints[i];
                            if (currentSprint.Title.Equals(value))
                            {
                                break;
                            }
                        }
                        // On a sprint change, both sprint column ordering ids are reset to 0.
                        if (Sprint.UniqueId != currentSprint.UniqueId)
                        {
                            Sprint = currentSprint;
                            SprintColumnOrderingId = 0.0;
                            NextAvailableSprintColumnOrderingId = 0.0;
                        }
                        break;

                    case (int)MPPConst.TASK_BOARD_STATUS:
                        // Board columns follow the same rules as sprints: an exact title match,
                        // the last column when nothing matches, and ordering ids reset to 0 on a
                        // change.
                        BoardColumn currentBoardColumn = ParentFile.BoardColumns[0];
                        for (int i = 0; i < ParentFile.BoardColumns.Count; i++)
                        {
                            currentBoardColumn = ParentFile.BoardColumns[i];
                            if (currentBoardColumn.Title.Equals(value))
                            {
                                break;
                            }
                        }
                        if (BoardStatus.UniqueId != currentBoardColumn.UniqueId)
                        {
                            BoardStatus = currentBoardColumn;
                            BoardStatusColumnOrderingId = 0.0;
                            NextAvailableBoardStatusColumnOrderingId = 0.0;
                        }
                        break;

                    case (int)MPPConst.TASK_SEQUENCE:
                        {
                            // The sequence value is stored as the raw string through MPPFields.
                            object obj = value;
                            MPPFields.SetTaskPropertyValue(field, this, obj);
                        }
                        break;

                    case (int)MPPConst.TASK_PRIORITY:
                        {
                            // Text that is not an integer leaves the priority unchanged. A parsed
                            // int is stored through MPPFields without recalculation.
                            int priority = m_Priority;
                            if (int.TryParse(value, out priority))
                            {
                                MPPFields.SetTaskPropertyValue(field, this, priority);
                            }
                        }
                        break;
                }
                // A single recalculation covers everything the branch changed. It runs only when
                // the branch asked for it and the caller allowed it.
                if (tocalculate && calculateProject)
                {
                    PDM.CalculateProject(ParentFile);
                }

                if (level)
                {
                    // The WBS codes are renumbered after recalculation and only after an outline
                    // move.
                    m_parentfile.UpdateWBSCode();
                }

                if (changedInit)
                    BaselineTooltipText = "";

                if (m_parentfile.UserActivityHistory.Enable)
                {
                    // The new text is read after recalculation, so the recorded value includes any
                    // effect the recalculation had on this field.
                    String newfieldvalue = GetTaskFieldText(field, m_parentfile.OptionsViewDate.Default, m_parentfile.Lang);
                    if (oldfieldvalue != newfieldvalue)
                    {
                        m_parentfile.UserActivityHistory.AddSetTaskFieldActivity(UniqueID,
                                                                                 field,
                                                                                 oldfieldvalue,
                                                                                 newfieldvalue);
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                // Undo runs only when this call registered an entry. A failure inside Undo is
                // swallowed, so the method still returns false.
                if (prev)
                {
                    try
                    {
                        m_parentfile.undoManager.Undo();
                    }
                    catch
                    {
                    }
                }
                return false;
            }
        }
    }
}
