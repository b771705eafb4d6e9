/*
 * Supplies the project model's file-level plumbing and scheduling entry points. Raw document
 * entries in the compound file are read and written by walking from the root to an optional
 * storage and subdirectory. CopyDocumentEntry chains a read from another file system into a write
 * on this one. Scheduling is handed to PDM, while SetEarlyDates and SetLateDates push date changes
 * along links until no task moves; the shared refresh flag switches them to a single pass with no
 * propagation. Calendar helpers take new unique IDs from the last tracked base and resource
 * calendars, static permission tables decide what may be edited, and comparers for names, tasks
 * and resources close the file.
 */
using ValdeTra.src.schedule.PDM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ValdeTra.src.schedule;
using Newtonsoft.Json;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support;
using ValdeTra.Support.Collections;


namespace ValdeTra.Mpp
{
    /// <summary>
    /// Represents the top level entity of a project file.  A project has Tasks, Assignments and Resources.
    /// </summary>
    public partial class MPPFile
    {
        /// <summary>
        /// Process-wide settings shared by every MPPFile instance; both paths start as empty
        /// strings.
        /// </summary>
        public static string AppPath = "";

        public static string SettingsPath = "";
        public static bool IsStandard = false;

        #region Public Methods

        // Fields
        private static Regex stripRtfRegex = new Regex("\\{\\*?\\\\[^{}]+}|[{}]|\\\\\\n?[A-Za-z]+\\n?(?:-?\\d+)?[ ]?");
        /// <summary>
        /// Whitelist of task field codes that IsFieldEditable accepts when the type is TASK; a code
        /// missing here can never be edited, whatever the item or screen.
        /// </summary>
        private static HashSet<int> EditTaskFields = new HashSet<int>() { 1280, 14, 94, 32, 35, 36, 29, 47, 49, 402, 0, 128, 5, 8, 217, 218, 219, 51, 54, 57, 60, 63, 66, 67, 68, 69, 70, 317, 318, 319, 320, 321, 322, 323, 324, 325, 326, 327, 328, 329, 330, 331, 332, 333, 334, 335, 336, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 292, 293, 294, 295, 296, 297, 298, 299, 300, 301, 87, 88, 89, 90, 91, 302, 303, 304, 305, 306, 307, 308, 309, 310, 311, 312, 313, 314, 315, 316, 106, 107, 108, 258, 259, 260, 261, 262, 263, 264, 103, 104, 105, 275, 276, 277, 278, 279, 280, 281, 265, 266, 267, 268, 269, 270, 271, 272, 273, 274, 52, 55, 58, 61, 64, 282, 284, 286, 288, 290, 53, 56, 59, 62, 65, 283, 285, 287, 289, 291, 6, 27, 1, 43, 44, 16, 437, 1408, 1409, 1407, 112, 25 };
        /// <summary>
        /// Codes removed from the task whitelist when the item is a summary task that is not
        /// manual.
        /// </summary>
        private static HashSet<int> EditTaskSummaryEx = new HashSet<int>() { 35, 36, 29, 28, 31, 0 };
        /// <summary>
        /// Codes removed from the task whitelist when the item is a manual summary task; 35 is
        /// blocked on an automatic summary but allowed on a manual one.
        /// </summary>
        private static HashSet<int> EditTaskManualSummaryEx = new HashSet<int>() { 28, 31, 49, 0 };
        /// <summary>
        /// Whitelist used for every class type other than TASK, so any non-task type is checked
        /// against resource field codes.
        /// </summary>
        private static HashSet<int> EditResourceFields = new HashSet<int>() { 1, 2, 6, 10, 18, 299, 4, 3, 300, 5, 8, 9, 30, 31, 32, 97, 98, 99, 100, 101, 225, 226, 227, 228, 229, 230, 231, 232, 233, 234, 235, 236, 237, 238, 239, 240, 241, 242, 243, 244, 173, 174, 175, 176, 177, 178, 179, 180, 181, 182, 102, 103, 104, 105, 106, 220, 221, 222, 223, 224, 107, 108, 109, 110, 111, 190, 191, 192, 193, 194, 117, 118, 119, 183, 184, 185, 186, 187, 188, 189, 127, 128, 129, 130, 131, 132, 133, 134, 135, 126, 195, 196, 197, 198, 199, 200, 201, 202, 203, 204, 112, 113, 114, 115, 116, 205, 206, 207, 208, 209, 210, 211, 212, 213, 214, 215, 216, 217, 218, 219, 123, 124, 125, 166, 167, 168, 169, 170, 171, 172, 17, 15, 35 };
        /// <summary>
        /// Exclusions for work resources, also applied when IsFieldEditable gets a RESOURCE type
        /// with no item.
        /// </summary>
        private static HashSet<int> EditResourceWorkEx = new HashSet<int>() { 299 };
        /// <summary>
        /// Exclusions for material resources.
        /// </summary>
        private static HashSet<int> EditResourceMaterialEx = new HashSet<int>() { 5, 4 };
        /// <summary>
        /// Exclusions for resources that are neither work nor material.
        /// </summary>
        private static HashSet<int> EditResourceCostEx = new HashSet<int>() { 6, 18, 299, 5, 15, 4 };
        /// <summary>
        /// Screens on which editing is allowed; NONE is included so callers that omit the screen
        /// argument still pass the screen check.
        /// </summary>
        private static HashSet<ScreenTypes> EditScreen = new HashSet<ScreenTypes>() { ScreenTypes.NONE, ScreenTypes.GANTT_CHART, ScreenTypes.TASK_SHEET, ScreenTypes.RESOURCE_SHEET, ScreenTypes.CALENDAR };
        /// <summary>
        /// Assignment items take their editability only from this flag.
        /// </summary>
        private static bool EditAssignments = false;
        /// <summary>
        /// Global edit switch set by SetEditMode and ORed with the per-call editMode argument.
        /// </summary>
        private static bool EditMode = false;

        // Methods
        internal byte[] GetDocumentEntry(int _block, string _directory, string _entry, POIFSFileSystem fs)
        {
            // Any block other than 1, including 0, gets the second storage name, but block 0 never
            // uses it because it reads from the root directly.
            string dataH = ((_block == 1) ? "   114" : "   214");
            string directory = _directory;
            string entry = _entry;
            DirectoryEntry de;
            // Non-zero blocks look up a storage under the root, and the cast throws
            // InvalidCastException if that entry is not a directory.
            de = (_block == 0) ? fs.Root : (DirectoryEntry)fs.Root.getEntry(dataH);
            // An empty directory name means the entry sits directly in the chosen storage; only
            // one extra level of nesting is supported.
            if (directory != String.Empty)
            {
                de = (DirectoryEntry)de.getEntry(directory);
            }
            // The entry must be a document node, or the cast throws.
            var pd = ((DocumentNode)de.getEntry(entry)).Document;
            var temp = new byte[pd.Size];


            // The read is skipped for a zero-length document, so an empty document yields an empty
            // array.
            if (temp.Length > 0)
            {
                pd.read(temp, 0);
            }
            return temp;
        }

        /// <summary>
        /// Writes the bytes that LoadResourceData returns for the entry name into the same path.
        /// </summary>
        internal void SetDocumentEntry(int _block, string _directory, string _entry)
        {
            SetDocumentEntry(_block, _directory, _entry, LoadResourceData(_entry));
        }

        /// <summary>
        /// Writes new document entry value.
        /// </summary>
        internal void SetDocumentEntry(int _block, string _directory, string _entry, byte[] data)
        {
            // Uses this instance's fs, unlike GetDocumentEntry, which takes the file system as an
            // argument, so the write always lands in this project's file.
            string dataH = ((_block == 1) ? "   114" : "   214");
            string directory = _directory;
            string entry = _entry;
            DirectoryEntry de;
            de = (_block == 0) ? fs.Root : (DirectoryEntry)fs.Root.getEntry(dataH);
            if (directory != String.Empty)
            {
                de = (DirectoryEntry)de.getEntry(directory);
            }
            var pd = ((DocumentNode)de.getEntry(entry)).Document;

            // The bytes are copied into a stream and rewound to position 0 so SetData reads them
            // from the start; the document keeps its existing name.
            var stream = new MemoryStream();
            stream.Write(data, 0, data.Length);
            stream.Seek(0, SeekOrigin.Begin);
            pd.SetData(pd.Name, stream);
        }

        /// <summary>
        /// Writes new document entry value.
        /// </summary>
        internal void SetDocumentEntry(int _block, string _directory, string _entry, byte[] oldData, byte[] newData)
        {
            // Same path resolution as the single-buffer overload.
            string dataH = ((_block == 1) ? "   114" : "   214");
            string directory = _directory;
            string entry = _entry;
            DirectoryEntry de;
            de = (_block == 0) ? fs.Root : (DirectoryEntry)fs.Root.getEntry(dataH);
            if (directory != String.Empty)
            {
                de = (DirectoryEntry)de.getEntry(directory);
            }
            var pd = ((DocumentNode)de.getEntry(entry)).Document;

            var stream = new MemoryStream();
            // The stored document becomes oldData followed by newData; for example, 10 old bytes
            // and 4 new bytes give a 14-byte document.
            stream.Write(oldData, 0, oldData.Length);
            stream.Write(newData, 0, newData.Length);
            stream.Seek(0, SeekOrigin.Begin);
            pd.SetData(pd.Name, stream);
        }

        /// <summary>
        /// Reads the entry from source and writes it to the same block, directory and entry path in
        /// this file, so the path must exist in both.
        /// </summary>
        internal void CopyDocumentEntry(int _block, string _directory, string _entry, POIFSFileSystem source)
        {
            SetDocumentEntry(_block, _directory, _entry, GetDocumentEntry(_block, _directory, _entry, source));
        }


        private void InitProject()
        {
            // The three reset steps run in this fixed order.
            ResetIDs();
            ResetWBS();
            ResetResourceIDs();
        }

        /// <summary>
        /// This method calculates start and finish fields (early dates) of the whole project.
        /// </summary>
        public void CalculateProject()
        {
            // Early start and finish dates for the whole project come from PDM, which receives
            // this file.
            PDM.CalculateProject(this);
        }
        
        /// <summary>
        /// For each Task this method assign CanShow100Percent.
        /// </summary>
        internal void UpdateCanShow100Percent()
        {
            // Only non-null, non-summary tasks with non-zero duration are touched; other tasks
            // keep their previous flag value.
            foreach (Task task in this.AllTasks)
            {
                if (!task.IsNull)
                {
                    if (task.Summary.Bool || task.Duration.MppValue == 0)
                    {
                        continue;
                    }
                    // True only when duration matches actual duration and work matches actual work
                    // within 0.0001; for example, duration 8 with actual 8 but work 16 with actual
                    // 15 gives false.
                    task.PercentComplete.CanShow100Percent = (Math.Abs(task.Duration.MppValue - task.ActualDuration.MppValue) < 0.0001) &&
                        (Math.Abs(task.Work.MppValue - task.ActualWork.MppValue) < 0.0001);
                }
            }
        }

        /// <summary>
        /// For each Non-Summary Task (with non-zero Duration) this method assigns Percent Complete based on Actual Duration/Duration*100.
        /// </summary>
        internal void SetPercentBasedOnDuration()
        {
            // Any exception raised for one task is swallowed, so the remaining tasks are still
            // processed.
            foreach (Task task in this.AllTasks)
            {
                try
                {
                    if (!task.IsNull)
                    {
                        if ((bool)(task.Summary) || task.Duration.MppValue == 0)
                        {
                            continue;
                        }
                        // For example, actual duration 3 over duration 4 gives 75; the decimal
                        // cast throws for values outside the decimal range, which the catch
                        // absorbs.
                        task.PercentComplete.Percent = (decimal)(task.ActualDuration.MppValue / task.Duration.MppValue * 100);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// This method moves the project to a new start date, shifting all task dates,
        /// preserving task relationship lags and constraints.
        /// </summary>
        public void MoveProject(DateTime date, bool moveDeadlines)
        {
            // The shift and the start-date change run only when the date differs from the header
            // start; the later MoveManual loop runs either way.
            if (date != this.ProjectHeader.StartDate)
            {
                int diffDays;

                TimeSpan delta = date - this.ProjectHeader.StartDate;
                // Only whole days are taken and the fraction is truncated toward zero: a shift of
                // 2.5 days moves dates by 2, and -1.5 days moves them by -1.
                diffDays = (int)(delta.Days);

                if (moveDeadlines)
                {
                    foreach (Task task in this.AllTasks)
                    {
                        // DateTime.MinValue marks a task with no deadline, which is left alone.
                        if (task.Deadline.Date == DateTime.MinValue)
                        {
                            continue;
                        }
                        DateTime deadline = task.Deadline.Date.AddDays(diffDays);
                        // The shifted deadline is written back through SetField as text rather
                        // than assigned directly.
                        task.SetField(437, deadline.ToString(), true);
                    }
                }

                foreach (Task task in this.AllTasks)
                {
                    // Tasks with a null constraint or a MinValue constraint date are skipped, so
                    // only real constraint dates move by the same whole-day offset.
                    if (task.ConstraintDate == null || ((DateTime)(task.ConstraintDate)) == DateTime.MinValue)
                    {
                        continue;
                    }
                    task.ConstraintDate.Date = task.ConstraintDate.Date.AddDays(diffDays);
                }

                // refresh is true only while this SetStartDate call runs; SetEarlyDates and
                // SetLateDates read it to choose a single non-propagating pass.
                refresh = true;
                SetStartDate(date);
                refresh = false;
            }

            // Runs even when the date is unchanged, moving each task with false as the second
            // argument and then applying the start date again.
            foreach (Task task in this.AllTasks)
            {
                task.MoveManual(date, false);
            }
            SetStartDate(date);
        }

        internal void SetLinkLevel(IEnumerable<Task> list = null, int level = 0)
        {
        }

        public void SetStatusDate(DateTime date)
        {
            // Only stores the date; no recalculation follows.
            this.ProjectHeader.StatusDate = date;
        }

        /// <summary>
        /// This method sets project start date, moving all tasks to the new start date.
        /// </summary>
        /// <param name="start">New project Start date.</param>
        public void SetStartDate(DateTime start)
        {
            GetProjectCalendar();
            // The header start changes before any task is moved.
            this.ProjectHeader.StartDate = start;
            List<Task> tempTasks = new List<Task>();
            foreach (Task task in this.AllTasks)
            {
                task.MoveManual(start, true);
            }
            // The date pass then runs through SetDates, which hands the whole project to PDM.
            SetDates(tempTasks, false);
        }

        /// <summary>
        /// This method checks that Start date is before Late Start and links dates are correct.
        /// </summary>
        public void SetDates(Task task)
        {
            // Wraps the single task in a list for the list overload.
            List<Task> tasks = new List<Task>();
            tasks.Add(task);
            SetDates(tasks, false);
        }

        /// <summary>
        /// This method checks that Start date is before Late Start and links dates are correct.
        /// </summary>
        public void SetDates(List<Task> tasks, bool refreshData = false)
        {
            // PDM.SetDates receives the project itself, so the pass covers the project as PDM
            // defines it.
            PDM.SetDates(this, false);
        }

        /// <summary>
        /// Recursive method to correct all successor task dates.
        /// </summary>
        public void SetEarlyDates(IEnumerable<Task> tasks)
        {
            // An empty set ends the recursion.
            if (tasks.Count<Task>() == 0)
            {
                return;
            }

            // In refresh mode each given task, summary or null included, is recomputed once and
            // nothing propagates.
            if (refresh)
            {
                foreach (Task task in tasks)
                {
                    task.SetEarlyDates();
                }
            }
            else
            {
                // Collects successors of tasks whose early finish changed; for example, if task
                // A's finish moves by a day, all its successors are queued, and a successor whose
                // finish then stays put queues nothing.
                List<Task> recTasks = new List<Task>();
                foreach (Task task in tasks)
                {
                    if (!task.Summary.Bool && !task.IsNull)
                    {
                        DateTime fdate = task.EarlyFinish.Date;

                        task.SetEarlyDates();

                        if (task.EarlyFinish.Date != fdate)
                        {
                            foreach (MPPRelation relation in task.GetAllSuccessors(null))
                            {
                                recTasks.Add(relation.RelTask);
                            }
                        }
                    }
                }
                // Distinct stops a successor reached through several changed tasks from being
                // processed twice in the next round.
                SetEarlyDates(recTasks.Distinct<Task>());
            }
        }

        /// <summary>
        /// Mirror of SetEarlyDates that works backward: a change in a task's late start queues all
        /// its predecessors until no late start changes.
        /// </summary>
        public void SetLateDates(IEnumerable<Task> tasks)
        {
            if (tasks.Count<Task>() == 0)
            {
                return;
            }

            // Refresh mode recomputes each given task once with no propagation.
            if (refresh)
            {
                foreach (Task task in tasks)
                {
                    task.SetLateDates();
                }
            }
            else
            {
                List<Task> recTasks = new List<Task>();
                foreach (Task task in tasks)
                {
                    if (!task.Summary.Bool && !task.IsNull)
                    {
                        // The late start from before the recomputation decides whether
                        // predecessors need another pass.
                        DateTime ldate = task.LateStart.Date;

                        task.SetLateDates();

                        if (task.LateStart.Date != ldate)
                        {
                            foreach (MPPRelation relation in task.GetAllPredecessors())
                            {
                                recTasks.Add(relation.RelTask);
                            }
                        }
                    }
                }
                // Duplicates are dropped before the next round.
                SetLateDates(recTasks.Distinct());
            }

        }

        /// <summary>
        /// This method says if project has cicle or not.
        /// </summary>
        public bool CheckForCicles(Task SuccessorTask, Task PredecessorTask)
        {
            // Depth-first search from the successor side along successor links.
            Stack<Task> stack = new Stack<Task>();
            // Both tasks are expanded to their non-summary tasks, so a summary on either side
            // counts through its tasks.
            List<Task> pred = PredecessorTask.GetAllNonSummary();
            List<Task> succ = SuccessorTask.GetAllNonSummary();

            foreach (Task task in succ)
            {
                stack.Push(task);
            }

            while (stack.Count > 0)
            {
                Task item = stack.Pop();
                // True when any predecessor-side task is reachable from the successor side, so a
                // link from predecessor to successor would close a loop; a task present on both
                // sides returns true on its first pop.
                if (pred.Contains(item))
                {
                    return true;
                }
                foreach (MPPRelation relation in item.GetAllSuccessors(null))
                {
                    Task t = relation.RelTask;
                    // succ also serves as the visited set, so each task is pushed at most once and
                    // the loop ends even on cyclic links.
                    if (!succ.Contains(t))
                    {
                        succ.Add(t);
                        stack.Push(relation.RelTask);
                    }
                }
            }
            return false;
        }

        public void UpdateUnits(bool forDuration = true, bool forWork = true, bool forHours = true)
        {
            // Returns at once when all three flags are false.
            if (!forDuration && !forWork && !forHours)
            {
                return;
            }
            foreach (Task task in this.AllTasks)
            {
                if (!task.IsNull)
                {
                    if (forDuration)
                    {
                        task.Duration.UpdateUnits();
                        task.ActualDuration.UpdateUnits();
                        task.RemainingDuration.UpdateUnits();
                    }
                    if (forWork)
                    {
                        task.Work.UpdateUnits();
                        task.ActualWork.UpdateUnits();
                        task.RemainingWork.UpdateUnits();
                    }
                    // The hours step calls Update on the three duration values.
                    if (forHours)
                    {
                        task.Duration.Update();
                        task.ActualDuration.Update();
                        task.RemainingDuration.Update();
                    }
                }
            }
        }


        /// <summary>
        /// Set Baseline or Clear it for all subprojects.
        /// </summary>
        /// <param name="clear">To clear baselines set it to true.</param>
        public void SetBaselineAll(bool clear)
        {
            // The current project is baselined first, then each subproject's file, and resources
            // are recalculated once at the end.
            SetBaseline(clear);
            // ToList builds the subproject file list before the loop starts.
            foreach (MPPFile subproject in GetAllSubprojects().Select(s=>s.subFile).ToList())
            {
                subproject.SetBaseline(clear);
            }
            recalculateResources();
        }

        /// <summary>
        /// This method sets Baseline or clears it for all Task and all Resource in current project.
        /// <param name="clear">To clear baselines set it to true.</param>
        /// </summary>
        public void SetBaseline(bool clear)
        {
            // Every task and resource gets the same action, with no null or summary filtering.
            foreach (Task task in this.AllTasks)
            {
                if (clear)
                {
                    task.BaselineClear();
                }
                else
                {
                    task.BaselineSet();
                }
            }
            foreach (Resource resource in this.AllResources)
            {
                if (clear)
                {
                    resource.BaselineClear();
                }
                else
                {
                    resource.BaselineSet();
                }
            }
        }

        /// <summary>
        /// Adds a new resource calendar for specified resource which uses project calendar as parent.
        /// </summary>
        /// <returns>new MPXCalendar</returns>
        internal MPXCalendar AddResourceCalendar(Resource res)
        {
            // The project calendar's unique ID becomes the parent of the new resource calendar.
            MPXCalendar parent = this.GetProjectCalendar();

            // The new UID is taken before the default calendar is created and then stamped onto
            // it.
            int newUID = GetNewCalendarUID();

            MPXCalendar newCalendar = this.addDefaultResourceCalendar(parent.UniqueID);
            newCalendar.UniqueID = newUID;
            // A null resource name becomes an empty calendar name.
            newCalendar.Name = res.Name ?? "";
            newCalendar.ResourceID = res.UniqueID;
            // The calendar is added to Calendars only, not to the base calendars.
            this.Calendars.Add(newCalendar);

            return newCalendar;
        }

        /// <summary>
        /// Get new universal calendar UID.
        /// </summary>
        /// <returns>1 if there are no calendars.</returns>
        internal int GetNewCalendarUID()
        {
            // Only the two tracked last calendars are considered: a last base UID of 5 and a last
            // resource UID of 12 give 13, and with neither set the result is 1.
            int lastId = 0;
            if (this.m_lastBaseCalendar != null)
            {
                if (m_lastBaseCalendar.UniqueID > lastId)
                {
                    lastId = m_lastBaseCalendar.UniqueID;
                }
            }
            if (this.m_lastResourceCalendar != null)
            {
                if (m_lastResourceCalendar.UniqueID > lastId)
                {
                    lastId = m_lastResourceCalendar.UniqueID;
                }
            }
            return lastId + 1;
        }

        /// <summary>
        /// Add new base calendar with default working days and hours.
        /// </summary>
        public MPXCalendar AddBaseCalendar(String name)
        {
            // Built with -1 and then given ID 1.
            MPXCalendar newCalendar = new MPXCalendar(this, -1);
            newCalendar.ID = 1;
            int newCalendarUID = this.GetNewCalendarUID();
            newCalendar.UniqueID = newCalendarUID;
            newCalendar.Name = name;
            // Day numbers 1 and 7 are non-working, and 2 through 6 are working.
            newCalendar.SetWorkingDay(1, false);
            newCalendar.SetWorkingDay(2, true);
            newCalendar.SetWorkingDay(3, true);
            newCalendar.SetWorkingDay(4, true);
            newCalendar.SetWorkingDay(5, true);
            newCalendar.SetWorkingDay(6, true);
            newCalendar.SetWorkingDay(7, false);

            newCalendar.addDefaultCalendarHours();
            this.m_baseCalendars.Add(newCalendar);
            this.Calendars.Add(newCalendar);
            // Recording it as the last base calendar makes the next GetNewCalendarUID return a
            // larger value.
            m_lastBaseCalendar = newCalendar;

            return newCalendar;
        }

        /// <summary>
        /// Add new calendar as copy of the specified base calendar.
        /// </summary>
        public MPXCalendar AddCopyOfBaseCalendar(MPXCalendar baseCal, String name)
        {
            // A calendar with ID -1 is first swapped for a clone registered in this file with ID 1
            // and a fresh UID; the copy is then made from that clone.
            if (baseCal.ID == -1)
            {
                this.BaseCalendars.Remove(baseCal);
                this.Calendars.Remove(baseCal);
                baseCal = (MPXCalendar)baseCal.Clone();
                baseCal.ID = 1;
                baseCal.ParentFile = this;
                baseCal.UniqueID = this.GetNewCalendarUID();
                // Registered as the last base calendar before the copy asks for its UID, so the
                // two never collide; starting from last UID 4, the replacement gets 5 and the copy
                // 6.
                m_lastBaseCalendar = baseCal;
                this.BaseCalendars.Add(baseCal);
                this.Calendars.Add(baseCal);
            }
            // The copy keeps the source's ID and settings but takes a new name and UID.
            MPXCalendar newCalendar = (MPXCalendar)baseCal.Clone();
            int newCalendarUID = this.GetNewCalendarUID();
            newCalendar.ParentFile = this;
            newCalendar.Name = name;
            newCalendar.UniqueID = newCalendarUID;
            this.m_baseCalendars.Add(newCalendar);
            this.Calendars.Add(newCalendar);
            m_lastBaseCalendar = newCalendar;


            return newCalendar;
        }

        /// <summary>
        /// Delete the specified base calendar.
        /// </summary>
        public void DeleteBaseCalendar(MPXCalendar calendar)
        {
            // The base calendar with unique ID 1 is looked up before removal and receives
            // everything that pointed at the deleted calendar.
            MPXCalendar stdCalendar = this.getBaseCalendarByUniqueID(1);
            if (this.BaseCalendars.Contains(calendar))
            {
                this.BaseCalendars.Remove(calendar);
            }
            if (this.Calendars.Contains(calendar))
            {
                this.Calendars.Remove(calendar);
            }

            foreach (Task task in this.AllTasks)
            {
                // The casts to object force a reference comparison, so only tasks holding this
                // exact calendar instance are reassigned.
                if (!task.IsNull && task.TaskCalendar != null && ((object)task.TaskCalendar) == ((object)calendar))
                {
                    task.SetField(402, stdCalendar.Name, true);
                }
            }
            foreach (Resource resource in this.AllResources)
            {
                // Resources are matched by calendar name rather than by reference.
                if (resource.BaseCalendar != null && resource.BaseCalendar == calendar.Name)
                {
                    resource.SetField(5, stdCalendar.Name);
                }
            }
            foreach (ResourceAssignment assigment in this.AllResourceAssignments)
            {
                // Assignments are matched by reference and get the standard calendar object
                // directly.
                if (assigment.Calendar != null && ((object)assigment.Calendar) == ((object)calendar))
                {
                    assigment.Calendar = stdCalendar;
                }
            }
            // The project header also refers to its calendar by name.
            if (this.ProjectHeader.Calendar.Equals(calendar.Name))
            {
                this.ProjectHeader.Calendar = stdCalendar.Name;
            }

            // The schedule is recalculated before any global calendar is brought back, so dates
            // reflect the reassignment.
            this.CalculateProject();
            MPXCalendar addItem = null;
            // The first calendar in the global collection with the same name is found.
            foreach (MPXCalendar item in this.Global.Calendars)
            {
                if (item.Name == calendar.Name)
                {
                    addItem = item;
                    break;
                }
            }
            if (addItem != null)
            {
                // A clone of that global calendar is added with a new UID, so a same-named
                // calendar is restored in place of the deleted one.
                addItem = (MPXCalendar)addItem.Clone();
                addItem.ParentFile = this;
                addItem.UniqueID = this.GetNewCalendarUID();
                this.BaseCalendars.Add(addItem);
                this.Calendars.Add(addItem);
                m_lastBaseCalendar = addItem;
            }
        }

        /// <summary>
        /// Checks whether the value is valid for the specified field.
        /// </summary>
        public bool IsFieldCorrect(ClassType classType, int fieldType, String value)
        {
            // Validation is delegated to MPPField with this file as context.
            return MPPField.CheckValue(this, classType, fieldType, value);
        }

        public static void SetEditMode(bool mode)
        {
            EditMode = mode;
        }

        public static bool IsScreenEditable(ScreenTypes screen, bool editMode = false)
        {
            // The screen must be in the editable set, and either the global switch or the per-call
            // flag must be on.
            return (EditMode | editMode) && EditScreen.Contains(screen);
        }

        public static bool IsFieldEditable(ClassType type, int field, Object item = null, ScreenTypes screen = ScreenTypes.NONE, bool editMode = false)
        {
            // TASK is checked against the task whitelist; every other type uses the resource
            // whitelist.
            bool res = (EditMode | editMode) && ((type == ClassType.TASK) ? EditTaskFields.Contains(field) : EditResourceFields.Contains(field));

            res &= IsScreenEditable(screen, editMode);
            if (res)
            {
                // With an item, the per-item rules below replace the whitelist result rather than
                // narrowing it.
                if (item != null)
                {
                    if (item is ResourceAssignment)
                    {
                        // An assignment's editability is exactly the EditAssignments flag.
                        res = EditAssignments;
                    }
                    else if (type == ClassType.TASK)
                    {
                        Task task = (Task)item;
                        // Non-summary tasks allow any whitelisted field; summary tasks drop the
                        // manual or automatic exclusions; subprojects and group rows are never
                        // editable.
                        res = task.Summary.Bool ? (task.IsManual ? !EditTaskManualSummaryEx.Contains(field) : !EditTaskSummaryEx.Contains(field)) : true;
                        res &= !task.IsSubproject;
                        res &= !task.IsGroup;
                    }
                    else
                    {
                        Resource resource = (Resource)item;
                        // Work, then material, is tested first, so any other resource uses the
                        // cost exclusions; group rows are never editable.
                        res = resource.IsWork() ? !EditResourceWorkEx.Contains(field) : resource.IsMaterial() ? !EditResourceMaterialEx.Contains(field) : !EditResourceCostEx.Contains(field);
                        res &= !resource.IsGroup;
                    }
                }
                else if (type == ClassType.RESOURCE)
                {
                    // With no item, a resource field is also blocked if it is in the work
                    // exclusions; for example, field 299 is always refused here.
                    res &= !EditResourceWorkEx.Contains(field);
                }
            }

            return res;
        }

        /// <summary>
        /// Numeric values: CANCEL and FIRST_OPTION are 0, DEFAULT_OPTION is 1, SECOND_OPTION is 2
        /// and THIRD_OPTION is 3.
        /// </summary>
        public enum AlertResult
        {
            /// <summary>
            /// Cancel the moving.
            /// </summary>
            CANCEL,
            /// <summary>
            /// Reject the typed date; the same value as CANCEL, so the values below stay as they are.
            /// </summary>
            FIRST_OPTION = CANCEL,
            /// <summary>
            /// Move task with default resolution (moving dependent tasks, adding a lag or fixing constraint date accordingly).
            /// </summary>
            DEFAULT_OPTION,
            /// <summary>
            /// Move task with the second option (moving dependent tasks, modifying the constraint date accordingly).
            /// </summary>
            SECOND_OPTION,
            /// <summary>
            /// Move task without anything (the dependent tasks might be moved, as they were connected with deleted links).
            /// </summary>
            THIRD_OPTION
        }

        /// <summary>
        /// Members take the implicit values 0 to 4, with NONE last at 4.
        /// </summary>
        public enum AlertType
        {
            START_ONNONWORKING,
            FINISH_ONNONWORKING,
            START_BEFOREPROJECTSTART,
            START_BEFORELINKFINSIH,
            NONE
        };
        public enum AgileMethodologies
        {
            Scrum, Kanban, None
        };


        /// <summary>
        /// Check results for rtf pool utility.
        /// </summary>
        public enum MergePoolCheckResult { OK, Format, Empty, Duplicate };
        /// <summary>
        /// Receives a message key and optional format arguments.
        /// </summary>
        public delegate void ShowWarningDelegate(string warningMsgKey, params object[] args);

        /// <summary>
        /// The callback gets the alert type and answers with a plain int.
        /// </summary>
        public delegate int UserAlert(AlertType type);
        #endregion Public Methods
    }
    /// <summary>
    /// Case-insensitive comparison that orders digit runs by their length when the first differing
    /// characters are both digits.
    /// </summary>
    public class NamesComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            // Both arguments are cast to string, and a non-string argument throws.
            String sx = (String)x;
            String sy = (String)y;
            bool numbering = false;
            int result = 0;

            int stop = Math.Min(sx.Length, sy.Length);
            bool compNum = false;
            // Only the shared prefix is scanned; length decides the remaining cases after the
            // loop.
            for (int i = 0; i < stop; i++)
            {
                // After a digit difference, the next position checks whether one number still
                // continues with digits.
                if (compNum)
                {
                    if (Char.IsDigit(sx[i]) && Char.IsDigit(sy[i]))
                    {
                        continue;
                    }
                    if (!numbering)
                    {
                        // Without outline numbering, the side that still has a digit holds the
                        // longer number and sorts later.
                        if (Char.IsDigit(sx[i]))
                        {
                            result = 1;
                        }
                        if (Char.IsDigit(sy[i]))
                        {
                            result = -1;
                        }
                    }
                    else
                    {
                        // In outline mode, result is changed only if it is still zero.
                        if (result == 0)
                        {
                            if (Char.IsDigit(sx[i]))
                            {
                                result = -1;
                            }
                            if (Char.IsDigit(sy[i]))
                            {
                                result = 1;
                            }
                        }
                    }
                    compNum = false;
                    break;
                }
                if (Char.ToLower(sx[i]) != Char.ToLower(sy[i]))
                {
                    // The first differing characters set the provisional order by their lowercase
                    // values.
                    result = Char.ToLower(sx[i]) < Char.ToLower(sy[i]) ? -1 : 1;

                    if ((!Char.IsDigit(sx[i])) || (!Char.IsDigit(sy[i])))
                    {
                        break;
                    }
                    // Both differing characters are digits, so the comparison enters number mode.
                    compNum = true;
                    //If proj numbers
                    if ((i > 1) && (sx[i - 1] == '.') && (sy[i - 1] == '.') && Char.IsDigit(sx[i - 2]) && Char.IsDigit(sy[i - 2]))
                    {
                        numbering = true;
                    }
                }
            }

            // For example, "a9" against "a10": '9' beats '1' and gives 1, but "a10" still has a
            // digit at position 2, so the result becomes -1 and "a9" sorts first.
            if (compNum)
            {
                if ((sx.Length > stop) && (Char.IsDigit(sx[stop])))
                {
                    result = 1;
                }
                if ((sy.Length > stop) && (Char.IsDigit(sy[stop])))
                {
                    result = -1;
                }
            }

            // Equal prefixes sort the shorter string first: "ab" against "abc" gives -1, and "A"
            // against "a" gives 0.
            if (result == 0)
            {
                if (sx.Length > stop)
                {
                    result = 1;
                }
                if (sy.Length > stop)
                {
                    result = -1;
                }
            }

            return result;
        }

    }
    /// <summary>
    /// Orders resources by ID ascending; the explicit interface implementation is reachable only
    /// through IComparer&lt;object&gt;.
    /// </summary>
    public class IdComparer : IComparer<Object>
    {
        int IComparer<Object>.Compare(Object a, Object b)
        {
            Resource r1 = (Resource)a;
            Resource r2 = (Resource)b;
            if (r1.ID > r2.ID)
            {
                return 1;
            }
            if (r1.ID < r2.ID)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Orders tasks by ID ascending; both arguments must be Task instances.
    /// </summary>
    public class TaskComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            Task t1 = (Task)x;
            Task t2 = (Task)y;
            if (t1.ID > t2.ID)
            {
                return 1;
            }
            if (t1.ID < t2.ID)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Same ID ordering as IdComparer, but exposed as a public method on an internal class.
    /// </summary>
    internal class ResourceComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            Resource r1 = (Resource)x;
            Resource r2 = (Resource)y;
            if (r1.ID > r2.ID)
            {
                return 1;
            }
            if (r1.ID < r2.ID)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Both values are powers of two, so each sets its own bit.
    /// </summary>
    struct FLAGS
    {
        internal static int NULL = 4;
        internal static int DELETED = 2;
    }
    public class DoubleClass
    {
        /// <summary>
        /// Reinterprets the 64 bits as an IEEE 754 double without numeric conversion;
        /// 0x3FF0000000000000 gives 1.0.
        /// </summary>
        public static double longBitsToDouble(long mValue)
        {
            return BitConverter.Int64BitsToDouble(mValue);
        }
        /// <summary>
        /// The reverse bit copy: 1.0 gives 0x3FF0000000000000.
        /// </summary>
        public static long doubleToLongBits(double mValue)
        {
            return BitConverter.DoubleToInt64Bits(mValue);
        }
    }
}
