/*
 * Drives the plan-level tools through their public calls. These are comparing a plan with a saved
 * copy, loading and merging subprojects, agile sprints and board columns, list items in JSON
 * turned into tasks and back, usage statistics, the global template and helpers on the file. Plans
 * are built in memory with NewPlan and AddTask. Many checks pass a plan through Save, which writes
 * the mpp bytes, and Open, which imports them again, to show the state survives the round trip.
 * ChangedAfterSave gives the compare tests a saved copy and a changed plan, both opened from the
 * same bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.schedule;
using ValdeTra.src.mpp.Agile;
using ValdeTra.support.Statistics;
using Xunit;

namespace ValdeTra.Tests
{
    /// <summary>
    /// Compare, subprojects, agile sprints, SharePoint lists, statistics, the global template and
    /// the plan helpers, as a caller uses them.
    /// </summary>
    public class PlanToolsTests
    {
        /// <summary>
        /// One language shared by every test. Keys such as kView_Gantt_Chart are turned into view
        /// and table names through it.
        /// </summary>
        private static readonly Lang lang = TestLang.Load();

        private static MPPFile NewPlan(string name = null)
        {
            MPPFile plan = new MPPFile(lang, true);
            plan.Import();
            if (name != null)
                plan.SetProjectName(name);
            return plan;
        }

        private static Task AddTask(MPPFile plan, string name, string duration)
        {
            // AddTaskAtEnd appends after the last task. Field 14 takes the name and field 29 a
            // duration text such as "2d".
            Task task = plan.AddTaskAtEnd();
            task.SetField(14, name);
            task.SetField(29, duration);
            return task;
        }

        private static byte[] Save(MPPFile plan)
        {
            MemoryStream stream = new MemoryStream();
            plan.SaveMPP(stream);
            return stream.ToArray();
        }

        private static MPPFile Open(byte[] data)
        {
            // A fresh blank plan goes in as the last argument, the slot the template test fills
            // with a global template. Import runs at once so callers can read tasks straight away.
            MPPFile file = new MPPFile(new MemoryStream(data), "", lang, true, new MPPFile(lang, true));
            file.Import();
            return file;
        }

        private static MPPFile PlanABC(string name)
        {
            MPPFile plan = NewPlan(name);
            AddTask(plan, "A", "2d");
            AddTask(plan, "B", "3d");
            AddTask(plan, "C", "1d");
            // Three tasks with unique IDs 1, 2 and 3 in the order added, scheduled so their dates
            // are set before any save.
            plan.CalculateProject();
            return plan;
        }

        /// <summary>
        /// The saved copy, and the plan changed after it: A's fixed cost raised, B renamed, D
        /// added and C deleted.
        /// </summary>
        private static (MPPFile previous, MPPFile current) ChangedAfterSave()
        {
            // Both plans are read from the same bytes, so their tasks share unique IDs and compare
            // can pair them.
            byte[] saved = Save(PlanABC("Plan.mpp"));
            MPPFile previous = Open(saved);
            MPPFile current = Open(saved);
            // Field 8 on A gets 100, the value the cost compare then reports.
            current.getTaskByUniqueID(1).SetField(8, "100");
            current.getTaskByUniqueID(2).SetField(14, "B2");
            AddTask(current, "D", "1d");
            // C is deleted through the Gantt Chart view, so it is left only in the previous copy.
            current.Views[lang.ValueForKey("kView_Gantt_Chart")].DeleteTask(current.getTaskByUniqueID(3));
            return (previous, current);
        }

        private static List<Task> TaskSheet(MPPFile file)
        {
            // Rows of the Task Sheet, the view the compare tests read their results from.
            return file.Views[lang.ValueForKey("kView_Task_Sheet")].AllTasks.Cast<Task>().ToList();
        }

        [Fact]
        public void CompareOnTheCostTableListsChangedRenamedAddedAndDeletedTasks()
        {
            var (previous, current) = ChangedAfterSave();

            current.Compare(previous, lang.ValueForKey("kTable_Cost"));

            List<Task> rows = TaskSheet(current);
            // The changed and added rows keep their places, and the deleted C is put after them.
            Assert.Equal(new[] { "A", "B2", "D", "C" }, rows.Select(t => t.Name));
            Task a = rows[0];
            // For a changed cost, Text1 holds the current value, Text2 the previous one and Text3
            // the difference: 100 now, 0 before, 100 apart.
            Assert.Equal(new MPPCost(current, 100m).ToString(), a.Text1);
            Assert.Equal(new MPPCost(current, 0m).ToString(), a.Text2);
            Assert.Equal(new MPPCost(current, 100m).ToString(), a.Text3);
            Assert.Equal("", a.Text30);
            // The renamed row gives its old name after the diff label; an unchanged name leaves
            // the field empty.
            Assert.Equal(lang.ValueForKey("kCompare_Project_Diff") + "B", rows[1].Text30);
            Assert.StartsWith("Only in current version", rows[2].Text30);
            Assert.StartsWith("Only in previous version", rows[3].Text30);
            // The deleted task has no current value, so its Text1 stays empty.
            Assert.Equal("", rows[3].Text1);
            CustomField text30 = (CustomField)current.Task_Custom_Fields[336];
            Assert.Equal(CustomField.Values.GraphicalIndicators, text30.Value);
            // The custom field at key 336 is switched to graphical indicators with three
            // non-summary indicator rules.
            Assert.Equal(3, text30.Indicators.NonsummaryRows.Count);
        }

        [Fact]
        public void APlanChangedAfterItWasSavedMatchesItsTasksInTheSavedCopy()
        {
            MPPFile plan = PlanABC("Plan.mpp");
            MPPFile saved = Open(Save(plan));
            plan.getTaskByUniqueID(2).SetField(14, "B2");

            plan.Compare(saved, lang.ValueForKey("kTable_Cost"));

            List<Task> rows = TaskSheet(plan);
            Assert.Equal(new[] { "A", "B2", "C" }, rows.Select(t => t.Name));
            Assert.Equal(new[] { "", lang.ValueForKey("kCompare_Project_Diff") + "B", "" }, rows.Select(t => t.Text30));
        }

        [Fact]
        public void CompareFillsEachTableItNamesAndNothingForAnUnknownName()
        {
            var (previous, current) = ChangedAfterSave();
            string equal = lang.ValueForKey("kCompare_Value_Equal");

            foreach (string key in new[] { "kTable_Entry", "kTable_Hyperlink", "kTable_Schedule", "kTable_Summary", "kTable_Tracking", "kTable_Usage", "kTable_Variance", "kTable_Work" })
            {
                current.Compare(previous, lang.ValueForKey(key));
                Task b2 = TaskSheet(current)[1];
                // Whichever of these tables is named, the renamed task gets a value in Text1 or
                // Text3.
                Assert.False(string.IsNullOrEmpty(b2.Text1 + b2.Text3), key);
            }
            current.Compare(previous, lang.ValueForKey("kTable_Entry"));
            // On the Entry table, its Text3 holds the label for equal values.
            Assert.Equal(equal, TaskSheet(current)[1].Text3);

            var (previous2, current2) = ChangedAfterSave();
            // A table name the language does not know fills no Text1 values. The deleted task is
            // still added back, giving four rows.
            current2.Compare(previous2, "No such table");
            Assert.All(TaskSheet(current2), t => Assert.Equal("", t.Text1));
            Assert.Equal(4, TaskSheet(current2).Count);
        }

        [Fact]
        public void ASecondCompareStillTellsTheDeletedTaskFromTheAddedOne()
        {
            var (previous, current) = ChangedAfterSave();

            current.Compare(previous, lang.ValueForKey("kTable_Cost"));
            // The second compare runs over rows the first one added, yet D and C keep their
            // markers.
            current.Compare(previous, lang.ValueForKey("kTable_Work"));

            List<Task> rows = TaskSheet(current);
            Assert.StartsWith("Only in current version", rows[2].Text30);
            Assert.StartsWith("Only in previous version", rows[3].Text30);
        }

        [Fact]
        public void ExternalLinkDifferencesAreNoneOnAPlanWithoutLinks()
        {
            MPPFile plan = PlanABC("Plan.mpp");

            // With no links to other projects there is nothing to accept and no difference left to
            // show.
            plan.AcceptAllDifferences();

            Assert.False(plan.HasVisibleDifferences());
        }

        [Fact]
        public void ASubprojectLoadedIntoATaskShowsItsTasksAndDatesAndSurvivesSaveAndOpen()
        {
            MPPFile sub = NewPlan("Sub.mpp");
            AddTask(sub, "S1", "2d");
            AddTask(sub, "S2", "3d");
            sub.CalculateProject();
            MPPFile master = NewPlan("Master.mpp");
            AddTask(master, "M1", "1d");
            Task host = AddTask(master, "Host", "1d");
            master.CalculateProject();

            // The info records the path and the host task's unique ID. The file itself comes from
            // the saved bytes, not from that path.
            SubprojectInfo info = new SubprojectInfo(master, @"C:\plans\Sub.mpp", host.UniqueID);
            MPPFile subFile = master.LoadSubproject(new MemoryStream(Save(sub)), new MPPFile(lang, true));
            // ProcessSubproject ties the loaded file to the host, whose finish then matches the
            // subproject's summary finish.
            master.ProcessSubproject(subFile, info, host);

            Assert.Equal(sub.getTaskByUniqueID(0).Finish.Date, host.Finish.Date);
            Assert.Equal(@"C:\plans\Sub.mpp", host.SubprojectFile);
            Assert.True(master.HasSubsprojects());
            Assert.True(master.HasTasksWithSubprjInfo());
            Assert.Single(master.GetAllSubprojects());
            List<Task> all = master.GetAllTasks().Cast<Task>().ToList();
            // The combined list runs master summary, M1, then the subproject's tasks, with the
            // subproject named from its project name.
            Assert.Equal(new[] { "Master", "M1", "Sub", "S1", "S2" }, all.Select(t => t.Name));
            // Each inserted task can be found again through its VisibleUniqueID.
            Assert.Same(all[3], master.GetVisibleTask(all[3].VisibleUniqueID));

            // After a save and open, the host is still marked as a subproject and keeps the path.
            MPPFile reopened = Open(Save(master));
            Task reopenedHost = reopened.getTaskByUniqueID(host.UniqueID);
            Assert.True(reopenedHost.IsSubproject);
            Assert.Equal(@"C:\plans\Sub.mpp", reopenedHost.SubPrjInfo.LongPathAbs);
            Assert.Equal(@"C:\plans\Sub.mpp", reopenedHost.SubprojectFile);
        }

        [Fact]
        public void ASubprojectPathIsKeptRelativeToTheMasterAndItsCloudLinkNamesTheFile()
        {
            // The master is named from a full path, which gives the folder that relative paths are
            // taken from.
            MPPFile master = NewPlan(@"C:\plans\Master.mpp");
            Task host = AddTask(master, "Host", "1d");
            SubprojectInfo info = new SubprojectInfo(master, @"C:\plans\Sub.mpp", host.UniqueID);
            host.IsSubproject = true;
            host.SubPrjInfo = info;

            // The new local path is stored in full and also relative to the master's folder, as
            // the subfolder part with a leading backslash.
            info.SetLocalPath(@"C:\plans\new folder\Sub Plan.mpp");
            // The last segment of the link becomes the cloud file id, and the link itself becomes
            // the path shown.
            info.SetLink("https://cloud/files/abc123");

            Assert.Equal(@"\new folder\Sub Plan.mpp", info.LongPathRel);
            Assert.Equal(@"C:\plans\new folder\Sub Plan.mpp", info.mLocalPath);
            Assert.Equal("abc123", info.CloudFileId);
            Assert.Equal("https://cloud/files/abc123", info.VisiblePath);
            // Once reopened, the info is found by the host's unique ID with both path forms
            // intact.
            SubprojectInfo reopened = (SubprojectInfo)Open(Save(master)).SubProjectsInfo[host.UniqueID];
            Assert.Equal(@"C:\plans\new folder\Sub Plan.mpp", reopened.LongPathAbs);
            Assert.Equal(@"\new folder\Sub Plan.mpp", reopened.LongPathRel);
        }

        [Fact]
        public void AnEmptyOrMissingSubprojectStreamLoadsNothingOrIsRefused()
        {
            MPPFile master = NewPlan("Master.mpp");

            // An empty stream, or none at all, loads nothing. The merging overload instead throws
            // MPXException with the invalid file message.
            Assert.Null(master.LoadSubproject(new MemoryStream()));
            Assert.Null(master.LoadSubproject(null));
            MPXException refused = Assert.Throws<MPXException>(() => master.LoadSubproject(0, -1, new MemoryStream(), new SubprojectInfo(), lang));
            Assert.Equal(lang.ValueForKeyNewLine("kException_InvalidFile"), refused.Message);
        }

        [Fact]
        public void AMergedSubprojectNestsUnderItsTaskWhichRollsItUp()
        {
            MPPFile sub = NewPlan("Sub.mpp");
            AddTask(sub, "S1", "2d");
            AddTask(sub, "S2", "3d");
            sub.CalculateProject();
            // The host is B, unique ID 2, in a master read back from its saved bytes.
            MPPFile master = Open(Save(PlanABC("Master.mpp")));
            Task host = master.getTaskByUniqueID(2);

            SubprojectInfo info = new SubprojectInfo(master, @"C:\plans\Sub.mpp", host.UniqueID);
            // The merging overload inserts the subproject's tasks under B, between B and C.
            master.LoadSubproject(host.UniqueID, -1, new MemoryStream(Save(sub)), info, lang);
            master.CalculateProject();

            Assert.Equal(new[] { "Master", "A", "B", "S1", "S2", "C" }, master.AllTasks.Cast<Task>().Select(t => t.Name));
            // IDs are renumbered so they run 0 to 5 in the new order.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, master.AllTasks.Cast<Task>().Select(t => t.ID));
            Task s2 = master.AllTasks.Cast<Task>().Single(t => t.Name == "S2");
            Assert.Same(host, s2.ParentTask);
            Assert.Equal(2, s2.OutlineLevel);
            // S2, at three days, is the longer child, so B's finish rolls up to S2's finish.
            Assert.Equal(s2.Finish.Date, host.Finish.Date);

            MPPFile reopened = Open(Save(master));
            // The rolled-up finish survives a save and open.
            Assert.Equal(s2.Finish.Date, reopened.getTaskByUniqueID(2).Finish.Date);
        }

        [Fact]
        public void ASubprojectMergesIntoATaskMadeInMemory()
        {
            MPPFile sub = NewPlan("Sub.mpp");
            AddTask(sub, "S1", "2d");
            AddTask(sub, "S2", "3d");
            sub.CalculateProject();
            MPPFile master = PlanABC("Master.mpp");
            Task host = master.getTaskByUniqueID(2);

            // The same merge works on a master that was never saved.
            master.LoadSubproject(host.UniqueID, -1, new MemoryStream(Save(sub)), new SubprojectInfo(master, @"C:\plans\Sub.mpp", host.UniqueID), lang);
            master.CalculateProject();

            Assert.Equal(new[] { "Master", "A", "B", "S1", "S2", "C" }, master.AllTasks.Cast<Task>().Select(t => t.Name));
            Task s2 = master.AllTasks.Cast<Task>().Single(t => t.Name == "S2");
            Assert.Same(host, s2.ParentTask);
            Assert.Equal(s2.Finish.Date, host.Finish.Date);
        }

        [Fact]
        public void ManageSprintsAddsTwoWeekSprintsFromTheProjectStartAndTheySurviveSaveAndOpen()
        {
            MPPFile plan = NewPlan("Agile.mpp");
            plan.ProjectHeader.StartDate = new DateTime(2024, 1, 1, 8, 0, 0);
            // The sprint list is emptied first so that ManageSprints builds it from the project
            // start.
            plan.Sprints.Clear();

            // Returns true when it adds sprints, here six entries with two-week sprints at 1 to 5.
            // Trace: sprint 1 runs from 8:00 on the start day to 17:00 thirteen days later, and
            // sprint 5 starts eight weeks after the start.
            Assert.True(plan.Sprints.ManageSprints(true, new DateTime(2024, 3, 1)));

            Assert.Equal(6, plan.Sprints.Count);
            Assert.Equal(new DateTime(2024, 1, 1, 8, 0, 0), plan.Sprints[1].Start.Date);
            Assert.Equal(new DateTime(2024, 1, 14, 17, 0, 0), plan.Sprints[1].Finish.Date);
            Assert.Equal(new DateTime(2024, 2, 26, 8, 0, 0), plan.Sprints[5].Start.Date);
            // A second call for the same end adds nothing and returns false.
            Assert.False(plan.Sprints.ManageSprints(true, new DateTime(2024, 3, 1)));

            MPPFile reopened = Open(Save(plan));
            Assert.Equal(6, reopened.Sprints.Count);
            Assert.Equal("Sprint 5", reopened.Sprints[5].Title);
            Assert.Equal(plan.Sprints[5].Finish.Date, reopened.Sprints[5].Finish.Date);
            Assert.Equal(plan.Sprints[5].Guid, reopened.Sprints[5].Guid);
            Assert.Equal(plan.BoardColumns.Count, reopened.BoardColumns.Count);
            Assert.Equal(plan.BoardColumns[1].Title, reopened.BoardColumns.GetByUniqueId(plan.BoardColumns[1].UniqueId).Title);
            Task task = AddTask(reopened, "Story", "1d");
            // A new task on the reopened plan starts in board column 0.
            Assert.Equal(reopened.BoardColumns[0], task.BoardStatus);
        }

        [Fact]
        public void ATaskTakesItsSprintBoardStatusAndAgileFlagByText()
        {
            MPPFile plan = NewPlan("Agile.mpp");
            Task task = AddTask(plan, "Story", "2d");

            // Fields 1408, 1409 and 1407 take text. "No" clears the agile flag, a sprint title
            // picks that sprint, and a column title picks that board column.
            task.SetField(1408, "No");
            task.SetField(1409, "Sprint 2");
            task.SetField(1407, plan.BoardColumns[2].Title);

            Assert.False(task.Agile.Bool);
            // The sprint titled Sprint 2 has unique ID 3 in the plan's default set.
            Assert.Same(plan.Sprints.GetByUniqueId(3), task.Sprint);
            Assert.Same(plan.BoardColumns[2], task.BoardStatus);
            // An unknown unique ID gives null.
            Assert.Null(plan.Sprints.GetByUniqueId(99));
            Task reopened = Open(Save(plan)).getTaskByUniqueID(task.UniqueID);
            Assert.False(reopened.Agile.Bool);
            Assert.Equal("Sprint 2", reopened.Sprint.Title);
            Assert.Equal(plan.BoardColumns[2].Title, reopened.BoardStatus.Title);
        }

        [Fact]
        public void AfterASprintIsRemovedTheOthersCanStillBeChosenAndCloned()
        {
            MPPFile plan = NewPlan("Agile.mpp");
            Task task = AddTask(plan, "Story", "2d");

            // Removing the sprint at key 2 leaves three entries, and Sprint 3 moves to index 2.
            plan.Sprints.Remove(2);
            task.SetField(1409, "Sprint 3");

            Assert.Equal(3, plan.Sprints.Count);
            Assert.Equal("Sprint 3", task.Sprint.Title);
            Assert.Equal(2, task.Sprint.Index);
            // The clone holds its own sprint objects, so renaming one leaves the plan's sprint
            // unchanged.
            SortedDictionary<int, Sprint> clone = plan.Sprints.CloneSprints();
            clone[1].Title = "Changed";
            Assert.Equal("Sprint 1", plan.Sprints[1].Title);
            // Each index is read from a fresh save and open, and the order of the remaining
            // sprints is kept.
            Assert.Equal(new[] { "No Sprint", "Sprint 1", "Sprint 3" }, Enumerable.Range(0, 3).Select(i => Open(Save(plan)).Sprints[i].Title));
        }

        private static JArray ListItems(string json)
        {
            // Lets the JSON in these tests be written with single quotes inside verbatim strings.
            // Any single quote inside a value is turned into a double quote as well.
            return JArray.Parse(json.Replace('\'', '"'));
        }

        [Fact]
        public void ASharePointListItemBecomesATaskAndGoesBackToJson()
        {
            MPPFile plan = NewPlan("List.mpp");
            JArray items = ListItems(@"[
                {'__metadata':{'uri':'u1','id':'1'},'Id':1,'ID':1,'Title':'Design','StartDate':'2024-01-08T08:00:00','DueDate':'2024-01-12T00:00:00',
                 'PercentComplete':0.25,'AssignedTo':{'results':[{'Title':'Alice'}]},'PredecessorsId':{'results':[]},'ParentID':null,'Work':'8','Notes':'Draw it'},
                {'__metadata':{'uri':'u2','id':'2'},'Id':2,'ID':2,'Title':'Build','StartDate':null,'DueDate':null,
                 'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[1]},'ParentID':null}]");
            // SiteUsers maps an assignee's display name to a site user ID, which is used when
            // tasks are written back out.
            SharePointTaskList list = new SharePointTaskList(plan) { Title = "My tasks", SiteUsers = new Dictionary<string, int> { { "Alice", 7 } } };

            list.GenerateMppFromTaskList(items);

            Task design = plan.getTaskByUniqueID(1);
            Assert.Equal("Design", design.Name);
            Assert.Equal(new DateTime(2024, 1, 8, 8, 0, 0), design.Start.Date);
            // A due date at midnight becomes a finish at 17:00 on the day before.
            Assert.Equal(new DateTime(2024, 1, 11, 17, 0, 0), design.Finish.Date);
            // PercentComplete arrives as a fraction, 0.25, and is stored as 25 percent.
            Assert.Equal(25d, (double)design.PercentComplete.Percent);
            Assert.Equal("Alice", design.ResourceNames.ToString());
            Assert.Equal("Draw it", design.NotesText);
            // PredecessorsId [1] links Build to the task made from item 1, shown as predecessor
            // text "1".
            Assert.Equal("1", plan.getTaskByUniqueID(2).Predecessors.ToString());
            // One API URL is kept for each item.
            Assert.Equal(2, list.TasksAPIUrls.Count);

            List<JObject> json = list.GenerateTasksJson().Select(JObject.Parse).ToList();
            Assert.Equal(2, json.Count);
            Assert.Equal("Design", (string)json[0]["Title"]);
            Assert.Equal(0.25m, (decimal)json[0]["PercentComplete"]);
            // The assignee goes back out as its site user ID, 7, taken from SiteUsers.
            Assert.Equal(new[] { 7 }, json[0]["AssignedToId"]["results"].Select(x => (int)x));
            Assert.Equal(new[] { 1 }, json[1]["PredecessorsId"]["results"].Select(x => (int)x));
            // The item type is built from the list title with the space removed, in the
            // SP.Data.<Title>ListItem form of the SharePoint REST interface.
            Assert.Equal("SP.Data.MytasksListItem", list.GetItemTypeForListTitle());
        }

        [Fact]
        public void AListItemSentBackAndReadAgainKeepsItsDueDateAndWork()
        {
            MPPFile plan = NewPlan("List.mpp");
            SharePointTaskList list = new SharePointTaskList(plan) { SiteUsers = new Dictionary<string, int>() };
            list.GenerateMppFromTaskList(ListItems(@"[
                {'__metadata':{'uri':'u1','id':'1'},'Id':1,'ID':1,'Title':'Design','StartDate':'2024-01-08T08:00:00','DueDate':'2024-01-12T00:00:00',
                 'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[]},'ParentID':null,'Work':'8'}]"));

            JObject item = JObject.Parse(list.GenerateTasksJson()[0]);
            // The generated JSON lacks the metadata, parent and assignee fields the reader takes
            // in, so they are added back before reading.
            item["__metadata"] = JObject.Parse("{'uri':'u1','id':'1'}".Replace('\'', '"'));
            item["ParentID"] = null;
            item["AssignedTo"] = null;
            MPPFile again = NewPlan("Again.mpp");
            new SharePointTaskList(again) { SiteUsers = new Dictionary<string, int>() }.GenerateMppFromTaskList(new JArray(item));

            // The finish survives the trip: it is written as a due date and read back to the same
            // 17:00 finish.
            Assert.Equal(new DateTime(2024, 1, 11, 17, 0, 0), again.getTaskByUniqueID(1).Finish.Date);
            Assert.Equal("8", (string)item["Work"]);
            // Work text "8" is carried in Number1 as 8.
            Assert.Equal(8d, (double)again.getTaskByUniqueID(1).Number1.Number);
        }

        [Fact]
        public void ListItemsWithTaskUidsKeepThemAndTheirLinks()
        {
            MPPFile plan = NewPlan("List.mpp");
            // With HasTaskUid on, each item's TaskUID becomes the task's unique ID.
            SharePointTaskList list = new SharePointTaskList(plan) { HasTaskUid = true, SiteUsers = new Dictionary<string, int>() };

            list.GenerateMppFromTaskList(ListItems(@"[
                {'__metadata':{'uri':'u1','id':'1'},'Id':1,'ID':1,'TaskUID':5,'Title':'Design','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[]},'ParentID':null},
                {'__metadata':{'uri':'u2','id':'2'},'Id':2,'ID':2,'TaskUID':9,'Title':'Build','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[1]},'ParentID':null},
                {'__metadata':{'uri':'u3','id':'3'},'Id':3,'ID':3,'TaskUID':null,'Title':'Test','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[]},'ParentID':null}]"));

            Task build = plan.getTaskByUniqueID(9);
            Assert.Equal("Build", build.Name);
            // Predecessors still name list item IDs, and item 1 is mapped to the task with unique
            // ID 5.
            Assert.Same(plan.getTaskByUniqueID(5), build.Predecessors.Cast<MPPRelation>().Single().RelTask);
            // An item without a TaskUID is made too, and undo records edits again afterwards.
            Assert.Contains(plan.AllTasks.Cast<Task>(), t => t.Name == "Test");
            Assert.False(plan.undoManager.IsRegisteringPaused);
        }

        [Fact]
        public void ListItemsFindTheirParentAndPredecessorsByIdWhenTheIdsHaveGaps()
        {
            MPPFile plan = NewPlan("List.mpp");
            plan.ActiveViewData = plan.Views["Gantt Chart"];
            plan.ActiveViewData.SetRel(plan);
            SharePointTaskList list = new SharePointTaskList(plan) { SiteUsers = new Dictionary<string, int>() };

            // IDs 5, 8 and 9 leave gaps. ParentID and PredecessorsId are matched on those IDs, not
            // on positions.
            list.GenerateMppFromTaskList(ListItems(@"[
                {'__metadata':{'uri':'u5','id':'5'},'Id':5,'ID':5,'Title':'Design','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[]},'ParentID':null},
                {'__metadata':{'uri':'u8','id':'8'},'Id':8,'ID':8,'Title':'Draw','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[]},'ParentID':{'Id':5}},
                {'__metadata':{'uri':'u9','id':'9'},'Id':9,'ID':9,'Title':'Build','StartDate':null,'DueDate':null,'PercentComplete':0,'AssignedTo':null,'PredecessorsId':{'results':[8]},'ParentID':null}]"));

            Task draw = plan.AllTasks.Cast<Task>().Single(t => t.Name == "Draw");
            Assert.Equal("Design", draw.ParentTask.Name);
            Task build = plan.AllTasks.Cast<Task>().Single(t => t.Name == "Build");
            Assert.Same(draw, build.Predecessors.Single().RelTask);
        }

        [Fact]
        public void TasksLinkedWithALagOrAnotherTypeAreSentWithTheirPredecessors()
        {
            MPPFile plan = NewPlan("List.mpp");
            Task a = AddTask(plan, "A", "1d");
            Task b = AddTask(plan, "B", "1d");
            Task c = AddTask(plan, "C", "1d");
            // B follows A start-to-start with one day of lag. C follows both A and B
            // finish-to-start, and B gets an assignee.
            plan.AddLink(a, b, RelationEnum.START_START, new MPPDuration(plan, "1d"));
            plan.AddLink(a, c, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            plan.AddLink(b, c, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            b.SetField(49, "Alice");
            plan.CalculateProject();

            List<JObject> json = new SharePointTaskList(plan) { SiteUsers = new Dictionary<string, int>() }.GenerateTasksJson().Select(JObject.Parse).ToList();

            Assert.Equal(new[] { "A", "B", "C" }, json.Select(item => (string)item["Title"]));
            // Every predecessor is sent by its ID whatever the link type or lag: B lists 1, and C
            // lists 1 and 2.
            Assert.Equal(new[] { 1 }, json[1]["PredecessorsId"]["results"].Select(x => (int)x));
            Assert.Equal(new[] { 1, 2 }, json[2]["PredecessorsId"]["results"].Select(x => (int)x));
            // Without site users every task is still sent, with no assignees.
            Assert.Equal(3, new SharePointTaskList(plan).GenerateTasksJson().Count);
        }

        [Fact]
        public void AnEmptyListMakesNoTasks()
        {
            MPPFile plan = NewPlan("List.mpp");
            SharePointTaskList list = new SharePointTaskList(plan) { SiteUsers = new Dictionary<string, int>() };

            list.GenerateMppFromTaskList(new JArray());

            Assert.Empty(list.GenerateTasksJson());
            // Without a title there is no item type, so the result is null.
            Assert.Null(list.GetItemTypeForListTitle());
        }

        [Fact]
        public void StatisticsCountTheTasksAndResourcesOfAPlanAndKeepTheCallersValues()
        {
            MPPFile plan = PlanABC("Stats.mpp");
            plan.getTaskByUniqueID(2).SetField(49, "Alice");
            plan.CalculateProject();
            StatisticsLogic statistics = new StatisticsLogic();

            statistics.setFile(plan);
            statistics.setProject();
            statistics.setLicense("dates", "a@b", null, "mode", "name", "token", "type");
            statistics.setProduct("Viewer", "1.0");
            statistics.setClient("Firefox", "Linux", "10.0.0.1");
            statistics.setOpenFrom("Cloud");
            statistics.setDateFormat();
            statistics.setErrorImport();
            statistics.ScheduleSend();

            VelvarioStatisticsModel_PCL.StatisticsModel data = statistics.statisticData;
            Assert.True(data.PP365.IsValid);
            // Four tasks, the project summary plus A, B and C, and one resource from the
            // assignment on B.
            Assert.Equal(4, data.PP365.NumberOfTasks);
            Assert.Equal(1, data.PP365.NumberOfResources);
            Assert.Equal(1, data.PP365.OutlineLevels);
            Assert.False(data.PP365.TaskNotesUsed);
            // The project name is taken without the file extension.
            Assert.Equal("Stats", data.File.ProjectName);
            // The license key comes out empty from this setLicense call.
            Assert.Equal("", data.Platform.LicenseKey);
            Assert.Equal("Cloud", data.Platform.OpenFrom);
            Assert.Equal("Firefox", data.Platform.Browser);
            Assert.False(string.IsNullOrEmpty(data.Platform.DateFormat));
            Assert.True(data.File.OpenError);
            // setErrorImport marks the file with an open error named IMPORT.
            Assert.Equal("IMPORT", data.File.ErrorName);
            Assert.True(statistics.Resend());
            // Resend answers true once and false on the next call.
            Assert.False(statistics.Resend());
        }

        [Fact]
        public void StatisticsWithoutAFileRecordAnOpenError()
        {
            StatisticsLogic statistics = new StatisticsLogic();

            // A null file records an OPEN error and leaves the project data invalid, with an empty
            // currency.
            statistics.setFile(null);
            statistics.setProject();

            Assert.Equal("OPEN", statistics.statisticData.File.ErrorName);
            Assert.False(statistics.statisticData.PP365.IsValid);
            Assert.Equal("", statistics.statisticData.PP365.Currency);
            StatisticsLogic onFile = new StatisticsLogic(PlanABC("Stats.mpp"));
            onFile.setErrorOpen();
            onFile.setPlatform();
            // setPlatform on an instance built from a file fills in the product name.
            Assert.Equal("PVS", onFile.statisticData.Platform.ProductName);
        }

        [Fact]
        public void TheGlobalTemplateIsSavedAndServesAFileOpenedWithIt()
        {
            MPPFile global = NewPlan();
            GlobalXml template = new GlobalXml();

            // Init takes its content from a blank plan. Save then writes it as a stream an MPPFile
            // can read.
            template.Init(global);
            MemoryStream stream = new MemoryStream();
            template.Save(stream);

            Assert.False(template.Empty);
            // The first calendar gets unique ID 1000, and every view ID is -1.
            Assert.Equal(1000, ((MPXCalendar)template.Calendars[0]).UniqueID);
            Assert.All(template.Views.Values, v => Assert.Equal(-1, v.ID));
            Table usage = template.Views[lang.ValueForKey("kView_Resource_Usage")].Table;
            // Columns of FieldType 1 in the Resource Usage table are 32 wide.
            Assert.All(usage.Columns.Cast<Column>().Where(c => c.FieldType == 1), c => Assert.Equal(32, c.Width));
            // Read without Import, the saved template already has the same view names and table
            // count.
            MPPFile saved = new MPPFile(new MemoryStream(stream.ToArray()), "", lang, true, null);
            Assert.Equal(template.Views.Keys.OrderBy(k => k), saved.Views.Keys.OrderBy(k => k));
            Assert.Equal(template.Tables.Count, saved.Tables.Count);
            // Passed as the last argument, the template becomes the opened file's Global.
            MPPFile opened = new MPPFile(new MemoryStream(Save(PlanABC("Plan.mpp"))), "", lang, true, saved);
            opened.Import();
            Assert.Equal(saved.Views.Count, opened.Global.Views.Count);
            Assert.Equal(4, opened.AllTasks.Count);
        }

        [Fact]
        public void ChildTasksAreCountedRemovedAndAddedBack()
        {
            MPPFile plan = NewPlan();
            Task phase = AddTask(plan, "Phase", "1d");
            // Field 85 set to 2 puts A and B one level under Phase. Phase then counts two
            // children, and they get WBS codes 1.1 and 1.2.
            AddTask(plan, "A", "2d").SetField(85, "2");
            AddTask(plan, "B", "1d").SetField(85, "2");
            AddTask(plan, "C", "1d");
            plan.CalculateProject();
            var list = new ValdeTra.Support.Collections.ArrayList(plan.AllTasks);

            Assert.Equal(2, plan.NumberOfChildrenForTaskByOutlineLevel(phase));
            // RemoveChildTasksFromTheList drops Phase's children from the copied list, and
            // AddChildTasksToTheList puts them back after Phase.
            plan.RemoveChildTasksFromTheList(phase, list);
            Assert.Equal(new[] { "Project1", "Phase", "C" }, list.Cast<Task>().Select(t => t.Name));
            plan.AddChildTasksToTheList(phase, list, plan.Views[lang.ValueForKey("kView_Gantt_Chart")]);
            Assert.Equal(new[] { "Project1", "Phase", "A", "B", "C" }, list.Cast<Task>().Select(t => t.Name));
            Assert.Equal(new[] { "1", "1.1", "1.2", "2" }, plan.AllTasks.Cast<Task>().Skip(1).Select(t => t.WBS));
        }

        [Fact]
        public void ThePlanIsNamedFromItsPath()
        {
            MPPFile plan = NewPlan();

            // Folder and extension are stripped, and the project summary task takes the same name.
            plan.SetProjectName(@"C:\plans\Site Plan.mpp");

            Assert.Equal("Site Plan", plan.Project);
            Assert.Equal("Site Plan", plan.getTaskByUniqueID(0).Name);
            // A bare file name comes back as given, extension kept. An empty path gives an empty
            // name.
            Assert.Equal("site.mpp", plan.GetProjectFromPath("site.mpp"));
            Assert.Equal("", plan.GetProjectFromPath(""));
        }

        [Fact]
        public void NotesBecomeRtfAndComeBackAsText()
        {
            MPPFile plan = NewPlan();

            string rtf = plan.GetNotesRTF("Line {1}\nCafé \\ 中 가");

            Assert.Contains(@"\u-21504?", rtf);
            Assert.Contains(@"\u20013?", rtf);
            // Braces, backslash and newline come back unchanged. Empty text gives null notes.
            Assert.Equal("Line {1}\nCafé \\ 中 가", MPPFile.RtfToText(rtf));
            Assert.Equal("plain", MPPFile.RtfToText(MPPFile.TextToRtf("plain")));
            Assert.Null(plan.GetNotesRTF(""));
        }

        [Fact]
        public void TheCurrencyFormatFollowsTheSymbolItsPlaceAndDigits()
        {
            MPPFile plan = NewPlan();
            plan.CurrencySettings.CurrencySymbol = "€";
            plan.CurrencySettings.SymbolPosition = 3;
            plan.CurrencySettings.CurrencyDigits = 0;

            // The plan's own settings win over the symbol passed in, and their symbol, position
            // and digit count go into the format.
            plan.UpdateCurrencyFormat("$");

            Assert.Equal("€", plan.CurrencyFormat.CurrencySymbol);
            // Position 3 maps to the .NET positive pattern 3, amount then space then symbol, so
            // costs end with " €".
            Assert.Equal(3, plan.CurrencyFormat.CurrencyPositivePattern);
            Assert.Equal(0, plan.CurrencyFormat.CurrencyDecimalDigits);
            Assert.EndsWith(" €", new MPPCost(plan, 12m).ToString());
        }

        [Fact]
        public void TaskAndResourcePropertiesAreReadAndWrittenByFieldId()
        {
            MPPFile plan = NewPlan();
            Task task = AddTask(plan, "A", "2d");

            task.SetField(49, "Alice");
            // Assigning by name on field 49 creates a resource, which becomes the last one in the
            // file's list.
            Resource alice = (Resource)plan.AllResources.Cast<object>().Last();

            MPPFields.SetTaskPropertyValue(14, task, "Renamed");
            // Resource field 3 is written into Group, and field 1 reads back as the name.
            MPPFields.SetResourcePropertyValue(3, alice, "Design");

            Assert.Equal("Renamed", MPPFields.GetTaskPropertyValue(14, task));
            // Field 29 returns the task's Duration object itself, not a copy.
            Assert.Same(task.Duration, MPPFields.GetTaskPropertyValue(29, task));
            Assert.Equal("Alice", MPPFields.GetResourcePropertyValue(1, alice));
            Assert.Equal("Design", alice.Group);
        }
    }
}
