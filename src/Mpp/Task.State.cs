/*
 * Holds a task's state: plain properties over backing fields, values derived on each read,
 * constructors and drawing helpers. Derived members such as WBS, Unassigned, IsHidden and the
 * Visible* properties compute their result every time they are read, so they always reflect the
 * current fields and parent links. For tasks inside a subproject, the Visible* members map IDs,
 * outline levels and parents into the hosting file through ParentFile.ParentTask. Every
 * constructor runs Init first, so the collections exist before the parent file, parent and IDs are
 * assigned. SetDrawStartFinish turns the task's dates into day offsets from the parent file's
 * EarliestStart; SetDrawProps and AddDays support that layout.
 */
using ValdeTra.Support.Collections;
using System;
using System.Collections.Generic;

namespace ValdeTra.Mpp
{
	public partial class Task : ValdeTra.Support.Collections.ICloneable
	{
        /// <summary>
        /// Gets or sets whether the task requires an update.
        /// </summary>
        public MPPBool UpdateNeeded
        {
            get
            {
                return m_UpdateNeeded;
            }
            set
            {
                m_UpdateNeeded = value;
            }
        }

        /// <summary>
        /// Gets or sets the variance at completion.
        /// </summary>
        public MPPCost VAC
        {
            get
            {
                return m_VAC;
            }
            set
            {
                m_VAC = value;
            }
        }

        /// <summary>
        /// Starts empty, so HasCustomWBS is false until a non-empty value is stored; storing null
        /// also counts as having no custom WBS.
        /// </summary>
        private string m_CustomWBS = string.Empty;

        /// <summary>
        /// Gets or sets a user-defined WBS .
        /// </summary>
        public string CustomWBS
        {
            get
            {
                return m_CustomWBS;
            }

            set
            {
                m_CustomWBS = value;
            }
        }

        /// <summary>
        /// Indicates whether or not this task has a user-defined WBS.
        /// </summary>
        public bool HasCustomWBS
        {
            get
            {
                // Both null and "" count as no custom WBS, so clearing it with either value makes
                // WBS fall back to the computed one.
                return !string.IsNullOrEmpty(m_CustomWBS);
            }
        }

        /// <summary>
        /// Fallback WBS that the WBS property returns whenever no custom WBS is set.
        /// </summary>
        private string m_ComputedWBS = string.Empty;

        /// <summary>
        /// Gets the WBS for this task.
        /// </summary>
        public string WBS
        {
            get
            {
                // A custom value always wins: with m_CustomWBS = "A.1" this returns "A.1" whatever
                // the computed value is; with m_CustomWBS = "" it returns m_ComputedWBS.
                return HasCustomWBS ? m_CustomWBS : m_ComputedWBS;
            }
        }

        /// <summary>
        /// Gets or sets the WBS predecessor relations.
        /// </summary>
        public MPPRelationList WBSPredecessors
        {
            get
            {
                return m_WBSPredecessors;
            }
            set
            {
                m_WBSPredecessors = value;
            }
        }

        /// <summary>
        /// Gets or sets the WBS successor relations.
        /// </summary>
        public MPPRelationList WBSSuccessors
        {
            get
            {
                return m_WBSSuccessors;
            }
            set
            {
                m_WBSSuccessors = value;
            }
        }

        /// <summary>
        /// Gets or sets the task work.
        /// </summary>
        public MPPWork Work
        {
            get
            {
                return m_Work;
            }
            set
            {
                m_Work = value;
            }
        }

        /// <summary>
        /// Gets the work variance.
        /// </summary>
        public MPPWork WorkVariance
        {
            get
            {
                // Not stored: each read subtracts baseline work from current work with the -
                // operator defined for MPPWork, so changing Work changes this at once.
                return m_Work - m_BaselineWork;
            }
        }
        /// <summary>
        /// Gets the earliest starting date of all the tasks.
        /// </summary>
        public DateTime EarliestStart
        {
            get
            {
                // Reads the parent file, so ParentFile must be set first. The time of day is
                // dropped, and SetDrawStartFinish also truncates the task dates with .Date, so
                // their differences come out in whole days.
                return m_parentfile.EarliestStart.Date;
            }
        }

        /// <summary>
        /// Each Task instance gets a fresh random GUID when it is created.
        /// </summary>
        public Guid GUID = Guid.NewGuid();
        public string TooltipText = "";
        public string BaselineTooltipText = "";
        private string m_SubprojectName = "";
        public ValdeTra.Support.Collections.ArrayList Nulls = new ValdeTra.Support.Collections.ArrayList();
        public string TimelineTooltip = "";
        /// <summary>
        /// Replaced on every SetDrawProps call with the offset passed in.
        /// </summary>
        public MPPPoint DrawOffset = new MPPPoint(0, 0);
        public int LeftBarTextLength = -1;
        public int RightBarTextLength = -1;

        /// <summary>
        /// Provides access to the progress line info for this task.
        /// </summary>
        public ProgressLineInfo ProgressLineStart
        {
            get
            {
                return m_ProgressLineStart;
            }
            set
            {
                m_ProgressLineStart = value;
            }
        }

        internal string autoWBS = "";

        /// <summary>
        /// Kept apart from m_Splits, which backs the Splits property; the two fields differ only in
        /// the case of one letter.
        /// </summary>
        internal System.Collections.Generic.List<Split> m_splits = new System.Collections.Generic.List<Split>();

        /// <summary>
        /// Gets or sets the styles that are applied to the task.
        /// </summary>
        public ValdeTra.Support.Collections.Hashtable Styles
        {
            get
            {
                return m_styles;
            }
            set
            {
                m_styles = value;
            }
        }

        /// <summary>
        /// Starts at 17, assigned in Init.
        /// </summary>
        internal int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }

        /// <summary>
        /// Gets or sets the splits for the task.
        /// </summary>
        internal ValdeTra.Support.Collections.ArrayList Splits
        {
            get
            {
                return m_Splits;
            }
            set
            {
                m_Splits = value;
            }
        }

        /// <summary>
        /// Gets the baseline splits for the task.
        /// </summary>
        internal ValdeTra.Support.Collections.ArrayList BaselineSplits
        {
            get
            {
                // There is no setter, so callers change the baseline splits through this list,
                // which Init creates.
                return m_BaselineSplits;
            }
        }

        /// <summary>
        /// Gets or sets the list of rollup tasks for this task.
        /// </summary>
        public ValdeTra.Support.Collections.ArrayList RollupTasks
        {
            get
            {
                return m_RollupTasks;
            }
            set
            {
                m_RollupTasks = value;
            }
        }

        /// <summary>
        /// Gets the task TPD list.
        /// </summary>
        public TaskTPDCollection TPDList
        {
            get
            {
                // Created in Init with this task as its owner, and never replaced here.
                return m_TPDList;
            }
        }

        /// <summary>
        /// Gets or sets the recurring task.
        /// </summary>
        public RecurringTask RecurringTask
        {
            get
            {
                return m_recurring;
            }
            set
            {
                m_recurring = value;
            }
        }

        /// <summary>
        /// Gets the resource assignments.
        /// </summary>
        public ValdeTra.Support.Collections.ArrayList ResourceAssignments
        {
            get
            {
                // There is no setter; the list is created in Init and callers add or remove
                // assignments through it.
                return m_assignments;
            }
        }
        /// <summary>
        /// True when no assignment both points back to this task and has a resource. An empty or
        /// null list counts as unassigned. For example, one assignment whose Task is another task
        /// returns true. IsUnassigned returns false for an empty list.
        /// </summary>
        public bool Unassigned
        {
            get
            {
                if (this.m_assignments == null || this.m_assignments.Count == 0)
                {
                    return true;
                }

                foreach (ResourceAssignment ass in this.m_assignments)
                {
                    // Compares references: only assignments whose Task is this very object are
                    // counted, and the first match ends the loop.
                    if (ass.Task == this && ass.Resource != null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets the ID of this task in the visible hierarchy.
        /// </summary>
        public int VisibleID
        {
            get
            {
                return m_visibleid;
            }
            set
            {
                m_visibleid = value;
            }
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public int VisibleUniqueID
        {
            get
            {
                // Subproject tasks are shifted by the parent file's uidDelay. For example,
                // UniqueID 5 with uidDelay 1000 reports 1005, while a task that is not in a
                // subproject reports 5.
                return m_IsSubprojectTask ? (m_UniqueID + ParentFile.uidDelay) : m_UniqueID;
            }
        }

        /// <summary>
        /// Gets the visible outline level.
        /// </summary>
        public int VisibleOutlineLevel
        {
            get
            {
                // Recursive. A subproject task's level is added to the visible level of the task
                // that hosts its file, so nesting adds up. For example, level 1 inside a
                // subproject hosted at visible level 2 gives 3. This needs ParentFile.ParentTask
                // to be set whenever IsSubprojectTask is true.
                return m_IsSubprojectTask ? (m_OutlineLevel + ParentFile.ParentTask.VisibleOutlineLevel) : m_OutlineLevel;
            }
        }

        /// <summary>
        /// Gets the visible parent task.
        /// </summary>
        public Task VisibleParentTask
        {
            get
            {
                // Outside subprojects the visible parent is just the logical parent.
                if (!m_IsSubprojectTask)
                {
                    return m_parent;
                }

                // Inside a subproject, a real parent is kept. A missing parent, or the file's
                // UniqueID-0 task (which IsHidden treats as the project summary task), is replaced
                // by the task in the outer file that hosts this subproject.
                if (m_parent != null && m_parent.UniqueID != 0)
                {
                    return m_parent;
                }
                else
                {
                    return ParentFile.ParentTask;
                }
            }
        }

        /// <summary>
        /// Gets the project task of the subproject, or this task if no subproject file is loaded.
        /// </summary>
        public Task SummarySubprojectTask
        {
            get
            {
                // Without a loaded subproject file the task stands for itself; otherwise the
                // subproject's project task is used. SubPrjInfo must be set, because it is read
                // without a null check.
                if (this.SubPrjInfo.subFile == null)
                {
                    return this;
                }
                else
                {
                    return this.SubPrjInfo.subFile.ProjectTask;
                }
            }
        }

        /// <summary>
        /// Gets the top-level file that contains this task.
        /// </summary>
        public MPPFile VisibleParentFile
        {
            get
            {
                // Climbs from file to host task to that task's file until a file has no
                // ParentTask; that outermost file is the result. The loop ends only if the chain
                // of hosts has no cycle.
                MPPFile top = ParentFile;
                while (top.ParentTask != null)
                {
                    top = top.ParentTask.ParentFile;
                }

                return top;
            }
        }

        /// <summary>
        /// Gets or sets the old unique ID.
        /// </summary>
        public int OldUniqueID
        {
            get
            {
                return m_OldUniqueID;
            }
            set
            {
                m_OldUniqueID = value;
            }
        }

        /// <summary>
        /// Gets the colors for the link lines.
        /// </summary>
        public ValdeTra.Support.Collections.Hashtable LinkColor
        {
            get
            {
                return m_LinkColor;
            }
        }

        /// <summary>
        /// Gets the rows for the link lines.
        /// </summary>
        public ValdeTra.Support.Collections.Hashtable LinkRow
        {
            get
            {
                return m_LinkRow;
            }
        }

        /// <summary>
        /// Gets or sets the highlighted parts of the task if it it is a group.
        /// </summary>
        public ValdeTra.Support.Collections.ArrayList Highlighted
        {
            get
            {
                return m_Highlighted;
            }
            set
            {
                m_Highlighted = value;
            }
        }

        /// <summary>
        /// Gets the parent item.
        /// </summary>
        public ValdeTra.Support.Collections.Hashtable ParentItem
        {
            get
            {
                return m_ParentItem;
            }
        }

        /// <summary>
        /// Gets or sets whether this task is a subproject.
        /// </summary>
        public bool IsSubproject
        {
            get
            {
                return m_IsSubproject;
            }
            set
            {
                m_IsSubproject = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this task belongs to a subproject.
        /// </summary>
        public bool IsSubprojectTask
        {
            get
            {
                return m_IsSubprojectTask;
            }
            set
            {
                m_IsSubprojectTask = value;
            }
        }

        public bool IsSubprojectLoaded
        {
            get
            {
                return m_IsSubprojectLoaded;
            }
            set
            {
                m_IsSubprojectLoaded = value;
            }
        }

        internal string SubprojectName
        {
            get
            {
                return m_SubprojectName;
            }
            set
            {
                m_SubprojectName = value;
            }
        }

        /// <summary>
        /// Gets the Subproject information.
        /// </summary>
        public SubprojectInfo SubPrjInfo
        {
            get
            {
                return m_SubPrjInfo;
            }
            set
            {
                m_SubPrjInfo = value;
            }
        }

        internal int ChildTaskCount
        {
            get
            {
                // Counts direct children only, not deeper descendants.
                return m_children.Count;
            }
        }

        /// <summary>
        /// True if this is a blank (unnamed) task.
        /// </summary>
        public virtual bool IsNull
        {
            get
            {
                return m_isnull;
            }
            set
            {
                m_isnull = value;
            }
        }

        internal virtual bool IsLast
        {
            get
            {
                return m_islast;
            }
            set
            {
                m_islast = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent task of this task.
        /// </summary>
        public virtual Task ParentTask
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent file of this task.
        /// </summary>
        public virtual MPPFile ParentFile
        {
            get
            {
                return m_parentfile;
            }
            set
            {
                m_parentfile = value;
            }
        }

        /// <summary>
        /// Gets the child tasks of this task.
        /// </summary>
        public virtual ValdeTra.Support.Collections.ArrayList ChildTasks
        {
            get
            {
                return m_children;
            }
        }

        /// <summary>
        /// Gets or sets whether this task is collapsed.
        /// </summary>
        public virtual bool Collapsed
        {
            get
            {
                return m_collapsed;
            }
            set
            {
                m_collapsed = value;
            }
        }

        /// <summary>
        /// Gets or sets the text in the notes field of the task.
        /// </summary>
        public virtual string NotesText
        {
            get
            {
                // Lazily converts the RTF notes to plain text on the first read and caches the
                // result. A text stored through the setter is returned as is; setting null makes
                // the next read convert m_Notes again if it is present.
                if (m_notestext == null && m_Notes != null)
                {
                    m_notestext = MPPFile.RtfToText(m_Notes);
                }

                return m_notestext;
            }
            set
            {
                m_notestext = value;
            }
        }

        internal virtual String ResourceUniqueIDs
        {
            get
            {
                // Builds a comma-separated list of resource unique IDs and skips negative ones.
                // For example, IDs 3, -1 and 7 give "3,7". Returns "" when there are no
                // assignments or none has an ID of zero or more.
                string ids = "";
                foreach (ResourceAssignment ras in ResourceAssignments)
                {
                    if (ras.ResourceUniqueID >= 0)
                    {
                        if (ids != "")
                        {
                            ids += ",";
                        }
                        ids += ras.ResourceUniqueID;
                    }
                }

                return ids;
            }
        }

        /// <summary>
        /// Runs Init only, so the task has no file, no parent and no IDs until they are assigned.
        /// EarliestStart and the Visible* members need ParentFile set first.
        /// </summary>
        internal Task()
        {
            Init();
        }

        /// <summary>
        /// Gets whether this task is hidden.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                // The task with UniqueID 0 is hidden only through the project header's
                // ShowProjectSummaryTask flag; collapsed ancestors are not checked for it.
                if (UniqueID == 0)
                {
                    return !ParentFile.ProjectHeader.ShowProjectSummaryTask;
                }

                // Walks the visible parent chain, so it crosses from a subproject into its host
                // file. It stops at null, or at a task that is its own visible parent, which
                // prevents an endless loop. Any collapsed ancestor hides the task.
                for (Task P = VisibleParentTask; P != null && P != P.VisibleParentTask; P = P.VisibleParentTask)
                {
                    if (P.Collapsed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasPlaceholder
        {
            get
            {
                // Same value as IsUnscheduled.
                return IsUnscheduled;
            }
        }

        /// <summary>
        /// Gets whether this task is unscheduled.
        /// </summary>
        public bool IsUnscheduled
        {
            get
            {
                // Unscheduled when any one of the three placeholder flags is set; IsEmpty below
                // needs all three.
                return this.PlaceholderDuration || this.PlaceholderStart || this.PlaceholderFinish;
            }
        }

        /// <summary>
        /// Gets whether this task is unscheduled and the fields are empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.PlaceholderDuration && this.PlaceholderStart && this.PlaceholderFinish;
            }
        }

        /// <summary>
        /// Gets whether this task is unscheduled and the fields are blank.
        /// </summary>
        public bool IsBlank
        {
            get
            {
                // Compares with string.Empty exactly, so a null manual text does not count as
                // blank.
                return this.m_ManualDurationText == string.Empty && this.m_ManualStartText == string.Empty && this.m_ManualFinishText == string.Empty;
            }
        }

        /// <summary>
        /// Gets whether this task is manual.
        /// </summary>
        public bool IsManual
        {
            get
            {
                // A null task mode counts as not manual.
                return m_TaskMode != null && m_TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED;
            }
        }

        /// <summary>
        /// Gets whether this task has a fixed duration.
        /// </summary>
        public bool IsFixedDuration
        {
            get
            {
                // With no task type set, this and the IsFixedWork and IsFixedUnits checks below
                // all return false.
                return m_Type != null && m_Type.TaskType == MPPTaskTypeEnum.FIXED_DURATION;
            }
        }

        internal bool IsFixedWork
        {
            get
            {
                return m_Type != null && m_Type.TaskType == MPPTaskTypeEnum.FIXED_WORK;
            }
        }

        internal bool IsFixedUnits
        {
            get
            {
                return m_Type != null && m_Type.TaskType == MPPTaskTypeEnum.FIXED_UNITS;
            }
        }

        /// <summary>
        /// Gets whether this task is summary.
        /// </summary>
        internal bool IsSummary
        {
            get
            {
                // A null summary flag counts as not summary.
                return m_Summary != null && m_Summary.Bool;
            }
        }

        /// <summary>
        /// Gets whether this task is a group.
        /// </summary>
        public bool IsGroup
        {
            get
            {
                // Any negative UniqueID marks a group row; 0 and positive IDs are ordinary tasks.
                return this.m_UniqueID < 0;
            }
        }

        /// <summary>
        /// Gets or sets whether this task is a created by a group style.
        /// </summary>
        public bool IsCreatedByAGroupStyle
        {
            get
            {
                return m_IsCreatedByAGroupStyle;
            }
            set
            {
                m_IsCreatedByAGroupStyle = value;
            }
        }

        /// <summary>
        /// Gets whether one of the parent tasks is collapsed.
        /// </summary>
        internal bool HasACollapsedParent
        {
            get
            {
                // Unlike IsHidden, this follows only the logical ParentTask chain, so it stays
                // inside this task's own file and has no guard against a task that is its own
                // parent.
                for (Task T = ParentTask; T != null; T = T.ParentTask)
                {
                    if (T.Collapsed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        
        /// <summary>
        /// Gets whether this task is unassigned.
        /// </summary>
        public bool IsUnassigned
        {
            get
            {
                // The result is stored in _IsUnassigned on every read. Null tasks and summary
                // tasks always give false. Summary is read without a null check, so it must be set
                // for tasks that are not null.
                _IsUnassigned = false;
                if (!IsNull)
                {
                    if (!Summary.Bool)
                    {
                        // Starts true only when assignments exist, so an empty list gives false,
                        // the opposite of Unassigned.
                        bool unassigned = ResourceAssignments.Count > 0;
                        if (unassigned)
                        {
                            foreach (ResourceAssignment ass in ResourceAssignments)
                            {
                                // Any assignment that has both a resource and a task marks the
                                // task as assigned; unlike Unassigned, it does not check that the
                                // assignment's task is this one.
                                if (ass.Resource != null && ass.Task != null)
                                {
                                    unassigned = false;
                                    break;
                                }
                            }
                        }
                        _IsUnassigned = unassigned;
                    }
                }

                return _IsUnassigned;
            }
        }

        /// <summary>
        /// Creates a new instance of the Task class.
        /// </summary>
        /// <param name="_file">Parent MPP file.</param>
        /// <param name="parent">Parent task.</param>
        public Task(MPPFile _file, Task parent)
        {
            // Init runs before the parent and file are stored, so the outline, level and ID steps
            // below find their collections ready. Each Auto* flag of the file decides whether that
            // value is generated here.
            ProgressLineStart = new ProgressLineInfo(this);
            Init();
            this.m_parent = parent;
            this.m_parentfile = _file;
            if (_file.AutoOutlineNumber)
            {
                generateOutlineNumber(_file, parent);
            }

            if (_file.AutoOutlineLevel)
            {
                // Dereferences parent, so with AutoOutlineLevel on a parent is required. For
                // example, a parent at level 2 gives level 3.
                this.OutlineLevel = parent.OutlineLevel + 1;
            }

            if (_file.AutoTaskUniqueID)
            {
                // The unique ID and ID come from the file's TaskUniqueID and TaskID values.
                this.UniqueID = _file.TaskUniqueID;
            }

            if (_file.AutoTaskID)
            {
                this.ID = _file.TaskID;
            }

            this.Status = new MPPStatus(_file);
            // The creation stamp uses local time (DateTime.Now), and new tasks start
            // auto-scheduled.
            this.Created = new MPPDate(_file, DateTime.Now);
            this.TaskMode = new MPPTaskMode(_file, MPPTaskModeEnum.AUTO_SCHEDULED);
        }

        /// <summary>
        /// Builds a top-level task with no parent: with AutoOutlineLevel on, the level is fixed at
        /// 1. Unlike the public constructor, it sets neither Created nor TaskMode.
        /// </summary>
        internal Task(MPPFile _file)
        {
            ProgressLineStart = new ProgressLineInfo(this);
            Init();
            m_parentfile = _file;

            if (_file.AutoOutlineNumber)
            {
                generateOutlineNumber(_file, null);
            }

            if (_file.AutoOutlineLevel)
            {
                this.OutlineLevel = 1;
            }

            if (_file.AutoTaskUniqueID)
            {
                this.UniqueID = _file.TaskUniqueID;
            }

            if (_file.AutoTaskID)
            {
                this.ID = _file.TaskID;
            }

            this.Status = new MPPStatus(_file);
        }

        private void Init()
        {
            // Creates every collection the getters return, so ChildTasks, ResourceAssignments,
            // Styles and the other lists are non-null once any constructor has run.
            m_ResourceGroup = new MPPTextList();
            m_ResourceInitials = new MPPTextList();
            m_ResourceNames = new MPPTextList();
            m_ResourcePhonetics = new MPPTextList();
            m_styles = new ValdeTra.Support.Collections.Hashtable();
            m_children = new ValdeTra.Support.Collections.ArrayList();
            m_assignments = new ValdeTra.Support.Collections.ArrayList();
            // Default row height for Height.
            m_height = 17;

            // Every metric position starts as NaN, so the Metrics-based cases in
            // SetDrawStartFinish return false until real values are stored.
            this.Metrics.BaselineFinish = this.Metrics.BaselineStart = this.Metrics.CompleteThrough = this.Metrics.Deadline = this.Metrics.Finish = this.Metrics.Start = double.NaN;
            this.Metrics.ShapeStart = new ValdeTra.Support.Collections.Hashtable();
            this.Metrics.ShapeMiddle = new ValdeTra.Support.Collections.Hashtable();
            this.Metrics.ShapeFinish = new ValdeTra.Support.Collections.Hashtable();
            m_RollupTasks = new ValdeTra.Support.Collections.ArrayList();
            m_Splits = new ValdeTra.Support.Collections.ArrayList();
            m_BaselineSplits = new ValdeTra.Support.Collections.ArrayList();
            m_TPDList = new TaskTPDCollection(this);
            m_LinkColor = new Hashtable();
            m_LinkRow = new Hashtable();
            m_Highlighted = new ArrayList();
            m_ParentItem = new Hashtable();
            m_islast = false;
            // Replaces the ProgressLineInfo the public constructors assign just before they call
            // Init.
            m_ProgressLineStart = new ProgressLineInfo(this);
            m_Predecessors = new MPPRelationList();
            m_Successors = new MPPRelationList();
        }

        /// <summary>
        /// Gets the list of resource assignments sorted by resource.
        /// </summary>
        public ArrayList ResourceAssignmentsSorted()
        {
            // The sort runs on the list returned by Clone, not on m_assignments, and uses
            // ResourceAssignmentComparer for the order.
            ValdeTra.Support.Collections.ArrayList RAs = (ValdeTra.Support.Collections.ArrayList)m_assignments.Clone();
            RAs.Sort(new ResourceAssignmentComparer());
            return RAs;
        }

        /// <summary>
        /// Sets the drawing properties after it has been drawn in its lane.
        /// </summary>
        /// <param name="mDS">Draw start lane.</param>
        /// <param name="mDF">Draw finish lane.</param>
        /// <param name="mDO">Draw offset.</param>
        /// <param name="mDH">Draw height order.</param>
        /// <param name="mMilestone">Milestone boolean.</param>
        public void SetDrawProps(int mDS, int mDF, MPPPoint mDO, int mDH, bool mMilestone)
        {
            // A DrawStart of 0 counts as unset. After that, calls only widen the span: DrawStart
            // keeps the smaller value and DrawFinish the larger. For example, (10,20) and then
            // (8,15) give 8..20.
            if (DrawStart == 0)
            {
                this.DrawStart = mDS;
            }
            else if (DrawStart > mDS)
            {
                this.DrawStart = mDS;
            }

            if (DrawFinish < mDF)
            {
                this.DrawFinish = mDF;
            }

            DrawOffset = mDO;
            DrawHeight = mDH;
            // Milestones are widened by 5 on each side. This runs on every call after the min/max
            // merge, so repeated milestone calls keep widening the span.
            if (mMilestone)
            {
                DrawStart -= 5;
                DrawFinish += 5;
            }
        }

        /// <summary>
        /// Moves by working days, skipping only Saturdays and Sundays; no other calendar is used.
        /// days 0 returns the date unchanged, and negative values go backward. For example, Friday
        /// +1 gives Monday and Monday -1 gives the previous Friday.
        /// </summary>
        private DateTime AddDays(DateTime date, int days)
        {
            DateTime result = date;
            // Turns days into a positive step count and keeps the direction in inc.
            int inc = days > 0 ? 1 : -1; //future or past?
            days *= inc;
            for (int i = 0; i < days; i++)
            {
                result = result.AddDays(inc);
                // Any weekend day reached is skipped in the same direction before the next step is
                // counted.
                while (result.DayOfWeek == DayOfWeek.Saturday || result.DayOfWeek == DayOfWeek.Sunday)
                {
                    result = result.AddDays(inc);
                }
            }

            return result;
        }

        /// <summary>
        /// Computes where a bar element of a task starts and finishes, in scaled days from the earliest start.
        /// </summary>
        /// <param name="mTask">Task to check.</param>
        /// <param name="mStart">Element at which it begins.</param>
        /// <param name="mFinish">Element at which it ends.</param>
        /// <param name="mStyleFrom">Starting from element type.</param>
        /// <param name="mStyleTo">Ending at element type.</param>
        /// <param name="mStep">Multiplier applied to the computed positions.</param>
        /// <param name="mShowDeadline">Show deadline items.</param>
        /// <returns>True if both the start and the finish are defined.</returns>
        public static bool SetDrawStartFinish(ValdeTra.Mpp.Task mTask, out double mStart, out double mFinish, int mStyleFrom, int mStyleTo, float mStep, bool mShowDeadline)
        {
            // Both start as NaN, so a style code that no case lists leaves the position undefined
            // and the method returns false.
            mStart = double.NaN;
            mFinish = double.NaN;
            // Most cases turn the chosen date into whole days since the file's EarliestStart. For
            // example, Start1 on Mar 5 10:00 with an earliest start of Mar 1 gives 4. Codes 52–65
            // and 282–289 pick the numbered Start/Finish fields, 482–589 the baseline 1–10 dates.
            switch (mStyleFrom)
            {
                case 52:
                    mStart = (mTask.Start1.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 55:
                    mStart = (mTask.Start2.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 58:
                    mStart = (mTask.Start3.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 61:
                    mStart = (mTask.Start4.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 64:
                    mStart = (mTask.Start5.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 282:
                    mStart = (mTask.Start6.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 284:
                    mStart = (mTask.Start7.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 286:
                    mStart = (mTask.Start8.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 288:
                    mStart = (mTask.Start9.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 53:
                    mStart = (mTask.Finish1.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 56:
                    mStart = (mTask.Finish2.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 59:
                    mStart = (mTask.Finish3.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 62:
                    mStart = (mTask.Finish4.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 65:
                    mStart = (mTask.Finish5.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 283:
                    mStart = (mTask.Finish6.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 285:
                    mStart = (mTask.Finish7.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 287:
                    mStart = (mTask.Finish8.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 289:
                    mStart = (mTask.Finish9.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 37:
                    mStart = (mTask.EarlyStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 38:
                    mStart = (mTask.EarlyFinish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 39:
                    mStart = (mTask.LateStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 40:
                    mStart = (mTask.LateFinish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 32:
                    // Starts at the actual start and moves forward by the completed share of the
                    // actual span. For example, actual start at day 2, actual finish at day 12 and
                    // 50% complete give 2 + 10 × 0.5 = 7.
                    mStart = (mTask.ActualStart.Date - mTask.EarliestStart).TotalDays;
                    mStart = (double)mStart + (((double)(mTask.ActualFinish.Date - mTask.ActualStart.Date).TotalDays * (double)mTask.PercentComplete.Percent) / 100.0);

                    break;
                case 116:
                    // Only negative total slack gives a start: Start is moved back by the slack,
                    // cast to int (truncating any fraction) and stepped in working days by
                    // AddDays. Zero or positive slack leaves NaN.
                    if (mTask.TotalSlack.Duration < 0)
                    {
                        mStart = (mTask.AddDays(mTask.Start.Date, (int)mTask.TotalSlack.Duration) - mTask.EarliestStart).TotalDays;
                    }

                    break;
                case 35:
                    // Metrics values are used directly, with no subtraction of EarliestStart, and
                    // are NaN until set, as Init leaves them.
                    mStart = mTask.Metrics.Start;

                    break;
                case 1283:
                    mStart = mTask.ScheduledStart.Date.Subtract(mTask.EarliestStart).TotalDays;

                    break;
                case 1284:
                    mStart = mTask.ScheduledFinish.Date.Subtract(mTask.EarliestStart).TotalDays;

                    break;
                case 41:
                    mStart = (mTask.ActualStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 36:
                    mStart = mTask.Metrics.Finish;

                    break;
                case 119:
                // Codes 119 and 372 both read CompleteThrough.
                case 372:
                    mStart = mTask.Metrics.CompleteThrough;

                    break;
                case 437:
                    mStart = mTask.Metrics.Deadline;

                    break;
                case 43:
                    mStart = mTask.Metrics.BaselineStart;

                    break;
                case 44:
                    mStart = mTask.Metrics.BaselineFinish;

                    break;
                case 516:
                    mStart = (mTask.Baseline4Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 482:
                    mStart = (mTask.Baseline1Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 483:
                    mStart = (mTask.Baseline1Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 493:
                    mStart = (mTask.Baseline2Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 494:
                    mStart = (mTask.Baseline2Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 504:
                    mStart = (mTask.Baseline3Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 505:
                    mStart = (mTask.Baseline3Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 515:
                    mStart = (mTask.Baseline4Start.Date - mTask.EarliestStart).TotalDays;
                    break;
                case 526:
                    mStart = (mTask.Baseline5Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 527:
                    mStart = (mTask.Baseline5Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 544:
                    mStart = (mTask.Baseline6Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 545:
                    mStart = (mTask.Baseline6Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 555:
                    mStart = (mTask.Baseline7Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 556:
                    mStart = (mTask.Baseline7Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 566:
                    mStart = (mTask.Baseline8Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 567:
                    mStart = (mTask.Baseline8Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 577:
                    mStart = (mTask.Baseline9Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 578:
                    mStart = (mTask.Baseline9Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 588:
                    mStart = (mTask.Baseline10Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 589:
                    mStart = (mTask.Baseline10Finish.Date - mTask.EarliestStart).TotalDays;
                    break;
            }

            // Mirrors the start switch with the same codes. The differences are case 32, which
            // uses ActualDuration; cases 21 and 22, which add slack after Finish; and case 116,
            // which leaves the finish undefined.
            switch (mStyleTo)
            {
                case 52:
                    mFinish = (mTask.Start1.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 55:
                    mFinish = (mTask.Start2.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 58:
                    mFinish = (mTask.Start3.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 61:
                    mFinish = (mTask.Start4.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 64:
                    mFinish = (mTask.Start5.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 282:
                    mFinish = (mTask.Start6.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 284:
                    mFinish = (mTask.Start7.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 286:
                    mFinish = (mTask.Start8.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 288:
                    mFinish = (mTask.Start9.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 53:
                    mFinish = (mTask.Finish1.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 56:
                    mFinish = (mTask.Finish2.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 59:
                    mFinish = (mTask.Finish3.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 62:
                    mFinish = (mTask.Finish4.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 65:
                    mFinish = (mTask.Finish5.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 283:
                    mFinish = (mTask.Finish6.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 285:
                    mFinish = (mTask.Finish7.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 287:
                    mFinish = (mTask.Finish8.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 289:
                    mFinish = (mTask.Finish9.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 37:
                    mFinish = (mTask.EarlyStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 38:
                    mFinish = (mTask.EarlyFinish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 39:
                    mFinish = (mTask.LateStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 40:
                    mFinish = (mTask.LateFinish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 32:
                    mFinish = (mTask.ActualStart.Date - mTask.EarliestStart).TotalDays;
                    // Actual start plus the completed share of ActualDuration. For example, start
                    // at day 2, duration 8 and 25% give 2 + 8 × 0.25 = 4.
                    mFinish = mFinish + ((double)mTask.ActualDuration.Duration * (double)mTask.PercentComplete.Percent) / 100.0;

                    break;
                case 21:
                    // FreeSlack is null-checked; its duration, truncated to int, is added after
                    // Finish in working days, and negative slack moves backward.
                    if (mTask.FreeSlack != null)
                    {
                        mFinish = (mTask.AddDays(mTask.Finish.Date, (int)mTask.FreeSlack.Duration) - mTask.EarliestStart).TotalDays;
                    }

                    break;
                case 22:
                    // Only positive total slack extends past Finish; zero or negative slack leaves
                    // the finish undefined.
                    if (mTask.TotalSlack.Duration > 0)
                    {
                        mFinish = (mTask.AddDays(mTask.Finish.Date, (int)mTask.TotalSlack.Duration) - mTask.EarliestStart).TotalDays;
                    }

                    break;
                case 35:
                    mFinish = mTask.Metrics.Start;

                    break;
                case 1283:
                    mFinish = (mTask.ScheduledStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 1284:
                    mFinish = (mTask.ScheduledFinish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 41:
                    mFinish = (mTask.ActualStart.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 36:
                    mFinish = mTask.Metrics.Finish;

                    break;
                case 119:
                case 372:
                    mFinish = mTask.Metrics.CompleteThrough;

                    break;
                case 437:
                    mFinish = mTask.Metrics.Deadline;

                    break;
                case 43:
                    mFinish = mTask.Metrics.BaselineStart;

                    break;
                case 44:
                    mFinish = mTask.Metrics.BaselineFinish;

                    break;
                case 482:
                    mFinish = (mTask.Baseline1Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 483:
                    mFinish = (mTask.Baseline1Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 493:
                    mFinish = (mTask.Baseline2Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 494:
                    mFinish = (mTask.Baseline2Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 504:
                    mFinish = (mTask.Baseline3Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 505:
                    mFinish = (mTask.Baseline3Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 515:
                    mFinish = (mTask.Baseline4Start.Date - mTask.EarliestStart).TotalDays;
                    break;
                case 516:
                    mFinish = (mTask.Baseline4Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 526:
                    mFinish = (mTask.Baseline5Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 527:
                    mFinish = (mTask.Baseline5Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 544:
                    mFinish = (mTask.Baseline6Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 545:
                    mFinish = (mTask.Baseline6Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 555:
                    mFinish = (mTask.Baseline7Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 556:
                    mFinish = (mTask.Baseline7Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 566:
                    mFinish = (mTask.Baseline8Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 567:
                    mFinish = (mTask.Baseline8Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 577:
                    mFinish = (mTask.Baseline9Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 578:
                    mFinish = (mTask.Baseline9Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 588:
                    mFinish = (mTask.Baseline10Start.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 589:
                    mFinish = (mTask.Baseline10Finish.Date - mTask.EarliestStart).TotalDays;

                    break;
                case 116:
                    break;
            }

            // An element running from 437 to 437 is dropped when deadlines are not shown.
            if (!mShowDeadline && mStyleFrom == 437 && mStyleFrom == mStyleTo)
            {
                mStart = double.NaN;
                mFinish = double.NaN;
            }

            // A zero-length element between two different fields is dropped unless the task is a
            // milestone. NaN positions never compare equal, so undefined values skip this check.
            if (mStyleFrom != mStyleTo && mStart == mFinish && !(bool)mTask.Milestone)
            {
                if (mStyleFrom != 437 || mStyleFrom != mStyleTo)
                {
                    mStart = double.NaN;
                    mFinish = double.NaN;
                }
            }

            // Dropped only when both ends fall before EarliestStart; if just one end is negative,
            // the element is kept.
            if (mStart < 0D && mFinish < 0D)
            {
                mStart = double.NaN;
                mFinish = double.NaN;
            }

            if (!double.IsNaN(mStart))
            {
                // Scales the day offset into drawing units. For example, 4 days with mStep 20
                // gives 80.
                mStart = mStart * (double)mStep;
            }

            if (!double.IsNaN(mFinish))
            {
                mFinish = mFinish * (double)mStep;
            }

            // True only when both ends are defined after the checks above. For example, 437→437
            // with mShowDeadline false returns false.
            return !double.IsNaN(mStart) && !double.IsNaN(mFinish);
        }
    }
}
