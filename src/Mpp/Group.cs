/*
 * Turns a flat list of tasks or resources into a grouped outline for one named view by inserting
 * synthetic header rows. GroupList copies the input list and makes one pass per GroupBy row in
 * Rows. Each pass hands runs of real items to GroupSubList, which buckets them by field value,
 * numeric interval or percent band, or by summary-task ancestry. Insert builds each header as a
 * new Task or Resource with a negative id and rolled-up values. Member items are changed in place:
 * their ParentItem entry for the view and their OutlineLevel are rewritten to point under the new
 * header. When GroupAssignments is set, Rows is trimmed and the final list is rebuilt into
 * resource assignment rows; the group counter and Column_Titles are set at the start of each
 * GroupList call.
 */
using System;
using System.Collections.Generic;

using ValdeTra.Support.Collections;


namespace ValdeTra.Mpp
{
    /// <summary>
    /// Holds an ordered set of grouping levels and applies them to task or resource lists. Grouping
    /// state lives in fields rather than parameters, so one instance should not run two GroupList
    /// calls at once.
    /// </summary>
    public class Group : ICloneable
    {
        /// <summary>
        /// The integer value 0 selects the task paths in GroupSubList and Insert. Any other value
        /// takes the resource paths, unless the current GroupBy row has FieldType 1. GroupList also
        /// compares this with ClassType.RESOURCE, and its integer form is matched against
        /// GroupBy.FieldType when GroupAssignments trims Rows.
        /// </summary>
        public ClassType Type;
        /// <summary>
        /// Returned by ToString and copied by Clone.
        /// </summary>
        public string Name;
        public string FullName;
        public string EnglishName;

        /// <summary>
        /// Copied by Clone.
        /// </summary>
        public int ID;
        public bool ShowInMenu;
        public bool ShowSummaryTasks;
        /// <summary>
        /// When true, GroupList keeps only the leading rows up to the first one whose FieldType
        /// matches the class type, and it returns ResourceAssignment rows in place of grouped
        /// tasks. Clone does not copy this flag.
        /// </summary>
        public bool GroupAssignments;
        /// <summary>
        /// Grouping levels applied in list order, outermost first, each entry a GroupBy. An empty
        /// list means no grouping (see IsNoGroup). GroupList can replace this list with a trimmed
        /// copy, and that change stays on this instance.
        /// </summary>
        public ArrayList Rows;
        /// <summary>
        /// Taken from the file at the start of GroupList and read by Insert to know how many task
        /// or resource columns to copy. Insert depends on GroupList having set it first.
        /// </summary>
        private ColumnTitles Column_Titles;

        /// <summary>
        /// Scratch value in GroupList holding the UniqueID of the item being inspected. A negative
        /// value marks a header row made by an earlier pass.
        /// </summary>
        private int UniqueID;
        /// <summary>
        /// Counter behind the negative ids given to header rows. It is reset to 0 by GroupList and
        /// lowered by one in each Insert.
        /// </summary>
        private int m_groupID;

        /// <summary>
        /// Starts with no grouping rows, so IsNoGroup is true until rows are added.
        /// </summary>
        public Group()
        {
            Rows = new ArrayList();
        }

        /// <summary>
        /// True when Rows is empty. GroupList then runs no grouping pass and returns a copy of its
        /// input.
        /// </summary>
        public bool IsNoGroup
        {
            get { return (Rows.Count == 0); }
        }

        /// <summary>
        /// Returns a new list holding the input items interleaved with header rows, nested one
        /// level per GroupBy row. The items themselves are shared with mItems and changed in place,
        /// because their ParentItem[ViewName] and OutlineLevel are overwritten. All items are
        /// expected to be the same kind, Task or Resource, since the loops cast them without
        /// checks.
        /// </summary>
        public ArrayList GroupList(ArrayList mItems, MPPFile mFile, string ViewName)
        {
            // Resetting both counters makes the first header of every call -1, so ids do not carry
            // over from earlier groupings.
            UniqueID = m_groupID = 0;

            // Setup
            ArrayList newItems = new ArrayList();
            ArrayList tempList = new ArrayList();
            ArrayList sublist = new ArrayList();

            // Clone List
            newItems = (ArrayList)mItems.Clone();

            // An empty input returns the empty copy before any field is set or any item is
            // touched.
            if (newItems.Count == 0)
            {
                return (newItems);
            }

            object firstObj;
            object lastObj = null;
            // Column_Titles must be assigned before the first Insert call inside GroupSubList,
            // which reads it to copy columns.
            Column_Titles = mFile.Column_Titles;

            // Add Parent Item to resources if its not there already.
            int FlatOutline = 1;
            // With no grouping rows and a resource list, every resource's parent for this view is
            // cleared to null. The loop below then does nothing, so the resources come back flat.
            if (Rows.Count == 0 && this.Type == ClassType.RESOURCE)
            {
                foreach (Resource resource in mItems)
                {
                    resource.ParentItem[ViewName] = null;
                }
            }



            // Trims Rows to the levels up to and including the first row whose FieldType equals
            // the type code. For example, rows with FieldType values 0, 1, 0 and a type code of 1
            // keep the first two rows. Because Rows is reassigned, the trim persists on this
            // Group.
            if (GroupAssignments)
            {
                int TypeCode = (int)Type;
                ArrayList newRows = new ArrayList();
                foreach (GroupBy groupBy in this.Rows)
                {
                    newRows.Add(groupBy);

                    if (groupBy.FieldType == TypeCode)
                        break;
                }

                Rows = newRows;
            }

            // Tells GroupSubList that the current row is the second-to-last one while assignments
            // are grouped. That row is the one that puts assignments under resource headers.
            bool isSecondLevel = false;
            foreach (GroupBy groupBy in this.Rows)
            {

                // Each pass regroups the output of the previous pass, so newItems is emptied and
                // rebuilt from this copy.
                tempList = (ArrayList)newItems.Clone();
                newItems.Clear();

                //  if groupsArrayList group assignment groupby foo
                //  get the second one back
                isSecondLevel = GroupAssignments && Rows.IndexOf(groupBy) == Rows.Count - 2;
                if (tempList.Count > 0)
                {
                    // Only the first element decides how the pass runs. A non-negative id means no
                    // headers exist yet (first pass), so the whole list is grouped in one call. A
                    // negative id means a header leads the list.
                    firstObj = tempList[0];
                    if (firstObj is Task)
                    {
                        UniqueID = ((Task)firstObj).UniqueID;
                    }
                    else
                    {
                        UniqueID = ((Resource)firstObj).UniqueID;
                    }

                    // UniqueID < 0 are summary grouping fields.  -255 is unassigned summary else
                    // we would just group the lot together.
                    if (UniqueID >= 0)

                        newItems = (ArrayList)GroupSubList(groupBy, tempList, mFile, ViewName,
                            FlatOutline, null, isSecondLevel).Clone();
                    else
                    {
                        // The header that precedes the first run of real items becomes that run's
                        // parent group.
                        lastObj = firstObj;
                        if (firstObj is Task)
                        {
                            // Nested headers go one level below the first existing header. For
                            // example, a top header at level 1 makes this pass create headers at
                            // level 2.
                            FlatOutline = ((Task)firstObj).OutlineLevel + 1;
                        }
                        // Collects one run of consecutive real items (non-negative ids) that lie
                        // between two existing headers.
                        sublist.Clear();
                        // Splits the list at headers and groups each run under the header before
                        // it. Example: for [H-1, a, b, H-2, c], H-1 is emitted first, then a and b
                        // are grouped under H-1 when H-2 is reached, then H-2 is emitted, and c is
                        // grouped under H-2 after the loop.
                        foreach (object obj in tempList)
                        {
                            if (obj is Task)
                            {
                                UniqueID = ((Task)obj).UniqueID;
                            }
                            else if (obj is Resource)
                            {
                                UniqueID = ((Resource)obj).UniqueID;
                            }
                            else
                            {
                                // Assignment rows carry no id of their own here; the id of their
                                // task decides whether they count as real items or headers.
                                UniqueID = ((ResourceAssignment)obj).Task.UniqueID;
                            }

                            if (UniqueID >= 0)
                            {
                                sublist.Add(obj);
                            }
                            else
                            {
                                // Reaching a header closes the current run. The run is grouped
                                // under lastObj and emitted before the header itself, so each
                                // header keeps its place ahead of the rows grouped beneath it.
                                if (sublist.Count > 0)
                                {
                                    // sort this part of sublist

                                    ArrayList sl = GroupSubList(groupBy, sublist, mFile, ViewName,
                                        FlatOutline, lastObj, isSecondLevel);
                                    sublist.Clear();
                                    foreach (object sl_item in sl)
                                    {
                                        newItems.Add(sl_item);
                                    }
                                }
                                newItems.Add(obj);
                                lastObj = obj;
                            }
                        }
                        // The last run has no header after it, so it is flushed here under the
                        // last header seen.
                        if (sublist.Count > 0)
                        {
                            // sort this part of sublist

                            ArrayList sl = GroupSubList(groupBy, sublist, mFile, ViewName,
                                FlatOutline, lastObj, isSecondLevel);
                            sublist.Clear();
                            foreach (object sl_item in sl)
                            {
                                newItems.Add(sl_item);
                            }
                        }
                    }
                }
            }

            // Rebuilds the grouped list as assignment rows. A resource row sets the current
            // resource, each task row becomes a new ResourceAssignment for that resource, and
            // existing assignment rows are reparented and pass their time-phased data to the new
            // rows waiting since the last real assignment.
            if (GroupAssignments)
            {
                ArrayList rebuiltItems = new ArrayList();
                ArrayList waitingAssignments = new ArrayList();
                Resource resource = null;
                ResourceAssignment resas_parent = null;
                // Maps each original task or resource to the row that replaces it in the output. A
                // new assignment can then find its parent's replacement through the task's
                // ParentItem entry. Hashtable.Add throws on a repeated key, so each object may
                // occur only once in newItems.
                Hashtable assignments = new Hashtable();
                foreach (object obj in newItems)
                {
                    if (obj is Task)
                    {

                        // The assignment is tied to the most recent resource row. Before any
                        // resource row that resource is null.
                        ResourceAssignment resas = new ResourceAssignment(mFile, (Task)obj, resource);
                        waitingAssignments.Add(resas);
                        rebuiltItems.Add(resas);
                        resas_parent = resas;
                        // A missing key in the Hashtable indexer yields null, so a task whose
                        // parent has no output row gets a null parent entry.
                        resas.ParentItem.Add(ViewName, assignments[((Task)obj).ParentItem[ViewName]]);
                        assignments.Add(obj, resas);
                    }

                    // A resource row starts a new block. New rows still waiting from the previous
                    // block receive no time-phased data.
                    if (obj is Resource)
                    {
                        resource = (Resource)obj;
                        waitingAssignments.Clear();
                        rebuiltItems.Add(obj);
                        assignments.Add(obj, obj);
                    }

                    // A real assignment hangs under the latest synthesized row. Every synthesized
                    // row created since the last real assignment is given this assignment's
                    // time-phased fields.
                    if (obj is ResourceAssignment)
                    {
                        rebuiltItems.Add(obj);
                        ResourceAssignment resas = (ResourceAssignment)obj;
                        resas.ParentItem[ViewName] = resas_parent;
                        foreach (ResourceAssignment r in waitingAssignments)
                        {
                            r.TPDList = resas.TPDList;
                            r.TimePhasedAssignments = resas.TimePhasedAssignments;
                            r.TimePhasedAssignmentsIntervals = resas.TimePhasedAssignmentsIntervals;
                        }
                        waitingAssignments.Clear();
                    }

                }
                {
                    // GroupSubList marks tasks directly under the project by making them their own
                    // ParentTask. This loop points such tasks back at the task with UniqueID 0, so
                    // the self-links do not outlive the grouping.
                    Task project = mFile.getTaskByUniqueID(0);
                    foreach (Task t in mFile.AllTasks)
                    {
                        if (t == t.ParentTask)
                        {
                            t.ParentTask = project;
                        }
                    }

                    newItems = rebuiltItems;
                }

            }
            return (newItems);
        }

        /// <summary>
        /// Groups one run of items for a single GroupBy row and returns headers followed by their
        /// members. OutlineLevel is the level for headers of this run, and pGroup is the header (or
        /// null) they sit under. For a GroupOn value other than the three handled cases, no case
        /// matches and the returned list is empty.
        /// </summary>
        private ArrayList GroupSubList(GroupBy mGroupBy, ArrayList mItems, MPPFile mFile, string ViewName,
            int OutlineLevel, object pGroup, bool mGroupAssignments)
        {
            // if groupAssigments == true: then move the Task grouping summary tasks before the resource grouping summary tasks
            // group by resource name, be sure the resource's first assignment task is properly grouped into the first resource

            ArrayList newList = new ArrayList();
            switch (mGroupBy.Interval.GroupOn)
            {


                // Group for Each Value
                case GroupOn.GroupOnEachValue:

                    // Create Hash for each group.

                    Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
                    ArrayList Hash_Names = new ArrayList();
                    object FieldValue;
                    string Hash_id;
                    // Key used when a field value is null or renders as an empty string.
                    string Hash_key1 = "No Value";
                    // Becomes "0" or "1" when a boolean value is met. It is prefixed to the sort
                    // names so false and true order by their bit rather than by their text.
                    string Hash_key2 = "";

                    // This switch sets the actual grouping for Task/Resource

                    if ((int)Type == 0 || (mGroupBy.FieldType == 1))
                    {

                        // Handle the grouping of the summaryname field on summary tasks
                        // by building a hash of tasks and the their parents.
                        if ((mGroupBy.FieldName == 102) || //for the SummaryName field id=102
                            ((mGroupBy.FieldType == 1) && (mGroupBy.FieldName == 442)) // for Resource SummaryTask
                           )
                        {
                            Hashtable Assignments = new Hashtable();
                            // Assignments are reduced to their distinct tasks, and the first
                            // assignment of each task is kept in Assignments so it can be put back
                            // later. A task whose parent has UniqueID 0 is made its own parent.
                            // The parent walks below stop on that self-link, and GroupList
                            // restores the project as parent at the end.
                            if (mGroupBy.FieldType == 1)
                            {
                                ArrayList newItemList = new ArrayList();
                                foreach (ResourceAssignment assignment in mItems)
                                {
                                    if (!Assignments.Contains(assignment.Task))
                                    {
                                        Assignments.Add(assignment.Task, assignment);
                                        newItemList.Add(assignment.Task);
                                        if (assignment.Task != null && assignment.Task.ParentTask != null && assignment.Task.ParentTask.UniqueID == 0)
                                        {
                                            assignment.Task.ParentTask = assignment.Task;
                                        }
                                    }
                                }

                                mItems = newItemList;
                            }

                            // Will hold every ancestor with UniqueID above 0 of the tasks being
                            // grouped, keyed by UniqueID.
                            Hashtable hashParent = new Hashtable();
                            ArrayList masterTasks = new ArrayList();
                            Task pTask = null;
                            Hashtable tTable;
                            // Null tasks are left out of the result. Summary tasks are left out
                            // only when FieldType is 0, because their rows are rebuilt as headers.
                            foreach (Task task in mItems)
                            {
                                if (!task.IsNull)
                                {
                                    if ((task.Summary.Bool == false) || (mGroupBy.FieldType != 0))
                                    {
                                        masterTasks.Add(task);
                                    }
                                }
                            }

                            foreach (Task task in masterTasks)
                            {
                                // Climbs the parent chain until it reaches null, the project (id
                                // 0) or a self-linked task. A self-linked task is recorded as its
                                // own ancestor before the break.
                                for (pTask = task.ParentTask; (pTask != null) && (pTask.UniqueID > 0); pTask = pTask.ParentTask)
                                {
                                    if (!hashParent.Contains(pTask.UniqueID))
                                    {
                                        hashParent.Add(pTask.UniqueID, pTask);
                                    }

                                    if (pTask == pTask.ParentTask)
                                        break;
                                }
                            }

                            // A copy of the ancestor table. Its values are later overwritten with
                            // the header made for each summary task, so the parent header can be
                            // found by UniqueID, while hashParent is consumed below.
                            tTable = (Hashtable)hashParent.Clone();

                            // For each Task, generate its summarytask family
                            // of tasks using the Hashtable grouping method, and getting every parent.
                            // This will produce a grouping on multiple levels that will give groups of groups of tasks.
                            ArrayList currentTasksOrdered = new ArrayList();  //ordered list of summarytasks
                            ArrayList newTask = new ArrayList();
                            object lastGroup = pGroup;
                            foreach (Task task in masterTasks)
                            {
                                currentTasksOrdered.Clear();
                                // Collects the ancestors whose header does not exist yet, root
                                // first. Removing them means each summary header is made only
                                // once, at the first leaf found under it. Example: leaf T under S2
                                // under S1 yields [S1, S2]; a later leaf under S2 yields nothing;
                                // a leaf under S3 under S1 yields [S3].
                                for (pTask = task.ParentTask; (pTask != null) && hashParent.Contains(pTask.UniqueID); pTask = pTask.ParentTask)
                                {
                                    currentTasksOrdered.Insert(0, pTask);
                                    hashParent.Remove(pTask.UniqueID);
                                }

                                if (currentTasksOrdered.Count > 0)
                                {
                                    lastGroup = pGroup;
                                }

                                for (int i = 0; i < currentTasksOrdered.Count; i++)
                                {
                                    newTask.Clear();
                                    newTask.Add(((Task)currentTasksOrdered[i]));
                                    // Top-level summaries and self-linked tasks hang under this
                                    // run's parent group. Other summaries hang under the header
                                    // already made for their parent task.
                                    if (((Task)currentTasksOrdered[i]).OutlineLevel == 1)
                                    {
                                        lastGroup = pGroup;
                                    }
                                    else if (((Task)currentTasksOrdered[i]).UniqueID == ((Task)currentTasksOrdered[i]).ParentTask.UniqueID)
                                    {
                                        lastGroup = pGroup;
                                    }
                                    else
                                    {
                                        lastGroup = tTable[((Task)currentTasksOrdered[i]).ParentTask.UniqueID];
                                    }

                                    // The header's level is the summary's own level shifted by the
                                    // run's base level. For example, level 2 with base 1 gives 2,
                                    // and with base 3 gives 4. Insert replaces this level with one
                                    // below lastGroup whenever lastGroup is not null.
                                    tTable[((Task)currentTasksOrdered[i]).UniqueID] = Insert(mFile, newList, mGroupBy.FieldName, "",
                                        newTask, ((Task)currentTasksOrdered[i]).OutlineLevel + OutlineLevel - 1, lastGroup, ViewName, mGroupBy);

                                }

                                // The leaf's own header is the one made for its parent task. It is
                                // null when the parent had no header, such as a task right under
                                // the project.
                                lastGroup = null;
                                if (task.ParentTask != null)
                                {
                                    lastGroup = tTable[task.ParentTask.UniqueID];
                                }

                                if (lastGroup != null)
                                {
                                    // A normal leaf goes one level below its header. If its parent
                                    // entry is a Hashtable, the task sits under several resources
                                    // and only the entry for this task's remembered assignment is
                                    // updated.
                                    if (task != task.ParentTask)
                                    {
                                        task.OutlineLevel = ((Task)lastGroup).OutlineLevel + 1;
                                        if (task.ParentItem[ViewName] is Hashtable)
                                        {
                                            ((Hashtable)task.ParentItem[ViewName])[(ResourceAssignment)Assignments[task]] = lastGroup;
                                        }
                                        else
                                        {
                                            task.ParentItem[ViewName] = lastGroup;
                                        }
                                    }
                                    else
                                    {
                                        // A self-linked task also received a header made from
                                        // itself. That header is removed, and the task takes its
                                        // level and its parent, so the task is not listed twice.
                                        task.OutlineLevel = ((Task)lastGroup).OutlineLevel;
                                        if (task.ParentItem[ViewName] is Hashtable && Assignments[task] != null)
                                        {
                                            ((Hashtable)task.ParentItem[ViewName])[(ResourceAssignment)Assignments[task]] =
                                                ((Task)lastGroup).ParentItem[ViewName];
                                        }
                                        else
                                        {
                                            task.ParentItem[ViewName] = ((Task)lastGroup).ParentItem[ViewName];
                                        }
                                        newList.Remove(lastGroup);
                                    }

                                    newList.Add(task);
                                }
                                else
                                {
                                    // A task right under the project has no summary row above it:
                                    // it stays, at the level of this grouping.
                                    task.ParentItem[ViewName] = pGroup;
                                    // The leaf sits at the base level of this grouping.
                                    task.OutlineLevel = OutlineLevel;
                                    newList.Add(task);
                                }
                            }

                            //Order the summary tasks correctly
                            Task[] allSummaries = (Task[])newList.ToArray(typeof(Task));
                            for (int x1 = 0; x1 < allSummaries.Length - 1; x1++)
                            {
                                for (int x2 = x1 + 1; x2 < allSummaries.Length; x2++)
                                {
                                    Object parentCurrent = null;
                                    Object parentNext = null;
                                    if (allSummaries[x1].ParentItem[ViewName] is Hashtable)
                                    {
                                        if(Assignments[allSummaries[x1]]!=null)
                                            parentCurrent = ((Hashtable)allSummaries[x1].ParentItem[ViewName])[(ResourceAssignment)Assignments[allSummaries[x1]]];
                                    }
                                    else
                                    {
                                        parentCurrent = allSummaries[x1].ParentItem[ViewName];
                                    }

                                    if (allSummaries[x2].ParentItem[ViewName] is Hashtable)
                                    {
                                        if(Assignments[allSummaries[x2]]!=null)
                                            parentNext = ((Hashtable)allSummaries[x2].ParentItem[ViewName])[(ResourceAssignment)Assignments[allSummaries[x2]]];
                                    }
                                    else
                                    {
                                        parentNext = allSummaries[x2].ParentItem[ViewName];
                                    }

                                    if ((parentCurrent == parentNext) 
                                        && (allSummaries[x1].Summary.Bool==true && allSummaries[x2].Summary.Bool==false))
                                    {
                                        Task temp = allSummaries[x2];
                                        for (int t = x2; t > x1; t--)
                                        {
                                            allSummaries[t] = allSummaries[t - 1];
                                        }
                                        allSummaries[x1] = temp;
                                    }
                                }

                            }

                            // Puts the reordered rows back into newList in their new order.
                            newList.Clear();
                            for (int i = 0; i < allSummaries.Length; i++)
                            {
                                newList.Add(allSummaries[i]);
                            }
                            // Turns the grouped tasks back into assignment rows. Each task is
                            // replaced by its remembered assignment, which gets its own copy of
                            // the task's ParentItem table. A summary task also gets a new header
                            // inserted just before the assignment, and the assignment is set to
                            // hang under that header. Rows with no remembered assignment stay as
                            // they are.
                            if (mGroupBy.FieldType == 1)
                            {
                                ArrayList newAssignList = new ArrayList();
                                foreach (Task task in newList)
                                {
                                    //change the parent items and then add the resource assignments
                                    if (Assignments.Contains(task))
                                    {
                                        Task newSummary = null;
                                        if (task.Summary.Bool)
                                        {
                                            ArrayList newSummaryTask = new ArrayList();
                                            object h = null;
                                            newSummaryTask.Add(task);
                                            if (task.ParentItem[ViewName] is Hashtable)
                                            {
                                                h = ((Hashtable)task.ParentItem[ViewName])[(ResourceAssignment)Assignments[task]];
                                            }
                                            else
                                            {
                                                h = task.ParentItem[ViewName];
                                            }
                                            newSummary = (Task)Insert(mFile, newAssignList, mGroupBy.FieldName, "",
                                                newSummaryTask, task.OutlineLevel + OutlineLevel - 1, h, ViewName, mGroupBy);
                                        }
                                        ((ResourceAssignment)Assignments[task]).ParentItem = (Hashtable)task.ParentItem.Clone();
                                        if(newSummary!=null)
                                            ((ResourceAssignment)Assignments[task]).ParentItem[ViewName] = newSummary;
                                        newAssignList.Add(Assignments[task]);

                                    }
                                    else
                                    {
                                        newAssignList.Add(task);
                                    }
                                }
                                newList = newAssignList;
                            }
                           

                        }
                        else
                        {
                            // Each-value grouping for tasks. Null and summary tasks are left out
                            // of the returned list.
                            foreach (Task task in mItems)
                            {
                                if ((task.IsNull == false) && (task.Summary.Bool == false))
                                {
                                    // get the Value
                                    FieldValue = MPPFields.GetTaskPropertyValue(mGroupBy.FieldName, task);
                                    if (FieldValue == null || FieldValue.ToString() == string.Empty)
                                    {
                                        Hash_id = Hash_key1;
                                    }
                                    else
                                    {
                                        // The group name is the field's display text. For a
                                        // duration value it is replaced by the duration's own
                                        // ToString(true) form.
                                        Hash_id = task.GetTaskFieldText(mGroupBy.FieldName,
                                            task.ParentFile.OptionsViewDate.Default, task.ParentFile.Lang);
                                        if (FieldValue is MPPBool)
                                        {
                                            Hash_key2 = Convert.ToByte(((MPPBool)(FieldValue)).Bool).ToString();
                                        }
                                        else if (FieldValue is MPPDuration)
                                        {
                                            Hash_id = ((MPPDuration)FieldValue).ToString(true);
                                        }
                                    }

                                    if (!hash.Contains(Hash_id))
                                    {
                                        hash.Add(Hash_id, new ArrayList());
                                        // The sort name may carry the boolean prefix, while the
                                        // hash key never does.
                                        Hash_Names.Add(Hash_key2 + Hash_id);
                                    }

                                    ((ArrayList)hash[Hash_id]).Add(task);
                                }
                            } // End foreach

                            // Sorts the group names with NamesComparer, which decides their order.
                            Hash_Names.Sort(new NamesComparer());

                            // Strips the one-character boolean prefix after sorting, so every name
                            // matches its hash key again for the lookups below.
                            if (Hash_key2 != string.Empty)
                            {
                                for (int i = 0; i < Hash_Names.Count; i++)
                                {
                                    Hash_Names[i] = ((string)Hash_Names[i]).Remove(0, 1);
                                }
                            }
                            // Order false means the sorted groups are listed in reverse.
                            if (!mGroupBy.Order)
                                Hash_Names.Reverse();


                            // Each Value Group Insertion
                            foreach (string key in Hash_Names)
                            {
                                // Each header is added before its members. Every member then
                                // points at the header and sits one level below it.
                                object NewGroup = Insert(mFile, newList, mGroupBy.FieldName, key,
                                    (ArrayList)hash[key], OutlineLevel, pGroup, ViewName, mGroupBy);
                                foreach (Task task in (ArrayList)hash[key])
                                {
                                    task.ParentItem[ViewName] = NewGroup;
                                    task.OutlineLevel = ((Task)NewGroup).OutlineLevel + 1;
                                    newList.Add(task);
                                }
                            } // End foreach
                        }
                    }
                    else
                    {
                        // build our group list of resources
                        foreach (Resource resource in mItems)
                        {
                            if (resource.IsNull == false)
                            {
                                // get the value
                                FieldValue = MPPFields.GetResourcePropertyValue(mGroupBy.FieldName, resource);
                                if (FieldValue == null || FieldValue.ToString() == string.Empty)
                                {
                                    Hash_id = Hash_key1;
                                }
                                else
                                {
                                    Hash_id = FieldValue.ToString();
                                }
                                if (!hash.Contains(Hash_id))
                                {
                                    hash.Add(Hash_id, new ArrayList());
                                    Hash_Names.Add(Hash_id);
                                }

                                ((ArrayList)hash[Hash_id]).Add(resource);
                            }
                        } // End foreach

                        Hash_Names.Sort(new NamesComparer());

                        // The "No Value" group is moved to the front of the sorted names, so it
                        // ends up last when Order is false and the list is reversed.
                        if (Hash_Names.Contains(Hash_key1))
                        {
                            Hash_Names.Remove(Hash_key1);
                            Hash_Names.Insert(0, Hash_key1);
                        }

                        if (!mGroupBy.Order)
                            Hash_Names.Reverse();


                        //  each Value Group Insertion adjustable for order and grouping

                        foreach (string key in Hash_Names)
                        {

                            // While assignments are being grouped, a group whose resources have no
                            // assignments gets no header at all.
                            if (mGroupAssignments)
                            {
                                // check if this resource contains any assignments.
                                bool hasAssignments = false;
                                foreach (object resourceObj in (ArrayList)hash[key])
                                {
                                    if (((Resource)resourceObj).ResourceAssignments.Count > 0)
                                    {
                                        hasAssignments = true;
                                        break;
                                    }
                                }

                                if (!hasAssignments)
                                    continue;
                            }
                            {
                                object NewGroup = Insert(mFile, newList, mGroupBy.FieldName, key,
                                    (ArrayList)hash[key], OutlineLevel, pGroup, ViewName, mGroupBy);
                                foreach (Resource resource in (ArrayList)hash[key])
                                {
                                    // In assignment mode the resource row itself is not added: its
                                    // assignments are listed under the group header instead. A
                                    // task with more than one assignment keeps a Hashtable from
                                    // assignment to header, since it sits under several resource
                                    // groups. A task with a single assignment stores the header
                                    // directly.
                                    if (mGroupAssignments)
                                    {
                                        ArrayList sortedList = new ArrayList();
                                        foreach (ResourceAssignment rasgmt in resource.ResourceAssignments)
                                        {
                                            if (rasgmt.Task.ResourceAssignments.Count > 1)
                                            {
                                                if (!(rasgmt.Task.ParentItem[ViewName] is Hashtable))
                                                {
                                                    rasgmt.Task.ParentItem[ViewName] = new Hashtable();
                                                }

                                                if (((Hashtable)rasgmt.Task.ParentItem[ViewName]).Contains(rasgmt))
                                                {
                                                    ((Hashtable)rasgmt.Task.ParentItem[ViewName])[rasgmt] = NewGroup;
                                                }
                                                else
                                                {
                                                    ((Hashtable)rasgmt.Task.ParentItem[ViewName]).Add(rasgmt, NewGroup);
                                                }
                                                

                                            }
                                            else
                                            {

                                                rasgmt.Task.ParentItem[ViewName] = NewGroup;
                                            }
                                            sortedList.Add(rasgmt);
                                        }
                                        // Orders this resource's assignments by their task's
                                        // VisibleID, ascending. Example: VisibleIDs 7, 3, 5 become
                                        // 3, 5, 7.
                                        ResourceAssignment[] toSort = (ResourceAssignment[])sortedList.ToArray(typeof(ResourceAssignment));

                                        for (int i = 0; i < toSort.Length - 1; i++)
                                        {
                                            for (int j = i + 1; j < toSort.Length; j++)
                                            {
                                                if (toSort[i].Task.VisibleID > toSort[j].Task.VisibleID)
                                                {
                                                    ResourceAssignment resasgmt = toSort[i];
                                                    toSort[i] = toSort[j];
                                                    toSort[j] = resasgmt;
                                                }
                                            }
                                        }
                                        for (int i = 0; i < toSort.Length; i++)
                                        {
                                            newList.Add(toSort[i]);
                                        }


                                    }
                                    else
                                    {

                                        resource.ParentItem[ViewName] = NewGroup;
                                        newList.Add(resource);
                                    }
                                }
                            }

                        }

                    }

                    break;


                // Group by Interval
                case GroupOn.GroupOnInterval:

                    // Interval grouping is done only for tasks. For other class types nothing is
                    // added and the list comes back empty.
                    Hashtable groupInterval = new Hashtable();
                    ArrayList intervalKeys = new ArrayList();
                    object value;
                    string sstring;
                    string key_string = "";
                    double key_double = 0;

                    if ((int)Type == 0)
                    {
                        //  build our group list

                        foreach (Task task in mItems)
                        {
                            if ((task.IsNull == false) && (task.Summary.Bool == false))
                            {
                                value = MPPFields.GetTaskPropertyValue(mGroupBy.FieldName, task);
                                if (value != null)
                                {
                                    // Fills key_double with the numeric form of the value. NaN
                                    // marks a value with no number, and such a task is left out.
                                    MPPTypes.GetValue(value, ref key_double, ref key_string);

                                    if (!double.IsNaN(key_double))
                                    {
                                        // An interval of 0 is changed to 1 on the shared GroupBy
                                        // row itself, so the division below cannot be by zero. The
                                        // (int) casts unbox StartAt and Interval, so both must
                                        // hold boxed int values.
                                        if ((int)mGroupBy.Interval.Interval == 0)
                                            mGroupBy.Interval.Interval = 1;
                                        // Rounds the value down to a bucket start. Example: value
                                        // 17, StartAt 5, Interval 10 gives (17 - 5) / 10 = 1, then
                                        // 1 * 10 + 5 = 15 and end 24, so the key is "15-24".
                                        int groupKey = (((int)key_double - ((int)mGroupBy.Interval.StartAt)) / ((int)mGroupBy.Interval.Interval)) * ((int)mGroupBy.Interval.Interval) + ((int)mGroupBy.Interval.StartAt);
                                        int groupEnd = groupKey + ((int)mGroupBy.Interval.Interval) - 1;
                                        key_string = groupKey.ToString() + "-" + groupEnd.ToString();
                                        sstring = key_string;

                                        if (!groupInterval.Contains(sstring))
                                        {
                                            groupInterval.Add(sstring, new ArrayList());
                                            intervalKeys.Add(sstring);
                                        }
                                        ((ArrayList)groupInterval[sstring]).Add(task);
                                    }
                                }
                            }
                        }

                        // Bucket names are sorted as strings with NamesComparer.
                        intervalKeys.Sort(new NamesComparer());

                        if (!mGroupBy.Order)
                            intervalKeys.Reverse();


                        // Incude Each Value Group Insertion
                        foreach (string key in intervalKeys)
                        {

                            object NewGroup = Insert(mFile, newList, mGroupBy.FieldName, key,
                                (ArrayList)groupInterval[key], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Task task in (ArrayList)groupInterval[key])
                            {
                                task.ParentItem[ViewName] = NewGroup;
                                task.OutlineLevel = ((Task)NewGroup).OutlineLevel + 1;
                                newList.Add(task);
                            }
                        }


                    }

                    break;


                // Pct 1-99
                case GroupOn.GroupOnPct1_99:

                    // Three fixed bins, in this order: equal to 0, below 100, and everything else.
                    ArrayList[] temParray = new ArrayList[3];
                    object gObj;

                    for (int i = 0; i < temParray.Length; i++)
                    {
                        temParray[i] = (ArrayList)new ArrayList();
                    }

                    if ((int)Type == 0)
                    {
                        // build our group list

                        foreach (Task task in mItems)
                        {
                            if ((task.IsNull == false) && (task.Summary.Bool == false))
                            {

                                gObj = MPPFields.GetTaskPropertyValue(mGroupBy.FieldName, task);

                                // Example: a value of 0 goes to the first bin, 50 to the second,
                                // and 100 to the third. Only the bins that got items receive a
                                // header.
                                if (MPPTypes.Compare(gObj, 0) == 0)
                                {
                                    temParray[0].Add(task);
                                }
                                else if (MPPTypes.Compare(gObj, 100) == -1)
                                {
                                    temParray[1].Add(task);
                                }
                                else
                                {
                                    temParray[2].Add(task);
                                }
                            }

                        } //End foreach

                        if (temParray[0].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "0%",
                                temParray[0], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Task task in temParray[0])
                            {
                                task.ParentItem[ViewName] = NGroup;
                                task.OutlineLevel = ((Task)NGroup).OutlineLevel + 1;
                                newList.Add(task);
                            }
                        }

                        if (temParray[1].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "1% - 99%",
                                temParray[1], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Task task in temParray[1])
                            {
                                task.ParentItem[ViewName] = NGroup;
                                task.OutlineLevel = ((Task)NGroup).OutlineLevel + 1;
                                newList.Add(task);
                            }
                        }

                        if (temParray[2].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "100%",
                                temParray[2], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Task task in temParray[2])
                            {
                                task.ParentItem[ViewName] = NGroup;
                                task.OutlineLevel = ((Task)NGroup).OutlineLevel + 1;
                                newList.Add(task);
                            }
                        }

                    }
                    else
                    {
                        // build our group list

                        foreach (Resource resource in mItems)
                        {
                            if (resource.IsNull == false)
                            {
                                gObj = MPPFields.GetResourcePropertyValue(mGroupBy.FieldName, resource);
                                if (MPPTypes.Compare(gObj, 0) == 0)
                                {
                                    temParray[0].Add(resource);
                                }
                                else if (MPPTypes.Compare(gObj, 100) == -1)
                                {
                                    temParray[1].Add(resource);
                                }
                                else
                                {
                                    temParray[2].Add(resource);
                                }
                            }
                        } //End foreach

                        // Resource bins set only the parent entry. Resources have no outline level
                        // to adjust here.
                        if (temParray[0].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "0%",
                                (ArrayList)temParray[0], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Resource resource in temParray[0])
                            {
                                resource.ParentItem[ViewName] = NGroup;
                                newList.Add(resource);
                            }
                        }

                        if (temParray[1].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "1% - 99%",
                                temParray[1], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Resource resource in temParray[1])
                            {
                                resource.ParentItem[ViewName] = NGroup;
                                newList.Add(resource);
                            }
                        }

                        if (temParray[2].Count > 0)
                        {
                            object NGroup = Insert(mFile, newList, mGroupBy.FieldName, "100%",
                                temParray[2], OutlineLevel, pGroup, ViewName, mGroupBy);
                            foreach (Resource resource in temParray[2])
                            {
                                resource.ParentItem[ViewName] = NGroup;
                                newList.Add(resource);
                            }
                        }

                    }

                    break;

            } // End of Switch

            return (newList);
        }

        /// <summary>
        /// Builds one header row and appends it to mItems, which is the output list being filled,
        /// then returns it. mGroup must hold at least one item, because its first element is the
        /// template whose columns are copied.
        /// </summary>
        private object Insert(MPPFile mFile, ArrayList mItems, int FieldID, string mValue, ArrayList mGroup, int OutlineLevel,
            object pGroup, string ViewName, GroupBy mGroupBy)
        {
            object Group = null;

            // Each generated group row takes the next lower negative UniqueID. GroupList resets
            // the counter to 0, so the first group of a pass is -1, then -2, and so on. The
            // negative sign is what GroupList later uses to tell group rows from real items. The
            // counter is its own, as GroupList keeps the UniqueID of the item it looks at in UniqueID.
            m_groupID -= 1;

            // The same test as in GroupSubList decides whether a Task header or a Resource header
            // is built.
            if ((int)Type == 0 || (mGroupBy.FieldType == 1))
            {
                MPPDate StartDate;
                MPPDate FinishDate;
                MPPDuration d;
                Task t = new Task();
                t.m_parentfile = mFile;

                // Copy the parent data in
                for (int i = 0; i < Column_Titles.TASK_COLUMNS.Count; i++)
                {
                    object obj = MPPFields.GetTaskPropertyValue(i, ((Task)mGroup[0]));
                    MPPFields.SetTaskPropertyValue(i, t, obj);
                }

                // A summary-name header copies its summary task. The name is prefixed with the
                // outline number, and the Start and Finish metrics are copied so the header lines
                // up with the original summary.
                if ((FieldID == 102)
                    || ((mGroupBy.FieldType == 1) && (mGroupBy.FieldName == 442))
                    )
                {

                    Task task = (Task)mGroup[0];
                    t.Metrics.Start = task.Metrics.Start;
                    t.Metrics.Finish = task.Metrics.Finish;
                    t.Name = task.OutlineNumber + " " + task.Name;


                }
                else
                {
                    string title = "";

                    // A column with a custom name shows that name; otherwise the default title for
                    // the field id is used. The header reads as "Title: value".
                    if (mFile.ColumnsTask.ContainsKey(FieldID))
                    {
                        ColumnTitle col = mFile.ColumnsTask[FieldID];
                        title = col.HasCustom ? col.CustomName : col.Name;
                    }
                    else
                    {
                        title = mFile.Column_Titles.TASK_COLUMNS[FieldID];
                    }

                    t.Name = title + ": " + mValue;
                    // Starts from the copied first member's dates, then widens to the earliest
                    // start and the latest finish across all members.
                    DateTime GroupStart = t.Start.Date;
                    DateTime GroupFinish = t.Finish.Date;
                    MPPWork w = t.Work;
                    d = t.Duration;

                    bool first = true;
                    foreach (Task task in mGroup)
                    {
                        if (task.Start.Ticks < GroupStart.Ticks)
                        {
                            GroupStart = task.Start.Date;
                        }

                        if (task.Finish.Ticks > GroupFinish.Ticks)
                        {
                            GroupFinish = task.Finish.Date;
                        }
                    }

                    StartDate = new MPPDate(mFile, GroupStart);
                    FinishDate = new MPPDate(mFile, GroupFinish);
                    // The span is measured on the project calendar. A zero-length span marks the
                    // header as a milestone.
                    d = new MPPDuration(
                        mFile,
                        (DateTime)StartDate,
                        (DateTime)FinishDate,
                        mFile.GetProjectCalendar(),
                        -1
                    );

                    if (d.Duration != 0)
                    {
                        t.Milestone = new MPPBool(mFile, false);
                    }
                    else
                    {
                        t.Milestone = new MPPBool(mFile, true);
                    }
                    t.GroupBySummary = new MPPBool(mFile, true);
                    

                    // Metrics are counted in days from midnight of the project start date. For
                    // example, a group starting two and a half days after that midnight gets Start
                    // 2.5.
                    DateTime GmtStart = mFile.ProjectHeader.StartDate;
                    DateTime CalStart = new DateTime(GmtStart.Year, GmtStart.Month, GmtStart.Day);
                    t.Start = StartDate;
                    t.Finish = FinishDate;
                    t.Duration = d;
                    t.Metrics.Start = (t.Start.Date - CalStart).TotalDays;
                    t.Metrics.Finish = (t.Finish.Date - CalStart).TotalDays;
                    t.Summary = new MPPBool(mFile, true);
                    t.InitAgileFields();

                    // Rollup over every member after the first. Only MPPCost and MPPWork values
                    // are added up; other fields are written back unchanged. Example: costs 100,
                    // 50 and 25 give a header cost of 175.
                    foreach (Task task in mGroup)
                    {
                        if (!first)
                        {
                            // Add the values for each field
                            for (int i = 0; i < Column_Titles.TASK_COLUMNS.Count; i++)
                            {
                                object ob1 = MPPFields.GetTaskPropertyValue(i, task);
                                object ob2 = MPPFields.GetTaskPropertyValue(i, t);

                                if (ob1 != null && ob2 != null)
                                {
                                    if (ob1 is MPPCost)
                                    {
                                        ob2 = ((MPPCost)(ob2)) + ((MPPCost)(ob1));
                                    }

                                    if (ob1 is MPPWork)
                                    {
                                        ob2 = ((MPPWork)(ob2)) + ((MPPWork)(ob1));
                                    }

                                    MPPFields.SetTaskPropertyValue(i, t, ob2);
                                }
                            }
                        }
                        else
                        {
                            first = false;
                        }
                    }
                }

                // calculate the outline level
                if (pGroup != null)
                {
                    // A Task parent puts the header one level below it. A parent that is not a
                    // Task, such as a resource header in assignment grouping, fixes the level at
                    // 2. With no parent, the level passed in is used.
                    if (pGroup is Task)
                    {
                        t.OutlineLevel = ((Task)(pGroup)).OutlineLevel + 1;
                    }
                    else
                    {
                        t.OutlineLevel = 2;
                    }
                }
                else
                {
                    t.OutlineLevel = OutlineLevel;
                }
                
                 
                t.ParentItem[ViewName] = pGroup;
                // The negative id from m_groupID is what GroupList later uses to tell header rows
                // from real items.
                t.UniqueID = t.VisibleID = m_groupID; // Make Unique
                t.GroupStyle = mGroupBy;
                t.IsCreatedByAGroupStyle = true;


                // Adding the header before the caller adds the members keeps every header directly
                // ahead of its rows.
                mItems.Add(t); // Spawn it
                Group = t;
            }
            else
            {
                Resource r = new Resource();
                r.m_file = mFile;

                // Copy the parent data in
                for (int i = 0; i < Column_Titles.RESOURCE_COLUMNS.Count; i++)
                {
                    object obj = MPPFields.GetResourcePropertyValue(i, ((Resource)mGroup[0]));
                    MPPFields.SetResourcePropertyValue(i, r, obj);
                }

                // The name is replaced only when the static key table has an entry for the field
                // id. Otherwise the header keeps the first resource's name.
                if (ColumnTitles.RESOURCE_COLUMNS_KEYS[FieldID] != null)
                {
                    r.Name = Column_Titles.RESOURCE_COLUMNS[FieldID] + ": " + mValue;
                }

                bool first = true;
                bool generateAsWork = false;
                foreach (Resource resource in mGroup)
                {
                    // If any member is a work resource, the header is made a work resource too.
                    if (resource.IsWork())
                        generateAsWork = true;
                    if (!first)
                    {
                        // Add the values for each field
                        for (int i = 0; i < Column_Titles.RESOURCE_COLUMNS.Count; i++)
                        {
                            object ob1 = MPPFields.GetResourcePropertyValue(i, resource);
                            object ob2 = MPPFields.GetResourcePropertyValue(i, r);

                            // Only work values are added up for resource headers; other columns
                            // keep the first member's values.
                            if (ob1 is MPPWork && ob2 is MPPWork)
                            {
                                ob2 = ((MPPWork)ob2) + ((MPPWork)ob1);
                            }

                            MPPFields.SetResourcePropertyValue(i, r, ob2);

                        }
                    }
                    else
                    {
                        first = false;
                    }
                }

                // Add to ParentItem so that we know about it
                r.ParentItem[ViewName] = pGroup;
                r.UniqueID = r.ID = m_groupID; // Make Unique
                r.GroupStyle = mGroupBy;
                r.IsCreatedByAGroupStyle = true;
                if (generateAsWork)
                {
                    r.Type = new MPPResourceType(r.ParentFile, MPPResourceTypeEnum.WORK);
                }
                r.CalculateRollups(false);
                mItems.Add(r); // Spawn it
                Group = r;
            }


            return (Group);
        }


        /// <summary>
        /// Shows the group by its Name.
        /// </summary>
        public override string ToString()
        {
            return (Name);
        }


        /// <summary>
        /// Copies ID, Name, Rows, ShowInMenu, ShowSummaryTasks and Type. The Rows copy is a new
        /// list holding the same GroupBy objects, so changes to a row's settings show in both
        /// groups.
        /// </summary>
        public object Clone()
        {
            Group result = new Group();
            result.ID = this.ID;
            result.Name = this.Name;
            result.Rows = this.Rows == null ? null : (ArrayList)this.Rows.Clone();
            result.ShowInMenu = this.ShowInMenu;
            result.ShowSummaryTasks = this.ShowSummaryTasks;
            result.Type = this.Type;
            return result;
        }

        /// <summary>
        /// GroupSubList handles only GroupOnEachValue, GroupOnInterval and GroupOnPct1_99. With any
        /// other member it returns an empty list.
        /// </summary>
        public enum GroupOn
        {
            GroupOnEachValue = 0,
            GroupOnInterval = 1,
            GroupOnDateEachValue = 10,
            GroupOnDateMinute = 11,
            GroupOnDateHour = 12,
            GroupOnDateDay = 13,
            GroupOnDateWeek = 14,
            GroupOnDateThirdOfMonth = 15,
            GroupOnDateMonth = 16,
            GroupOnDateQtr = 17,
            GroupOnDateYear = 18,
            GroupOnDurationEachValue = 20,
            GroupOnDurationMinutes = 21,
            GroupOnDurationHours = 22,
            GroupOnDurationDays = 23,
            GroupOnDurationWeeks = 24,
            GroupOnDurationMonths = 25,
            GroupOnOutlineEachValue = 30,
            GroupOnOutlineLevel = 31,
            GroupOnPctEachValue = 40,
            GroupOnPctInterval = 41,
            GroupOnPct1_99 = 2,
            GroupOnPct1_50 = 43,
            GroupOnPct1_25 = 44,
            GroupOnPct1_10 = 45,
            GroupOnTextEachValue = 50,
            GroupOnTextPrefix = 51
        }

        /// <summary>
        /// Settings read by GroupSubList for a row. For interval grouping, StartAt and Interval are
        /// unboxed as int.
        /// </summary>
        public class GroupInterval
        {
            public GroupOn GroupOn;
            public object StartAt;
            public object Interval;
        }

        public class GroupBy
        {
            /// <summary>
            /// An integer field id, passed to the MPPFields lookups and to the column title tables.
            /// </summary>
            public int FieldName;
            /// <summary>
            /// The value 1 makes GroupSubList and Insert treat items as assignments grouped along
            /// task-style paths. The value 0 limits which summary tasks take part in summary-name
            /// grouping.
            /// </summary>
            public int FieldType;
            /// <summary>
            /// True keeps the sorted group order; false reverses it.
            /// </summary>
            public bool Order;
            public GroupInterval Interval;
            public TextStyle Style;
            public int CellBackground;
            public int Pattern;
            public bool ColorRGB;
        }
    }
}
