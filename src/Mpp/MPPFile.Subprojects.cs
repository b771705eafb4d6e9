/*
 * Runs the steps that follow loading a project and merging subprojects into it. Resource
 * processing rebuilds time-phased lists and date spans and then sets IsTPDFinishDateCalculated,
 * which the merge methods clear again. Views, tables, filters and groups are registered by name,
 * with a new entry replacing a matching old one. The outline, WBS, rollup lists and day-offset
 * metrics are derived from task order, outline levels and dates. Subproject merging walks
 * m_allTasks, renumbers IDs and splices the subproject's tasks in after their host task, shifting
 * the unique IDs of tasks, resources, assignments and related records by nSP_DelayCurrent, which
 * then advances by nSP_DelayInc; smaller helpers format currency, convert notes between plain text
 * and RTF, and handle external-link differences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using ValdeTra.Support;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Represents a MSPDI MPP file.
    /// 
    /// An MPP file contains the Tasks, Resources, Assignments and other project information
    /// 
    /// The information in the MPP can be accessed through the collection or iterator of its component objects.
    /// </summary>
    public partial class MPPFile
    {
		/// <summary>
		/// Progress values are plain integers; the subproject merge methods in this class raise 5,
		/// 30, 35, 45, 50 and 60 at fixed points, so a listener sees rising values during one merge
		/// but no final completion value from these methods.
		/// </summary>
		public delegate void LoadProgressChangedDelegate(int e);
		public event LoadProgressChangedDelegate LoadProgressChanged;
		/// <summary>
		/// With no subscribers the event field is null and raising does nothing; being virtual, a
		/// subclass can override this to react before, or instead of, notifying listeners.
		/// </summary>
		protected virtual void OnLoadProgressChanged(int e)
		{
			if (LoadProgressChanged != null)
				LoadProgressChanged(e);
		}
		/// <summary>
		/// Public entry point so code outside the class can report progress; it goes through the
		/// virtual method so any override still applies.
		/// </summary>
		public void RaiseLoadProgressChanged(int e)
		{
			OnLoadProgressChanged(e);
		}

		/// <summary>
		/// Rebuilds resource-side derived data in a fixed order: assignment finish dates first,
		/// then each resource's TPDList and zero-work totals, then the resource pool file by
		/// recursion, then rollups and start/finish spans, then tooltips, and finally
		/// IsTPDFinishDateCalculated and a full recalculateResources pass.
		/// </summary>
		public void reprocessResourceData()
        {
            // Finish dates on every assignment's TPDList are computed here, ahead of the
            // per-resource loop, so they are current by the time each resource clears and rebuilds
            // its own TPDList.
            foreach (ResourceAssignment ra in AllResourceAssignments)
            {
                ra.TPDList.CalculateTPDFinishDates();
            }
            foreach (Resource res in AllResources)
            {
                // Overallocation is reset to false for each resource before its TPDList is
                // rebuilt; nothing in this method sets it back to true.
                res.Overallocated.Bool = (false);
                res.TPDList.Clear();
                res.TPDList.ProcessIntervalItems();
                // Only a resource whose Work exists and is zero gets a total from its assignments,
                // and only assignments with positive work count; for example, assignments with
                // work 8, 0 and 4 add 8 and 4, giving 12. A resource with non-zero Work keeps its
                // value, and a null Work is left null.
                if (res.Work != null && res.Work.Work == 0)
                {
                    foreach (ResourceAssignment ra in res.ResourceAssignments)
                    {
                        if (ra != null)
                        {
                            if (ra.Work.Work > 0) {
                                res.Work += ra.Work;
                            }
                        }
                    }
                }
            }
            // The pool file's assignment finish dates are computed here and then this same method
            // runs on the pool file itself, rebuilding its resources; a pool file that has its own
            // pool is handled by the same path one level down.
            if (HasResourcePool && ResourcePool != null && ResourcePool.RPFile != null)
            {
                foreach (Resource res in ResourcePool.RPFile.AllResources)
                {
                    foreach (ResourceAssignment ra in res.ResourceAssignments)
                    {
                        ra.TPDList.CalculateTPDFinishDates();
                    }
                }
                ResourcePool.RPFile.reprocessResourceData();
            }

            foreach (Resource r in AllResources)
            {
                r.CalculateRollups(false);
                // Missing Start or Finish objects are created first so the lines below can write
                // to Date without a null check.
                if (r.Start == null) { r.Start = new MPPDate(r.ParentFile, DateTime.MinValue); }
                if (r.Finish == null) { r.Finish = new MPPDate(r.ParentFile, DateTime.MaxValue); }

                // Start is seeded with the largest date and Finish with the smallest so the first
                // assignment compared replaces both; a resource with no name, that is not a work
                // resource, or with no assignments keeps Start at MaxValue and Finish at MinValue.
                r.Start.Date = DateTime.MaxValue;
                r.Finish.Date = DateTime.MinValue;
                if ((r.Name != null) && r.IsWork())
                {
                    foreach (ResourceAssignment ra in r.ResourceAssignments)
                    {
                        if (ra.Start.Date < r.Start.Date)
                        {
                            r.Start.Date = ra.Start.Date;
                        }
                        if (ra.Finish.Date > r.Finish.Date)
                        {
                            r.Finish.Date = ra.Finish.Date;
                        }
                        // Tooltips are set here only for assignments of named work resources; the
                        // loop below covers assignments with no resource, and assignments of other
                        // resources get none from this method.
                        ra.SetTooltipText();
                    }
                }
            }

            foreach (ResourceAssignment ra in AllResourceAssignments)
            {
                if (ra.Resource == null) { ra.SetTooltipText(); }
            }

            // The flag is set after all finish dates above are computed and before the final
            // per-resource Calculate pass.
            IsTPDFinishDateCalculated = (true);

            recalculateResources();
        }

        public void recalculateResources()
        {
            // Iterates GetAllResources rather than AllResources and calls Calculate on each entry
            // in turn.
            var allResources = GetAllResources();
            foreach (Resource r in allResources)
            {
                r.Calculate();
            }
        }

        /// <summary>
        /// Registers a view under its name. When a non-empty Global98 file is present, settings are
        /// first copied from the global view of the same screen type, looked up by the localized
        /// name that Lang.HPVDictionary gives for that type. ArrayList.Clone and array Clone copy
        /// only the container, so the view gets its own lists while sharing the style objects with
        /// the global view.
        /// </summary>
        internal virtual void addView(ViewData view)
        {
            if ((Global98 != null) && !Global98.Empty)
            {
                ViewData gView;
                // The Gantt chart view takes the global layout, gridlines, bar styles and text
                // styles unconditionally, replacing whatever it already had.
                if (view.ScreenType == ScreenTypes.GANTT_CHART)
                {
                    //Global
                    string name = Lang.HPVDictionary["kView_Gantt_Chart"].ToString();
                    gView = Global98.Views[name];

                    view.GLayout = gView.GLayout;
                    view.GGridlines = gView.GGridlines;
                    view.BarStyles = (ArrayList)gView.BarStyles.Clone();
                    view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                }
                else if ((view.ScreenType == ScreenTypes.TASK_DETAILS_FORM) || (view.ScreenType == ScreenTypes.TASK_NAME_FORM) || (view.ScreenType == ScreenTypes.RESOURCE_NAME_FORM) || (view.ScreenType == ScreenTypes.RESOURCE_GRAPH)){ }
                else if (view.ScreenType == ScreenTypes.TIMELINE) {
                    // The timeline copies layout and gridlines only when the global file has a
                    // timeline view, and text styles only when the view has none; the four form
                    // and graph screen types checked just before take nothing at all.
                    string name = Lang.HPVDictionary["kView_Timeline"].ToString();

                    if (Global98.Views.ContainsKey(name)) {
                        gView = Global98.Views[name];
                        view.GLayout = gView.GLayout;
                        view.GGridlines = gView.GGridlines;
                        if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                    }
                } else if (view.ScreenType == ScreenTypes.TEAM_PLANNER) {
                    string name = Lang.HPVDictionary["kView_Team_Planner"].ToString();
                    // For the team planner only missing text styles are filled in; any exception
                    // from the lookup or the clone is caught and leaves the view as it was.
                    try {
                        gView = Global98.Views[name];
                        if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                    } catch (Exception ex) {

                    }
                } else if (view.ScreenType == ScreenTypes.RESOURCE_SHEET) {
                    // The resource sheet, resource usage and task usage cases fill in text styles
                    // only when the view has none of its own, leaving layout and gridlines
                    // untouched.
                    string name = Lang.HPVDictionary["kView_Resource_Sheet"].ToString();
                    gView = Global98.Views[name];
                    if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                } else if (view.ScreenType == ScreenTypes.RESOURCE_USAGE) {
                    string name = Lang.HPVDictionary["kView_Resource_Usage"].ToString();
                    gView = Global98.Views[name];
                    if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                } else if (view.ScreenType == ScreenTypes.TASK_USAGE) {
                    string name = Lang.HPVDictionary["kView_Task_Usage"].ToString();
                    gView = Global98.Views[name];
                    if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                } else if (view.ScreenType == ScreenTypes.NETWORK_DIAGRAM) {
                    string name = Lang.HPVDictionary["kView_Network_Diagram"].ToString();
                    gView = Global98.Views[name];
                    // For the network diagram, a view without box styles gets a new empty list
                    // rather than a copy of the global view's styles.
                    if (view.BoxStyles == null || view.BoxStyles.Count == 0) view.BoxStyles = new ArrayList();
                } else if (view.ScreenType == ScreenTypes.CALENDAR) {
                    string name = Lang.HPVDictionary["kView_Calendar"].ToString();
                    gView = Global98.Views[name];
                    // The calendar fills in bar styles and text styles independently, each only
                    // when the view's own is null or empty.
                    if (view.BarStyles == null || view.BarStyles.Count == 0) view.BarStyles = (ArrayList)gView.BarStyles.Clone();
                    if (view.TextStyles == null || view.TextStyles.Length == 0) view.TextStyles = (TextStyle[])gView.TextStyles.Clone();
                }
            }

            // An existing entry with the same name is removed so the new object replaces it under
            // that key; only a name not yet present marks the view as custom, so a replacement
            // keeps whatever IsCustom the incoming view already carries.
            if (m_views.ContainsKey(view.Name))
            {
                m_views.Remove(view.Name);
            }
            else
            {
                view.IsCustom = true;
            }
            m_views.Add(view.Name, view);
        }
        /// <summary>
        /// A table is identified by name together with ResourceFlag, so a task table and a resource
        /// table may share a name. The first match is removed and the new table is appended at the
        /// end, not at the old position; the break stops the enumeration right after the removal so
        /// it does not go on over a changed collection.
        /// </summary>
        internal virtual void addTable(Table table)
        {
            foreach (Table t in m_tables)
            {
                if ((t.Name == table.Name) && (t.ResourceFlag == table.ResourceFlag))
                {
                    m_tables.Remove(t);
                    break;
                }
            }
            m_tables.Add(table);
        }

        /// <summary>
        /// Same replace-then-append rule as addTable, with filters matched on name and Type.
        /// </summary>
        internal virtual void addFilter(Filter filter)
        {
            foreach (Filter t in m_filters)
            {
                if ((t.Name == filter.Name) && (t.Type == filter.Type))
                {
                    m_filters.Remove(t);
                    break;
                }
            }
            m_filters.Add(filter);
        }

        /// <summary>
        /// Same replace-then-append rule, with groups matched on name and Type.
        /// </summary>
        internal virtual void addGroup(Group group)
        {
            foreach (Group t in m_groups)
            {
                if ((t.Name == group.Name) && (t.Type == group.Type))
                {
                    m_groups.Remove(t);
                    break;
                }
            }
            m_groups.Add(group);
        }

        /// <summary>
        /// Adds each leaf task to the RollupTasks list of every ancestor whose Rollup flag is set.
        /// For example, if task C sits under B with Rollup off, and B under A with Rollup on, C is
        /// added only to A's list. Existing lists are not cleared here; the overload taking a flag
        /// clears them first.
        /// </summary>
        public void SetRollupTasks()
        {
            // The task with unique ID 0 has its parent cleared, so an upward walk that reaches it
            // stops there.
            Task prj = getTaskByUniqueID(0);
            if (prj != null)
            {
                prj.ParentTask = (null);
            }

            foreach (Task task in AllTasks)
            {
                if (task.IsNull)
                {
                    continue;
                }

                // Summary tasks and subproject tasks are not rolled up themselves; only
                // descendants that pass this test are.
                if (!(task.Summary.Bool) && !(task.IsSubproject))
                {
                    Task parent = task.ParentTask;
                    while (parent != null)
                    {
                        // Ancestors without Rollup are skipped, but the walk continues past them
                        // to higher levels.
                        if (!(parent.Rollup.Bool))
                        {
                            parent = parent.ParentTask;
                            continue;
                        }
                        parent.RollupTasks.Add(task);
                        parent = parent.ParentTask;
                    }
                }
            }
        }

        public void SetRollupTasks(bool clearExisting)
        {
            if (clearExisting)
            {
                ClearRollupTasks();
            }

            SetRollupTasks();
        }

        /// <summary>
        /// Empties every RollupTasks list, skipping null tasks and tasks whose list is null.
        /// </summary>
        public void ClearRollupTasks()
        {
            foreach (Task t in AllTasks)
            {
                if (t.IsNull)
                {
                    continue;
                }

                if (!(t.RollupTasks == null))
                {
                    t.RollupTasks.Clear();
                }
            }
        }



        /// <summary>
        /// Applies SetMetricsForTask to every entry of AllTasks; null tasks are passed in and left
        /// unchanged there.
        /// </summary>
        internal void SetMetrics()
        {
            foreach (Task mTask in AllTasks)
            {
                SetMetricsForTask(mTask);
            }
        }
        /// <summary>
        /// Converts a task's dates to fractional days counted from midnight of the project start
        /// day, taking the root parent file's start when the task's file has one, so subproject
        /// tasks share the same zero as the top-level project. For example, with a project start of
        /// 08:00 on its first day, a task starting at 12:00 on the following day gets Start 1.5.
        /// </summary>
        public void SetMetricsForTask(Task mTask)
        {
            // Define the start of this project or subproject
            DateTime projectStart = this.ProjectHeader.StartDate;
            if (mTask.ParentFile.RootParentFile != null)
            {
                projectStart = mTask.ParentFile.RootParentFile.ProjectHeader.StartDate;
            }
            // Only the date part is kept, so the time of day of the project start never shifts the
            // offsets.
            DateTime projectStartDay = new DateTime(projectStart.Year, projectStart.Month, projectStart.Day);

            // Calculate task times as float days since day zero for this project

            if (!(mTask.IsNull))
            {
                mTask.Metrics.Start = (mTask.Start.Date - projectStartDay).TotalDays;
                mTask.Metrics.Finish = (mTask.Finish.Date - projectStartDay).TotalDays;

                // A missing deadline, or one equal to DateTime.MinValue, becomes NaN.
                if (mTask.Deadline != null && !(mTask.Deadline.Date == DateTime.MinValue))
                {
                    mTask.Metrics.Deadline = (mTask.Deadline.Date - projectStartDay).TotalDays;
                }
                else
                {
                    mTask.Metrics.Deadline = double.NaN;
                }

                // Baseline offsets are set only when both baseline dates exist and the finish is
                // not before the start; a zero-length baseline still counts, and otherwise both
                // become NaN.
                if ((mTask.BaselineStart != null) && (mTask.BaselineFinish != null) && ((mTask.BaselineFinish.Date - mTask.BaselineStart.Date).Ticks >= 0))
                {
                    mTask.Metrics.BaselineStart = (mTask.BaselineStart.Date - projectStartDay).TotalDays;
                    mTask.Metrics.BaselineFinish = (mTask.BaselineFinish.Date - projectStartDay).TotalDays;
                }
                else
                {
                    mTask.Metrics.BaselineStart = double.NaN;
                    mTask.Metrics.BaselineFinish = double.NaN;
                }

                // The progress point is interpolated linearly between Start and Finish; with Start
                // 2, Finish 6 and 25 percent it is 2 + (4/100)*25 = 3. Zero or missing percent
                // gives NaN.
                if (mTask.PercentComplete != null && mTask.PercentComplete.Percent > 0)
                {
                    mTask.Metrics.CompleteThrough = (mTask.Metrics.Start + ((mTask.Metrics.Finish-mTask.Metrics.Start)/100) * (double)mTask.PercentComplete.Percent);
                }
                else
                {
                    mTask.Metrics.CompleteThrough = double.NaN;
                }
                // Split dates are sorted in place on the task itself, so the offsets come out in
                // ascending order; pos restarts at zero for the baseline splits below.
                mTask.Splits.Sort();
                mTask.Metrics.Splits = new double[mTask.Splits.Count];
                var pos = 0;
                foreach (DateTime date in mTask.Splits)
                {
                    mTask.Metrics.Splits[pos++] = (date - projectStartDay).TotalDays;
                }

                mTask.BaselineSplits.Sort();
                mTask.Metrics.BaselineSplits = new double[mTask.BaselineSplits.Count];
                pos = 0;
                foreach (DateTime date in mTask.BaselineSplits)
                {
                    mTask.Metrics.BaselineSplits[pos++] = (date - projectStartDay).TotalDays;
                }
            }
        }
        /// <summary>
        /// Rebuilds the outline from OutlineLevel and the order of m_allTasks, then resets every
        /// non-timeline view's working lists to all tasks and resources in file order. The state
        /// string names the phase reached, and any exception is rethrown as a new Exception
        /// carrying that phase and the inner message only.
        /// </summary>
        public void updateStructure()
        {
            string state = "";
            try {
                state = "parents";
                // With zero or one task the parent pass is skipped entirely and m_childTasks is
                // left as it was.
                if (m_allTasks.Count > 1) {
                    m_childTasks.Clear();

                    Task t = null;
                    Task lastTask = null;

                    int currLevel;
                    int lastLevel = -1;

                    foreach (Task t_tmp in m_allTasks) {
                        t = t_tmp;
                        // Children are cleared as each task is reached; since children come after
                        // their parent in the list, a parent is cleared before any child is added
                        // to it.
                        t.clearChildTasks();

                        currLevel = t.OutlineLevel;

                        Task parentTask = null;

                        // If the last task exists
                        if (lastTask != null) {
                            // A task at the same level as the previous one is its sibling, and a
                            // deeper task takes the previous task as parent even when the level
                            // jumps by more than one.
                            if (currLevel == lastLevel) {
                                parentTask = lastTask.ParentTask;
                            } else if (currLevel > lastLevel) {
                                parentTask = lastTask;
                            } else {
                                // For a shallower task the walk climbs the previous task's
                                // ancestors until one has a lower level than the current task.
                                // Example with levels 1, 2, 3, 2: the fourth task climbs from the
                                // third to the second (level 2, not lower) and then to the first
                                // (level 1), which becomes its parent. Reaching a task with no
                                // parent leaves parentTask null, making the task top-level.
                                while (true) {
                                    parentTask = lastTask.ParentTask;
                                    if (parentTask != null) {
                                        lastLevel = parentTask.OutlineLevel;
                                        lastTask = parentTask;

                                        if (currLevel <= lastLevel) {
                                            continue;
                                        } else {
                                            break;
                                        }
                                    } else {
                                        break;
                                    }
                                }
                            }
                        }

                        lastTask = t;
                        lastLevel = currLevel;

                        // WBS codes and outline numbers are generated from the parent in this same
                        // pass, so they follow the order of m_allTasks.
                        if (AutoWBS) {
                            t.generateWBS(parentTask);
                        }

                        if (AutoOutlineNumber) {
                            t.generateOutlineNumber(this, parentTask);
                        }

                        // Top-level tasks go into m_childTasks; all others are added to their
                        // parent's children.
                        if (parentTask == null) { m_childTasks.Add(t); } else { parentTask.addChildTask(t); }

                        t.m_parentfile = this;
                    }
                }

                state = "foreach ViewData";
                foreach (ViewData mView in Views.Values) {
                    // A null entry in Views aborts the whole rebuild with an exception, which the
                    // catch below wraps with the current phase.
                    if (mView == null) {
                        throw new Exception("mView in Views.Values is null");
                    }

                    // Timeline views are skipped entirely; every other view has its references
                    // rebound and its filter, sort and auto-filter lists cleared and refilled with
                    // every task and resource, dropping whatever order or subset they held before.
                    if (mView.ScreenType != ScreenTypes.TIMELINE) {
                        // Make sure that all filters, sorts, groups, tables, and views of the active project refers to Tasks / Resource / Assignments / etc in the active project
                        mView.MakeSureOfReferences();

                        mView.m_allTasksViewsFilter.Clear();
                        mView.m_allTasksViewsSortFilter.Clear();
                        mView.m_allTasksViewsSortFilterAutoFilter.Clear();
                        mView.m_allResourcesViewsFilter.Clear();
                        mView.m_allResourcesViewsSortFilter.Clear();

                        foreach (Task task in AllTasks) {
                            mView.m_allTasksViewsFilter.Add(task);
                            mView.m_allTasksViewsSortFilter.Add(task);
                            mView.m_allTasksViewsSortFilterAutoFilter.Add(task);
                        }

                        foreach (Resource res in AllResources) {
                            mView.m_allResourcesViewsFilter.Add(res);
                            mView.m_allResourcesViewsSortFilter.Add(res);
                        }
                    }
                }
            } catch (Exception e1) {
                throw new Exception("MPPFile.updateStructure (" + state + "): " + e1.Message);
            }
        }

		/// <summary>
		/// Builds and imports a subproject file from a stream without merging it into this file;
		/// ProcessSubproject links it to its host task afterwards. It returns null when the stream
		/// is null or when construction or import throws, since any exception is caught.
		/// </summary>
		public MPPFile LoadSubproject(Stream subStream, 
			MPPFile global = null)
        {
            MPPFile subFile = null;
            if (subStream == null) { return subFile; }

            try {
                MPPFile spFile = new MPPFile(subStream, "", Lang, true, global);
                spFile.OptionsViewDate = OptionsViewDate;
                spFile.Import(true);
                // Activity history settings are copied only when enabled here; a disabled history
                // leaves the subproject's own settings.
                if (UserActivityHistory.Enable) {
                    spFile.UserActivityHistory.Enable = (true);
                    spFile.UserActivityHistory.UserName = (UserActivityHistory.UserName);
                }

                // A running offset of zero means no subproject has set it yet, so it is seeded
                // from nSP_DelayStart. The current offset is stored on the subproject as uidDelay
                // and then advanced by nSP_DelayInc; as these steps come after Import, a failed
                // import leaves the offset unchanged.
                if (nSP_DelayCurrent == 0) {
                    nSP_DelayCurrent = nSP_DelayStart;
                }
                spFile.uidDelay = nSP_DelayCurrent;
                nSP_DelayCurrent += nSP_DelayInc;
                subFile = spFile;
            } catch (Exception e) {
            }
            return subFile;
        }
        
        /// <summary>
        /// Links an already loaded subproject to its host task in both directions, marks every
        /// subproject task with subInfo, and turns the host into an expanded, loaded subproject
        /// whose file and hyperlink fields come from subInfo. Unlike the merge overloads below, it
        /// does not renumber tasks or insert them into this file; resources are merged only when
        /// the subproject's _MergeResources is set.
        /// </summary>
        public void ProcessSubproject(MPPFile subFile, SubprojectInfo subInfo, Task subTask)
        {
            subFile.ParentTask = (subTask);
            subInfo.subFile = (subFile);
            subFile.subViews = (new SortedDictionary<string, ViewData>());
            foreach (Task t in subFile.AllTasks)
            {
                t.IsFromSubProject = subInfo;
                t.IsSubprojectTask = true;
            }
            subTask.SubPrjInfo = subInfo;
            subTask.IsSubproject = true;
            subTask.IsSubprojectLoaded = true;

            subTask.SubprojectFile = subInfo.VisiblePath;
            // The same CloudPath value goes into Hyperlink, HyperlinkAddress and HyperlinkHref by
            // chained assignment.
            subTask.Hyperlink = subTask.HyperlinkAddress = subTask.HyperlinkHref = subInfo.CloudPath;
            subTask.Collapsed = false;
            subTask.SetFromSubproject();
            if (subFile._MergeResources) { MergeAllResources(subFile.AllResources); }
        }

        /// <summary>
        /// Inserts a subproject Stream in this MPP file.
        /// </summary>        
        public void LoadSubproject(int _TaskUniqueID, int _OldTaskUniqueID, Stream _SPFile, SubprojectInfo _SPInfo, Lang lang)
        {
            // Forwards with an empty password to the overload that reads the stream with a
            // password.
            LoadSubproject(_TaskUniqueID, _OldTaskUniqueID, _SPFile, _SPInfo, lang, "");
        }


        /// <summary>
        /// Inserts a loaded subproject in this MPP file.
        /// </summary>
        /// <param name="mSPFile">the loaded subproject file</param>
        /// <param name="_TaskUniqueID">the task unique ID of the task that is the subproject</param>
        /// <param name="_OldTaskUniqueID">the old unique ID of the task that is the subproject (-1 for none)</param>
        /// <param name="lang">the Lang object in which the mpp file format is written</param>        
        public void LoadSubproject(MPPFile mSPFile, int _TaskUniqueID, int _OldTaskUniqueID, SubprojectInfo _SPInfo, Lang lang, String _Password)
        {
            RaiseLoadProgressChanged(30);
            if (mSPFile != null)
            {
                // Registration in SubProjects replaces any file already stored for the same
                // SubprojectInfo key.
                if (SubProjects.ContainsKey(_SPInfo))
                {
                    SubProjects[_SPInfo] = mSPFile;
                }
                else
                {
                    SubProjects.Add(_SPInfo, mSPFile);
                }
            }

            if (nSP_DelayCurrent == 0)
            {
                nSP_DelayCurrent = nSP_DelayStart;
            }

            TaskComparer comparer = new TaskComparer();
            Task taskToModify = getTaskByUniqueID(_TaskUniqueID);
            Task taskAhead = null;

            // delay is the host task's ID on entry; the loop below renumbers every task in
            // m_allTasks to its index plus delay.
            int delay = taskToModify.ID;
            int c = 0;

            ValdeTra.Support.Collections.SortedList saveResources = new ValdeTra.Support.Collections.SortedList();

            Resource rs;
            // Only resources with a positive unique ID are taken. With MergeResources, a
            // subproject resource matching a local one on name, resource type and group is not
            // added; its shifted unique ID is instead mapped to the local resource in
            // saveResources for the assignment step below. Unmatched resources, and all of them
            // when merging is off, are appended with their shifted unique ID.
            for (int i = 0; i < mSPFile.AllResources.Count; i++)
            {
                rs = (Resource)mSPFile.AllResources[i];
                if (rs.UniqueID > 0)
                {
                    if (MergeResources)
                    {
                        bool found = false;
                        
                        rs.UniqueID += nSP_DelayCurrent;

                        foreach (Resource r_local in AllResources)
                        {
                            if (r_local.Name == rs.Name && r_local.Type.ResourceType == rs.Type.ResourceType && r_local.Group == rs.Group)
                            {
                                saveResources.Add(rs.UniqueID, r_local);
                                found = true;
                                break;
                            }
                        }

                        if (found == false)
                        {
                            AllResources.Add(rs);
                        }
                    }
                    else 
                    {
                        rs.UniqueID += nSP_DelayCurrent;
                        AllResources.Add(rs);
                    }
                }
            }
            RaiseLoadProgressChanged(35);

            // The loop walks m_allTasks by index while the list grows. Tasks before the host only
            // get new IDs. At the host, the subproject's tasks are sorted with TaskComparer and
            // inserted right after it, and the index then steps past the last one inserted.
            // Example: host at index 4 with two subproject tasks; they go to indexes 5 and 6 with
            // IDs delay+5 and delay+6, and c resumes at 7 with the task that used to follow the
            // host.
            while (c < m_allTasks.Count)
            {
                taskAhead = (Task)m_allTasks[c];
                int currTaskID = taskAhead.ID;
                taskAhead.ID = c + delay;
                
                // An ID already present in TasksIDs is overwritten, since renumbering reuses
                // existing IDs.
                if (TasksIDs.Contains(taskAhead.ID))
                {
                    TasksIDs[taskAhead.ID] = taskAhead;
                }
                else
                {
                    TasksIDs.Add(taskAhead.ID, taskAhead);
                }
                if (taskToModify.UniqueID != taskAhead.UniqueID)
                {
                    c++;
                }
                else
                {
                    mSPFile.m_allTasks.Sort(comparer);

                    for (int i2 = 0; i2 < mSPFile.m_allTasks.Count; i2++)
                    {
                        Task currTask = (Task)mSPFile.m_allTasks[i2];
                        // Tasks with a unique ID of 0 or less are not inserted.
                        if (currTask.UniqueID > 0)
                        {
                            c++;
                            var ta = currTask.ID;
                            currTask.UniqueID += nSP_DelayCurrent;
                            // VisibleID keeps the ID the task had in its own file before it takes
                            // the merged ID.
                            currTask.VisibleID = currTask.ID;
                            currTask.ID = c + delay;
                            currTask.ParentFile = this;
                            // Only top-level subproject tasks are parented to the host; deeper
                            // ones keep their parents within the subproject. Levels are shifted by
                            // the host's level, so under a host at level 2 a level-1 task becomes
                            // level 3.
                            if (currTask.OutlineLevel == 1)
                                currTask.ParentTask = taskAhead;
                            currTask.OutlineLevel += taskAhead.OutlineLevel;
                            currTask.IsFromSubProject = _SPInfo;
                            m_allTasks.Insert(c, currTask);
                            TasksUniqueIDs.Add(currTask.UniqueID, currTask);

                            if (TasksIDs.Contains(currTask.ID))
                            {
                                TasksIDs[currTask.ID] = currTask;
                            }
                            else 
                            {
                                TasksIDs.Add(currTask.ID, currTask);
                            }
                            // Predecessor and successor relations of the moved task are rebound to
                            // this file.
                            if (currTask.Predecessors != null)
                            {
                                foreach (MPPRelation rel in currTask.Predecessors.iterator())
                                {
                                    rel.ParentFile = (this);
                                }
                            }
                            if (currTask.Successors != null)
                            {
                                foreach (MPPRelation rel in currTask.Successors.iterator())
                                {
                                    rel.ParentFile = (this);
                                }
                            }

                            // Link colours are recomputed for every view of this file; the stream
                            // overload below does not do this.
                            foreach (String viewName in Views.Keys)
                            {
                                currTask.SetLinksColor(this, viewName);
                            }
                        }
                    }
                    c++;
                }
            }
            RaiseLoadProgressChanged(45);

            ResourceAssignment resAss;
            // Every subproject assignment moves to this file with a shifted assignment unique ID.
            // A positive resource unique ID is shifted the same way so it matches the keys in
            // saveResources; when a match exists, the assignment is repointed to the local
            // resource's ID and unique ID.
            for (int i = 0; i < mSPFile.AllResourceAssignments.Count; i++)
            {
                resAss = (ResourceAssignment)mSPFile.AllResourceAssignments[i];
                resAss.ParentFile = this;
                resAss.AssignmentUniqueID += nSP_DelayCurrent;
                if (resAss.ResourceUniqueID > 0)
                {
                    resAss.ResourceUniqueID += nSP_DelayCurrent;
                    if (MergeResources && saveResources.ContainsKey(resAss.ResourceUniqueID))
                    {
                        Resource rssave = (Resource)saveResources[resAss.ResourceUniqueID];
                        resAss.ResourceID = rssave.ID;
                        resAss.ResourceUniqueID = rssave.UniqueID;
                        rssave.ResourceAssignments.Add(resAss); // We need to re-search "new" resource
                    }
                }
                AllResourceAssignments.Add(resAss);
            }
            RaiseLoadProgressChanged(50);
            MPXTaskSplit spl;
            // Baseline split task references get the same shift as the task unique IDs above.
            for (int i = 0; i < mSPFile.BaselineTaskSplits.Count; i++)
            {
                spl = mSPFile.BaselineTaskSplits[i];
                spl.TaskId += nSP_DelayCurrent;
            }

            // Nested subproject records are shifted and registered in this file under their
            // shifted task unique ID.
            for (int i = 0; i < mSPFile.SubProjectsInfo.Count; i++)
            {
                SubprojectInfo subInfo = (SubprojectInfo)mSPFile.SubProjectsInfo.GetByIndex(i);
                subInfo.TaskUniqueId += nSP_DelayCurrent;
                SubProjectsInfo.Add(subInfo.TaskUniqueId, subInfo);
            }

            // The host becomes an expanded, loaded summary task.
            taskToModify.IsSubprojectLoaded = (true);
            taskToModify.Summary.Bool = (true);
            taskToModify.Collapsed = (false);
            RaiseLoadProgressChanged(60);
            // The subproject file takes this file's Options, and finish dates are marked as not
            // computed; reprocessResourceData is the method that sets the flag again.
            mSPFile.Options = Options;
            IsTPDFinishDateCalculated = (false);
            nSP_DelayCurrent += nSP_DelayInc;
        }
        /// <summary>
        /// Merges a subproject read from a stream, following the same steps as the overload above
        /// that takes a built file: registration, resource merge, task insertion after the host,
        /// assignment repointing and ID shifts. The only step it leaves out is recomputing link
        /// colours per view.
        /// </summary>
        public void LoadSubproject(int _TaskUniqueID, int _OldTaskUniqueID, Stream _SPFile, SubprojectInfo _SPInfo, Lang lang,String _Password)
        {
            RaiseLoadProgressChanged(5);
            // The file is built from the stream here, in the given language and with the given
            // password, and registered only when the stream is non-null.
            MPPFile mSPFile = new MPPFile(_SPFile, _Password, lang, false, null);
            mSPFile.OptionsViewDate = (OptionsViewDate);

            RaiseLoadProgressChanged(30);
            if (_SPFile != null)
            {
                if (SubProjects.ContainsKey(_SPInfo))
                {
                    SubProjects[_SPInfo] = mSPFile;
                }
                else
                {
                    SubProjects.Add(_SPInfo, mSPFile);
                }
            }

            if (nSP_DelayCurrent == 0)
            {
                nSP_DelayCurrent = nSP_DelayStart;
            }

            TaskComparer comparer = new TaskComparer();
            Task taskToModify = getTaskByUniqueID(_TaskUniqueID);
            Task taskAhead = null;

            // delay and the renumbering walk below work exactly as in the built-file overload,
            // including its index example.
            int delay = taskToModify.ID;
            int c = 0;

            ValdeTra.Support.Collections.SortedList saveResources = new ValdeTra.Support.Collections.SortedList();

            Resource rs;
            for (int i = 0; i < mSPFile.AllResources.Count; i++)
            {
                rs = (Resource)mSPFile.AllResources[i];
                if (rs.UniqueID > 0)
                {
                    if (MergeResources)
                    {
                        bool found = false;

                        rs.UniqueID += nSP_DelayCurrent;

                        foreach (Resource r_local in AllResources)
                        {
                            // Matching on name, resource type and group decides whether a
                            // subproject resource is folded into a local one or appended.
                            if (r_local.Name == rs.Name && r_local.Type.ResourceType == rs.Type.ResourceType && r_local.Group == rs.Group)
                            {
                                saveResources.Add(rs.UniqueID, r_local);
                                found = true;
                                break;
                            }
                        }

                        if (found == false)
                        {
                            AllResources.Add(rs);
                        }
                    }
                    else
                    {
                        rs.UniqueID += nSP_DelayCurrent;
                        AllResources.Add(rs);
                    }
                }
            }
            RaiseLoadProgressChanged(35);

            while (c < m_allTasks.Count)
            {
                taskAhead = (Task)m_allTasks[c];
                int currTaskID = taskAhead.ID;
                taskAhead.ID = c + delay;

                if (TasksIDs.Contains(taskAhead.ID))
                {
                    TasksIDs[taskAhead.ID] = taskAhead;
                }
                else
                {
                    TasksIDs.Add(taskAhead.ID, taskAhead);
                }
                if (taskToModify.UniqueID != taskAhead.UniqueID)
                {
                    c++;
                }
                else
                {
                    mSPFile.m_allTasks.Sort(comparer);

                    for (int i2 = 0; i2 < mSPFile.m_allTasks.Count; i2++)
                    {
                        Task currTask = (Task)mSPFile.m_allTasks[i2];
                        if (currTask.UniqueID > 0)
                        {
                            c++;
                            var ta = currTask.ID;
                            // Unique IDs are shifted before insertion so TasksUniqueIDs receives
                            // the merged value, not the subproject's own.
                            currTask.UniqueID += nSP_DelayCurrent;
                            currTask.VisibleID = currTask.ID;
                            currTask.ID = c + delay;
                            currTask.ParentFile = this;
                            if (currTask.OutlineLevel == 1)
                                currTask.ParentTask = taskAhead;
                            currTask.OutlineLevel += taskAhead.OutlineLevel;
                            currTask.IsFromSubProject = _SPInfo;
                            m_allTasks.Insert(c, currTask);
                            TasksUniqueIDs.Add(currTask.UniqueID, currTask);

                            if (TasksIDs.Contains(currTask.ID))
                            {
                                TasksIDs[currTask.ID] = currTask;
                            }
                            else
                            {
                                TasksIDs.Add(currTask.ID, currTask);
                            }
                            if (currTask.Predecessors != null)
                            {
                                foreach (MPPRelation rel in currTask.Predecessors.iterator())
                                {
                                    rel.ParentFile = (this);
                                }
                            }
                            if (currTask.Successors != null)
                            {
                                foreach (MPPRelation rel in currTask.Successors.iterator())
                                {
                                    rel.ParentFile = (this);
                                }
                            }
                        }
                    }
                    c++;
                }
            }
            RaiseLoadProgressChanged(45);

            ResourceAssignment resAss;
            for (int i = 0; i < mSPFile.AllResourceAssignments.Count; i++)
            {
                resAss = (ResourceAssignment)mSPFile.AllResourceAssignments[i];
                resAss.ParentFile = this;
                resAss.AssignmentUniqueID += nSP_DelayCurrent;
                if (resAss.ResourceUniqueID > 0)
                {
                    resAss.ResourceUniqueID += nSP_DelayCurrent;
                    // A shifted resource unique ID found in saveResources means the resource was
                    // folded into a local one above, so the assignment follows it.
                    if (MergeResources && saveResources.ContainsKey(resAss.ResourceUniqueID))
                    {
                        Resource rssave = (Resource)saveResources[resAss.ResourceUniqueID];
                        resAss.ResourceID = rssave.ID;
                        resAss.ResourceUniqueID = rssave.UniqueID;
                        rssave.ResourceAssignments.Add(resAss); // We need to re-search "new" resource
                    }
                }
                AllResourceAssignments.Add(resAss);
            }
            RaiseLoadProgressChanged(50);
            MPXTaskSplit spl;
            for (int i = 0; i < mSPFile.BaselineTaskSplits.Count; i++)
            {
                spl = mSPFile.BaselineTaskSplits[i];
                spl.TaskId += nSP_DelayCurrent;
            }

            for (int i = 0; i < mSPFile.SubProjectsInfo.Count; i++)
            {
                SubprojectInfo subInfo = (SubprojectInfo)mSPFile.SubProjectsInfo.GetByIndex(i);
                subInfo.TaskUniqueId += nSP_DelayCurrent;
                SubProjectsInfo.Add(subInfo.TaskUniqueId, subInfo);
            }

            taskToModify.IsSubprojectLoaded = (true);
            taskToModify.Summary.Bool = (true);
            taskToModify.Collapsed = (false);
            RaiseLoadProgressChanged(60);
            mSPFile.Options = Options;
            IsTPDFinishDateCalculated = (false);
            // Advancing the offset last means everything in this merge used the same shift.
            nSP_DelayCurrent += nSP_DelayInc;
        }
        /// <summary>
        /// Loads the resource pool file
        /// </summary>
        /// <param name="resourcePoolStream">the stream of the resource pool MPP file</param>
        /// <param name="resourcePoolFile">the name of the resource pool MPP file</param>
        /// <exception cref="MPPException">if errors occur while parsing the file</exception>
        public void LoadResourcePool(Stream resourcePoolStream, String resourcePoolFile)
        {
            try
            {
                if (ResourcePool.RPFile == null)
                {
                    // Finish dates are marked as not computed only when the pool file is first
                    // created.
                    IsTPDFinishDateCalculated = (false);
                    ResourcePool.RPFile = (new MPPFile(resourcePoolFile, 53199, Lang, null));
                    ResourcePool.RPFile.OptionsViewDate = (OptionsViewDate);
                }

                ResourcePool.RPFile.Reprocess(resourcePoolStream);

                // Check date limits to compute right graphics
                if (ProjectHeader.StartDate.CompareTo(ResourcePool.RPFile.ProjectHeader.StartDate) > 0)
                {
                    // The start only moves earlier and the finish only later, so the range never
                    // narrows.
                    ProjectHeader.StartDate = ResourcePool.RPFile.ProjectHeader.StartDate;
                }
                if (ProjectHeader.FinishDate.CompareTo(ResourcePool.RPFile.ProjectHeader.FinishDate) < 0)
                {
                    ProjectHeader.FinishDate = ResourcePool.RPFile.ProjectHeader.FinishDate;
                }
            }
            catch (MPPPasswordException p) {
                throw p;
            }
            catch (Exception e)
            {
                throw new Exception("LoadResourcePool: " + e.Message);
            }
        }


        /// <summary>
        /// Linear search returning the first view with the ID, skipping null entries, or null when
        /// none matches.
        /// </summary>
        internal ViewData GetViewByID(int id)
        {
            ViewData r = null;
            foreach (ViewData view in Views.Values)
            {
                if (view != null && view.ID == id)
                {
                    r = view;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Same first-match search over m_filters, returning null when none matches.
        /// </summary>
        internal Filter GetFilterByID(int id)
        {
            Filter r = null;
            foreach (Filter filter in m_filters)
            {
                if (filter != null && filter.ID == id)
                {
                    r = filter;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Rebuilds CurrencyFormat from CurrencySettings and refreshes the cost text stored for
        /// cost-resource assignments. The culture's format is cloned because Clone gives a writable
        /// copy, leaving the culture itself unchanged.
        /// </summary>
        public void UpdateCurrencyFormat(String oldSymbol = "")
        {
            System.Globalization.NumberFormatInfo numberFormat = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
            numberFormat.CurrencySymbol = CurrencySettings.CurrencySymbol; 
            numberFormat.CurrencyDecimalDigits = CurrencySettings.CurrencyDigits;
            numberFormat.CurrencyPositivePattern = CurrencySettings.SymbolPosition;
            // SymbolPosition is used directly as the positive pattern index, and each value from 0
            // to 3 picks a matching negative pattern; any other value keeps the culture's negative
            // pattern.
            switch (CurrencySettings.SymbolPosition)
            {
                case 0:
                    numberFormat.CurrencyNegativePattern = 0;
                    break;
                case 1:
                    numberFormat.CurrencyNegativePattern = 4; // 'stripped out -'
                    break;
                case 2:
                    numberFormat.CurrencyNegativePattern = 14; //'space before -'
                    break;
                case 3:
                    numberFormat.CurrencyNegativePattern = 15; // 'space after -'
                    break;
            }
            // Defaults for now
            numberFormat.NumberDecimalDigits = 2;
            numberFormat.PercentDecimalDigits = 0;
            numberFormat.PercentPositivePattern = 1;
            numberFormat.PercentNegativePattern = 1;

            CurrencyFormat = numberFormat;
            // For each assignment of a cost resource, the cost text in the task's ResourceNames is
            // rewritten under the resource name. A non-zero cost is written from its own value; a
            // zero cost falls back to re-reading the stored text when both that text and oldSymbol
            // are non-empty.
            foreach (ResourceAssignment resAss in AllResourceAssignments) {
                if (resAss != null) {
                    if (resAss.Resource != null) {
                        if (resAss.Resource.IsCost()) {

                            String costToCheck = resAss.Task.ResourceNames.GetExtData(resAss.ResourceName);
                            if (resAss.Cost.Cost != 0.0m) {
                                resAss.Task.ResourceNames.SetExtData(resAss.ResourceName, resAss.Cost.ToString());
                            } else if (costToCheck != String.Empty && oldSymbol != String.Empty) {
                                // The old symbol is stripped and the rest parsed with the current
                                // culture, then written back through MPPCost; for example "$12.50"
                                // with oldSymbol "$" is parsed as 12.50. A parse failure is caught
                                // and leaves the stored text as it was.
                                try {
                                    decimal costValue = decimal.Parse(costToCheck.Replace(oldSymbol, "").Trim());
                                    MPPCost costVal = new MPPCost(this, costValue);
                                    resAss.Task.ResourceNames.SetExtData(resAss.ResourceName, costVal.ToString());
                                } catch { }
                            }
                        }
                    }
                }
            }
        }

        public static String RtfToText(String rtf)
        {
            return RichTextStripper.StripRichTextFormat(rtf);
        }

        /// <summary>
        /// Wraps text in a fixed RTF document with one font table entry and font size 16
        /// half-points, that is 8 points, ending the text with a single \par. Doubled braces are
        /// String.Format escapes for literal braces. The text is inserted as given, so backslashes
        /// and braces must already be escaped; GetNotesRTF does that before calling here.
        /// </summary>
        public static String TextToRtf(String text)
        {
            // We don't care what text is being entered. If it comes through without special formatting
            // we format it as RTF, for sake of consistency
            return String.Format("{{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang2057{{\\fonttbl{{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs16 {0}\\par\r\n}}", text);
        }

        // Ensures that the text coming in is RTFified, and that character escapes are handled
        public String GetNotesRTF(String input)
        {
            // Null or empty input gives null, not an empty RTF document.
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            // Backslashes are escaped before braces; the other order would double the backslashes
            // just placed in front of each brace.
            var msg = new StringBuilder(input);
            // according to RTF format, we have to escape some characters.
            msg.Replace(@"\", @"\\");
            msg.Replace("{", @"\{");
            msg.Replace("}", @"\}");

            // actual replacement happens here so original message is not destroyed
            var msgConv = new StringBuilder();
            String str = msg.ToString();

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];

                if (c <= 127)
                {
                    if (c == 0xa)
                    { // \n is 0xa, and at this point we need to write "\par" followed by an actual carriage return and line feed
                        msgConv.Append(@"\par");
                        msgConv.Append((char)13);
                        msgConv.Append(c);
                    }
                    else {
                        msgConv.Append(c);
                    }
                }
                else {
                    // RTF takes \uN as a signed 16-bit value: characters above 32767 go negative.
                    msgConv.Append(@"\u" + (short)c + '?');
                }
            }
            // The escaped text is then wrapped by TextToRtf.
            return TextToRtf(msgConv.ToString());
        }

        // Accepts all difference in external links
        public void AcceptAllDifferences()
        {
            // Without any external linked tasks this does nothing; otherwise every link of every
            // linked task accepts its differences.
            if (ExternalLinkedTasks == null) { return; }
            foreach (ExternalLinkedTask linkedTask in ExternalLinkedTasks.Values)
            {
                foreach (ExternalLink link in linkedTask.ExternalLinks)
                {
                    link.AcceptDifferences();
                }
            }
        }

        // Determines if there are visible differences in External links
        public Boolean HasVisibleDifferences()
        {
            // Returns true at the first link reporting visible differences, and false when there
            // are none or the dictionary is null.
            if (ExternalLinkedTasks == null) { return false; }
            foreach (ExternalLinkedTask linkedTask in ExternalLinkedTasks.Values) {
                foreach (ExternalLink link in linkedTask.ExternalLinks)
                {
                    if (link.HasVisibleDifferences)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
