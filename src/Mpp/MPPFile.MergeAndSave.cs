/*
 * Extends MPPFile with importing view and table settings, merging resources by name and with an
 * external pool by e-mail, gathering tasks and assignments across loaded subprojects, resetting
 * IDs and WBS codes, and saving. Merged resources live in AllResourcesMerged keyed by name, and
 * MergeResource and MergePool both draw their IDs from the shared ResourceMergeID counter. Saving
 * to MPP first calls SetProjectData and writes the POIFS filesystem. It then reparses the written
 * bytes into a second MPPFile and compares the two, while XML output skips that check. Template
 * data comes from the embedded Save.xml, whose "EN" section holds base64 payloads for the project
 * and for Items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using ValdeTra;
using ValdeTra.src.schedule.PDM;
using ValdeTra.Support.Collections;
using ValdeTra.poifs.filesystem;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// Carries one view's formatting into another. For every task and resource that has a
        /// Format under the source view's name in OldStyles, it refreshes that Format's colors and
        /// adds it to Styles under the destination view's name. It then copies the view-level
        /// settings: some for every screen type, some only for timeline or Gantt views. Filter,
        /// table and group are resolved against this file's own Filters, Tables and Groups rather
        /// than taken from the source.
        /// </summary>
        private void ImportViewData(ViewData sourceView, ViewData destView)
        {
            // Either view missing means there is nothing to copy or nowhere to put it, so the
            // method does nothing.
            if (sourceView == null || destView == null)
            {
                return;
            }

            // review resource-styles container inheritance.
            // mostly sourceView has none formats...
            ArrayList tasks = AllTasks;
            // Tasks with no entry for the source view name are left untouched, and so is any entry
            // whose Format is null.
            foreach (Task task in tasks)
            {
                if (task.OldStyles.Contains(sourceView.Name))
                {
                    Format fmt = (Format)task.OldStyles[sourceView.Name];
                    if (fmt != null)
                    {
                        // need to refresh colors..
                        if (fmt.HasTextStyles)
                            foreach (TextStyleEx ts in fmt.TextStyles.Values)
                                ts.UpdateColors();
                        if (fmt.HasBarStyles)
                            foreach (BarStyleGanttChartEx bs in fmt.BarStyles)
                                bs.UpdateColors();
                        task.Styles.Add(destView.Name, fmt);
                    }
                }
            }
            // Resources get the same transfer as tasks, but only text styles are refreshed here
            // because bar styles are handled for tasks only.
            ArrayList resources = AllResources;
            foreach (Resource res in resources)
            {
                if (res.OldStyles.Contains(sourceView.Name))
                {
                    Format fmt = (Format)res.OldStyles[sourceView.Name];
                    if (fmt != null)
                    {
                        // need to refresh colors..
                        if (fmt.HasTextStyles)
                            foreach (TextStyleEx ts in fmt.TextStyles.Values)
                                ts.UpdateColors();
                        res.Styles.Add(destView.Name, fmt);
                    }
                }
            }
            // Timeline views need their own task lists. Both lists are shallow clones of the
            // source's AllTasks, so the sort/filter list starts in the same order as the task list
            // and holds the same Task objects.
            if (destView.ScreenType == ScreenTypes.TIMELINE)
            {
                destView.AllTasks = (ArrayList)sourceView.AllTasks.Clone();
                destView.m_allTasksViewsSortFilter = (ArrayList)sourceView.AllTasks.Clone();
            }
            // The array reference is shared, so the UpdateColors calls below act on the very
            // TextStyle objects the source view holds.
            destView.TextStyles = sourceView.TextStyles;
            if (destView.TextStyles != null)
                for (int i = 0; i < destView.TextStyles.Length; i++)
                {
                    destView.TextStyles[i].UpdateColors();
                }
            // Bar styles, timescale and layout only apply to Gantt chart views; other screen types
            // keep their own values.
            if (destView.ScreenType == ScreenTypes.GANTT_CHART)
            {
                destView.BarStyles = sourceView.BarStyles;
                if (destView.BarStyles != null)
                    foreach (BarStyleGanttChart bs in destView.BarStyles)
                        bs.UpdateColors();
            }
            if (destView.ScreenType == ScreenTypes.GANTT_CHART)
            {
                destView.Timescale = sourceView.Timescale;
                destView.Timescale.UpdateColors();
            }
            if (destView.ScreenType == ScreenTypes.GANTT_CHART)
            {
                destView.GLayout = sourceView.GLayout;
            }
            // These general settings are copied for every screen type.
            destView.AutoFilter = sourceView.AutoFilter;
            destView.Split = sourceView.Split;
            destView.ProgressLines = sourceView.ProgressLines;
            destView.GGridlines = sourceView.GGridlines;
            destView.Sort_Criteria_1 = sourceView.Sort_Criteria_1;
            destView.Sort_Criteria_1_Ascending = sourceView.Sort_Criteria_1_Ascending;
            destView.Sort_Criteria_2 = sourceView.Sort_Criteria_2;
            destView.Sort_Criteria_2_Ascending = sourceView.Sort_Criteria_2_Ascending;
            destView.Sort_Criteria_3 = sourceView.Sort_Criteria_3;
            destView.Sort_Criteria_3_Ascending = sourceView.Sort_Criteria_3_Ascending;
            // The filter is matched by name and type against this file's filter list. If none
            // matches, destView.Filter keeps whatever it had before.
            if (sourceView.Filter != null)
            {
                foreach (Filter filter in Filters)
                {
                    if (sourceView.Filter.Name == filter.Name && sourceView.Filter.Type == filter.Type)
                    {
                        destView.Filter = filter;
                        break;
                    }
                }
            }
            // The source table's name goes through Lang.GetTableDisplayName before matching. The
            // resource flag must also agree, so a task table never replaces a resource table of
            // the same name.
            if (sourceView.Table != null)
            {
                string sourceTableName = Lang.GetTableDisplayName(sourceView.Table);
                destView.Table = Tables.Cast<Table>().Where(t => t.Name == sourceTableName &&
                    t.ResourceFlag == sourceView.Table.ResourceFlag).FirstOrDefault();
            }
            // When no table was found, the localized Entry table is used, picked for resources or
            // tasks by the view's item type. TableName is then read from whichever table was
            // chosen, so one of the two lookups has to find a table.
            if (destView.Table == null)
            {
                destView.Table = Tables.Cast<Table>().Where(t => t.Name == Lang.ValueForKey("kTable_Entry") &&
                    t.ResourceFlag == (destView.ItemsType == ClassType.RESOURCE)).FirstOrDefault();
            }
            destView.TableName = destView.Table.Name;
            // Groups are matched by English name and type rather than display name. A missing
            // English name on the source group is filled in from Lang first; that writes to the
            // source group itself. With no match, the destination keeps its current group.
            if (sourceView.Group != null)
            {
                if (string.IsNullOrEmpty(sourceView.Group.EnglishName))
                    sourceView.Group.EnglishName = Lang.GetGroupEnglishName(sourceView.Group.Name);
                if (!string.IsNullOrEmpty(sourceView.Group.EnglishName))
                {
                    var list = Groups.Cast<Group>();
                    var group = list.Where(g => g.EnglishName == sourceView.Group.EnglishName &&
                            g.Type == sourceView.Group.Type).FirstOrDefault();
                    if (group != null)
                    {
                        destView.Group = group;
                        destView.GroupName = group.Name;
                    }
                }
            }
            // Page setup, headers, footers and legend are copied only for Gantt views.
            if (destView.ScreenType == ScreenTypes.GANTT_CHART)
            {
                destView.IsLandscape = sourceView.IsLandscape;
                destView.PaperSizeRawKind = sourceView.PaperSizeRawKind;
                destView.AdjustTo = sourceView.AdjustTo;
                destView.IsScaledToAdjust = sourceView.IsScaledToAdjust;
                destView.FitToXPagesWide = sourceView.FitToXPagesWide;
                destView.FitByYTall = sourceView.FitByYTall;
                destView.BordersAroundEveryPage = sourceView.BordersAroundEveryPage;
                destView.PrintFirstXColumns = sourceView.PrintFirstXColumns;
                destView.PrintFirstColumns = sourceView.PrintFirstColumns;
                destView.PrintAllSheetColumns = sourceView.PrintAllSheetColumns;
                destView.PrintNotes = sourceView.PrintNotes;
                destView.PrintBlankPages = sourceView.PrintBlankPages;
                destView.Header_RTF_Left = sourceView.Header_RTF_Left;
                destView.Header_RTF_Center = sourceView.Header_RTF_Center;
                destView.Header_RTF_Right = sourceView.Header_RTF_Right;
                destView.Footer_RTF_Left = sourceView.Footer_RTF_Left;
                destView.Footer_RTF_Center = sourceView.Footer_RTF_Center;
                destView.Footer_RTF_Right = sourceView.Footer_RTF_Right;
                destView.Legend_RTF_Left = sourceView.Legend_RTF_Left;
                destView.Legend_RTF_Center = sourceView.Legend_RTF_Center;
                destView.Legend_RTF_Right = sourceView.Legend_RTF_Right;
                destView.LegendType = sourceView.LegendType;
                destView.LegendBarLabelsColor = sourceView.LegendBarLabelsColor;
                destView.LegendWidth = sourceView.LegendWidth;
                destView.LegendBarLabelsFont = sourceView.LegendBarLabelsFont;
            }
        }

        /// <summary>
        /// Copies a table definition into this file. A table with the same display name and
        /// resource flag is reused. Otherwise a new table is registered with addTable and named
        /// after the source's Name. In both cases the settings and the whole column list are
        /// replaced with the source's.
        /// </summary>
        private void ImportTableData(Table sourceTable)
        {
            if (sourceTable == null)
            {
                return;
            }

            Table table = Tables.Cast<Table>().ToList().Where(t =>
                Lang.GetTableDisplayName(sourceTable) == t.Name && sourceTable.ResourceFlag == t.ResourceFlag).FirstOrDefault();

            if (table == null)
            {
                table = new Table();
                addTable(table);
                table.Name = table.FullName = sourceTable.Name;
                table.ResourceFlag = sourceTable.ResourceFlag;
            }

            // The ID is taken from the source even when an existing table is reused.
            table.ID = sourceTable.ID;
            table.AutoAdjust = sourceTable.AutoAdjust;
            table.DateFormat = sourceTable.DateFormat;
            table.LockFirstColumn = sourceTable.LockFirstColumn;
            table.RowHeight = sourceTable.RowHeight;
            table.ShowInMenu = sourceTable.ShowInMenu;
            // Clearing first makes the column list exactly the source's, with no leftovers from
            // the reused table.
            table.Columns.Clear();

            // add copies of source columns to destinatino table
            table.Columns.AddRange(sourceTable.Columns);

        }

        /// <summary>
        /// Folds a resource into AllResourcesMerged by name and returns the newly created merged
        /// resource, or null when it joined an existing one. A name match joins when isNew is set
        /// or the resource types agree: res becomes a child and takes the merged ID. Otherwise res
        /// is renamed with the first free numeric suffix. For example, "Crane" held by a different
        /// type gives "Crane1", or "Crane2" if "Crane1" is taken too.
        /// </summary>
        internal Resource MergeResource(Resource res, bool isNew = false)
        {
            // handle null names now
            string newName = string.IsNullOrWhiteSpace(res.Name) ? string.Empty : res.Name;
            // Null or whitespace-only names become the empty string, so all unnamed resources
            // share the "" key and merge together when their types match.
            res.Name = newName;

            if (AllResourcesMerged.ContainsKey(res.Name))
            {
                Resource rMerged = AllResourcesMerged[res.Name];
                // isNew skips the type comparison, so a new resource always joins an existing one
                // of the same name.
                if (isNew || rMerged.Type.ResourceType == res.Type.ResourceType)
                {
                    rMerged.Children.Add(res);
                    res.UniqueID = res.ID = rMerged.ID;
                    return null;    //  no new resource
                }

                // The suffix is applied to res itself, so the child keeps the renamed name that
                // matches its merged parent's key.
                int j = 1;
                do
                {
                    res.Name = newName + j;
                    j++;
                } while (AllResourcesMerged.ContainsKey(res.Name));     // until unique name
            }
            // The merged resource is a fresh Resource on this file, initialized and scheduled
            // before taking the child's name, type and e-mail.
            Resource rNew = new Resource(this, true);
            rNew.InitFields();
            rNew.Schedule(false);
            rNew.Name = res.Name;
            rNew.Type.ResourceType = res.Type.ResourceType;
            // MergePool finds a merged resource by its e-mail.
            rNew.EmailAddress = res.EmailAddress;
            rNew.Assignment = new MPPBool(this);
            rNew.Children.Add(res);

            // The key is the possibly suffixed name, which the loop above made unique.
            AllResourcesMerged.Add(res.Name, rNew);

            // Pre-increment, so each merged resource gets one more than the counter's previous
            // value, and its child gets the same number.
            rNew.UniqueID = rNew.ID = ++ResourceMergeID;
            res.UniqueID = res.ID = rNew.ID;

            return rNew;
        }

        /// <summary>
        /// The return values are not needed here; the outcome is the state of AllResourcesMerged.
        /// </summary>
        private void MergeAllResources(ArrayList resources)
        {
            foreach (Resource res in resources)
            {
                MergeResource(res);
            }
        }

        /// <summary>
        /// Merges local resources with a pool
        /// </summary>
        /// <param name="pool">List of pool resources to merge</param>
        /// <param name="export">Flag indicates export for existing output if true</param>
        public void MergePool(List<PoolResource> pool, bool export = false)
        {
            //  merge by export - existing members only
            //  don't break any local assignments
            if (export)
            {
                // Export only updates e-mail addresses on merged resources that already carry a
                // selected pool entry's name; it never adds or renames resources.
                foreach (PoolResource pr in pool)
                {
                    if (pr.Selected && !string.IsNullOrEmpty(pr.Name) && !string.IsNullOrEmpty(pr.Email) && AllResourcesMerged.ContainsKey(pr.Name))
                        AllResourcesMerged[pr.Name].SetField(FieldConst.RES_EmailAddress, pr.Email);
                }
                return;
            }
            //  merge by import - local only
            //  merge all data with any duplicates only
            //  dictionary to find same email resources
            SortedDictionary<string, Resource> mergedDict = new System.Collections.Generic.SortedDictionary<string, Resource>();
            // Builds an e-mail index of merged resources. A repeated address is cleared on every
            // resource after the first one met in iteration order, so each address points to one
            // resource.
            foreach (Resource res in AllResourcesMerged.Values)
            {
                if (!string.IsNullOrEmpty(res.EmailAddress))
                {
                    if (mergedDict.ContainsKey(res.EmailAddress))
                        res.EmailAddress = string.Empty;    //  clear duplicate emails
                    else
                        mergedDict.Add(res.EmailAddress, res);
                }
            }
            //  iterate through poll
            foreach (PoolResource pr in pool)
            {
                // Unselected entries, and those lacking a name or e-mail, are ignored.
                if (pr.Selected && !string.IsNullOrEmpty(pr.Name) && !string.IsNullOrEmpty(pr.Email))
                {
                    Resource rpe;
                    string newName;

                    //  if there is already a resource with same email => if work then rename names in both resources
                    //                                                 => else transfer email to new resource and clear old one
                    if (mergedDict.ContainsKey(pr.Email))
                    {
                        // A work resource with this e-mail takes the pool name. Any other resource
                        // already holding that name is first given a numbered name, so names stay
                        // unique keys.
                        rpe = mergedDict[pr.Email];
                        if (rpe.IsWork())
                        {
                            if (rpe.Name != pr.Name)
                            {
                                //  if there already is resource with new same name then rename that one
                                if (AllResourcesMerged.ContainsKey(pr.Name))
                                {
                                    newName = GetNextResourceName(pr.Name);
                                    AllResourcesMerged[pr.Name].SetField(FieldConst.RES_Name, newName);
                                }

                                rpe.SetField(FieldConst.RES_Name, pr.Name);
                            }
                            rpe.SetLocalResource();
                            continue;
                        }
                        else    //  transfer email - new resource
                        {
                            // A non-work resource gives up the e-mail and is dropped from the
                            // index. Control then falls through to the name check and possibly
                            // creates a new work resource.
                            rpe.SetField(FieldConst.RES_EmailAddress, string.Empty);
                            mergedDict.Remove(pr.Email);
                        }
                    }
                    //  if there is already resource with the same name => if work then merge new email into it
                    //                                                  => else rename old one
                    if (AllResourcesMerged.ContainsKey(pr.Name))
                    {
                        // A work resource with the same name takes the pool e-mail. A non-work one
                        // is renamed so that the new resource can use the name.
                        rpe = AllResourcesMerged[pr.Name];
                        if (rpe.IsWork())
                        {
                            if (rpe.EmailAddress != pr.Email)
                                rpe.SetField(FieldConst.RES_EmailAddress, pr.Email);
                            rpe.SetLocalResource();
                            continue;
                        }
                        else
                        {
                            newName = GetNextResourceName(pr.Name);
                            rpe.SetField(FieldConst.RES_Name, newName);
                            //  then add new resource with new name
                        }
                    }
                    //  add new resource
                    rpe = new Resource(this, true);
                    // A new resource is set up like in MergeResource. Its initials are the name's
                    // first character, which exists because the name was checked non-empty above.
                    rpe.InitFields();
                    rpe.Schedule(false);
                    rpe.Name = pr.Name;
                    rpe.Initials = pr.Name.Substring(0, 1);
                    rpe.EmailAddress = pr.Email;
                    rpe.Assignment = new MPPBool(this);
                    rpe.UniqueID = rpe.ID = ++ResourceMergeID;

                    // The name is free here: any previous holder was renamed above, or the loop
                    // continued before reaching this point.
                    AllResourcesMerged.Add(rpe.Name, rpe);
                    rpe.SetLocalResource();
                }
            }
        }

        /// <summary>
        /// Validates the selected pool entries in order and stops at the first problem. It reports
        /// Empty for a missing name or e-mail, Format for a bad e-mail (export only), and Duplicate
        /// for a repeated e-mail or name. Unselected entries are not checked. For example, two
        /// selected entries with the same name but different e-mails give Duplicate when the second
        /// is reached.
        /// </summary>
        public MergePoolCheckResult MergePoolCheck(List<PoolResource> pool, bool export)
        {
            MergePoolCheckResult result = MergePoolCheckResult.OK;
            SortedDictionary<string, PoolResource> emailDict = new SortedDictionary<string, PoolResource>();
            SortedDictionary<string, PoolResource> nameDict = new SortedDictionary<string, PoolResource>();
            
            foreach (PoolResource res in pool)
            {
                if (res.Selected)
                {
                    if (string.IsNullOrEmpty(res.Name) || string.IsNullOrEmpty(res.Email))
                    {
                        result = MergePoolCheckResult.Empty;
                        break;
                    }
                    if (export && !IsEmailValid(res.Email))
                    {
                        result = MergePoolCheckResult.Format;
                        break;
                    }
                    if (emailDict.ContainsKey(res.Email))
                    {
                        result = MergePoolCheckResult.Duplicate;
                        break;
                    }
                    emailDict.Add(res.Email, res);      //needed only to find duplicate email addresses
                    if (nameDict.ContainsKey(res.Name))
                    {
                        result = MergePoolCheckResult.Duplicate;
                        break;
                    }
                    nameDict.Add(res.Name, res);        //needed only to find duplicate names
                }
            }
            return result;
        }

        private bool IsEmailValid(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            int ampIndex = email.IndexOf("@");
            int dotIndex = email.LastIndexOf(".");
            if (ampIndex == -1 || dotIndex == -1 || ampIndex > dotIndex)
                return false;
            return true;
        }

        /// <summary>
        /// Corrects selections of import members to highlight actual changes only, which would have any effect on local resources
        /// </summary>
        /// <param name="pool"></param>
        public void MergePoolSelect(List<PoolResource> pool)
        {
            //  merged resources dictionary
            SortedDictionary<string, Resource> mergedDict = new System.Collections.Generic.SortedDictionary<string, Resource>();
            // The same e-mail index as in MergePool, including clearing repeated addresses on the
            // merged resources.
            foreach (Resource res in AllResourcesMerged.Values)
            {
                if (!string.IsNullOrEmpty(res.EmailAddress))
                {
                    if (mergedDict.ContainsKey(res.EmailAddress))
                        res.EmailAddress = string.Empty;    //  clear duplicate emails
                    else
                        mergedDict.Add(res.EmailAddress, res);
                }
            }
            // Every entry's Selected flag is overwritten, including entries that were unselected
            // before. An entry is deselected only when a work resource already has both its e-mail
            // and its name.
            foreach (PoolResource pr in pool)
            {
                //  deselect resource, which have the same work resource with the same name and email
                pr.Selected = !mergedDict.ContainsKey(pr.Email) ||
                              pr.Name != mergedDict[pr.Email].Name ||
                              !mergedDict[pr.Email].IsWork();   // only when the local resource is also work resource
            }
        }

        /// <summary>
        /// Builds a merged pool list for export containing all q type work resources
        /// with actual values for subsequent use in import form
        /// </summary>
        /// <param name="pool">Existing pool list from selection form</param>
        /// <returns>Updated list with all q type resources to import into pool</returns>
        public List<PoolResource> MergePoolExport(List<PoolResource> pool)
        {
            //  create list of resources to insert into pool
            //  select work resources with name not empult, which are not already in the pool
            List<PoolResource> insert = new List<PoolResource>();
            // Only work resources whose name is not yet in the pool are considered. One with no
            // e-mail is added with an empty e-mail; one with an e-mail is added only if no pool
            // entry already uses that address. The returned list holds just the new entries, and
            // the given pool is not modified.
            foreach (Resource res in AllResourcesMerged.Values)
            {
                if (res.IsWork() && (!pool.Any(r => r.Name == res.Name)))
                {
                    if (string.IsNullOrEmpty(res.EmailAddress))
                        insert.Add(new PoolResource(res.Name, string.Empty, true));
                    else if (!pool.Any(r => r.Email == res.EmailAddress))
                        insert.Add(new PoolResource(res.Name, res.EmailAddress, true));
                }
            }
            return insert;
        }

        /// <summary>
        /// Suffixing starts at 1 even when the bare name is free. With "Ann1" taken, "Ann" yields
        /// "Ann2".
        /// </summary>
        private string GetNextResourceName(string name)
        {
            int j = 1;
            string newName;
            do
            {
                newName = name + j;
                j++;
            } while (AllResourcesMerged.ContainsKey(newName));  // until resource of such name does not exist
            return newName;
        }
        
        /// <summary>
        /// Returns a new list each time. Merged resources are used once the merge dictionary
        /// exists, and the file's plain resources otherwise.
        /// </summary>
        public ArrayList GetAllResources()
        {
            if (AllResourcesMerged == null)
            {
                return new ArrayList(AllResources);
            }
            return new ArrayList(AllResourcesMerged.Values);
        }

        /// <summary>
        /// This file's assignments come first, then those of each loaded subproject file in task
        /// order. GetAllSubprojects walks tasks recursively, so nested subprojects are included as
        /// well.
        /// </summary>
        public List<ResourceAssignment> GetAllAssignments()
        {
            var assignments = new List<ResourceAssignment>();
            // all subprojects too
            var allfiles = GetAllSubprojects().Select(s => s.subFile).ToList(); 
            allfiles.Insert(0, this); // add self at the beginning
            // iterate and merge assignments (and tasks) to an array list
            foreach (MPPFile mppf in allfiles)
            {
            assignments.AddRange(mppf.AllResourceAssignments.Cast<ResourceAssignment>().ToList());
            }
            return assignments;
        }

        /// <summary>
        /// An assignment with no resource counts as unassigned.
        /// </summary>
        public List<ResourceAssignment> GetAllUnassigned()
        {
            return GetAllAssignments().Where(ra => ra.Resource == null).ToList();
        }

        /// <summary>
        /// A task appears once per unassigned assignment, so it can repeat.
        /// </summary>
        public List<Task> GetAllUnassignedTasks()
        {
            return GetAllUnassigned().Select(ra => ra.Task).ToList();
        }

        public List<SubprojectInfo> GetAllSubprojects()
        {
            return GetSubprojects(GetAllTasks());
        }

        /// <summary>
        /// Only tasks whose subproject info and loaded sub-file are both set count as subprojects.
        /// </summary>
        public List<SubprojectInfo> GetSubprojects(ArrayList tasks)
        {
            return tasks.Select(t => ((Task)t).SubPrjInfo).Where(s => s != null && s.subFile != null).ToList();
        }

        /// <summary>
        /// Collect tasks from all subprojects recorsively
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllTasks()
        {
            // Depth-first order: each task is followed immediately by the tasks of its loaded
            // subproject, before the next task of the parent file.
            var list = new ArrayList();
            foreach (Task t in AllTasks)
            {
                ProcessTask(t, ref list);
            }
            return list;
        }

        /// <summary>
        /// Searches the full recursive task list and returns the first task with that visible
        /// unique ID, or null.
        /// </summary>
        public Task GetVisibleTask(int uniqueId)
        {
            return GetAllTasks().Cast<Task>().Where(t => t.VisibleUniqueID == uniqueId).FirstOrDefault();
        }

        /// <summary>
        /// With resource merging on, the search runs over merged resources, whose UniqueID is the
        /// merge ID. Otherwise the file's own ID lookup is used.
        /// </summary>
        public Resource GetVisibleResource(int uniqueId)
        {
            Resource r = null;
            if (_MergeResources)
            {
                r = GetAllResources().Cast<Resource>().Where(res => res.UniqueID == uniqueId).FirstOrDefault();
            }
            else
            {
                r = getResourceByID(uniqueId);
            }
            return r;
        }


        /// <summary>
        /// The list is passed by reference and appended to in place, so recursion into nested
        /// subprojects fills one shared list.
        /// </summary>
        private void ProcessTask(Task task, ref ArrayList list)
        {
            list.Add(task);
            if (task.IsSubprojectLoaded && task.SubPrjInfo.subFile != null)
            {
                foreach (Task t in task.SubPrjInfo.subFile.AllTasks)
                {
                    // Tasks with UniqueID 0 inside a sub-file are skipped, and so is their
                    // subtree, because unique IDs restart in each subproject file.
                    if (t.UniqueID != 0) //task.UniqueID counter restart ...
                        ProcessTask(t, ref list);
                }
            }
        }

        internal void RefreshPredecessorsSuccessorsGraphs()
        {
            // The first entry of AllTasks is left out of both graphs.
            var tasks = AllTasks.Cast<Task>().Skip(1).ToList();
            // Build the new graphs for the project after the recalculations.
            PredecessorsTasksGraph = TasksGraph.ConstructPrecedenceGraph(tasks);
            SuccessorsTasksGraph = TasksGraph.ConstructSuccesorsGraph(tasks);            
        }

        //restart ID counters
        internal void ResetIDs()
        {
            // The counter is set to -1 before renumbering. Each task, in AllTasks order, then
            // takes its ID and VisibleID from TaskID.
            m_taskID = -1;
            // TasksIDs indexes the tasks by their new IDs, for getTaskByID.
            TasksIDs.Clear();
            foreach (Task task in AllTasks)
            {
                task.ID = task.VisibleID = TaskID;
                TasksIDs[task.ID] = task;
            }
        }

        internal void ResetResourceIDs()
        {
            // Resources are renumbered in AllResources order from ResourceID after the counter is
            // set to 0.
            m_resourceID = 0;
            foreach (Resource r in AllResources)
            {
                r.ID = ResourceID;
            }
        }

        internal void ResetWBS()
        {
            // Child lists are rebuilt from ParentTask links. Clearing them all before re-adding
            // avoids duplicates, and all children must be in place before the summary flags are
            // set below.
            foreach (Task task in AllTasks)
                task.ChildTasks.Clear();
            foreach (Task task in AllTasks)
                if (task.ParentTask != null) task.ParentTask.ChildTasks.Add(task);
            foreach (Task task in AllTasks)
            {
                // The task with UniqueID 0 is always a summary. Any other task is a summary
                // exactly when it has children after the rebuild.
                task.Summary.Bool = task.UniqueID == 0 || (task.ChildTasks.Count > 0); // force summary if has subtasks
                task.SetWBSCode(task.WBS, false); // recalc wbscode parts, some wbs numbers could be in wrong order
            }
        }

        //wbscode was not updated after tasks deletion or move
        internal void UpdateWBSCode()
        {
            // Each task recomputes its own WBS code, in AllTasks order.
            foreach (Task task in AllTasks)
                task.UpdateWBSCode();
        }

        /// <summary>
        /// Maps a bar type from one style list to another through the style name. If source type 3
        /// is named "Task" and the destination's "Task" has type 5, the result is 5. With no
        /// destination match the result is -1. If the source type is absent, the empty name is
        /// searched for instead.
        /// </summary>
        private int GetBarType(int sourceType, ArrayList sourceStyles, ArrayList destStyles)
        {
            int res = -1;
            string styleName = "";
            foreach (BarStyleGanttChart bs in sourceStyles)
            {
                if (bs.Bar_Type == sourceType)
                {
                    styleName = bs.Style_Name;
                    break;
                }
            }

            foreach (BarStyleGanttChart bs in destStyles)
            {
                if (bs.Style_Name == styleName)
                {
                    res = bs.Bar_Type;
                    break;
                }
            }
            return res;
        }

        public void SetProjectName(String fileName)
        {
            // Project is derived from the path before the name is cleaned up.
            mFileName = fileName;
            Project = GetProjectFromPath(mFileName);
            // Replace removes these extensions anywhere in the string. ".xlsx" goes before ".xls",
            // so "Plan.xlsx" becomes "Plan" rather than "Planx". Everything up to the last
            // backslash is then dropped, so a path ending in "Build.mpp" gives "Build".
            String newName = fileName.Replace(".mpp", "").Replace(".xml", "").Replace(".xlsx", "").Replace(".xls", "");
            if (newName.Contains("\\")) newName = newName.Substring(newName.LastIndexOf("\\") + 1);
            // The project tab is synced from the root task's name, and both are renamed to the
            // file name only while that name is still "Project1".
            Task parentTask = getTaskByUniqueID(0);
            ProjectHeader.ProjectTab = parentTask.Name;
            if (ProjectHeader.ProjectTab == "Project1")
                parentTask.Name = ProjectHeader.ProjectTab = newName;
        }

        /// <summary>
        /// Creates a fresh template MPPFile and adopts its POIFS filesystem, so later writes start
        /// from the template instead of the loaded file.
        /// </summary>
        public void ResetFS()
        {
            this.formatFile = new MPPFile(this.Lang);
            this.fs = this.formatFile.fs;
        }

        /// <summary>
        /// Builds a file from the template project stored base64-encoded in the "EN" section of the
        /// embedded Save.xml. Lang is set before process parses the stream. Without defaults, the
        /// template's tasks are cleared after loading.
        /// </summary>
        public MPPFile(Lang lang, bool setDefaults = false, MPPFile global = null) : this()
        {
            if (setDefaults)
                SetDefaults(lang, global);

            var xdoc = LoadXmlFromResource("Save.xml");
            var language = "EN";

            var node = getElement(xdoc.Root, language);
            var projectNode = getElement(node, "Project");
            var stream = new MemoryStream(GetNodeData(projectNode));
            this.Lang = lang;
            process(stream);
           DatePattern = new MPPDatePattern(lang);
            mFileName = Project = ProjectHeader.ProjectTab;
            if (!setDefaults)
                AllTasks.Clear();
        }

        /// <summary>
        /// Format names are compared case-sensitively here, and any other value writes nothing. The
        /// MPP branch writes the current filesystem without calling SetProjectData first.
        /// </summary>
        public void Export(Stream stream, string format)
        {
            if (format == "MPP")
                fs.writeFilesystem(stream);

            if (format == "XML")
                ExportToXML(stream);
        }

        /// <summary>
        /// Delegates to the MemoryStream overload, discards the content type, and copies from the
        /// already rewound buffer.
        /// </summary>
        public void Save(Stream stream, string format)
        {
            string contentType;
            using (MemoryStream ms = Save(format, out contentType))
                ms.CopyTo(stream);
            stream.Flush();
        }

        /// <summary>
        /// The format is matched case-insensitively. MPP output is reparsed into newFile and
        /// checked by Compare. XML leaves newFile null, so Compare returns at once. An unknown
        /// format yields an empty stream and an empty content type.
        /// </summary>
        public MemoryStream Save(string format, out string contentType)
        {
            var stream = new MemoryStream();
            MPPFile newFile = null;

            contentType = "";
            switch (format.ToLower())
            {
                case "mpp":
                    SaveMPP(stream);
                    newFile = OpenMPP(stream);
                    contentType = "application/vnd.ms-project";
                    break;

                case "xml":
                    SaveXML(stream);
                    contentType = "application/xml";
                    break;
            }
            Compare(this, newFile);

            // Rewinding lets the caller read the result from the start.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// SetProjectData must run before writing so that the filesystem holds the current data.
        /// Each stage wraps its failure under its own message key, so a caller can tell preparation
        /// errors from write errors.
        /// </summary>
        public void SaveMPP(Stream stream)
        {
            try
            {
                SetProjectData();
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_PROCESS", ex);
            }

            // update our file with the new goods...
            try
            {
                fs.writeFilesystem(stream);
                if (stream.CanSeek)
                    stream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_POIFS", ex);
            }
        }

        /// <summary>
        /// Uses the parameterless constructor, so the saved bytes are parsed without the template.
        /// The current Lang is copied so that names and dates resolve the same way.
        /// </summary>
        private MPPFile OpenMPP(Stream stream)
        {
            var file = new MPPFile();
            stream.Seek(0, SeekOrigin.Begin);
            try
            {
                file.Lang = this.Lang;
                file.process(stream);
                file.DatePattern = new MPPDatePattern(file.Lang);
                file.mFileName = file.Project = file.ProjectHeader.ProjectTab;
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_OPEN", ex);
            }
            return file;
        }

        private void SaveXML(Stream stream)
        {
            try
            {
                ExportToXML(stream);
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_XML", ex);
            }
        }

        /// <summary>
        /// Starts from a template-based file and replaces its content by importing the XML stream
        /// from its start.
        /// </summary>
        private MPPFile OpenXML(Stream stream)
        {
            var file = new MPPFile(this.Lang);
            stream.Seek(0, SeekOrigin.Begin);
            try
            {
                file.ImportFromXML(stream);
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_OPEN", ex);
            }
            return file;
        }

        /// <summary>
        /// Checks a reparsed save against the original. It compares counts of non-subproject tasks
        /// and of resources, then the root task's duration and work truncated to int. Any failure,
        /// including the ones thrown inside, is wrapped once more under the same key, so the COUNT
        /// or DATA cause ends up one level deeper.
        /// </summary>
        private void Compare(MPPFile mpp1, MPPFile mpp2)
        {
            if (mpp1 == null || mpp2 == null)
                return;
            try
            {
                var t1 = mpp1.AllTasks.Where(t => !((Task)t).IsSubprojectTask).Count();
                var t2 = mpp2.AllTasks.Where(t => !((Task)t).IsSubprojectTask).Count();
                if (t1 != t2 || mpp1.AllResources.Count != mpp2.AllResources.Count)
                    throw new MPXException("kException_SAVE_COMPARE", new Exception("COUNT"));
                var p1 = mpp1.getTaskByUniqueID(0);
                var p2 = mpp2.getTaskByUniqueID(0);
                if ((int)p1.Duration.MppValue != (int)p2.Duration.MppValue ||
                     (int)p1.Work.MppValue != (int)p2.Work.MppValue)
                    throw new MPXException("kException_SAVE_COMPARE", new Exception("DATA"));
            }
            catch (Exception ex)
            {
                throw new MPXException("kException_SAVE_COMPARE", ex);
            }
        }

        #region Xml save

        internal XDocument LoadXmlFromResource(string name)
        {
            var manifest = typeof(MPPFile).GetTypeInfo().Assembly;
            // Resources are looked up under the fixed "ValdeTra.src.xml." prefix, so file names
            // must match the embedded names exactly.
            var manifestResourceStream = manifest.GetManifestResourceStream("ValdeTra.src.xml." + name);
            return XDocument.Load(manifestResourceStream);
        }

        /// <summary>
        /// The buffer is sized to the resource stream's full length and filled with one Read call.
        /// </summary>
        internal byte[] LoadResourceData(string name)
        {
            var manifest = typeof(MPPFile).GetTypeInfo().Assembly;
            var manifestResourceStream = manifest.GetManifestResourceStream("ValdeTra.src.xml." + name);
            var data = new byte[manifestResourceStream.Length];
            manifestResourceStream.Read(data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// The caller gets the open resource stream and is responsible for disposing it.
        /// </summary>
        internal Stream LoadResourceStream(string name)
        {
            var manifest = typeof(MPPFile).GetTypeInfo().Assembly;
            return manifest.GetManifestResourceStream("ValdeTra.src.xml." + name);
        }

        /// <summary>
        /// Searches all descendants, not just direct children, and returns the first element with
        /// that name, or null when none exists.
        /// </summary>
        private XElement getElement(XElement currentRoot, string node)
        {
            var elements = getElements(currentRoot, node);
            if (elements.Count() > 0)
                return elements.First();
            else return null; //Only one such element always expected!
        }

        private IEnumerable<XElement> getElements(XElement currentRoot, string node)
        {
            return currentRoot.Descendants(XName.Get(node));
        }

        /// <summary>
        /// Fills Items from the Items section of Save.xml. Each key is the parent element's name,
        /// "_", and the child's name attribute, so a child with name "Default" under Bar gives
        /// "Bar_Default". Values are the decoded base64 bytes. Items is cleared first so that
        /// reloading does not add the same keys twice.
        /// </summary>
        internal void LoadItems()
        {
            Items.Clear();
            var xdoc = LoadXmlFromResource("Save.xml");
            var language = "EN";
            var node = getElement(xdoc.Root, language);
            var nodeItems = getElement(node, "Items");
            foreach (var item in nodeItems.Descendants())
            {
                foreach (var xelem in item.Descendants())
                {
                    Items.Add(item.Name + "_" + xelem.Attribute(XName.Get("name")).Value, this.GetNodeData(xelem));
                }
            }
        }

        /// <summary>
        /// The size comes from the POIFS document; a zero-size document yields an empty array
        /// without reading.
        /// </summary>
        internal byte[] GetDocumentEntryData(DocumentEntry node)
        {
            var poifsDoc = ((DocumentNode)node).Document;
            var data = new byte[poifsDoc.Size];
            if (data.Length > 0)
                poifsDoc.read(data, 0);
            return data;
        }

        /// <summary>
        /// A seekable stream is rewound first so that the whole content is read regardless of its
        /// current position.
        /// </summary>
        internal byte[] GetDocumentData(Stream doc)
        {
            if (doc.CanSeek)
                doc.Seek(0, SeekOrigin.Begin);
            var data = new byte[doc.Length];
            if (data.Length > 0)
                doc.Read(data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// The element's text is decoded as base64.
        /// </summary>
        internal byte[] GetNodeData(XElement xnode)
        {
            return Convert.FromBase64String(xnode.Value);
        }

        #endregion

    }
}
