/*
 * Moves tasks between a SharePoint task list and an MPPFile in both directions.
 * GenerateMppFromTaskList reads list items from REST JSON and builds tasks, outline levels, dates,
 * assignments, notes and predecessor links in the file. GenerateTasksJson turns the file's tasks
 * back into one JSON item each, and GetItemTypeForListTitle derives the entity type name from
 * Title. Both conversions work on _mFile, so the constructor that takes a file must be used first;
 * HasTaskUid must be set before importing, and SiteUsers and ListItemEntityType before exporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValdeTra.Mpp;
using MPXJ = ValdeTra.Support;
using ValdeTra.poifs.eventfilesystem;
using ValdeTra.Support;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValdeTra.schedule
{
    public class SharePointTaskList
    {
        public string Title;
        public string Url;
        public string AuthorizeUri;
        public string ListItemEntityType;
        public bool HasNotes;
        public bool HasTaskUid;
        public bool HasWork;
        public bool HasSprint;
        public bool HasSprintFinish;
        /// <summary>
        /// Maps a resource name to a site user id; used on export to fill AssignedToId.
        /// </summary>
        public Dictionary<string, int> SiteUsers;
        /// <summary>
        /// Filled on import with each item's metadata uri as key and metadata id as value; each
        /// import replaces it with a fresh dictionary.
        /// </summary>
        public Dictionary<string, string> TasksAPIUrls;

        public MPPFile _mFile;

        public class AssignedToId
        {
            public List<int> results { get; set; }
        }
        public class PredecessorsId
        {
            public List<int> results { get; set; }
        }
        public class MetaData
        {
            public string type;
        }

        public class TaskListItem
        {
            public MetaData __metadata { get; set; }
            public int Id { get; set; }
            public string Title { get; set; }
            public PredecessorsId PredecessorsId { get; set; }
            public AssignedToId AssignedToId{ get; set; }
            public decimal PercentComplete { get; set; }
            public string StartDate { get; set; }
            public string DueDate { get; set; }
            public string Notes { get; set; }
            public string Work { get; set; }
            public int TaskUID { get; set; }
            public int ID { get; set; }
            public int? ParentIDId { get; set; }
        }

        public SharePointTaskList()
        {
        }

        public SharePointTaskList(MPPFile mFile)
        {
            _mFile = mFile;
            // AllTasks is rebuilt from a copy, so it ends with the same entries in the same order.
            var tasks = (Support.Collections.ArrayList)mFile.AllTasks.Clone();
            _mFile.AllTasks.Clear();
            foreach (object t in tasks)
            {
                _mFile.AllTasks.Add(t);
            }
        }

        /// <summary>
        /// Works in two passes. The first creates every task; the second adds predecessor links,
        /// which can point at tasks later in the list. Each item has its own try, so a malformed
        /// item is skipped and the rest still import. Undo registration is paused while they do.
        /// </summary>
        public void GenerateMppFromTaskList(JArray taskList)
        {
            UndoRedo undoRedo = _mFile.undoManager;
            string ganttChartString = _mFile.Lang.ValueForKey("kView_Gantt_Chart");
            // The Gantt view is looked up under its English key first and then under the name from
            // the language table; new tasks are inserted through it.
            ViewData activeView = _mFile.Views.ContainsKey("Gantt Chart") ? _mFile.Views["Gantt Chart"] : _mFile.Views[ganttChartString];
            _mFile.DefaultSettings.DefaultTaskMode = MPPTaskModeEnum.MANUALLY_SCHEDULED;

            int currentTaskIndex = 0;
            // With a TaskUID column, items are processed in ascending TaskUID order, those without
            // one first. A parent or predecessor is the item with that Id, wherever it sits in the
            // list, and the task made from it is found by its TaskUID, or without one by its place
            // in the list.
            var orderedTasksByUID = HasTaskUid ? new JArray(taskList.OrderBy(task => (int?)task["TaskUID"])) : taskList;
            // Maps a list item Id to the task built from it. First throws when no item has that
            // Id, which the caller's try catches so only that item is skipped. Without TaskUID,
            // the item at list position 0 maps to unique ID 1.
            Func<JToken, Task> taskOfItem = id =>
            {
                JToken item = taskList.First(t => (int)t["Id"] == (int)id);
                return _mFile.getTaskByUniqueID(HasTaskUid ? (int)item["TaskUID"] : taskList.IndexOf(item) + 1);
            };
            TasksAPIUrls = new Dictionary<string, string>();
            undoRedo.IsRegisteringPaused = true;
            foreach (JObject task in orderedTasksByUID)
            {
                try
                {
                    Task mpxTask;
                    if (task["ParentID"].Type != JTokenType.Null && task["ParentID"]["Id"] != null)
                    {
                        Task parentTask = taskOfItem(task["ParentID"]["Id"]);
                        // A parent already placed before the current row gets the child inserted
                        // just after its existing children: parent ID 3 with 2 children gives
                        // index 5. Otherwise the child goes at the current row. Either way its
                        // outline level is one below the parent's.
                        if (parentTask.ID < currentTaskIndex)
                        {
                            int idx = parentTask.ID + parentTask.ChildTaskCount;
                            mpxTask = activeView.InsertTask(idx);
                        }
                        else
                        {
                            mpxTask = activeView.InsertTask(currentTaskIndex);
                        }
                        mpxTask.SetField(Task.ColumnOutlineLevel, $"{parentTask.OutlineLevel + 1}");
                        currentTaskIndex++;
                    }
                    else
                    {
                        mpxTask = activeView.InsertTask(currentTaskIndex++);
                        mpxTask.SetField(Task.ColumnOutlineLevel, $"{1}");
                    }

                    mpxTask.SetField(Task.ColumnName, task["Title"].ToString());

                    if (HasTaskUid && task["TaskUID"].Type != JTokenType.Null)
                    {
                        // Setting UniqueID here is what lets taskOfItem and the second pass find
                        // this task by its TaskUID.
                        mpxTask.UniqueID = (int) task["TaskUID"];
                    }

                    if (task["StartDate"].Type != JTokenType.Null)
                    {
                        // Only the date part of StartDate is kept and the default start hour
                        // added; the default's minutes are dropped, so a default of 08:30 gives
                        // 08:00.
                        DateTime startDate = 
                            Convert.ToDateTime(task["StartDate"]?.ToString()).Date.AddHours(_mFile.DateTimeSettings.DefaultStartTimeAsDate.Hour);
                        mpxTask.SetField(Task.ColumnStart, $"{startDate}");
                    }
                    if (task["DueDate"].Type != JTokenType.Null)
                    {
                        // The finish is the day before DueDate at the default end hour: with end
                        // hour 17, it becomes 17:00 on the preceding day. Minutes of the default
                        // are dropped as for the start.
                        DateTime dueDate = 
                            Convert.ToDateTime(task["DueDate"]?.ToString()).Date.AddDays(-1).AddHours(_mFile.DateTimeSettings.DefaultEndTimeAsDate.Hour);
                        mpxTask.SetField(Task.ColumnFinish, $"{dueDate}");
                    }

                    if (task["AssignedTo"].Type != JTokenType.Null && task["AssignedTo"]["results"] != null &&
                        task["AssignedTo"]["results"].HasValues)
                    {
                        string res = String.Empty;
                        // Assigned users' Titles are joined with commas, so two users give "A,B",
                        // and the result is set as the resource names.
                        foreach (var assignedTo in task["AssignedTo"]["results"])
                        {
                            if (res != String.Empty)
                            {
                                res += ",";
                            }
                            res += assignedTo["Title"].ToString();
                        }
                        if (res != String.Empty)
                        {
                            mpxTask.SetField(Task.ColumnResourceNames, res);
                        }
                    }
                    if (task["Work"] != null && task["Work"].Type != JTokenType.Null)
                    {
                        mpxTask.SetField(Task.ColumnNumber1, task["Work"].ToString());
                    }

                    if (task["PercentComplete"].Type != JTokenType.Null )
                    {
                        // PercentComplete is multiplied by 100 and written with a percent sign:
                        // 0.25 gives "25%". A zero value leaves the field untouched.
                        var percent = (decimal) task["PercentComplete"];
                        if (percent != 0)
                        {
                            percent *= 100;
                            mpxTask.SetField(Task.ColumnPercentageComplete, percent + "%");
                        }
                    }
                    if (task["Notes"] != null && task["Notes"].Type != JTokenType.Null &&
                        !String.IsNullOrWhiteSpace(task["Notes"].ToString()))
                    {
                        // MPPNote produces both forms of the note; the RTF goes into Notes and the
                        // plain text into NotesText.
                        var note = new MPPNote(task["Notes"].ToString());
                        mpxTask.Notes = note.RTFText;
                        mpxTask.NotesText = note.PlainText;
                    }
                    // Dictionary.Add throws on a repeated uri; the catch then skips the rest of
                    // the item, though its task has already been inserted.
                    TasksAPIUrls.Add(task["__metadata"]["uri"].ToString(), task["__metadata"]["id"].ToString());
                }
                catch (Exception)
                {
                }
            }
            // The second pass fetches tasks by their TaskUID, or without one by unique ID 1, 2, 3
            // and so on, in processing order.
            currentTaskIndex = 1;
            foreach (JObject task in orderedTasksByUID)
            {
                try
                {
                    // This pass only links tasks already created above, so a predecessor later in
                    // the list is found.
                    Task mpxTask = _mFile.getTaskByUniqueID(HasTaskUid ? (int)task["TaskUID"] : currentTaskIndex);
                    currentTaskIndex++;
                    
                    //predecessors
                    if (task["PredecessorsId"].Type != JTokenType.Null && task["PredecessorsId"]["results"].HasValues)
                    {
                        string res = String.Empty;
                        // Each predecessor Id becomes the ID of the task made from that item:
                        // items 4 and 7 whose tasks have IDs 2 and 5 give "2,5".
                        foreach (var assignedTo in task["PredecessorsId"]["results"])
                        {
                            if (res != String.Empty)
                            {
                                res += ",";
                            }
                            // Predecessor ids are list item Ids. Each one is turned into the
                            // ID of the task made from that item, and the results are joined with
                            // commas for MPPRelationList to parse.
                            var x = taskOfItem(assignedTo).ID;
                            res += x.ToString();
                        }

                        var predecessorList = new MPPRelationList(_mFile, res);
                        foreach (MPPRelation relation in predecessorList)
                        {
                            mpxTask.Predecessors.add(relation);
                            // Each link is stored on both ends: the relation goes into this task's
                            // Predecessors, and a mirror with the same type and duration, pointing
                            // back at this task, goes into the predecessor's Successors.
                            var relation2 = new MPPRelation(_mFile)
                            {
                                Duration = relation.Duration,
                                RelTask = mpxTask,
                                Type = relation.Type
                            };
                            relation.RelTask.Successors.add(relation2);
                        }
                    }
                }
                catch (Exception )
                {
                }
            }
            // Per-item failures are caught inside the loops, so they do not stop registration from
            // resuming here.
            undoRedo.IsRegisteringPaused = false;
        }

        public List<string> GenerateTasksJson()
        {
            List<string> result = new List<string>();
            // One try wraps the whole loop, so an exception ends the export and returns the items
            // serialized before it.
            try
            {
                var meta = new MetaData {type = ListItemEntityType};
                foreach (Task task in _mFile.AllTasks)
                {
                    // Only tasks with a nonzero UniqueID are exported; Id and ID both carry the
                    // task's ID, and TaskUID carries the unique ID that an import sorts and
                    // matches on.
                    if (task.UniqueID != 0)
                    {
                        // Placeholder dates of manual tasks become null and, with
                        // NullValueHandling.Ignore below, are left out of the JSON.
                        // PercentComplete goes back to a fraction: 50 becomes 0.5.
                        var item = new TaskListItem()
                        {
                            Id = task.ID,
                            ID = task.ID,
                            Title = task.Name,
                            TaskUID = task.UniqueID,
                            StartDate = task.IsManual && task.PlaceholderStart ? null : task.Start.ToString(),
                            // The due date is the day after the finish and Work is Number1, as the
                            // import above reads them.
                            DueDate = task.IsManual && task.PlaceholderFinish ? null : new MPPDate(_mFile, task.Finish.Date.AddDays(1)).ToString(),
                            Notes = task.NotesText,
                            Work = task.Number1?.ToString(),
                            PercentComplete = task.PercentComplete.Percent / 100,
                            PredecessorsId = new PredecessorsId(),
                            AssignedToId = new AssignedToId(),
                            __metadata = meta
                        };
                        if (task.Predecessors != null)
                        {
                            // The IDs of the predecessors, whatever the link's type and lag.
                            item.PredecessorsId.results = task.Predecessors.Select(rel => rel.RelTask.ID).ToList();
                        }
                        // A parent with ID 0 is not written, so children of that task carry no
                        // ParentIDId.
                        if (task.ParentTask != null && task.ParentTask.ID != 0)
                        {
                            item.ParentIDId = task.ParentTask.ID;
                        }

                        item.AssignedToId.results = new List<int>();
                        foreach (ResourceAssignment resource in task.ResourceAssignments)
                        {
                            // Only resources whose Name is a key in SiteUsers are assigned; others
                            // are dropped from the item.
                            if (resource != null && resource.Resource != null && SiteUsers != null &&
                                SiteUsers.ContainsKey(resource.Resource.Name))
                            {
                                int? resourceId = SiteUsers[resource.Resource.Name];
                                if (resourceId != null)
                                {
                                    item.AssignedToId.results.Add((int) resourceId);
                                }
                            }
                        }

                        // Null members, such as ParentIDId with no parent or a missing Work, are
                        // omitted from the output.
                        JsonSerializerSettings settings = new JsonSerializerSettings();
                        settings.NullValueHandling = NullValueHandling.Ignore;
                        settings.MissingMemberHandling = MissingMemberHandling.Ignore;

                        result.Add(JsonConvert.SerializeObject(item, settings));
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        public string GetItemTypeForListTitle()
        {
            // A null, empty or whitespace Title is returned unchanged.
            if (string.IsNullOrWhiteSpace(Title))
            {
                return Title;
            }
            // The first character is upper-cased and spaces are removed from the rest: "my tasks"
            // gives "SP.Data.MytasksListItem".
            return "SP.Data." + Title.Substring(0, 1).ToUpper() + Title.Replace(" ", "").Substring(1) + "ListItem";
        }
    }
}
