/*
 * Extends MPPFile with helpers and the step that turns a freshly loaded or blank project into a
 * working one. The outline helpers assume m_allTasks keeps every task's descendants in one
 * contiguous run right after it, each with a deeper OutlineLevel. A scan therefore stops at the
 * first later task whose level is not deeper. Import first resets the ID counters. For the blank
 * "Project1" file it sets up dates and tables. Otherwise it walks tasks, resources, assignments,
 * calendars and relations, raising each counter to the largest loaded ID and filling defaults. It
 * then swaps in the global tables and views and recalculates the project.
 */
using System.IO.Compression;
using ValdeTra.Support.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using SPTask = System.Threading.Tasks.Task;
using ValdeTra.src.mpp.Agile;
using ValdeTra.src.schedule.PDM;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// This function removes child tasks of the specified task from the specified List
        /// </summary>
        /// <param name="parent">Parent Task</param>
        /// <param name="List">List of tasks</param>
        public void RemoveChildTasksFromTheList(Task parent, ArrayList List)
        {
            // Finds the parent's place in the full outline; its descendants are the tasks that
            // follow it there.
            int indexOfParentInAllTasks = m_allTasks.IndexOf(parent);
            int indexOfParentInTheList = List.IndexOf(parent);

            // If the parent is not in m_allTasks, the list is left untouched.
            if (indexOfParentInAllTasks != -1)
            {
                Task child;
                for (int ii = (indexOfParentInAllTasks + 1); ii < m_allTasks.Count; ii++)
                {
                    child = (Task)m_allTasks[ii];

                    // The scan ends at the first task that is not deeper than the parent. Example:
                    // parent at level 2 at index 5, indexes 6 and 7 at level 3, index 8 at level
                    // 2. Tasks 6 and 7 are removed and the loop stops at 8.
                    if (child.OutlineLevel <= parent.OutlineLevel)
                    {
                        break;
                    }

                    // All descendants are removed, not only direct children; a descendant that is
                    // not in List is skipped, since ArrayList.Remove ignores missing items.
                    List.Remove(child);
                }
            }
        }

        /// <summary>
        /// This function adds child tasks of the specified task into the specified List
        /// </summary>
        /// <param name="parent">Parent Task</param>
        /// <param name="List">List of tasks</param>
        /// <param name="View">View</param>
        public void AddChildTasksToTheList(Task parent, ArrayList List, ViewData View)
        {
            // Same contiguous-run scan as RemoveChildTasksFromTheList. Here the parent's position
            // in List also sets where the children go.
            int indexOfParentInAllTasks = m_allTasks.IndexOf(parent);
            int indexOfParentInTheList = List.IndexOf(parent);

            if (indexOfParentInAllTasks != -1)
            {
                Task child;
                for (int ii = (indexOfParentInAllTasks + 1); ii < m_allTasks.Count; ii++)
                {
                    child = (Task)m_allTasks[ii];

                    if (child.OutlineLevel <= parent.OutlineLevel)
                    {
                        break;
                    }

                    // Each child keeps its distance from the parent. Example: parent at List index
                    // 3 and m_allTasks index 10; the task at 11 goes to List index 4 and the task
                    // at 12 to index 5. If the parent is not in List, the index is -1, so the
                    // children are inserted from position 0.
                    List.Insert(indexOfParentInTheList + (ii - indexOfParentInAllTasks), child);
                    // Stores the child's parent under this view's name, so each view can keep its
                    // own parent mapping.
                    child.ParentItem[View.Name] = child.ParentTask;
                }
            }
        }

        /// <summary>
        /// This function return the sum of all children by calculating the outline levels from parent task
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public int NumberOfChildrenForTaskByOutlineLevel(Task parent)
        {
            // Counts every descendant, including grandchildren, not just direct children.
            int indexOfParentInAllTasks = m_allTasks.IndexOf(parent);

            if (indexOfParentInAllTasks != -1)
            {
                for (int ii = (indexOfParentInAllTasks + 1); ii < m_allTasks.Count; ii++)
                {
                    if (((Task)m_allTasks[ii]).OutlineLevel <= parent.OutlineLevel)
                    {
                        // The first task not deeper than the parent ends the run. Example: parent
                        // at index 4, first such task at 7, giving 7 - 4 - 1 = 2.
                        return (ii - indexOfParentInAllTasks) - 1;
                    }
                }

                // The run reaches the end of the list. Example: 10 tasks with the parent at index
                // 6 gives 10 - 6 - 1 = 3.
                return (m_allTasks.Count - indexOfParentInAllTasks) - 1;
            }

            // A task missing from m_allTasks counts as having no children.
            return 0;
        }

        /// <summary>
        /// This function return the project name from the specified path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string GetProjectFromPath(string path)
        {
            string projectFile = path;

            if (!string.IsNullOrEmpty(path))
            {
                // Only a backslash separates folders here; a path with forward slashes alone, or
                // with no folder part, is returned unchanged.
                int dotLastIndex = path.LastIndexOf(".");
                int slashLastIndex = path.LastIndexOf("\\");

                // The dot must come after the last backslash, so a dot in a folder name does not
                // cut the result. Example: "C:\plans\alpha.mpp" gives "alpha".
                if (dotLastIndex > slashLastIndex && slashLastIndex > -1)
                {
                    projectFile = path.Substring(slashLastIndex + 1, dotLastIndex - slashLastIndex - 1);
                }
            }

            return projectFile;
        }

        // This functions sets the pageSetup TimescaleDateRange fields for files mspdi created from Excel
        private void SetPageSetupTimescaleDateRangeValues()
        {
            // Without a project header there are no dates to compare, so the timescale type is
            // left as it is.
            if (ProjectHeader == null)
            {
                return;
            }
            // Both range ends must be set; if either is still DateTime.MinValue, the type falls
            // through to All.
            if (PageSetupTimescaleDateRangeStart != DateTime.MinValue && PageSetupTimescaleDateRangeFinish != DateTime.MinValue)
            {
                // For files created from Excel, the TimescaleDateRangeFrom is normally equals Project start date and TimescaleDateRangeTo - Project Finish date 
                // And if it is not the case fo the file genereted from Excel, set Timescale to All Dates
                if (PageSetupTimescaleDateRangeStart != ProjectHeader.StartDate || PageSetupTimescaleDateRangeFinish != ProjectHeader.FinishDate)
                {
                    // A range that differs from the project's own start or finish is kept as an
                    // explicit Dates range.
                    PageSetupTimescaleType = Mpp.PageSetupTimescaleType.Dates;
                    return;
                }
            }
            // Reached when a range end is unset, or when the range matches the project start and
            // finish exactly.
            PageSetupTimescaleType = Mpp.PageSetupTimescaleType.All;
        }

        public void AddLink(Task fTask, Task lTask, RelationEnum type, MPPDuration lag)
        {
            // fTask is the predecessor and lTask the successor. Each side gets its own relation
            // record, pointed at the other task, with the same type and lag.
            MPPRelation predecessor = lTask.addPredecessor(fTask, this);
            predecessor.Type = type;
            predecessor.RelTask = fTask;
            predecessor.Duration = lag;

            MPPRelation successor = fTask.addSuccessor(lTask, this);
            successor.Type = type;
            successor.RelTask = lTask;
            successor.Duration = lag;

            // Assigned after both relations exist, so the UniqueID-based link properties reflect
            // the new link.
            lTask.UniqueIDPredecessors = lTask.Predecessors;
            fTask.UniqueIDSuccessors = fTask.Successors;
        }

        public bool HasPasteTasks()
        {
            return PasteTasks.Count > 0;
        }

        public bool HasPasteResources()
        {
            return PasteResources.Count > 0;
        }

        public bool HasTasksWithSubprjInfo()
        {
            return AllTasks.Cast<Task>().Any(t => t.SubPrjInfo != null);
        }

        public bool HasSubsprojects()
        {
            // Stricter than HasTasksWithSubprjInfo: the subproject info must also carry a subFile.
            return AllTasks.Cast<Task>().Any(t => t.SubPrjInfo != null && t.SubPrjInfo.subFile != null);
        }

        public bool IsDefault
        {
            get
            {
                // The comparison is exact and case-sensitive; Import uses the same "Project1" name
                // to choose the blank-project path.
                return mFileName == "Project1";
            }
        }

        public bool IsSample
        {
            get
            {
                return mFileName == "sample";
            }
        }

        public bool IsTemplate
        {
            get
            {
                return mFileName == "template";
            }
        }

        public Action<Task, int, string> TaskSetFieldAction { get; set; }

        public ViewData DefaultView
        {
            get
            {
                return defaultView;
            }
        }

        internal MPPFile VisibleParent
        {
            get
            {
                MPPFile file = this;

                // A file reached through a task's ParentFile is followed upward until a file with
                // no ParentTask is found; that topmost file is returned.
                while (file.ParentTask != null)
                {
                    file = file.ParentTask.ParentFile;
                }

                return file;
            }
        }

        public void Import(Boolean mergeResources = false)
        {
            // Merging is on if either the argument or MasterMergeResources asks for it; the flag
            // is also read at the end of Import.
            _MergeResources = mergeResources || MasterMergeResources;
            undoManager = new UndoRedo(this);
            // During import every alert type is answered with 1.
            alert = delegate (AlertType type) { return 1; };

            // Counters start at zero and are raised below to the largest loaded IDs, so IDs handed
            // out later continue above them.
            m_taskUniqueID = 0;
            m_taskID = 0;
            m_resourceUniqueID = 0;
            m_resourceID = 0;
            // The assignment counter starts at this floor and only rises if a loaded assignment
            // has a larger unique ID.
            m_resourceAssignmentUniqueID = 1048576;
            allTasks = null;

            // The default file name marks a new blank project; any other name is treated as loaded
            // content and normalised.
            if (mFileName == "Project1")
            {
                IsFromHPP = true;
                DefaultSettings.DefaultTaskType = MPPTaskTypeEnum.FIXED_DURATION;
                DefaultSettings.DefaultTaskMode = MPPTaskModeEnum.AUTO_SCHEDULED;
                // Start, status and finish all become today plus DefaultStartTime minutes. For
                // example, a DefaultStartTime of 480 gives today at 08:00.
                ProjectHeader.StartDate = ProjectHeader.DateStatus = ProjectHeader.FinishDate = DateTime.Today.AddMinutes(DateTimeSettings.DefaultStartTime);
                ProjectHeader.ProjectTab = mFileName;
                ProjectHeader.Author = String.Empty;

                // The task with UniqueID 0 acts as the project summary task and takes the
                // project's name and dates.
                ProjectTask = getTaskByUniqueID(0);

                ProjectTask.Name = ProjectHeader.ProjectTab;
                ProjectTask.Start.Date = ProjectTask.Finish.Date = EarliestStart = ProjectHeader.StartDate;
                ProjectTask.OutlineNumber = String.Empty;

                Table ganttTable = null;
                Table resourceTable = null;
                var name = Lang.ValueForKey("kTable_Entry");
                // Both entry tables are found by their localised name and told apart by
                // ResourceFlag; if several match, the last one wins. Both must exist, since they
                // are used below without a null check.
                foreach (Table entryTable in Tables)
                {
                    if (entryTable.Name == name)
                    {
                        if (!entryTable.ResourceFlag)
                        {
                            ganttTable = entryTable;
                        }
                        else
                        {
                            resourceTable = entryTable;
                        }
                    }
                }

                var table = ganttTable;
                // Column 2 is dropped only when its field type is 1280, so a table without that
                // column keeps its layout.
                if (((Column)table.Columns[2]).FieldType == 1280)
                {
                    table.Columns.RemoveAt(2);
                }

                var column = new Column(table, 0, 12, 2, 1, "", false);
                // The second insert at index 9 counts the column just inserted at index 4.
                table.Columns.Insert(4, column);
                column = new Column(table, 32, 14, 2, 1, "", false);
                table.Columns.Insert(9, column);
                table.getColumn(35).Width = 23;
                table.getColumn(36).Width = 23;

                // Set only this view - because in another ship all new file views has the same - 2 table and Outline is not displayed
                Views[DefaultViewName].Split = 766;


                table = resourceTable;
                // Index 11 is removed before index 9 so that the first removal does not shift the
                // second target.
                table.Columns.RemoveAt(11);
                table.Columns.RemoveAt(9);

                Global.SetWidthForResourceNameColumnInResourceUsage(Views, this);

                // Sprints are set up last, after the dates and tables are ready.
                Sprints.ManageSprints();
            }
            else
            {
                // Any failure while normalising a loaded file is rethrown as MPXException, with
                // the localised invalid-file message and the original as the inner exception.
                try
                {
                    // Keeps the project tab and the summary task name in step. If both hold the
                    // placeholder, the file name is used. If only the tab is blank or placeholder,
                    // it takes the task's name. If only the task holds the placeholder, it takes
                    // the tab's name.
                    if (IsFromHPP)
                    {
                        var firstTask = getTaskByUniqueID(0);
                        if (String.IsNullOrEmpty(ProjectHeader.ProjectTab) ||
                            ProjectHeader.ProjectTab == "Project1")
                        {
                            if (firstTask.Name == "Project1")
                            {
                                SetProjectName(mFileName);
                            }
                            else
                            {
                                ProjectHeader.ProjectTab = firstTask.Name;
                            }
                        }
                        else if (firstTask.Name == "Project1")
                        {
                            firstTask.Name = ProjectHeader.ProjectTab;
                        }
                    }

                    //New views                
                    if (Views.Count != Global.Views.Count)
                    {
                        // A warning is raised unless the file has exactly two views with positive
                        // IDs and the second is keyed "Gantt Chart".
                        var customViews = Views.Where(kp => kp.Value.ID > 0).ToList();
                        if (!(customViews.Count == 2 && customViews[1].Key == "Gantt Chart"))
                        {
                            ImportWarnings.Add("IMPORT_CUSTOM_VIEWS");
                        }
                    }

                    // Repeats are allowed here because duplicates are removed after the scan.
                    foreach (Task task in AllTasks)
                    {
                        if (!task.IsNull)
                        {
                            if (task.OvertimeCost.Cost != 0 || task.OvertimeWork.Work != 0)
                            {
                                ImportWarnings.Add("IMPORT_OVERTIME");
                            }

                            if (task.Summary.Bool && task.ConstraintType.Type != ConstraintTypeEnum.AS_SOON_AS_POSSIBLE)
                            {
                                ImportWarnings.Add("IMPORT_SUMMARY_CONSTRAINTS");
                            }

                            if (task.Duration.IsElapsed())
                            {
                                ImportWarnings.Add("IMPORT_ELAPSED_DURATION");
                            }
                        }
                    }

                    foreach (Resource resource in AllResources)
                    {
                        if (resource.IsNull)
                        {
                            ImportWarnings.Add("IMPORT_RESOURCE_NULL");
                        }
                    }

                    // The deduplicated import warnings are moved into SaveWarnings and
                    // ImportWarnings is then emptied, so callers find them only in SaveWarnings.
                    ImportWarnings = ImportWarnings.Distinct().ToList();
                    //Temporary unimplemented parts, calculated from old warnings
                    SaveWarnings.Clear();
                    SaveWarnings.AddRange(ImportWarnings);

                    ImportWarnings.Clear();
                    if (Groups.Count != Global.Groups.Count)
                    {
                        SaveWarnings.Add("SAVE_CUSTOM_GROUPS");
                    }

                    if (Filters.Count != Global.Filters.Count)
                    {
                        SaveWarnings.Add("SAVE_CUSTOM_FILTERS");
                    }

                    if (HasResourcePool)
                    {
                        SaveWarnings.Add("SAVE_EXTERN_RESOURCEPOOL");
                    }

                    // For these files every save warning collected above is dropped.
                    if (IsFromHPP)
                    {
                        SaveWarnings.Clear();
                    }

                    // The tasks are copied out and added back in one pass, so ParentFile and the
                    // ID counters can be set on the way. Null tasks stay in the list.
                    var tasks = new ArrayList(AllTasks);
                    AllTasks.Clear();
                    foreach (Task task in tasks)
                    {
                        task.ParentFile = this;
                        AllTasks.Add(task);

                        if (task.UniqueID > m_taskUniqueID)
                        {
                            m_taskUniqueID = task.UniqueID;
                        }

                        if (task.ID > m_taskID)
                        {
                            m_taskID = task.ID;
                        }

                        if (task.IsNull)
                        {
                            // A null task is detached from its parent's ChildTasks so it no longer
                            // counts in the outline.
                            if (task.ParentTask != null && task.ParentTask.ChildTasks != null)
                            {
                                task.ParentTask.ChildTasks.Remove(task);
                                task.ParentTask = null;
                            }
                        }
                        else
                        {
                            task.ResourceNames.convert(this);

                            // Missing scheduled values are filled from the task's current start,
                            // finish and duration.
                            if (task.ScheduledStart == null)
                            {
                                task.ScheduledStart = new MPPDate(this, task.Start.Date);
                            }

                            if (task.ScheduledFinish == null)
                            {
                                task.ScheduledFinish = new MPPDate(this, task.Finish.Date);
                            }

                            if (task.ScheduledDuration == null)
                            {
                                task.ScheduledDuration = new MPPDuration(this, task.Duration);
                            }

                            if (task.IsManual)
                            {
                                // A manual task loaded with zero duration has its duration
                                // recomputed from its other fields.
                                if (task.Duration.Duration == 0)
                                {
                                    task.SetDuration();
                                }
                            }

                            if (!String.IsNullOrEmpty(task.Notes))
                            {
                                // Notes equal to NotesText means only plain text was loaded.
                                // MPPNote then builds the RTF and plain forms from it.
                                if (task.Notes == task.NotesText)
                                {
                                    var notes = new MPPNote(task.NotesText);
                                    task.Notes = notes.RTFText;
                                    task.NotesText = notes.PlainText;
                                }
                            }

                            // Null hyperlink fields are turned into empty strings.
                            if (task.Hyperlink == null)
                            {
                                task.Hyperlink = "";
                            }

                            if (task.HyperlinkAddress == null)
                            {
                                task.HyperlinkAddress = "";
                            }

                            if (task.HyperlinkHref == null)
                            {
                                task.HyperlinkHref = "";
                            }

                            if (task.HyperlinkSubAddress == null)
                            {
                                task.HyperlinkSubAddress = "";
                            }

                            if (task.IsSubproject)
                            {
                                // A task keeps its subproject flag only if SubProjectsInfo holds
                                // an entry for its UniqueID. Otherwise it becomes an ordinary
                                // task.
                                if (SubProjectsInfo.ContainsKey(task.UniqueID))
                                {
                                    task.Collapsed = true;
                                    task.SubPrjInfo = (SubprojectInfo)SubProjectsInfo[task.UniqueID];
                                    task.SubPrjInfo.convert(this);
                                    task.SubPrjInfo.SetLink(task);
                                    task.SubprojectFile = task.SubPrjInfo.LongPathAbs;
                                }
                                else
                                {
                                    task.IsSubproject = false;
                                }
                            }

                            // Summary tasks and the project summary (UniqueID 0) get ASAP with no
                            // constraint date, lose their splits and time-phased data, and drop
                            // unassigned assignments.
                            if (task.Summary.Bool || task.UniqueID == 0)
                            {
                                // https://docs.microsoft.com/en-us/project/establishing-constraints

                                //Constraints: This type is meaningless in a summary task, with the exception of the Project Summary, when UniqueID=0
                                task.ConstraintType.Type = ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
                                task.ConstraintDate.Date = DateTime.MinValue;

                                //Task: Intercepts Splits and TPDs for summary tasks
                                task.Splits.Clear();
                                task.TPDList.Clear();

                                // ToList takes a snapshot, because assignment.Remove changes the
                                // collection being walked.
                                foreach (ResourceAssignment assignment in task.ResourceAssignments.ToList())
                                {
                                    if (!assignment.isAssigned)
                                    {
                                        assignment.Remove();
                                    }
                                }

                                task.SetAssignments();
                            }
                            else
                            {
                                // Leaf tasks get their splits rebuilt. A leaf task with no
                                // assignment that is not a subproject gets one empty assignment.
                                task.SetSplit();

                                if (task.ResourceAssignments.Count == 0 && !task.IsSubproject)
                                {
                                    task.CreateAssignment(null);
                                }
                            }
                            //Due to ProjectLab files is not covered by this condition - it is marked as FromHPP and we cannot fix them by this change
                            if (IsFromHPP && task.ConstraintType.Type != ConstraintTypeEnum.AS_SOON_AS_POSSIBLE
                                && task.ConstraintType.Type != ConstraintTypeEnum.AS_LATE_AS_POSSIBLE
                                && task.ConstraintDate.Date == DateTime.MinValue)
                            {
                                // Constraint types other than ASAP and ALAP need a date; when the
                                // date is missing, the constraint falls back to ASAP.
                                task.ConstraintType.Type = ConstraintTypeEnum.AS_SOON_AS_POSSIBLE;
                            }

                            foreach (ResourceAssignment assignment in task.ResourceAssignments)
                            {
                                // Raises the assignment counter above every loaded assignment ID.
                                if (assignment.AssignmentUniqueID > m_resourceAssignmentUniqueID)
                                {
                                    m_resourceAssignmentUniqueID = assignment.AssignmentUniqueID;
                                }
                            }
                        }
                    }

                    foreach (ViewData viewdata in Views.Values)
                    {
                        if (IsXML)
                        {
                            // XML-loaded files, and views without a sort/filter list, have their
                            // references rebuilt first, so the list used next exists.
                            viewdata.MakeSureOfReferences();
                        }

                        if (viewdata.m_allTasksViewsSortFilter == null)
                        {
                            viewdata.MakeSureOfReferences();
                        }

                        viewdata.m_allTasksViewsSortFilter.Clear();
                        // Each view's sort/filter list is reset to the full task list just
                        // rebuilt.
                        viewdata.m_allTasksViewsSortFilter.AddRange(AllTasks);
                    }

                    // Resources are rebuilt from a snapshot. Null resources are dropped, and while
                    // merging so are resources with blank names.
                    ArrayList resources = new ArrayList(AllResources);
                    {
                        var mergedResources = new SortedDictionary<String, Resource>();
                        AllResources.Clear();

                        foreach (Resource resource in resources)
                        {
                            if (!resource.IsNull)
                            {
                                // While merging, this check keeps null names out of the
                                // SortedDictionary keys below.
                                if (!_MergeResources || !String.IsNullOrWhiteSpace(resource.Name))
                                {
                                    resource.ParentFile = this;
                                    resource.OvertimeRate.Cost = 0;
                                    resource.AccrueAt.AccrueAt = MPPAccrueAtEnum.PRORATED;
                                    resource.Name = resource.Name?.Trim();
                                    resource.StandardRate.HasUnits = !resource.IsMaterial();
                                    // Only Flag1 is checked; when it is missing, all twenty flags
                                    // are created together as false.
                                    if (resource.Flag1 == null)
                                    {
                                        resource.Flag1 = new MPPBool(this, false);
                                        resource.Flag2 = new MPPBool(this, false);
                                        resource.Flag3 = new MPPBool(this, false);
                                        resource.Flag4 = new MPPBool(this, false);
                                        resource.Flag5 = new MPPBool(this, false);
                                        resource.Flag6 = new MPPBool(this, false);
                                        resource.Flag7 = new MPPBool(this, false);
                                        resource.Flag8 = new MPPBool(this, false);
                                        resource.Flag9 = new MPPBool(this, false);
                                        resource.Flag10 = new MPPBool(this, false);
                                        resource.Flag11 = new MPPBool(this, false);
                                        resource.Flag12 = new MPPBool(this, false);
                                        resource.Flag13 = new MPPBool(this, false);
                                        resource.Flag14 = new MPPBool(this, false);
                                        resource.Flag15 = new MPPBool(this, false);
                                        resource.Flag16 = new MPPBool(this, false);
                                        resource.Flag17 = new MPPBool(this, false);
                                        resource.Flag18 = new MPPBool(this, false);
                                        resource.Flag19 = new MPPBool(this, false);
                                        resource.Flag20 = new MPPBool(this, false);
                                    }

                                    if (!String.IsNullOrEmpty(resource.Notes))
                                    {
                                        if (resource.Notes == resource.NotesText)
                                        {
                                            var notes = new MPPNote(resource.NotesText);
                                            resource.Notes = notes.RTFText;
                                            resource.NotesText = notes.PlainText;
                                        }
                                    }

                                    if (_MergeResources)
                                    {
                                        // Merge is by trimmed name. Two resources of the same type
                                        // merge into the first one seen. A different type gets a
                                        // numeric suffix: "Crane" becomes "Crane1", or "Crane2" if
                                        // "Crane1" is taken.
                                        if (mergedResources.ContainsKey(resource.Name))
                                        {
                                            Resource currentResource = mergedResources[resource.Name];

                                            if (currentResource.Type.ResourceType == resource.Type.ResourceType)
                                            {
                                                currentResource.Merge(resource);
                                                // A merged resource is not added to AllResources and
                                                // does not raise the ID counters.
                                                continue;
                                            }
                                            else
                                            {
                                                int i = 1;
                                                do
                                                {
                                                    resource.Name = currentResource.Name + (i++).ToString();
                                                } while (mergedResources.ContainsKey(resource.Name));
                                            }
                                        }

                                        mergedResources.Add(resource.Name, resource);
                                    }

                                    AllResources.Add(resource);

                                    if (resource.UniqueID > m_resourceUniqueID)
                                    {
                                        m_resourceUniqueID = resource.UniqueID;
                                    }

                                    if (resource.ID > m_resourceID)
                                    {
                                        m_resourceID = resource.ID;
                                    }

                                    // A resource with no calendar, or one that uses a base
                                    // calendar directly, gets its own calendar created.
                                    if (resource.ResourceCalendar == null || resource.ResourceCalendar.IsBaseCalendar)
                                    {
                                        resource.CreateCalendar();
                                    }
                                }
                            }
                        }

                        // Runs after the resource pass, so each assignment sets its calendar once
                        // resources are settled.
                        foreach (ResourceAssignment assignment in AllResourceAssignments)
                        {
                            assignment.ParentFile = this;
                            assignment.SetCalendar();
                            
                            // For completed work assignments on non-summary tasks, a peak of 1 is
                            // replaced by the largest time-phased peak. Example: TPD peaks 0.5,
                            // 1.5 and 2 give a peak of 2.
                            if (IsFromHPP && !assignment.Task.Summary.Bool && assignment.Task.PercentComplete.Percent == 100 && assignment.isWork 
                                && assignment.AssignmentPeakUnits == 1
                                && assignment.TPDList.Count > 0)
                            {
                                //READBACK: ProjectLab ignores this Attribute on MSProject Files and sets all values to atleast one which leads to wrong peakunits
                                assignment.AssignmentPeakUnits = (decimal)assignment.TPDList.Max(t => t.Peak);
                            }

                            if (!String.IsNullOrEmpty(assignment.Notes))
                            {
                                if (assignment.Notes == assignment.NotesText)
                                {
                                    var notes = new MPPNote(assignment.NotesText);
                                    assignment.Notes = notes.RTFText;
                                    assignment.NotesText = notes.PlainText;
                                }
                            }
                        }

                        foreach (MPXCalendar calendar in Calendars)
                        {
                            // Raises the calendar counter above every loaded calendar ID.
                            if (calendar.UniqueID > m_calendarUniqueID)
                            {
                                m_calendarUniqueID = calendar.UniqueID;
                            }

                            calendar.ParentFile = this;
                        }

                        // A task cannot have a successor/predecessor that is its own child; 

                        List<MPPRelation> remove = new List<MPPRelation>();
                        foreach (Task task in AllTasks)
                        {
                            foreach (MPPRelation pr in task.Predecessors)
                            {
                                // A predecessor link from one of the task's own ancestors is
                                // collected, then removed after the loop so the Predecessors
                                // collection is not changed while it is being walked.
                                if (task.IsSubtaskOf(pr.RelTask))
                                {
                                    remove.Add(pr);
                                }
                            }
                        }
                        foreach (MPPRelation pr in remove)
                        {
                            pr.Remove();
                        }
                        remove.Clear();

                        // https://docs.microsoft.com/en-us/project/understanding-cyclical-links-and-circular-errors
                        var remaining = AllTasks.Cast<Task>().Skip(1).ToList();
                        TasksGraph graph = new TasksGraph();
                        foreach (Task task in remaining)
                        {
                            graph.AddTask(task);
                        }
                        foreach (MPPRelation relation in GetAllRelations())
                        {
                            graph.AddEdge(relation.ParentTask, relation.RelTask);
                        }
                        // Only when a cycle exists is each relation tested. A relation that closes
                        // a loop is removed from its task and from the graph.
                        if (CheckForCycles.IsCyclic(graph.Graph))
                        {
                            foreach (MPPRelation relation in GetAllRelations())
                            {
                                if (CheckForCicles(relation.ParentTask, relation.RelTask))
                                {
                                    relation.ParentTask.RemoveRelation(relation);
                                    graph.RemoveEdge(relation.ParentTask, relation.RelTask);
                                }
                            }
                        }

                        // Tables loaded with an ID of 0 or more are kept, the table set is
                        // replaced by the global tables, and each kept table is merged back
                        // through ImportTableData.
                        var tables = Tables.Cast<Table>().Where(table => table.ID >= 0).ToList();
                        Tables = new ArrayList(Global.Tables);
                        foreach (Table table in tables)
                        {
                            ImportTableData(table);
                        }

                        var views = Views.Where(pair => pair.Value.ID >= 0).ToDictionary(entry => entry.Key, entry => entry.Value);
                        var globalViews = Global.Views;
                        // ToDictionary builds a new dictionary, but its ViewData values are the
                        // same objects as in Global.Views, so the changes below apply to them.
                        Views = Global.Views.ToDictionary(entry => entry.Key, entry => entry.Value);
                        foreach (ViewData viewData in Views.Values)
                        {
                            viewData.mFile = this;
                            if (viewData.ItemsType == ViewItemsType.Tasks)
                            {
                                // Each view gets its own list object; the tasks and resources
                                // inside are shared.
                                viewData.AllTasks = (ArrayList)AllTasks.Clone();
                                viewData.m_allTasksViewsSortFilter = (ArrayList)AllTasks.Clone();
                            }
                            else
                            {
                                viewData.AllResources = (ArrayList)AllResources.Clone();
                                viewData.m_allResourcesViewsSortFilter = (ArrayList)AllResources.Clone();
                            }
                        }

                        foreach (Task task in AllTasks)
                        {
                            // Loaded styles move to OldStyles and each task or resource starts
                            // with an empty style table.
                            task.OldStyles = task.Styles;
                            task.Styles = new Hashtable();
                        }

                        foreach (Resource resouce in AllResources)
                        {
                            resouce.OldStyles = resouce.Styles;
                            resouce.Styles = new Hashtable();
                        }

                        //custom views
                        foreach (string viewNameLang in customViews)
                        {
                            var viewLangName = Lang.ValueForKey(viewNameLang);
                            var viewEnName = Lang.GetViewEnglishName(viewLangName);
                            var globalView = globalViews[viewLangName];
                            // The loaded view is matched by localised name, English name or stored
                            // English name. The result may be null when none matches.
                            var view = views.Select(v => v.Value).Where(v => (v.Name == viewLangName || v.Name == viewEnName || v.EnglishName == viewEnName || Lang.GetViewEnglishName(v.Name) == viewEnName)).FirstOrDefault();
                            ImportViewData(view, globalView);
                        }

                        var ganttDiagrmString = Lang.ValueForKey("kView_Gantt_Chart");

                        // An unknown default view name falls back to its localised display name if
                        // such a view exists, and to the Gantt chart otherwise.
                        if (String.IsNullOrEmpty(DefaultViewName) || !Views.ContainsKey(DefaultViewName))
                        {
                            var name = Lang.GetViewDisplayName(DefaultViewName);
                            if (Views.ContainsKey(name))
                            {
                                DefaultViewName = name;
                            }
                            else
                            {
                                DefaultViewName = ganttDiagrmString;
                            }
                        }

                        if (DefaultViewName != ganttDiagrmString)
                        {
                            // Visible-item settings are kept only when the Gantt chart is the
                            // default view.
                            DefaultVisibleItems = null;
                        }

                        foreach (Task task in AllTasks)
                        {
                            if (!task.IsNull)
                            {
                                // Elapsed durations were already reported as warnings above. They
                                // are now converted to standard units and the duration is
                                // recomputed.
                                if (task.Duration.IsElapsed())
                                {
                                    task.Duration.SetStandardUnits();
                                    task.SetDuration();
                                }                                
                            }
                        }

                        foreach (MPPRelation relation in GetAllRelations())
                        {
                            // Lags stored as a percentage become absolute durations based on the
                            // related task's duration.
                            relation.Duration.ConvertPercent(relation.RelTask.Duration);
                        }

                        // Saved dates, when set, replace the header dates before the project is
                        // recalculated.
                        if (this.ProjectHeader.SavedStartDate != DateTime.MinValue)
                        {
                            this.ProjectHeader.StartDate = this.ProjectHeader.SavedStartDate;
                        }

                        if (this.ProjectHeader.SavedFinishDate != DateTime.MinValue)
                        {
                            this.ProjectHeader.FinishDate = this.ProjectHeader.SavedFinishDate;
                        }

                        // The summary task is fetched again after the rebuild. InitProject must
                        // run before CalculateProject, and sprints are set up from the calculated
                        // schedule.
                        ProjectTask = getTaskByUniqueID(0);
                        InitProject();
                        CalculateProject();
                        Sprints.ManageSprints();
                    }
                }
                catch (Exception e)
                {
                    throw new MPXException(Lang.ValueForKeyNewLine("kException_InvalidFile"), e);
                }
            }

            // Runs for both the blank and the loaded path, outside the try, so its exceptions are
            // not wrapped.
            SetTaskUpdateEditableTaskFieldsBasedOnGanttChartTable();
            if (_MergeResources)
            {
                // The merged-resource lookup is rebuilt from the final resource list.
                AllResourcesMerged = new SortedDictionary<string, Resource>();
                MergeAllResources(AllResources);
            }
        }
    }
}
