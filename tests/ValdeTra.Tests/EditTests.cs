/*
 * Exercises the editing layer of a plan the way a caller drives it. It covers row inserts,
 * deletes, moves, indents and outdents on task and resource views, and copy, cut, paste and delete
 * through the clipboard managers. It also covers undo and redo and the user activity history. Each
 * test builds a fresh plan through NewPlan, which imports a blank file, makes the Gantt Chart
 * active and types the given names into its rows. Results are then read back through the Rows,
 * Row, Cells and NameColumn helpers, which see only the view's rows; the file's own task list also
 * holds the project summary as ID 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.Support.Collections;
using ValdeTra.support.CopyPasteCutDelete;
using ValdeTra.support.SharedMPPFieldTypes;
using ValdeTra.support.UserActivity;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValdeTra.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Language loaded once by English on first use and then shared by every test in the class.
        /// </summary>
        private static Lang s_lang;

        private static Lang English()
        {
            if (s_lang == null)
            {
                s_lang = TestLang.Load();
            }
            return s_lang;
        }

        /// <summary>
        /// A new project with the Gantt Chart active and the named tasks typed into its rows.
        /// </summary>
        private static MPPFile NewPlan(params string[] names)
        {
            MPPFile file = new MPPFile(English(), true);
            file.Import();
            ViewData view = file.Views["Gantt Chart"];
            // SetRel ties the view to this file before it is made active, the same order every
            // test here follows when it switches views.
            view.SetRel(file);
            file.ActiveViewData = view;
            for (int i = 0; i < names.Length; i++)
            {
                // Each task is inserted at row i, so the names land in the order given and take
                // IDs 1 to n. Field 14 reads back as Name and field 29 as Duration, so every row
                // starts as a two-day task.
                Task task = view.InsertTask(i);
                task.SetField(14, names[i]);
                task.SetField(29, "2d");
            }
            return file;
        }

        private static string Rows(ViewData view)
        {
            // Formats rows as ID:Name joined by spaces, for example "1:A 2:B". A cleared name
            // shows as "2:".
            return string.Join(" ", view.AllTasks.Cast<Task>().Select(t => t.ID + ":" + t.Name));
        }

        private static Task Row(ViewData view, int row)
        {
            return (Task)view.AllTasks[row];
        }

        /// <summary>
        /// Builds a selection sized to the view's rows and table columns from (row, column) pairs,
        /// so Cells(view, 0, 3, 1, 3) marks two cells. With no pairs it gives an empty selection,
        /// which tests then fill with SetRow. An odd count of numbers makes the last pair's column
        /// read run past the array.
        /// </summary>
        private static BitMatrix Cells(ViewData view, params int[] rowCols)
        {
            BitMatrix matrix = new BitMatrix(view.AllTasks.Count, view.Table.Columns.Count);
            for (int i = 0; i < rowCols.Length; i += 2)
            {
                matrix.Set(rowCols[i], rowCols[i + 1], true);
            }
            return matrix;
        }

        private static int NameColumn(ViewData view)
        {
            // Position of the column showing field 14 within the active table, or -1 if the table
            // has none. The clipboard tests treat the column to its right as Duration, as the
            // copied text "A\t2 days" bears out.
            return view.Table.Columns.IndexOf(view.Table.getColumn(14));
        }

        [Fact]
        public void RowEditsOnTheGanttChartInsertDeleteMoveIndentAndOutdentTasks()
        {
            MPPFile file = NewPlan("A", "B", "C", "D");
            ViewData view = file.ActiveViewData;
            Assert.Equal("1:A 2:B 3:C 4:D", Rows(view));

            // InsertTasks(1, 2) adds two blank rows before row 1, and every later task is
            // renumbered.
            view.InsertTasks(1, 2);
            Assert.Equal("1:A 2:<New Task> 3:<New Task> 4:B 5:C 6:D", Rows(view));
            // Both blank rows go: the first by index, the second by object. After the first delete
            // the other blank row has moved up to row 1.
            view.DeleteTask(1);
            view.DeleteTasks(new ArrayList { Row(view, 1) });
            Assert.Equal("1:A 2:B 3:C 4:D", Rows(view));

            // MoveTask places the row just below the target row as it stood. A leaves row 0 and
            // drops below C, giving B C A D.
            view.MoveTask(0, 2);
            Assert.Equal("1:B 2:C 3:A 4:D", Rows(view));

            // Row 1 is now C, which becomes a child of the row above it, B.
            view.IndentTasks(new List<Task> { Row(view, 1) });
            Assert.Equal(2, Row(view, 1).OutlineLevel);
            Assert.Same(Row(view, 0), Row(view, 1).ParentTask);
            view.OutdentTasks(new List<Task> { Row(view, 1) });
            Assert.Equal(1, Row(view, 1).OutlineLevel);
            // The file's own list also holds the project summary task as ID 0, which the view rows
            // leave out.
            Assert.Equal("0:Project1 1:B 2:C 3:A 4:D", string.Join(" ", file.AllTasks.Cast<Task>().Select(t => t.ID + ":" + t.Name)));
        }

        [Fact]
        public void ATaskMovedRightUnderAnExpandedSummaryBecomesItsChild()
        {
            MPPFile file = NewPlan("Groundworks", "Dig", "Pour", "Set", "Handover");
            ViewData view = file.ActiveViewData;
            // Dig, Pour and Set become children of Groundworks. Handover is then lengthened to
            // five days so it outlasts them.
            view.IndentTasks(new List<Task> { Row(view, 1), Row(view, 2), Row(view, 3) });
            Task groundworks = Row(view, 0);
            Task handover = Row(view, 4);
            handover.SetField(29, "5d");

            // Moving Handover below row 0 puts it directly under the expanded summary. It is taken
            // in as the summary's first child, and the summary's finish stretches to Handover's.
            view.MoveTask(4, 0);

            Assert.Equal("1:Groundworks 2:Handover 3:Dig 4:Pour 5:Set", Rows(view));
            Assert.Equal(2, handover.OutlineLevel);
            Assert.Same(groundworks, handover.ParentTask);
            Assert.Contains(handover, groundworks.ChildTasks.Cast<Task>());
            Assert.Equal(handover.Finish.Date, groundworks.Finish.Date);

            // A summary moves with its subtree in outline order, grandchildren included.
            file = NewPlan("S", "A", "A1", "B", "C");
            view = file.ActiveViewData;
            view.IndentTasks(new List<Task> { Row(view, 1), Row(view, 2), Row(view, 3) });
            // A1 is indented a second time, giving the outline S > A > A1 and S > B.
            view.IndentTasks(new List<Task> { Row(view, 2) });
            // The whole S subtree travels below C, so the levels read 1, 1, 2, 3, 2 for C, S, A,
            // A1 and B.
            view.MoveTask(0, 4);
            Assert.Equal("1:C 2:S 3:A 4:A1 5:B", Rows(view));
            Assert.Equal(new[] { 1, 1, 2, 3, 2 }, view.AllTasks.Cast<Task>().Select(t => t.OutlineLevel));
        }

        [Fact]
        public void RowEditsOnTheResourceSheetInsertAndDeleteResources()
        {
            MPPFile file = NewPlan();
            ViewData view = file.Views["Resource Sheet"];
            view.SetRel(file);
            file.ActiveViewData = view;

            // Field 1 reads back as the resource name.
            view.InsertResource(0).SetField(1, "Ann");
            List<Resource> added = view.InsertResources(1, 2);
            Assert.Equal(2, added.Count);
            Assert.Equal(new[] { "Ann", "<New Resource>", "<New Resource>" }, view.AllResources.Cast<Resource>().Select(r => r.Name));
            // The file's resource IDs run 1 to 3 in row order.
            Assert.Equal(new[] { 1, 2, 3 }, file.AllResources.Cast<Resource>().Select(r => r.ID));

            view.DeleteResource(1);
            // As with tasks, one resource goes by index and the other by object, which leaves only
            // the first one.
            view.DeleteResources(new ArrayList { view.AllResources[1] });
            Assert.Equal("Ann", ((Resource)Assert.Single(file.AllResources)).Name);

            // A disposed view gets its lists back and takes rows again.
            view.Dispose();
            view.MakeSureOfReferences();
            view.InsertResource(1);
            // Two rows: the resource kept from before plus the one just inserted.
            Assert.Equal(2, view.AllResources.Count);

            // With merged resources, a row inserted between two others lands between them in the
            // file too.
            MPPFile merged = new MPPFile(English(), true);
            // Import(true) sets up the file whose resources the comment above calls merged. Rows
            // are inserted at 0, 1 and then 1 again, so the last one goes between the other two.
            merged.Import(true);
            ViewData sheet = merged.Views["Resource Sheet"];
            sheet.SetRel(merged);
            merged.ActiveViewData = sheet;
            sheet.InsertResource(0);
            sheet.InsertResource(1);
            sheet.InsertResource(1);
            // IDs still run 1 to 3 in file order, so the middle insert took the middle place.
            Assert.Equal(new[] { 1, 2, 3 }, merged.AllResources.Cast<Resource>().Select(r => r.ID));
        }

        [Fact]
        public void PastedRowsAreUndoneAsOneStepAndRedoneAgain()
        {
            MPPFile file = NewPlan("A", "B", "C", "D");
            ViewData view = file.ActiveViewData;

            view.CopyRows(new List<int> { 0, 1 });
            // PasteRows takes the insertion row, so the copies of A and B go in before D at row 3.
            // MoveTask, by contrast, places below its target.
            view.PasteRows(3);
            Assert.Equal("1:A 2:B 3:C 4:A 5:B 6:D", Rows(view));

            Assert.True(file.undoManager.CanUndo);
            file.undoManager.Undo();
            Assert.Equal("1:A 2:B 3:C 4:D", Rows(view));
            // After the one Undo nothing is left to undo, so the two pasted rows were a single
            // entry and the plan setup left none.
            Assert.False(file.undoManager.CanUndo);
            Assert.True(file.undoManager.CanRedo);

            file.undoManager.Redo();
            Assert.Equal("1:A 2:B 3:C 4:A 5:B 6:D", Rows(view));
        }

        [Fact]
        public void ACellEditUndoneGetsItsOldValueBackAndSwitchingViewsClearsTheHistory()
        {
            MPPFile file = NewPlan("A", "B");
            Task b = Row(file.ActiveViewData, 1);

            // A single field write is its own undo step and keeps the old value.
            b.SetField(14, "Bee");
            file.undoManager.Undo();
            Assert.Equal("B", b.Name);
            file.undoManager.Redo();
            Assert.Equal("Bee", b.Name);

            // Making another view active empties both the undo and the redo side.
            file.ActiveViewData = file.Views["Task Sheet"];
            Assert.False(file.undoManager.CanUndo);
            Assert.False(file.undoManager.CanRedo);

            // A listener told of the next edit already finds that it can be undone.
            bool canUndo = false;
            file.undoManager.notifyStateChanged = () => canUndo = file.undoManager.CanUndo;
            // The callback reads CanUndo at the moment it is called. Its being true shows the
            // entry is pushed before listeners are told.
            b.SetField(14, "B");
            Assert.True(canUndo);
        }

        [Fact]
        public void UndoOfADeletedRowBringsBackItsPlaceAndLinks()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;
            Task a = Row(view, 0), b = Row(view, 1), c = Row(view, 2);
            file.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(file, "0d"));
            file.AddLink(b, c, RelationEnum.FINISH_START, new MPPDuration(file, "0d"));
            // Links A to B and B to C finish-to-start with no lag, then schedules the plan.
            file.CalculateProject();

            view.DeleteTask(1);
            Assert.Equal("1:A 2:C", Rows(view));
            // Deleting B takes its links with it, so C is left with no predecessor.
            Assert.Equal(0, c.Predecessors.Count);

            file.undoManager.Undo();
            Assert.Equal("1:A 2:B 3:C", Rows(view));
            Assert.Same(a, b.Predecessors[0].RelTask);
            Assert.Same(b, c.Predecessors[0].RelTask);
            Assert.Same(c, b.Successors[0].RelTask);
            // No CalculateProject runs after the undo, yet C again starts after B finishes.
            Assert.True((DateTime)c.Start > (DateTime)b.Finish);
        }

        [Fact]
        public void TheActivityHistoryListsTheEditsNewestFirstAndSurvivesItsStream()
        {
            MPPFile file = NewPlan("A", "B");
            ViewData view = file.ActiveViewData;
            // Recording is switched on and given a user name before the edits, and every entry
            // carries that name.
            file.UserActivityHistory.Enable = true;
            file.UserActivityHistory.UserName = "ann";

            view.InsertTask(2);
            Row(view, 0).SetField(14, "Alpha");
            view.MoveTask(0, 1);
            view.IndentTasks(new List<Task> { Row(view, 1) });
            view.OutdentTasks(new List<Task> { Row(view, 1) });
            view.DeleteTasks(new ArrayList { Row(view, 2) });
            file.undoManager.Undo();
            file.undoManager.Redo();

            List<UserActivityViewModel> entries = file.UserActivityHistory.GetViewModel().UserActivities;
            // Newest first, so the list reads the edits backwards. The indent and the outdent are
            // each followed by a further Change value entry. The rename at index 8 is the second
            // oldest entry.
            Assert.Equal(new[] { "Redo", "Undo", "Delete", "Change value", "Outdent", "Change value", "Indent", "Move task", "Change value", "Insert" },
                entries.Select(e => e.Action));
            Assert.All(entries, e => Assert.Equal("ann", e.User));
            Assert.Equal("Change Name from \"A\" to \"Alpha\" for task with unique ID 1", entries[8].Description);

            // Build reads the history back from its own stream, and the entries match on action,
            // description and date.
            UserActivityHistory read = UserActivityHistory.Build(file, file.UserActivityHistory.ToMemoryStream());
            Assert.Equal(entries.Select(e => e.Action + e.Description + e.Date), read.GetViewModel().UserActivities.Select(e => e.Action + e.Description + e.Date));

            file.UserActivityHistory.DeleteAllActivities();
            Assert.Empty(file.UserActivityHistory.GetViewModel().UserActivities);
        }

        [Fact]
        public void TheActivityHistoryIsSavedInTheMppAndReadBack()
        {
            MPPFile file = NewPlan("A");
            file.UserActivityHistory.Enable = true;
            file.UserActivityHistory.UserName = "ann";
            Row(file.ActiveViewData, 0).SetField(14, "Alpha");

            MemoryStream saved = new MemoryStream();
            // The history travels inside the saved mpp stream, so the reopened file's entries
            // match on user, action and description.
            file.Save(saved, "mpp");
            saved.Position = 0;
            MPPFile opened = new MPPFile(saved, "", English(), true, null);
            opened.Import();

            Assert.Equal(file.UserActivityHistory.GetViewModel().UserActivities.Select(e => e.User + e.Action + e.Description),
                opened.UserActivityHistory.GetViewModel().UserActivities.Select(e => e.User + e.Action + e.Description));
        }

        [Fact]
        public void ACopyGivesOneTabSeparatedLineAndOneHtmlRowPerRowAndTheTasksAsJson()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;
            int name = NameColumn(view);

            // Selects the name column and the column to its right for rows 0 and 1, a rectangle of
            // four cells.
            ClipboardData data = CopyPasteManager.ClipboardDataForSelection(view, Cells(view, 0, name, 0, name + 1, 1, name, 1, name + 1));

            // Cells within a row are tab separated and each row ends with a newline. No header
            // line is included.
            Assert.Equal("A\t2 days" + Environment.NewLine + "B\t2 days" + Environment.NewLine, data.UnicodeText);
            Assert.Contains(">Name</span>", data.HTMLFormat);
            Assert.Contains(">Duration</span>", data.HTMLFormat);
            // Three rows in the HTML form: one header row naming the columns, plus one per
            // selected row.
            Assert.Equal(3, data.HTMLFormat.Split("<tr>").Length - 1);
            // Only fully selected rows go into the JSON form; a cell selection has none.
            Assert.Null(data.ClipboardFormatJson);

            BitMatrix rows = Cells(view);
            // A fully selected row 1 gives the JSON form, holding only task B with its two-day
            // duration.
            rows.SetRow(1, true);
            ClipboardFormat format = ClipboardFormatJsonConvertor.ConvertFromJson(CopyPasteManager.ClipboardDataForSelection(view, rows).ClipboardFormatJson);
            ClipboardTask task = Assert.Single(format.Tasks);
            Assert.Equal("B", task.Name);
            Assert.Equal(2m, task.Duration.Duration);
            Assert.Equal(TimeUnitsEnum.DAYS, task.Duration.Type);
        }

        [Fact]
        public void ARowPastedFromJsonKeepsItsGanttChartBarAndTextStyles()
        {
            MPPFile file = NewPlan("A", "B");
            ViewData view = file.ActiveViewData;
            Format format = new Format();
            // A text style for field 14 and one bar style are stored as the task's format for the
            // Gantt Chart view.
            format.SetTextStyle(new TextStyleEx { FontName = "Arial", FontSize = 9, Bold = true }, 14);
            format.BarStyles.Add(new BarStyleGanttChartEx { Middle_Color = 255 });
            format.HasBarStyles = true;
            Row(view, 0).Styles["Gantt Chart"] = format;

            view.CopyRows(new List<int> { 0 });
            // Pasting at row 2, past the last row, appends the copy.
            view.PasteRows(2);

            Format pasted = (Format)Row(view, 2).Styles["Gantt Chart"];
            Assert.Equal("A", Row(view, 2).Name);
            // Both kinds of style come across with the copy, including the font, bold and bar
            // colour values.
            Assert.True(pasted.HasTextStyles && pasted.HasBarStyles);
            Assert.Equal("Arial", ((TextStyleEx)pasted.TextStyles[14]).FontName);
            Assert.True(((TextStyleEx)pasted.TextStyles[14]).Bold);
            Assert.Equal(255, ((BarStyleGanttChartEx)pasted.BarStyles[0]).Middle_Color);
        }

        [Fact]
        public void ResourceRowsAreCopiedAndPastedOnTheResourceSheet()
        {
            MPPFile file = NewPlan();
            ViewData view = file.Views["Resource Sheet"];
            view.SetRel(file);
            file.ActiveViewData = view;
            view.InsertResources(0, 2);
            ((Resource)view.AllResources[0]).SetField(1, "Ann");
            ((Resource)view.AllResources[0]).SetField(2, "A");

            view.CopyRows(new List<int> { 0 });
            // The copied text is tab separated, with the resource type after the name.
            Assert.Contains("\tAnn\tWORK\t", file.clipboardData.UnicodeText);
            view.PasteRows(2);

            Resource pasted = (Resource)view.AllResources[2];
            Assert.Equal(new[] { "Ann", "<New Resource>", "Ann" }, view.AllResources.Cast<Resource>().Select(r => r.Name));
            Assert.Equal("A", pasted.Initials);
            // The pasted copy takes the next ID, 3, and one Undo removes it again.
            Assert.Equal(3, pasted.ID);
            file.undoManager.Undo();
            Assert.Equal(2, file.AllResources.Count);
        }

        [Fact]
        public void TextPastedIntoTheNameColumnRenamesTheTasks()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;

            // Two lines of text fill two rows of the name column from the top, so row 2 keeps its
            // name.
            view.SetClipboardData("X" + Environment.NewLine + "Y" + Environment.NewLine);
            view.PasteColumn(NameColumn(view));

            Assert.Equal("1:X 2:Y 3:C", Rows(view));
        }

        [Fact]
        public void DeletingAFullRowRemovesTheTaskAndDeletingSomeCellsClearsThem()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;
            BitMatrix row = Cells(view);
            row.SetRow(0, true);

            // A fully selected row is deleted as a task.
            DeleteManager.DeteleForSelection(view, row);
            Assert.Equal("1:B 2:C", Rows(view));

            // A partial selection, here one name cell on the new row 1, only clears that cell. The
            // file still holds three tasks: the project summary plus B and C.
            DeleteManager.DeteleForSelection(view, Cells(view, 1, NameColumn(view)));
            Assert.Equal("1:B 2:", Rows(view));
            Assert.Equal(3, file.AllTasks.Count);
        }

        [Fact]
        public void CutRowsCanBePastedElsewhere()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;
            BitMatrix row = Cells(view);
            row.SetRow(0, true);

            // CutSelection removes row 0 at once and returns the clipboard data used for the
            // paste.
            ClipboardData data = CutManager.CutSelection(view, row);
            Assert.Equal("1:B 2:C", Rows(view));
            // Pasting with cell (1, 0) selected inserts the cut task at row 1.
            CopyPasteManager.Paste(data, view, Cells(view, 1, 0));
            Assert.Equal("1:B 2:A 3:C", Rows(view));

            view.CutRows(new List<int> { 2 });
            Assert.Equal("1:B 2:A", Rows(view));
            // CutRows followed by PasteRows(0) moves C to the top.
            view.PasteRows(0);
            Assert.Equal("1:C 2:B 3:A", Rows(view));
        }

        [Fact]
        public void CopiedTasksArePastedWithTheirFields()
        {
            MPPFile file = NewPlan("A", "B", "C");
            ViewData view = file.ActiveViewData;
            Row(view, 1).SetField(29, "5d");

            view.CopyTask(1);
            // Trace: from A B C, pasting B at row 3 gives A B C B. Pasting A and C at row 0 then
            // gives A C A B C B, so row 5 is the first pasted B and keeps its five days.
            view.PasteTask(3);
            view.CopyTasks(new ArrayList { Row(view, 0), Row(view, 2) });
            view.PasteTask(0);

            Assert.Equal("1:A 2:C 3:A 4:B 5:C 6:B", Rows(view));
            Assert.Equal(5m, Row(view, 5).Duration.Duration);
        }

        [Fact]
        public void SharedDurationAndWorkComeBackAsTheFilesOwnValues()
        {
            MPPFile file = NewPlan();
            // Duration and work are turned into their shared forms and then into JSON, the way
            // they cross the clipboard.
            SDuration duration = (SDuration)SharedMPPFieldUtils.GetSharedObject(new MPPDuration(file, "3d"));
            SWork work = (SWork)SharedMPPFieldUtils.GetSharedObject(new MPPWork(file, "16h"));

            // GetMPPObject builds the file's own value from the JSON for the field ID given. Asked
            // for field 14 with duration JSON, it returns null.
            MPPDuration d = (MPPDuration)SharedMPPFieldUtils.GetMPPObject(file, JObject.FromObject(duration), 29);
            MPPWork w = (MPPWork)SharedMPPFieldUtils.GetMPPObject(file, JObject.FromObject(work), 0);

            Assert.Equal("3 days", d.ToString());
            Assert.Equal("16 hrs", w.ToString());
            Assert.Null(SharedMPPFieldUtils.GetMPPObject(file, JObject.FromObject(duration), 14));
        }

        [Fact]
        public void OnlyRowsWithEveryCellSelectedCountAsSelectedRows()
        {
            BitMatrix matrix = new BitMatrix(3, 3);
            matrix.SetRow(0, true);
            matrix.Set(1, 0, true);
            matrix.Set(1, 1, true);
            // Row 4 lies outside the 3 by 3 size, yet GetSelectedCells still reports it.
            matrix.Set(4, 2, true);

            // Only row 0 has all three cells set; row 1 has two of three.
            Assert.Equal(new[] { 0 }, matrix.GetSelectedRows());
            Assert.Equal(new[] { 0, 1 }, matrix.GetSelectedCellsInColumn(0));
            // Cells come back in row-then-column order.
            Assert.Equal(new[] { (0, 0), (0, 1), (0, 2), (1, 0), (1, 1), (4, 2) }, matrix.GetSelectedCells().Select(c => (c.row, c.col)));

            // Clearing column 1 breaks row 0, so no row is fully selected any more.
            matrix.SetColumn(1, false);
            Assert.Empty(matrix.GetSelectedRows());
        }

        [Fact]
        public void AnEmptyOrRaggedSelectionIsRefusedAndLeavesUndoWorking()
        {
            MPPFile file = NewPlan("A", "B");
            ViewData view = file.ActiveViewData;
            view.CopyRows(new List<int> { 0 });
            int name = NameColumn(view);

            // All three refusals throw SelectionException. An empty selection is refused for copy
            // and for paste. A selection whose rows hold different numbers of cells is refused for
            // delete.
            Assert.Throws<SelectionException>(() => CopyPasteManager.ClipboardDataForSelection(view, Cells(view)));
            Assert.Throws<SelectionException>(() => CopyPasteManager.Paste(file.clipboardData, view, Cells(view)));
            Assert.Throws<SelectionException>(() => DeleteManager.DeteleForSelection(view, Cells(view, 0, name, 1, name, 1, name + 1)));
            Assert.Equal("1:A 2:B", Rows(view));
            // The refusals leave the rows as they were and the import flag off.
            Assert.False(file.ImportIsRunning);

            Row(view, 1).SetField(14, "Bee");
            // Undo still works after the refused calls and brings back B.
            file.undoManager.Undo();
            Assert.Equal("1:A 2:B", Rows(view));
        }
    }
}
