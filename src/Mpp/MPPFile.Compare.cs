/*
 * Compares this plan with another MPPFile and lays both out in one merged task list for display.
 * Compare pairs each task of this plan with a task of the other file whose created date (cut to
 * tenths of a minute by CreatedAsSaved) and read unique ID (from UniqueIDAsRead) both match, and
 * links the pair through ProjectTask in both directions. Unpaired tasks of the other file are
 * slotted into the merged list near their own row number, the rows are renumbered, and Text30 gets
 * a graphical-indicator custom field that flags renamed tasks and tasks found on one side only.
 * For the table the caller names, Text fields are filled in groups of three: this plan's value,
 * the other file's value, and their difference or an equal or different marker. Task.ParentFile
 * tells the two sides apart throughout, so it is reset to the other file at the start and set to
 * this plan only at the very end.
 */
using ValdeTra.Support;
using ValdeTra.Support.Collections;

using System;
using System.Linq;

namespace ValdeTra.Mpp
{

    public partial class MPPFile
    {
        /// <summary>
        /// The task's created date as an .mpp file keeps it, in whole tenths of a minute, so that
        /// a task of this plan matches itself in a saved copy.
        /// </summary>
        private static long CreatedAsSaved(Task task)
        {
            // TicksPerMinute / 10 is 6,000,000 ticks, so the integer division puts the date into
            // 0.6-second steps and drops any finer part. For example, creation times of 6,000,005
            // and 11,999,999 ticks both give 1 and count as the same date, while 12,000,000 ticks
            // gives 2.
            return task.Created.Ticks / (TimeSpan.TicksPerMinute / 10);
        }

        /// <summary>
        /// The unique ID the task was read with; its own for a task added since.
        /// </summary>
        private static int UniqueIDAsRead(Task task)
        {
            // An OldUniqueID of zero counts as no earlier ID. A task with OldUniqueID 0 and
            // UniqueID 12 yields 12, while a task with OldUniqueID 7 yields 7 whatever its current
            // UniqueID, so two tasks are compared by OldUniqueID whenever it is set.
            return task.OldUniqueID != 0 ? task.OldUniqueID : task.UniqueID;
        }

        /// <summary>
        /// Merges this plan's tasks with those of file into the Task Sheet view's task list and
        /// writes comparison text into each task. This plan is the side labelled with the
        /// current-project text and file is the side labelled with the previous-project text. The
        /// table argument must equal one of the table names looked up by key for Text1 and the
        /// later columns to be filled; any other value still reorders and renumbers the rows and
        /// sets Text30 and ParentFile.
        /// </summary>
        public void Compare(MPPFile file, string table)
        {
            //    Create Maps and Temporary Variables                                   //
            int uniqueID = 65536;

            //    Create list of Tasks ArrayList                                        //
            ArrayList Tasks = Views[Lang.ValueForKey("kView_Task_Sheet")].AllTasks;
            // The list is cleared and then refilled in merged order: first every task of this plan
            // with a nonzero UniqueID, then the unpaired tasks of file inserted among them.
            Tasks.Clear();

            //    A previous compare gave the listed tasks of the other file this parent   //
            foreach (Task task in file.AllTasks)
                task.ParentFile = file;

            //    Fill the file path with tasks that don't exist                        //
            foreach (Task task in AllTasks)
            {
                // A task whose UniqueID is zero is neither matched nor added, so it gets no row in
                // the merged list and no VisibleID, Text30 or comparison text from this call.
                if (task.UniqueID != 0)
                {
                    // Holds the first task of file that matches this task. It stays null when no
                    // task matches.
                    Task projecttask = null;

                    var tmpTask = file.getTaskByUniqueID(task.UniqueID);

                    // This is a linear search through every task of file for each task of this
                    // plan, so the work grows with the product of the two task counts. The first
                    // match wins, and the break stops the search there.
                    foreach (Task t in file.AllTasks)
                    {
                        // Tasks made within the same tenth of a minute share a created date, so
                        // the unique ID they were read with must match as well.
                        if (t.Created != null && task.Created != null && CreatedAsSaved(t) == CreatedAsSaved(task) &&
                            UniqueIDAsRead(task) == UniqueIDAsRead(t))
                        {
                            projecttask = t;
                            // Stopping at the first hit means that if two tasks of file share both
                            // the saved created date and the read unique ID, only the earlier one
                            // in AllTasks can be paired.
                            break;
                        }
                    }

                    // A null projecttask leaves this task unpaired. It is still added to the
                    // merged list below, and Text30 will label it as found only in this plan.
                    if (projecttask != null)
                    {
                        if (projecttask.Created != null && task.Created != null && CreatedAsSaved(projecttask) == CreatedAsSaved(task))
                        {
                            // The link is stored on both tasks so later steps can start from
                            // either side. From this plan's task they reach file's task, and from
                            // file's task the second pass sees it was paired and keeps it out of
                            // the list.
                            task.ProjectTask = projecttask;
                            projecttask.ProjectTask = task;
                        }
                        else
                        {
                            // Gives the found task of file the next ID from the counter, starting
                            // at 65536.
                            projecttask.UniqueID = uniqueID++;
                        }
                    }

                    // Every task of this plan with a nonzero UniqueID is added, paired or not, in
                    // the order of AllTasks.
                    Tasks.Add(task);
                }
            }

            // In this second pass over file, tasks that got no partner above and have a positive
            // UniqueID are placed into the merged list.
            for (int i = 0; i < file.AllTasks.Count; ++i)
            {
                // The task's own ID decides its slot. With 5 tasks in the merged list, ID 3 is
                // inserted at index 2 and becomes the third row, while ID 5 or higher is appended.
                // Each insertion grows the list, so later IDs are checked against the larger
                // count.
                Task task = (Task)file.AllTasks[i];
                // A task with ProjectTask set is shown through its partner's row, so adding it as
                // well would show the pair twice.
                if (task.ProjectTask == null && 0 < task.UniqueID)
                    if (task.ID < Tasks.Count)
                        Tasks.Insert(task.ID - 1, task);
                    else
                        Tasks.Add(task);
            }

            //    Set VisibleID to match what is seen on screen                         //
            int visibleID = 1;
            // VisibleID counts from 1 in merged-list order, so it matches the row shown on screen.
            // It can differ from a task's own ID once tasks of file have been inserted.
            foreach (Task task in Tasks)
                task.VisibleID = visibleID++;

            //    Create a Graphical Indicator used to flag changes from other files    //
            string currentFile = Lang.ValueForKey("kCompare_Project_Current").Replace("%1", Project);
            string projectFile = Lang.ValueForKey("kCompare_Project_Previous").Replace("%1", file.Project);
            // No name is filled into the difference label. Text30 appends the partner task's name
            // to it, which is why its indicator row below tests with CONTAINS.
            string differenceFile = Lang.ValueForKey("kCompare_Project_Diff");

            // Text30 gets a title and custom field settings when the file has none for it yet.
            if (!ColumnsTask.ContainsKey(336))
                ColumnsTask.Add(336, new ColumnTitle());
            // ColumnsTask and Task_Custom_Fields are keyed by the same field number. Both entries
            // are created on demand so the assignments below can index them without a missing-key
            // lookup.
            if (!Task_Custom_Fields.ContainsKey(336))
                Task_Custom_Fields.Add(336, new CustomField());
            // The title and field name are set to empty on every call, replacing whatever they
            // held before.
            ColumnsTask[336].Name = "";
            CustomField field = (CustomField)Task_Custom_Fields[336];
            field.Calculation = CustomField.Calculations.None;
            field.CustomAttribute = CustomField.CustomAttributes.None;
            field.Name = "";
            field.Rollup = CustomField.Rollups.Maximum;
            field.Value = CustomField.Values.GraphicalIndicators;
            field.Indicators = new GraphicalIndicators(336, false);
            field.Indicators.ShowValues = true;
            // Every call builds the indicator settings from scratch with fresh lists, so a
            // repeated compare replaces the earlier criteria instead of adding more rows to them.
            field.Indicators.Criterias = new ArrayList();
            field.Indicators.NonsummaryRows = new ArrayList();
            field.Indicators.ProjectSummary = new ArrayList();
            field.Indicators.SummaryRows = new ArrayList();

            // The first criterion matches a cell exactly equal to the current-project label, which
            // Text30 holds for tasks found only in this plan, and selects image 27.
            GraphicalIndicators.Row row = new GraphicalIndicators.Row();
            row.ImageID = 27;
            row.Test = GraphicalIndicators.TestTypes.EQUALS;
            row.Values = new ArrayList();
            GraphicalIndicators.Value value = new GraphicalIndicators.Value();
            value.Data = currentFile;
            value.ValueType = GraphicalIndicators.Value.ValueTypes.VALUE;
            row.Values.Add(value);
            // The same Row object goes into all three row lists, so changing it later would change
            // the test for non-summary rows, summary rows and the project summary together.
            field.Indicators.NonsummaryRows.Add(row);
            field.Indicators.ProjectSummary.Add(row);
            field.Indicators.SummaryRows.Add(row);

            // The second criterion matches the previous-project label exactly. That label marks
            // tasks of file that had no partner, and it selects image 35.
            row = new GraphicalIndicators.Row();
            row.ImageID = 35;
            row.Test = GraphicalIndicators.TestTypes.EQUALS;
            row.Values = new ArrayList();
            value = new GraphicalIndicators.Value();
            value.Data = projectFile;
            value.ValueType = GraphicalIndicators.Value.ValueTypes.VALUE;
            row.Values.Add(value);
            field.Indicators.NonsummaryRows.Add(row);
            field.Indicators.ProjectSummary.Add(row);
            field.Indicators.SummaryRows.Add(row);

            // The third criterion tests with CONTAINS because Text30 for a renamed pair is the
            // difference label followed by the partner's name, and an EQUALS test would never
            // match that. It selects image 56.
            row = new GraphicalIndicators.Row();
            row.ImageID = 56;
            row.Test = GraphicalIndicators.TestTypes.CONTAINS;
            row.Values = new ArrayList();
            value = new GraphicalIndicators.Value();
            value.Data = differenceFile;
            value.ValueType = GraphicalIndicators.Value.ValueTypes.VALUE;
            row.Values.Add(value);
            field.Indicators.NonsummaryRows.Add(row);
            field.Indicators.ProjectSummary.Add(row);
            field.Indicators.SummaryRows.Add(row);

            // Criterias holds the three row lists in the order non-summary, project summary,
            // summary. These are the same list objects filled above, not copies made here.
            field.Indicators.Criterias.Add(field.Indicators.NonsummaryRows);
            field.Indicators.Criterias.Add(field.Indicators.ProjectSummary);
            field.Indicators.Criterias.Add(field.Indicators.SummaryRows);

            //    Create strings used to mark changes from other files                  //
            foreach (Task task in Tasks)
            {
                // There are four outcomes. A paired task with the same name on both sides gets an
                // empty string and so matches no indicator. A paired task whose name differs gets
                // the difference label followed by the partner's name, such as the label plus
                // "Design review". An unpaired task whose ParentFile is not file gets the current
                // label. An unpaired task of file gets the previous label. The ParentFile test
                // works only because the reset at the top comes before this step and the final
                // reassignment comes after it.
                task.Text30 = task.ProjectTask != null
                            ? task.Name != task.ProjectTask.Name
                            ? differenceFile + task.ProjectTask.Name
                            : ""
                            : task.ParentFile != file
                            ? currentFile
                            : projectFile;
            }

            //    Create names for each comparision value type                          //
            string equalValue = Lang.ValueForKey("kCompare_Value_Equal");
            // These are the markers written into the third field of a triple when the two values
            // are compared only as text, or when one side's value is missing.
            string diffValue = Lang.ValueForKey("kCompare_Value_Diff");

            // The table blocks are separate ifs, not else-ifs. If the looked-up table names are
            // distinct, at most one block runs, and a name that matches none leaves Text1 to
            // Text24 untouched.
            if (table == Lang.ValueForKey("kTable_Cost"))
            {
                // In every block, projecttask ends up as this plan's side of the row and
                // parenttask as file's side, whichever of the two the row's task is. Both are
                // reassigned on every pass, so nothing carries over from the previous row.
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    // A task whose ParentFile is not file belongs to this plan, and its partner,
                    // if any, is file's version. Otherwise the row's task comes from file and its
                    // partner is this plan's version. On an unpaired row one of the two is null.
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    // The cost triples are: Text1 to 3 fixed cost, Text4 to 6 fixed cost accrual,
                    // Text7 to 9 cost, Text10 to 12 baseline cost, Text13 to 15 cost variance,
                    // Text16 to 18 actual cost, and Text19 to 21 remaining cost. In each triple,
                    // an empty first or second field stands for a missing task or value on that
                    // side.
                    task.Text1 = projecttask != null
                               ? projecttask.FixedCost.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null
                               ? parenttask.FixedCost.ToString()
                               : string.Empty;

                    // The marker is written first and survives only if the later step does not
                    // overwrite it. On a row with only one side, every third field stays empty.
                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // When both texts are non-empty, the marker is replaced with this plan's value
                    // minus file's. A non-empty text means its task was not null, so both
                    // dereferences are covered. For example, fixed costs of 1200 and 1000 show a
                    // difference of 200 instead of the different marker, and equal costs show 0
                    // instead of the equal marker.
                    task.Text3 = task.Text1 != string.Empty && task.Text2 != string.Empty
                               ? ((projecttask.FixedCost) - (parenttask.FixedCost)).ToString()
                               : task.Text3;

                    // Accrual has no subtraction step, so Text6 keeps the equal or different
                    // marker as its result. A null accrual becomes empty text: against a set
                    // accrual it counts as different, and if both sides are null it counts as
                    // equal.
                    task.Text4 = projecttask != null && projecttask.FixedCostAccrual != null
                               ? projecttask.FixedCostAccrual.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && parenttask.FixedCostAccrual != null
                               ? parenttask.FixedCostAccrual.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text7 = projecttask != null
                               ? projecttask.Cost.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null
                               ? parenttask.Cost.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // The cost difference follows the same rule as the fixed cost above, so on a
                    // paired row Text9 normally holds a number rather than a marker.
                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Cost) - (parenttask.Cost)).ToString()
                               : task.Text9;

                    // BaselineCost is tested for null, so a missing baseline leaves its text
                    // empty. That skips the subtraction below and keeps the marker.
                    task.Text10 = projecttask != null && projecttask.BaselineCost != null
                                ? projecttask.BaselineCost.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null && parenttask.BaselineCost != null
                                ? parenttask.BaselineCost.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // For example, with a baseline cost on this plan's task and none on file's,
                    // Text11 is empty and Text12 stays the different marker.
                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.BaselineCost) - (parenttask.BaselineCost)).ToString()
                               : task.Text12;

                    // CostVariance gets the same null test as BaselineCost, and its triple follows
                    // the same rules.
                    task.Text13 = projecttask != null && projecttask.CostVariance != null
                                ? projecttask.CostVariance.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null && parenttask.CostVariance != null
                                ? parenttask.CostVariance.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? ((projecttask.CostVariance) - (parenttask.CostVariance)).ToString()
                               : task.Text15;

                    task.Text16 = projecttask != null
                                ? projecttask.ActualCost.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null
                                ? parenttask.ActualCost.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Actual cost on a paired row ends as this plan's value minus file's whenever
                    // both texts are non-empty.
                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? ((projecttask.ActualCost) - (parenttask.ActualCost)).ToString()
                               : task.Text18;

                    task.Text19 = projecttask != null
                                ? projecttask.RemainingCost.ToString()
                                : string.Empty;

                    task.Text20 = parenttask != null
                                ? parenttask.RemainingCost.ToString()
                                : string.Empty;

                    task.Text21 = projecttask != null && parenttask != null
                                ? task.Text19 != task.Text20
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // This is the last cost triple. Remaining cost follows the same
                    // marker-then-difference order as the other costs.
                    task.Text21 = task.Text19 != string.Empty && task.Text20 != string.Empty
                               ? ((projecttask.RemainingCost) - (parenttask.RemainingCost)).ToString()
                               : task.Text21;
                }
            }

            // The entry triples are: Text1 to 3 task mode, Text4 to 6 duration, Text7 to 9 start,
            // Text10 to 12 finish, Text13 to 15 predecessors, and Text16 to 18 resource names.
            // Only duration, start and finish have a subtraction step, so on a paired row mode,
            // predecessors and resources always end with a marker.
            if (table == Lang.ValueForKey("kTable_Entry"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    // The sides are chosen exactly as in the cost table: projecttask is this
                    // plan's task and parenttask is file's.
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null && projecttask.TaskMode != null
                               ? projecttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null && parenttask.TaskMode != null
                               ? parenttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // A placeholder duration shows as empty text, so it differs from any real
                    // duration and skips the subtraction. For example, 5 days against a
                    // placeholder leaves Text6 as the different marker.
                    task.Text4 = projecttask != null && !projecttask.PlaceholderDuration
                               ? projecttask.Duration.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && !parenttask.PlaceholderDuration
                               ? parenttask.Duration.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.Duration) - (parenttask.Duration)).ToString()
                               : task.Text6;

                    // Placeholder starts and finishes are handled the same way as placeholder
                    // durations: empty text, no difference, marker kept.
                    task.Text7 = projecttask != null && !projecttask.PlaceholderStart
                               ? projecttask.Start.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && !parenttask.PlaceholderStart
                               ? parenttask.Start.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // Subtracting file's start from this plan's start gives the shift between the
                    // two starts, and it replaces the marker whenever neither start is a
                    // placeholder.
                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Start) - (parenttask.Start)).ToString()
                               : task.Text9;

                    task.Text10 = projecttask != null && !projecttask.PlaceholderFinish
                                ? projecttask.Finish.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null && !parenttask.PlaceholderFinish
                                ? parenttask.Finish.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.Finish) - (parenttask.Finish)).ToString()
                               : task.Text12;

                    // Predecessors are compared as the text that
                    // ToString(RelationTypeEnum.DEFAULT) builds, so two lists that print the same
                    // text count as equal.
                    task.Text13 = projecttask != null
                                ? projecttask.Predecessors.ToString(RelationTypeEnum.DEFAULT)
                                : string.Empty;

                    task.Text14 = parenttask != null
                                ? parenttask.Predecessors.ToString(RelationTypeEnum.DEFAULT)
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Resource names are likewise compared only by their text, with no subtraction
                    // step.
                    task.Text16 = projecttask != null
                                ? projecttask.ResourceNames.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null
                                ? parenttask.ResourceNames.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;
                }
            }

            // The hyperlink triples are Text1 to 3 hyperlink, Text4 to 6 address, and Text7 to 9
            // sub-address. All are compared as text with no subtraction step.
            if (table == Lang.ValueForKey("kTable_Hyperlink"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null
                               ? projecttask.Hyperlink
                               : string.Empty;

                    task.Text2 = parenttask != null
                               ? parenttask.Hyperlink
                               : string.Empty;

                    // On a paired row the marker is the final result. For example, the same
                    // address on both sides gives the equal marker in Text6.
                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text4 = projecttask != null
                               ? projecttask.HyperlinkAddress
                               : string.Empty;

                    task.Text5 = parenttask != null
                               ? parenttask.HyperlinkAddress
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text7 = projecttask != null
                               ? projecttask.HyperlinkSubAddress
                               : string.Empty;

                    task.Text8 = parenttask != null
                               ? parenttask.HyperlinkSubAddress
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;
                }
            }

            // The schedule triples are: Text1 to 3 task mode, Text4 to 6 start, Text7 to 9 finish,
            // Text10 to 12 late start, Text13 to 15 late finish, Text16 to 18 free slack, and
            // Text19 to 21 total slack.
            if (table == Lang.ValueForKey("kTable_Schedule"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    // The sides are chosen as in the other tables: a task whose ParentFile is not
                    // file is this plan's side.
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null && projecttask.TaskMode != null
                               ? projecttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null && parenttask.TaskMode != null
                               ? parenttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text4 = projecttask != null && !projecttask.PlaceholderStart
                               ? projecttask.Start.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && !parenttask.PlaceholderStart
                               ? parenttask.Start.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.Start) - (parenttask.Start)).ToString()
                               : task.Text6;

                    task.Text7 = projecttask != null && !projecttask.PlaceholderFinish
                               ? projecttask.Finish.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && !parenttask.PlaceholderFinish
                               ? parenttask.Finish.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Finish) - (parenttask.Finish)).ToString()
                               : task.Text9;

                    // Late start and late finish use "NA" for a missing task instead of empty
                    // text, so the NA test below takes the place of the usual empty check.
                    task.Text10 = projecttask != null
                                ? projecttask.LateStart.ToString()
                                : "NA";

                    task.Text11 = parenttask != null
                                ? parenttask.LateStart.ToString()
                                : "NA";

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Here the fallback is not the marker. Whenever either text is NA, including
                    // on every unpaired row, Text12 becomes "0 days"; otherwise it holds this
                    // plan's late start minus file's.
                    task.Text12 = task.Text10 != "NA" && task.Text11 != "NA"
                               ? ((projecttask.LateStart) - (parenttask.LateStart)).ToString()
                               : "0 days";

                    task.Text13 = projecttask != null
                                ? projecttask.LateFinish.ToString()
                                : "NA";

                    task.Text14 = parenttask != null
                                ? parenttask.LateFinish.ToString()
                                : "NA";

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Late finish follows the same NA rule, so Text15 is either the difference or
                    // "0 days".
                    task.Text15 = task.Text13 != "NA" && task.Text14 != "NA"
                               ? ((projecttask.LateFinish) - (parenttask.LateFinish)).ToString()
                               : "0 days";

                    // Free slack is tested for null, and a null gives empty text. That skips the
                    // subtraction and leaves the marker.
                    task.Text16 = projecttask != null && projecttask.FreeSlack != null
                                ? projecttask.FreeSlack.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null && parenttask.FreeSlack != null
                                ? parenttask.FreeSlack.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? ((projecttask.FreeSlack) - (parenttask.FreeSlack)).ToString()
                               : task.Text18;

                    // Total slack has no null test, so on a paired row its difference step runs
                    // whenever both texts are non-empty.
                    task.Text19 = projecttask != null
                                ? projecttask.TotalSlack.ToString()
                                : string.Empty;

                    task.Text20 = parenttask != null
                                ? parenttask.TotalSlack.ToString()
                                : string.Empty;

                    task.Text21 = projecttask != null && parenttask != null
                                ? task.Text19 != task.Text20
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text21 = task.Text19 != string.Empty && task.Text20 != string.Empty
                               ? ((projecttask.TotalSlack) - (parenttask.TotalSlack)).ToString()
                               : task.Text21;
                }
            }

            // The summary triples are: Text1 to 3 task mode, Text4 to 6 duration, Text7 to 9
            // start, Text10 to 12 finish, Text13 to 15 percent complete, Text16 to 18 cost, and
            // Text19 to 21 work.
            if (table == Lang.ValueForKey("kTable_Summary"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    // This plan's task is always projecttask and file's task is always parenttask,
                    // as in the other tables.
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null && projecttask.TaskMode != null
                               ? projecttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null && parenttask.TaskMode != null
                               ? parenttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text4 = projecttask != null && !projecttask.PlaceholderDuration
                               ? projecttask.Duration.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && !parenttask.PlaceholderDuration
                               ? parenttask.Duration.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.Duration) - (parenttask.Duration)).ToString()
                               : task.Text6;

                    task.Text7 = projecttask != null && !projecttask.PlaceholderStart
                               ? projecttask.Start.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && !parenttask.PlaceholderStart
                               ? parenttask.Start.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Start) - (parenttask.Start)).ToString()
                               : task.Text9;

                    task.Text10 = projecttask != null && !projecttask.PlaceholderFinish
                                ? projecttask.Finish.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null && !parenttask.PlaceholderFinish
                                ? parenttask.Finish.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.Finish) - (parenttask.Finish)).ToString()
                               : task.Text12;

                    task.Text13 = projecttask != null
                                ? projecttask.PercentComplete.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null
                                ? parenttask.PercentComplete.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Percent complete is cast to int before subtracting, so the difference prints
                    // as a whole number. For example, 75 and 50 give 25.
                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? (((int)projecttask.PercentComplete) - ((int)parenttask.PercentComplete)).ToString()
                               : task.Text15;

                    task.Text16 = projecttask != null
                                ? projecttask.Cost.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null
                                ? parenttask.Cost.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Cost and work below end as this plan's value minus file's on a paired row,
                    // as in the cost and work tables.
                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? ((projecttask.Cost) - (parenttask.Cost)).ToString()
                               : task.Text18;

                    task.Text19 = projecttask != null
                                ? projecttask.Work.ToString()
                                : string.Empty;

                    task.Text20 = parenttask != null
                                ? parenttask.Work.ToString()
                                : string.Empty;

                    task.Text21 = projecttask != null && parenttask != null
                                ? task.Text19 != task.Text20
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text21 = task.Text19 != string.Empty && task.Text20 != string.Empty
                               ? ((projecttask.Work) - (parenttask.Work)).ToString()
                               : task.Text21;
                }
            }

            // The tracking triples are: Text1 to 3 actual start, Text4 to 6 actual finish, Text7
            // to 9 percent complete, Text10 to 12 physical percent complete, Text13 to 15 actual
            // duration, Text16 to 18 remaining duration, Text19 to 21 actual cost, and Text22 to
            // 24 actual work. This is the only table that reaches Text24.
            if (table == Lang.ValueForKey("kTable_Tracking"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null
                               ? projecttask.ActualStart.ToString()
                               : "NA";

                    task.Text2 = parenttask != null
                               ? parenttask.ActualStart.ToString()
                               : "NA";

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // Actual start and finish follow the NA rule of the schedule table's late
                    // dates. When either side shows NA, as on every unpaired row, the third field
                    // becomes "0 days" instead of a marker or empty text.
                    task.Text3 = task.Text1 != "NA" && task.Text2 != "NA"
                               ? ((projecttask.ActualStart) - (parenttask.ActualStart)).ToString()
                               : "0 days";

                    task.Text4 = projecttask != null
                               ? projecttask.ActualFinish.ToString()
                               : "NA";

                    task.Text5 = parenttask != null
                               ? parenttask.ActualFinish.ToString()
                               : "NA";

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != "NA" && task.Text5 != "NA"
                               ? ((projecttask.ActualFinish) - (parenttask.ActualFinish)).ToString()
                               : "0 days";

                    task.Text7 = projecttask != null
                               ? projecttask.PercentComplete.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null
                               ? parenttask.PercentComplete.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    // The percent complete difference uses the same int cast as in the summary
                    // table.
                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? (((int)projecttask.PercentComplete) - ((int)parenttask.PercentComplete)).ToString()
                               : task.Text9;

                    task.Text10 = projecttask != null && projecttask.PhysicalPercentComplete != null
                                ? projecttask.PhysicalPercentComplete.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null && parenttask.PhysicalPercentComplete != null
                                ? parenttask.PhysicalPercentComplete.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Physical percent complete is tested for null before printing, and it is cast
                    // to int only when both texts are non-empty, so a null on either side keeps
                    // the marker.
                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? (((int)projecttask.PhysicalPercentComplete) - ((int)parenttask.PhysicalPercentComplete)).ToString()
                               : task.Text12;

                    task.Text13 = projecttask != null
                                ? projecttask.ActualDuration.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null
                                ? parenttask.ActualDuration.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Actual duration, remaining duration, actual cost and actual work all follow
                    // the marker-then-difference order when both texts are non-empty.
                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? ((projecttask.ActualDuration) - (parenttask.ActualDuration)).ToString()
                               : task.Text15;

                    task.Text16 = projecttask != null
                                ? projecttask.RemainingDuration.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null
                                ? parenttask.RemainingDuration.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? ((projecttask.RemainingDuration) - (parenttask.RemainingDuration)).ToString()
                               : task.Text18;

                    task.Text19 = projecttask != null
                                ? projecttask.ActualCost.ToString()
                                : string.Empty;

                    task.Text20 = parenttask != null
                                ? parenttask.ActualCost.ToString()
                                : string.Empty;

                    task.Text21 = projecttask != null && parenttask != null
                                ? task.Text19 != task.Text20
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text21 = task.Text19 != string.Empty && task.Text20 != string.Empty
                               ? ((projecttask.ActualCost) - (parenttask.ActualCost)).ToString()
                               : task.Text21;

                    task.Text22 = projecttask != null
                                ? projecttask.ActualWork.ToString()
                                : string.Empty;

                    task.Text23 = parenttask != null
                                ? parenttask.ActualWork.ToString()
                                : string.Empty;

                    task.Text24 = projecttask != null && parenttask != null
                                ? task.Text22 != task.Text23
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text24 = task.Text22 != string.Empty && task.Text23 != string.Empty
                               ? ((projecttask.ActualWork) - (parenttask.ActualWork)).ToString()
                               : task.Text24;
                }
            }

            // The usage triples are: Text1 to 3 task mode, Text4 to 6 work, Text7 to 9 duration,
            // Text10 to 12 start, and Text13 to 15 finish.
            if (table == Lang.ValueForKey("kTable_Usage"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null && projecttask.TaskMode != null
                               ? projecttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null && parenttask.TaskMode != null
                               ? parenttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text4 = projecttask != null
                               ? projecttask.Work.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null
                               ? parenttask.Work.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.Work) - (parenttask.Work)).ToString()
                               : task.Text6;

                    // A placeholder duration, start or finish gives empty text here too, which
                    // keeps the marker instead of a difference.
                    task.Text7 = projecttask != null && !projecttask.PlaceholderDuration
                               ? projecttask.Duration.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && !parenttask.PlaceholderDuration
                               ? parenttask.Duration.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Duration) - (parenttask.Duration)).ToString()
                               : task.Text9;

                    task.Text10 = projecttask != null && !projecttask.PlaceholderStart
                                ? projecttask.Start.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null && !parenttask.PlaceholderStart
                                ? parenttask.Start.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.Start) - (parenttask.Start)).ToString()
                               : task.Text12;

                    task.Text13 = projecttask != null && !projecttask.PlaceholderFinish
                                ? projecttask.Finish.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null && !parenttask.PlaceholderFinish
                                ? parenttask.Finish.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? ((projecttask.Finish) - (parenttask.Finish)).ToString()
                               : task.Text15;
                }
            }

            // The variance triples are: Text1 to 3 task mode, Text4 to 6 start, Text7 to 9 finish,
            // Text10 to 12 baseline start, Text13 to 15 baseline finish, Text16 to 18 start
            // variance, and Text19 to 21 finish variance.
            if (table == Lang.ValueForKey("kTable_Variance"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null && projecttask.TaskMode != null
                               ? projecttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null && parenttask.TaskMode != null
                               ? parenttask.TaskMode.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text4 = projecttask != null && !projecttask.PlaceholderStart
                               ? projecttask.Start.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && !parenttask.PlaceholderStart
                               ? parenttask.Start.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.Start) - (parenttask.Start)).ToString()
                               : task.Text6;

                    task.Text7 = projecttask != null && !projecttask.PlaceholderFinish
                               ? projecttask.Finish.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && !parenttask.PlaceholderFinish
                               ? parenttask.Finish.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.Finish) - (parenttask.Finish)).ToString()
                               : task.Text9;

                    // Baseline start and finish have no null or placeholder test, so on a paired
                    // row they reach the subtraction step whenever both texts are non-empty.
                    task.Text10 = projecttask != null
                                ? projecttask.BaselineStart.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null
                                ? parenttask.BaselineStart.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.BaselineStart) - (parenttask.BaselineStart)).ToString()
                               : task.Text12;

                    task.Text13 = projecttask != null
                                ? projecttask.BaselineFinish.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null
                                ? parenttask.BaselineFinish.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? ((projecttask.BaselineFinish) - (parenttask.BaselineFinish)).ToString()
                               : task.Text15;

                    // Start and finish variance are tested for null, and a null leaves its field
                    // empty and keeps the marker.
                    task.Text16 = projecttask != null && projecttask.StartVariance != null
                                ? projecttask.StartVariance.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null && parenttask.StartVariance != null
                                ? parenttask.StartVariance.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? ((projecttask.StartVariance) - (parenttask.StartVariance)).ToString()
                               : task.Text18;

                    task.Text19 = projecttask != null && projecttask.FinishVariance != null
                                ? projecttask.FinishVariance.ToString()
                                : string.Empty;

                    task.Text20 = parenttask != null && parenttask.FinishVariance != null
                                ? parenttask.FinishVariance.ToString()
                                : string.Empty;

                    task.Text21 = projecttask != null && parenttask != null
                                ? task.Text19 != task.Text20
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text21 = task.Text19 != string.Empty && task.Text20 != string.Empty
                               ? ((projecttask.FinishVariance) - (parenttask.FinishVariance)).ToString()
                               : task.Text21;

                }
            }

            // The work triples are: Text1 to 3 work, Text4 to 6 baseline work, Text7 to 9 work
            // variance, Text10 to 12 actual work, Text13 to 15 remaining work, and Text16 to 18
            // percent work complete.
            if (table == Lang.ValueForKey("kTable_Work"))
            {
                Task projecttask = null;
                Task parenttask = null;

                foreach (Task task in Tasks)
                {
                    if (task.ParentFile != file)
                    {
                        projecttask = task;
                        parenttask = projecttask.ProjectTask;
                    }
                    else
                    {
                        parenttask = task;
                        projecttask = parenttask.ProjectTask;
                    }

                    task.Text1 = projecttask != null
                               ? projecttask.Work.ToString()
                               : string.Empty;

                    task.Text2 = parenttask != null
                               ? parenttask.Work.ToString()
                               : string.Empty;

                    task.Text3 = projecttask != null && parenttask != null
                               ? task.Text1 != task.Text2
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text3 = task.Text1 != string.Empty && task.Text2 != string.Empty
                               ? ((projecttask.Work) - (parenttask.Work)).ToString()
                               : task.Text3;

                    // Baseline work and work variance are tested for null. Work, actual work and
                    // remaining work are printed without that test.
                    task.Text4 = projecttask != null && projecttask.BaselineWork != null
                               ? projecttask.BaselineWork.ToString()
                               : string.Empty;

                    task.Text5 = parenttask != null && parenttask.BaselineWork != null
                               ? parenttask.BaselineWork.ToString()
                               : string.Empty;

                    task.Text6 = projecttask != null && parenttask != null
                               ? task.Text4 != task.Text5
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text6 = task.Text4 != string.Empty && task.Text5 != string.Empty
                               ? ((projecttask.BaselineWork) - (parenttask.BaselineWork)).ToString()
                               : task.Text6;

                    task.Text7 = projecttask != null && projecttask.WorkVariance != null
                               ? projecttask.WorkVariance.ToString()
                               : string.Empty;

                    task.Text8 = parenttask != null && parenttask.WorkVariance != null
                               ? parenttask.WorkVariance.ToString()
                               : string.Empty;

                    task.Text9 = projecttask != null && parenttask != null
                               ? task.Text7 != task.Text8
                               ? diffValue
                               : equalValue
                               : string.Empty;

                    task.Text9 = task.Text7 != string.Empty && task.Text8 != string.Empty
                               ? ((projecttask.WorkVariance) - (parenttask.WorkVariance)).ToString()
                               : task.Text9;

                    task.Text10 = projecttask != null
                                ? projecttask.ActualWork.ToString()
                                : string.Empty;

                    task.Text11 = parenttask != null
                                ? parenttask.ActualWork.ToString()
                                : string.Empty;

                    task.Text12 = projecttask != null && parenttask != null
                                ? task.Text10 != task.Text11
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text12 = task.Text10 != string.Empty && task.Text11 != string.Empty
                               ? ((projecttask.ActualWork) - (parenttask.ActualWork)).ToString()
                               : task.Text12;

                    task.Text13 = projecttask != null
                                ? projecttask.RemainingWork.ToString()
                                : string.Empty;

                    task.Text14 = parenttask != null
                                ? parenttask.RemainingWork.ToString()
                                : string.Empty;

                    task.Text15 = projecttask != null && parenttask != null
                                ? task.Text13 != task.Text14
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    task.Text15 = task.Text13 != string.Empty && task.Text14 != string.Empty
                               ? ((projecttask.RemainingWork) - (parenttask.RemainingWork)).ToString()
                               : task.Text15;

                    task.Text16 = projecttask != null
                                ? projecttask.PercentWorkComplete.ToString()
                                : string.Empty;

                    task.Text17 = parenttask != null
                                ? parenttask.PercentWorkComplete.ToString()
                                : string.Empty;

                    task.Text18 = projecttask != null && parenttask != null
                                ? task.Text16 != task.Text17
                                ? diffValue
                                : equalValue
                                : string.Empty;

                    // Percent work complete is cast to int before subtracting. For example, 40 and
                    // 100 give -60.
                    task.Text18 = task.Text16 != string.Empty && task.Text17 != string.Empty
                               ? (((int)projecttask.PercentWorkComplete) - ((int)parenttask.PercentWorkComplete)).ToString()
                               : task.Text18;
                }
            }

            //    Fix Tasks Parents                                                     //
            foreach (Task task in Tasks)
            {
                // Every row, including those from file, now has this plan as its parent. That is
                // why the loop at the top resets file's tasks before the next compare, and why
                // every ParentFile test above must stay before this loop.
                task.ParentFile = this;
            }
        }
    }
}
