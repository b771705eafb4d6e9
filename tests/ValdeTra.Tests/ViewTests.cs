/*
 * Exercises the view pipeline of a small scheduled plan. Each test builds the plan with MakePlan,
 * binds a view to the file with SetRel, makes it active where needed and calls Fill. It then reads
 * the rows from m_allTasksViewsSortFilter, m_allTasksViewsFilter, AllTasks or AllResources.
 * Filters and groups come either from objects built in memory or from binary layout records that
 * WithLayoutItem writes into a saved plan for Import to read back; the group read from a file is
 * checked against the same row list as the in-memory one. A filter, highlight flag or sort set on
 * a view stays on it for the next Fill, and several tests rely on that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;
using Xunit;

namespace ValdeTra.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Phase (summary of A 2d 100% Alice, B 5d Bob), C 1d 50% Alice, D 3d after A. Fixed
        /// costs: A 30, C 50, D 100. Alice costs 10/h, Bob 20/h.
        /// </summary>
        private static MPPFile MakePlan()
        {
            // Every step below changes the same file. The task fields set by number are read back
            // elsewhere in this class: 14 is the name, 29 the duration, 49 the resource names, 32
            // the % complete and 8 the fixed cost.
            MPPFile file = new MPPFile(TestLang.Load(), true);
            file.Import();
            AddResource(file, "Alice", "10");
            AddResource(file, "Bob", "20");
            AddTask(file, "Phase", null, null);
            Task a = AddTask(file, "A", "2d", "Alice");
            AddTask(file, "B", "5d", "Bob");
            Task c = AddTask(file, "C", "1d", "Alice");
            Task d = AddTask(file, "D", "3d", null);
            // Setting field 85 to 2 on A and B places them at outline level 2 under Phase, as the
            // ungrouped levels 1,2,2,1,1 asserted in the grouping test show.
            a.SetField(85, "2");
            Find(file, "B").SetField(85, "2");
            // The zero-lag finish-to-start link moves D's start to A's finish, which is why D is
            // the only task later than A's start in the date tests.
            file.AddLink(a, d, RelationEnum.FINISH_START, new MPPDuration(file, "0d"));
            // This first calculation schedules the tasks and the link before any progress or fixed
            // cost is entered.
            file.CalculateProject();
            a.SetField(32, "100%");
            c.SetField(32, "50%");
            a.SetField(8, "30");
            c.SetField(8, "50");
            d.SetField(8, "100");
            // A second calculation runs after the progress and fixed-cost fields are set, so the
            // plan the tests receive is calculated on its final values.
            file.CalculateProject();
            return file;
        }

        /// <summary>
        /// The name goes into Resource.C_NAME and the rate text into field 6. MakePlan adds both
        /// resources before the tasks that name them.
        /// </summary>
        private static void AddResource(MPPFile file, string name, string rate)
        {
            Resource resource = file.addResource();
            resource.InitFields();
            resource.SetField(Resource.C_NAME, name);
            resource.SetField(6, rate);
        }

        private static Task AddTask(MPPFile file, string name, string duration, string resource)
        {
            // Tasks are appended in call order, which sets the ID order that unsorted views show.
            // A null duration or resource leaves that field unset, as for the summary Phase and
            // the unassigned D.
            Task task = file.AddTaskAtEnd();
            task.SetField(14, name);
            if (duration != null)
                task.SetField(29, duration);
            if (resource != null)
                task.SetField(49, resource);
            return task;
        }

        private static Task Find(MPPFile file, string name)
        {
            // Matches the exact name and throws when none is found, because First has no default.
            return file.AllTasks.Cast<Task>().First(t => t.Name == name);
        }

        private static ViewData Gantt(MPPFile file)
        {
            // Binds the built-in Gantt Chart view to this file and makes it the file's active
            // view. The tests call Fill only after this binding.
            ViewData view = file.Views["Gantt Chart"];
            view.SetRel(file);
            file.ActiveViewData = view;
            return view;
        }

        private static string Names(IEnumerable<object> items)
        {
            // Joins the names with bare commas to match the expected strings. Group rows are Task
            // objects too. Any item that is not a Task is cast to Resource, so any other type
            // throws.
            return string.Join(",", items.Select(i => i is Task ? ((Task)i).Name : ((Resource)i).Name));
        }

        private static Filter.Row Row(int field, Filter.TestTypes test, FilterValue.DataTypes type, params object[] values)
        {
            // Each value becomes a constant of the same data type, so a two-bound test such as
            // WITHIN passes both bounds in one call.
            Filter.Row row = new Filter.Row { FieldID = field, Test = test };
            foreach (object value in values)
                row.Values.Add(new FilterValue { ValueType = FilterValue.ValueTypes.VALUE, DataType = type, Value = value });
            return row;
        }

        private static string FilterTasks(MPPFile file, params Filter.Row[] rows)
        {
            // A fresh task filter is built from the given rows and replaces the Gantt view's
            // filter, and the view is rebound and made active each time. Consecutive calls on one
            // file therefore do not combine, though flags such as HighlightFilter stay.
            Filter filter = new Filter { Name = "Test", Type = ClassType.TASK };
            foreach (Filter.Row row in rows)
                filter.Rows.Add(row);
            ViewData view = Gantt(file);
            view.Filter = filter;
            view.Fill();
            // After Fill this list holds the filtered and sorted rows; no match yields an empty
            // string.
            return Names(view.m_allTasksViewsSortFilter);
        }

        [Fact]
        public void FillShowsTheTasksInIDOrderWithTheProjectSummaryOnlyWhenShownAndTheResourcesInTheirView()
        {
            MPPFile file = MakePlan();
            ViewData gantt = Gantt(file);
            // With the project summary hidden, the rows are the five tasks in ID order.
            gantt.Fill();
            Assert.Equal("Phase,A,B,C,D", Names(gantt.m_allTasksViewsSortFilter));

            // Showing the project summary adds its row, named Project1, in front of the others.
            file.ProjectHeader.ShowProjectSummaryTask = true;
            gantt.Fill();
            Assert.Equal("Project1,Phase,A,B,C,D", Names(gantt.m_allTasksViewsSortFilter));

            // The resource sheet is bound and made active by hand, as Gantt does for tasks. Its
            // rows are read from AllResources rather than the task lists.
            ViewData sheet = file.Views["Resource Sheet"];
            sheet.SetRel(file);
            file.ActiveViewData = sheet;
            sheet.Fill();
            Assert.Same(sheet, file.ActiveViewData);
            Assert.Equal("Alice,Bob", Names(sheet.AllResources));
        }

        [Fact]
        public void APercentCompleteFilterKeepsTheCompleteTasksAndItsHighlightKeepsEveryRowMarkingTheMatches()
        {
            MPPFile file = MakePlan();
            // Only A is at 100%; C at 50% and the others drop out.
            Assert.Equal("A", FilterTasks(file, Row(32, Filter.TestTypes.EQUALS, FilterValue.DataTypes.PERCENT, 100)));

            // FilterTasks left the filtered Gantt view active, so this step reuses that view and
            // its filter.
            ViewData gantt = file.ActiveViewData;
            // With highlighting on, Fill keeps every row and marks a match by adding the view's
            // name to that task's Highlighted list.
            gantt.HighlightFilter = true;
            gantt.Fill();
            Assert.Equal("Phase,A,B,C,D", Names(gantt.m_allTasksViewsSortFilter));
            Assert.Equal("A", Names(gantt.m_allTasksViewsSortFilter.Cast<Task>().Where(t => t.Highlighted.Contains(gantt.Name))));
        }

        [Fact]
        public void GroupingByResourceNamesGivesOneGroupRowPerResourceWithSummedWorkAndCost()
        {
            MPPFile file = MakePlan();
            // The group splits on each distinct value of field 49, ascending; FieldName holds a
            // field number.
            Group group = new Group { Name = "By resource", Type = ClassType.TASK };
            group.Rows.Add(new Group.GroupBy { FieldName = 49, Order = true, Interval = new Group.GroupInterval { GroupOn = Group.GroupOn.GroupOnEachValue } });
            file.Groups.Add(group);
            ViewData gantt = file.Views["Gantt Chart"];
            gantt.GroupName = "By resource";
            gantt.SetRel(file);
            gantt.Fill();

            // Each group row is a Task placed before its members. D has no resource and lands
            // under No Value, and the summary Phase gets no row.
            List<Task> rows = gantt.m_allTasksViewsSortFilter.Cast<Task>().ToList();
            Assert.Equal("Resource Names: Alice,A,C,Resource Names: Bob,B,Resource Names: No Value,D", Names(rows));
            Task alice = rows[0];
            // Group rows are told apart by IsCreatedByAGroupStyle and carry negative unique IDs,
            // -1, -2 and -3 in display order.
            Assert.Equal(new[] { -1, -2, -3 }, rows.Where(t => t.IsCreatedByAGroupStyle).Select(t => t.UniqueID));
            // A group row's work and cost are the sums over its members. Worked: Alice's row adds
            // A's 2 days and C's 1 day at 8 hours each, 16 + 8 = 24.
            Assert.Equal(Find(file, "A").Work.Work + Find(file, "C").Work.Work, alice.Work.Work);
            Assert.Equal(Find(file, "A").Cost.Cost + Find(file, "C").Cost.Cost, alice.Cost.Cost);
            Assert.Equal(24m, alice.Work.Work);
            // Grouping moves C, normally at level 1, down to level 2 under its group row.
            Assert.Equal(2, Find(file, "C").OutlineLevel);

            // Back to no group: the tasks take their own outline levels again.
            gantt.GroupName = "No Group";
            // Clearing both the group name and the Group object before SetRel and Fill returns the
            // view to the plain outline.
            gantt.Group = null;
            gantt.SetRel(file);
            gantt.Fill();
            Assert.Equal("Phase,A,B,C,D", Names(gantt.m_allTasksViewsSortFilter));
            Assert.Equal(new[] { 1, 2, 2, 1, 1 }, gantt.m_allTasksViewsSortFilter.Cast<Task>().Select(t => t.OutlineLevel));
        }

        [Fact]
        public void SortingByDurationDescendingOrdersTheRowsAndWithTheOutlineKeptChildrenStayUnderTheirParent()
        {
            MPPFile file = MakePlan();
            ViewData gantt = Gantt(file);
            gantt.Fill();
            // Field 29 is the duration, sorted descending.
            gantt.Sort_Criteria_1 = 29;
            gantt.Sort_Criteria_1_Ascending = false;
            // Without the outline kept, Phase spans A and B at 5 days and ties with B. Phase stays
            // first by ID, then come D at 3, A at 2 and C at 1.
            gantt.Sort.KeepOutlineStructure = false;
            gantt.SortTasks();
            Assert.Equal("Phase,B,D,A,C", Names(gantt.AllTasks));

            // With the outline kept, children sort within their parent: B before A under Phase,
            // then D before C at the top level.
            gantt.Sort.KeepOutlineStructure = true;
            gantt.SortAllTasks();
            Assert.Equal("Phase,B,A,D,C", Names(gantt.AllTasks));
            // No filter is set, so FilterAllTasks leaves the sorted order unchanged in
            // m_allTasksViewsSortFilter.
            gantt.FilterAllTasks();
            Assert.Equal("Phase,B,A,D,C", Names(gantt.m_allTasksViewsSortFilter));

            // FillItems puts the items back in ID order.
            gantt.Items = gantt.AllTasks;
            // With Resort set, FillItems puts the items back in ID order.
            gantt.Resort = true;
            gantt.FillItems();
            Assert.Equal("Phase,A,B,C,D", Names(gantt.Items));
        }

        [Fact]
        public void AnAutoFilterOnOneValueKeepsTheMatchingRowsWithTheirSummary()
        {
            MPPFile file = MakePlan();
            ViewData gantt = Gantt(file);
            file.AutoFilterActive = true;
            gantt.InCollaboration = true;
            // The lowercase value matches Alice, so the auto filter ignores case. Phase is kept as
            // the summary of the match A.
            gantt.AutoFilter.Columns[49].Values.Add("alice");
            gantt.Fill();
            // The auto filter's result is read from m_allTasksViewsFilter, not the sort-filter
            // list.
            Assert.Equal("Phase,A,C", Names(gantt.m_allTasksViewsFilter));

            // Turning off ShowSummaryRows drops Phase and leaves only the matching tasks.
            gantt.AutoFilter.ShowSummaryRows = false;
            gantt.Fill();
            Assert.Equal("A,C", Names(gantt.m_allTasksViewsFilter));
        }

        [Fact]
        public void ATreeFilterOnAStartDateKeepsTheTasksStartingThatDay()
        {
            MPPFile file = MakePlan();
            TreeFilterEngine tree = new TreeFilterInstances().TaskInstance;
            Task d = Find(file, "D");
            // The filter value is D's start cut to its date, so only D, which starts after A
            // finishes, passes.
            tree.AddFilter(Task.ColumnStart, new MPPDate(file, d.Start.Date.Date));
            Assert.Equal("D", Names(file.AllTasks.Where(t => tree.IsItemValid(t))));

            // ModifyFilter replaces the value list with A's start day, which every task but D
            // shares.
            tree.ModifyFilter(Task.ColumnStart, new List<object> { Find(file, "A").Start.Date.Date });
            // IsItemValidExcepField skips the start filter, so every task passes it; D is the one
            // that fails the full check.
            Assert.Equal("D", Names(file.AllTasks.Where(t => tree.IsItemValidExcepField(t, Task.ColumnStart) && !tree.IsItemValid(t))));
            tree.RemoveFilter(Task.ColumnStart);
            // After RemoveFilter the field has no value list and every task passes again.
            Assert.Null(tree.GetList(Task.ColumnStart));
            Assert.Equal(file.AllTasks.Count, file.AllTasks.Count(t => tree.IsItemValid(t)));

            TreeFilterEngine resources = new TreeFilterInstances().ResourceInstance;
            // The resource engine compares names without case: bob keeps Bob.
            resources.AddFilter(Resource.C_NAME, "bob");
            Assert.Equal("Bob", Names(file.AllResources.Where(r => resources.IsItemValid(r))));
            // ClearAllFilters removes the name filter, so both resources pass again.
            resources.ClearAllFilters();
            Assert.Equal("Alice,Bob", Names(file.AllResources.Where(r => resources.IsItemValid(r))));
        }

        [Fact]
        public void TheEntryTableItsColumnsTitlesAndTheViewsStylesAreThere()
        {
            MPPFile file = MakePlan();
            ViewData gantt = Gantt(file);
            Table entry = file.GetEntryTable();
            // The column title is resolved through the file's language. An unknown field number
            // gives a null column rather than an error.
            Assert.Equal("Duration", entry.getColumn(29).getTitle(file));
            Assert.Null(entry.getColumn(9999));
            // Column titles are indexed by field number; TASK_COLUMNS_KEYS holds the language key
            // for each.
            Assert.Equal("% Complete", file.Column_Titles.TASK_COLUMNS[32]);
            Assert.Equal("kTaskField_ResourceNames", ColumnTitles.TASK_COLUMNS_KEYS[49]);
            Assert.Equal("Name", file.Column_Titles.RESOURCE_COLUMNS[Resource.C_NAME]);

            Task a = Find(file, "A");
            // A task already has a text style before any is set.
            Assert.NotNull(gantt.GetItemTextStyle(a));
            TextStyleEx bold = new TextStyleEx { Bold = true };
            // The style set for field 14 applies to that cell alone: the same object comes back
            // for 14 but not for 29.
            gantt.SetItemTextStyle(a, bold, 14);
            Assert.Same(bold, gantt.GetItemTextStyle(a, 14));
            Assert.NotSame(bold, gantt.GetItemTextStyle(a, 29));
            Assert.NotNull(gantt.Timescale);
            Assert.NotNull(gantt.GLayout);
            int bars = gantt.BarStyles.Count;
            // Each call flips the critical-path bar style: the first adds one style and the second
            // removes it, leaving the count as before.
            gantt.ToggleCriticalPath();
            Assert.Equal(bars + 1, gantt.BarStyles.Count);
            gantt.ToggleCriticalPath();
            Assert.Equal(bars, gantt.BarStyles.Count);
        }

        [Fact]
        public void DisplayNamesTranslateBuiltInViewTableAndGroupNames()
        {
            Lang lang = TestLang.Load();
            Assert.Equal("Gantt Chart", Lang.GetViewEnglishName("Gantt Chart"));
            Assert.Equal("Entry", Lang.GetTableEnglishName("Entry"));
            // An unknown view or group name yields an empty string rather than null.
            Assert.Equal("Gantt Chart", lang.GetViewDisplayName("Gantt Chart"));
            Assert.Equal("", lang.GetViewDisplayName("No such view"));
            Assert.Equal("No Task Group", Lang.GetGroupEnglishName("No Task Group"));
            Assert.Equal("", Lang.GetGroupEnglishName("No such group"));
            // In this language, both the table's display name and its default name come back as
            // Entry.
            Table entry = new Table("Entry", false, lang);
            Assert.Equal("Entry", lang.GetTableDisplayName(entry));
            Assert.Equal("Entry", Lang.GetDefaultTableName(entry));

            // A language file loaded again into the same instance, as a switch of language does.
            using (Stream stream = typeof(MPPFile).Assembly.GetManifestResourceStream("ValdeTra.src.xml.English.xml"))
                lang.LoadLangFile(stream);
            // After the reload, keys resolve from the newly loaded file.
            Assert.Equal("Gantt Chart", lang.ValueForKey("kView_Gantt_Chart"));
        }

        [Fact]
        public void TheMaterialResourcesTableKeepsItsOwnNameBothWays()
        {
            // Unlike the Entry table, this one is built with true as its second argument. Its name
            // comes back unchanged as both the default name and the English name.
            Table material = new Table("Entry - Material Resources", true, TestLang.Load());
            Assert.Equal("Entry - Material Resources", Lang.GetDefaultTableName(material));
            Assert.Equal("Entry - Material Resources", Lang.GetTableEnglishName("Entry - Material Resources"));
        }

        /// <summary>
        /// Replaces the four documents of one layout storage ("CFilter", "CGrouping") of a saved
        /// plan with one item: a 230-byte record (ID 7, name, type at 108 left 0 for tasks,
        /// flags 31: shown in the menu) and its Var2Data block, which starts with the ID.
        /// </summary>
        private static MemoryStream WithLayoutItem(MPPFile plan, string storage, string name, byte[] block)
        {
            // The plan is saved as an mpp stream and reopened as a compound file system. Position
            // is reset after each write so the next reader starts at the first byte.
            MemoryStream saved = new MemoryStream();
            plan.Save(saved, "mpp");
            saved.Position = 0;
            POIFSFileSystem fs = new POIFSFileSystem(saved);
            DirectoryNode dir = (DirectoryNode)((DirectoryNode)fs.Root.getEntry("   214")).getEntry(storage);

            // FixedMeta is 26 bytes: the marker value at 0, one item at 8, the 230-byte record
            // size at 12 and the flags byte at 16 + 8, that is 24.
            byte[] fixedMeta = new byte[26];
            MPPUtility.setInt(fixedMeta, 0, unchecked((int)0xFADFADBA));
            MPPUtility.setInt(fixedMeta, 8, 1);
            MPPUtility.setInt(fixedMeta, 12, 230);
            MPPUtility.setByte(fixedMeta, 16 + 8, 31);
            // The record keeps ID 7 at 0 and the name from offset 4 within a limit of 100; every
            // other byte stays zero, the type at 108 among them.
            byte[] fixedData = new byte[230];
            MPPUtility.setShort(fixedData, 0, 7);
            MPPUtility.setUnicodeString(fixedData, 4, name, 100);
            // VarMeta is 36 bytes: the same marker, one item, the Var2Data size (block plus its
            // 4-byte prefix) at 20 and the owning ID 7 at 24.
            byte[] varMeta = new byte[36];
            MPPUtility.setInt(varMeta, 0, unchecked((int)0xFADFADBA));
            MPPUtility.setInt(varMeta, 8, 1);
            MPPUtility.setInt(varMeta, 20, block.Length + 4);
            MPPUtility.setInt(varMeta, 24, 7);
            // This overwrites the caller's block in place. Worked: the 176-byte filter block makes
            // a 180-byte Var2Data.
            MPPUtility.setShort(block, 0, 7);
            // Var2Data is the block's length as a 4-byte prefix followed by the block itself.
            byte[] var2Data = new byte[4 + block.Length];
            MPPUtility.setInt(var2Data, 0, block.Length);
            Array.Copy(block, 0, var2Data, 4, block.Length);

            // The four documents are created in the chosen storage, and the whole file system is
            // written to a new stream for MPPFile to open.
            dir.createDocument("FixedMeta", new MemoryStream(fixedMeta));
            dir.createDocument("FixedData", new MemoryStream(fixedData));
            dir.createDocument("VarMeta", new MemoryStream(varMeta));
            dir.createDocument("Var2Data", new MemoryStream(var2Data));
            MemoryStream changed = new MemoryStream();
            fs.writeFilesystem(changed);
            changed.Position = 0;
            return changed;
        }

        /// <summary>
        /// A task filter's criteria: a root block, the test EQUALS (1005), the field % complete
        /// (7, kind 3, field 32) and the constant 100 (1, data type PERCENT at +8, value at +14),
        /// blocks of 36 bytes from offset 20, their count at 14, the offset of the "tasks" text at 16.
        /// </summary>
        private static byte[] DoneFilterBlock()
        {
            // Worked size: 20 header bytes, then four 36-byte blocks at 20, 56, 92 and 128, then
            // 12 bytes of text from 164, 176 bytes in all.
            byte[] block = new byte[20 + 4 * 36 + 12];
            MPPUtility.setShort(block, 14, 4);
            MPPUtility.setShort(block, 16, 20 + 4 * 36);
            // Each block opens with a short giving its kind; the root is tagged 11 and is followed
            // by the test, the field reference and the constant.
            MPPUtility.setShort(block, 20, 11);
            MPPUtility.setShort(block, 56, 1005);
            MPPUtility.setShort(block, 92, 7);
            MPPUtility.setShort(block, 92 + 4, 3);
            MPPUtility.setShort(block, 92 + 8, 32);
            MPPUtility.setShort(block, 128, 1);
            MPPUtility.setShort(block, 128 + 8, (int)FilterValue.DataTypes.PERCENT);
            MPPUtility.setShort(block, 128 + 14, 100);
            MPPUtility.setUnicodeString(block, 20 + 4 * 36, "tasks", 12);
            return block;
        }

        [Fact]
        public void AFilterReadFromAFileFiltersTheViewItNames()
        {
            // The rewritten stream opens as a new MPPFile, and Import reads the Done filter from
            // its layout storage.
            MPPFile file = new MPPFile(WithLayoutItem(MakePlan(), "CFilter", "Done", DoneFilterBlock()), "", TestLang.Load(), true, null);
            file.Import();
            Filter done = file.Filters.Cast<Filter>().Single(f => f.Name == "Done");
            // The type byte left at zero reads back as a task filter.
            Assert.Equal(ClassType.TASK, done.Type);
            ViewData gantt = file.Views["Gantt Chart"];
            // Naming the filter on the view before SetRel attaches it. Fill then keeps only A and
            // not Phase, as the in-memory filter without summary rows does.
            gantt.FilterName = "Done";
            gantt.SetRel(file);
            gantt.Fill();
            Assert.Equal("A", Names(gantt.m_allTasksViewsSortFilter));
        }

        [Fact]
        public void AGroupReadFromAFileGroupsTheViewItNames()
        {
            // One group-by clause of 71 bytes from offset 12 (count at 10): field 49 (resource
            // names) of tasks, ascending, each value.
            byte[] block = new byte[12 + 71];
            // Here the count is a single byte, and the clause's remaining bytes stay zero.
            MPPUtility.setByte(block, 10, 1);
            MPPUtility.setShort(block, 12, 49);
            MPPUtility.setByte(block, 12 + 4, 1);
            // The group is read from CGrouping and is checked against the same rows as the
            // in-memory resource grouping.
            MPPFile file = new MPPFile(WithLayoutItem(MakePlan(), "CGrouping", "By resource", block), "", TestLang.Load(), true, null);
            file.Import();
            ViewData gantt = file.Views["Gantt Chart"];
            gantt.GroupName = "By resource";
            gantt.SetRel(file);
            gantt.Fill();
            Assert.Equal("Resource Names: Alice,A,C,Resource Names: Bob,B,Resource Names: No Value,D", Names(gantt.m_allTasksViewsSortFilter));
        }

        // The rules the jobs rest on.

        [Fact]
        public void EachFilterTestComparesTheFieldWithItsValuesInTheFileUnits()
        {
            MPPFile file = MakePlan();
            // A duration is in tenths of a minute: 2 days of 8 hours are 9600.
            Assert.Equal("A", FilterTasks(file, Row(29, Filter.TestTypes.EQUALS, FilterValue.DataTypes.DURATION, 9600)));
            // NOT_EQUALS keeps every other row, the summary Phase included.
            Assert.Equal("Phase,B,C,D", FilterTasks(file, Row(29, Filter.TestTypes.NOT_EQUALS, FilterValue.DataTypes.DURATION, 9600)));
            // GREATER keeps Phase and B at 5 days and D at 3.
            Assert.Equal("Phase,B,D", FilterTasks(file, Row(29, Filter.TestTypes.GREATER, FilterValue.DataTypes.DURATION, 9600)));
            // The bound itself passes, so A at exactly 2 days stays along with C.
            Assert.Equal("A,C", FilterTasks(file, Row(29, Filter.TestTypes.LESS_OR_EQUAL, FilterValue.DataTypes.DURATION, 9600)));
            // Within takes its two bounds in either order; a cost is in hundredths.
            Assert.Equal("A,C", FilterTasks(file, Row(8, Filter.TestTypes.WITHIN, FilterValue.DataTypes.COST, 5000.0, 3000.0)));
            // NOT_WITHIN keeps exactly the rows WITHIN dropped, with the bounds given the other
            // way round.
            Assert.Equal("Phase,B,D", FilterTasks(file, Row(8, Filter.TestTypes.NOT_WITHIN, FilterValue.DataTypes.COST, 3000.0, 5000.0)));
            // Contains ignores case; contains exactly does not.
            Assert.Equal("A,C", FilterTasks(file, Row(49, Filter.TestTypes.CONTAINS, FilterValue.DataTypes.TEXT, "LIC")));
            Assert.Equal("Phase,B,D", FilterTasks(file, Row(49, Filter.TestTypes.NOT_CONTAINS, FilterValue.DataTypes.TEXT, "lic")));
            // Exact containment respects case, so LIC finds nothing.
            Assert.Equal("", FilterTasks(file, Row(49, Filter.TestTypes.CONTAINS_EXACTLY, FilterValue.DataTypes.TEXT, "LIC")));
            // A date, and another field of the same task as the value.
            Assert.Equal("D", FilterTasks(file, Row(35, Filter.TestTypes.GREATER, FilterValue.DataTypes.DATE, Find(file, "A").Start.Date)));
            // A FIELD value holds another field number, here 8, read from the same task; no data
            // type is set.
            Filter.Row costAboveFixed = new Filter.Row { FieldID = 5, Test = Filter.TestTypes.GREATER };
            costAboveFixed.Values.Add(new FilterValue { ValueType = FilterValue.ValueTypes.FIELD, Value = 8 });
            // Only D, the task with no resource, drops out.
            Assert.Equal("Phase,A,B,C", FilterTasks(file, costAboveFixed));
        }

        [Fact]
        public void FilterRowsJoinInOrderAndAGroupRowJoinsTheGroups()
        {
            MPPFile file = MakePlan();
            Filter.Row alice = Row(49, Filter.TestTypes.EQUALS, FilterValue.DataTypes.TEXT, "Alice");
            Filter.Row bob = Row(49, Filter.TestTypes.EQUALS, FilterValue.DataTypes.TEXT, "Bob");
            bob.AndOr = Filter.AndOrTypes.OR;
            Filter.Row notDone = Row(32, Filter.TestTypes.LESS, FilterValue.DataTypes.PERCENT, 100);
            notDone.AndOr = Filter.AndOrTypes.AND;
            // (Alice or Bob) and not done, in row order.
            Assert.Equal("B,C", FilterTasks(file, alice, bob, notDone));

            // Alice, then a group Or row, then a group of its own: Bob and not done.
            Filter.Row groupOr = new Filter.Row { AndOr = Filter.AndOrTypes.GROUP_OR };
            // The GROUP_OR row has no field or test and splits the rows into groups. Worked: Alice
            // gives A and C, Bob and not done gives B, and their union is A, B, C.
            Filter.Row bob2 = Row(49, Filter.TestTypes.EQUALS, FilterValue.DataTypes.TEXT, "Bob");
            Assert.Equal("A,B,C", FilterTasks(file, alice, groupOr, bob2, notDone));
            // GROUP_AND intersects the same two groups, which share no task, so nothing is kept.
            Filter.Row groupAnd = new Filter.Row { AndOr = Filter.AndOrTypes.GROUP_AND };
            Assert.Equal("", FilterTasks(file, alice, groupAnd, bob2, notDone));
        }

        [Fact]
        public void AFilterOnAnUnknownFieldKeepsNothingAndSummaryRowsKeepTheParentsOfTheMatches()
        {
            MPPFile file = MakePlan();
            // Field 9999 has no column; the row matches no task and nothing remains.
            Assert.Equal("", FilterTasks(file, Row(9999, Filter.TestTypes.EQUALS, FilterValue.DataTypes.PERCENT, 100)));

            // ShowSummaryRows on the filter keeps Phase as the parent of the match A.
            Filter filter = new Filter { Name = "Done", Type = ClassType.TASK, ShowSummaryRows = true };
            filter.Rows.Add(Row(32, Filter.TestTypes.EQUALS, FilterValue.DataTypes.PERCENT, 100));
            ViewData gantt = Gantt(file);
            gantt.Filter = filter;
            gantt.Fill();
            Assert.Equal("Phase,A", Names(gantt.m_allTasksViewsSortFilter));

            // Highlighting marks the match alone: every row is shown anyway.
            gantt.HighlightFilter = true;
            gantt.Fill();
            Assert.Equal("A", Names(gantt.m_allTasksViewsSortFilter.Cast<Task>().Where(t => t.Highlighted.Contains(gantt.Name))));
        }

        [Fact]
        public void GroupingOnEachValueDescendingListsTheGroupsInDescendingOrder()
        {
            MPPFile file = MakePlan();
            Group group = new Group { Name = "By name", Type = ClassType.TASK };
            // Order false sorts the groups descending on field 14, the name.
            group.Rows.Add(new Group.GroupBy { FieldName = 14, Order = false, Interval = new Group.GroupInterval { GroupOn = Group.GroupOn.GroupOnEachValue } });
            file.Groups.Add(group);
            ViewData gantt = file.Views["Gantt Chart"];
            gantt.GroupName = "By name";
            gantt.SetRel(file);
            gantt.Fill();
            // Phase gets no group, and every other task forms a group of one.
            Assert.Equal("Name: D,D,Name: C,C,Name: B,B,Name: A,A", Names(gantt.m_allTasksViewsSortFilter));
        }

        [Fact]
        public void GroupingOnIntervalsPutsEachTaskInTheBandOfItsValue()
        {
            MPPFile file = MakePlan();
            Group group = new Group { Name = "By duration", Type = ClassType.TASK };
            // Bands of width 2 start at 0 and are labelled by their inclusive ends. Worked: C at 1
            // day goes to 0-1, A at 2 and D at 3 go to 2-3, and B at 5 goes to 4-5.
            group.Rows.Add(new Group.GroupBy { FieldName = 29, Order = true, Interval = new Group.GroupInterval { GroupOn = Group.GroupOn.GroupOnInterval, StartAt = 0, Interval = 2 } });
            file.Groups.Add(group);
            ViewData gantt = file.Views["Gantt Chart"];
            gantt.GroupName = "By duration";
            gantt.SetRel(file);
            gantt.Fill();
            Assert.Equal("Duration: 0-1,C,Duration: 2-3,A,D,Duration: 4-5,B", Names(gantt.m_allTasksViewsSortFilter));
        }

        [Fact]
        public void GroupingBySummaryTaskKeepsTheOutlineAndTheTasksRightUnderTheProject()
        {
            MPPFile file = MakePlan();
            Group group = new Group { Name = "Keeping outline", Type = ClassType.TASK };
            // Field 102 groups each task under its summary; tasks right under the project get no
            // group row.
            group.Rows.Add(new Group.GroupBy { FieldName = 102, Order = true, Interval = new Group.GroupInterval { GroupOn = Group.GroupOn.GroupOnEachValue } });
            file.Groups.Add(group);
            ViewData gantt = file.Views["Gantt Chart"];
            gantt.GroupName = "Keeping outline";
            gantt.SetRel(file);
            gantt.Fill();
            List<Task> rows = gantt.m_allTasksViewsSortFilter.Cast<Task>().ToList();
            // Under the same parent, the tasks come before the summaries' group rows.
            Assert.Equal("C,D,1 Phase,A,B", Names(rows));
            // C, D and the group row for Phase sit at level 1, and A and B sit under that row at
            // level 2.
            Assert.Equal(new[] { 1, 1, 1, 2, 2 }, rows.Select(t => t.OutlineLevel));
        }

        [Fact]
        public void SortingKeepsTiesInIDOrderAndSortsTheResourcesByTheirCriteria()
        {
            MPPFile file = MakePlan();
            ViewData gantt = Gantt(file);
            gantt.Fill();
            // The sort is on resource names ascending, then duration descending.
            gantt.Sort_Criteria_1 = 49;
            gantt.Sort_Criteria_2 = 29;
            gantt.Sort_Criteria_2_Ascending = false;
            gantt.Sort.KeepOutlineStructure = false;
            gantt.SortTasks();
            // Worked: Phase and D have no resource name and come first, Phase's 5 days before D's
            // 3. Alice's A (2 days) comes before C (1 day), then Bob's B.
            Assert.Equal("Phase,D,A,C,B", Names(gantt.AllTasks));

            ViewData sheet = file.Views["Resource Sheet"];
            sheet.SetRel(file);
            // The resource sheet sorts on its own criteria, here the name descending, and Fill
            // applies them.
            sheet.Sort_Criteria_1 = Resource.C_NAME;
            sheet.Sort_Criteria_1_Ascending = false;
            sheet.Fill();
            Assert.Equal("Bob,Alice", Names(sheet.AllResources));
        }
    }
}
