/*
 * Tests how MPPFile creates, saves and opens project files. A new project starts with a summary
 * task, a "Standard" calendar, a fixed set of views and "Entry" tables for both tasks and
 * resources. A plan built with linked tasks, a resource, a constraint and a calendar exception is
 * scheduled, saved to an in-memory "mpp" stream and opened again, and each value is compared.
 * Streams that are not a compound file, or that lack the project storage, are refused with the
 * localized invalid-file message.
 */
using System;
using System.IO;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.poifs.filesystem;
using Xunit;

namespace ValdeTra.Tests
{
    public class ProjectFileTests
    {
        /// <summary>
        /// Appends a task and sets field 14 to the name and field 29 to the duration text, so each
        /// test task is built the same way.
        /// </summary>
        private static Task AddTask(MPPFile plan, string name, string duration)
        {
            Task task = plan.AddTaskAtEnd();
            task.SetField(14, name);
            task.SetField(29, duration);
            return task;
        }

        [Fact]
        public void ANewProjectHasTheSummaryTaskViewsAndTables()
        {
            MPPFile plan = new MPPFile(TestLang.Load(), true);
            plan.Import();

            Assert.Equal("Project1", plan.getTaskByUniqueID(0).Name);
            Assert.Equal("Standard", plan.GetProjectCalendar().Name);
            foreach (string view in new[] { "Gantt Chart", "Task Sheet", "Resource Sheet", "Task Usage", "Resource Usage", "Timeline", "Team Planner", "Calendar", "Network Diagram" })
                Assert.Contains(view, plan.Views.Keys);
            // Two Entry tables must exist, one with ResourceFlag false and one with it true.
            Assert.Contains(plan.Tables.Cast<Table>(), t => t.Name == "Entry" && !t.ResourceFlag);
            Assert.Contains(plan.Tables.Cast<Table>(), t => t.Name == "Entry" && t.ResourceFlag);
        }

        [Fact]
        public void ASavedPlanOpensWithTheSameTasksLinksResourcesAndCalendar()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = new MPPFile(lang, true);
            plan.Import();
            AddTask(plan, "Phase", "1d");
            Task design = AddTask(plan, "Design", "2d");
            Task build = AddTask(plan, "Build", "3d");
            Task test = AddTask(plan, "Test", "1d");
            design.SetField(85, "2");
            build.SetField(85, "2");
            build.SetField(49, "Alice");
            plan.AddLink(design, build, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            // Picks the Monday two to three weeks from today: on a Wednesday (3) the offset is 14
            // + (8 - 3) % 7 = 19, and on a Monday (1) it is 14 + 0 = 14.
            DateTime monday = DateTime.Today.AddDays(14 + (8 - (int)DateTime.Today.DayOfWeek) % 7);
            test.SetField(18, monday.ToString());
            test.SetField(17, "Start No Earlier Than");
            MPXCalendarException holiday = plan.GetProjectCalendar().addCalendarException();
            // The holiday falls on the Monday one week before the constraint date, so it is still
            // a future working-week day.
            holiday.FromDate = holiday.ToDate = monday.AddDays(-7);
            // Scheduling runs before saving, so the Start and Finish compared after the reload are
            // the calculated dates.
            plan.CalculateProject();
            // The reopened summary task is expected to be named "Plan", without the extension.
            plan.SetProjectName("Plan.mpp");
            // Characters beyond 16 bits in the author and a hyperlink still save.
            plan.ProjectHeader.Author = "Zoë 😀";
            plan.AllResources.Cast<Resource>().Single().Hyperlink = "Docs 😀";

            MemoryStream stream = new MemoryStream();
            plan.Save(stream, "mpp");
            stream.Position = 0;
            // The saved stream is rewound before it is read, or the reader would start at its end.
            MPPFile opened = new MPPFile(stream, "", lang, true, new MPPFile(lang, true));
            opened.Import();

            Assert.Equal("Plan", opened.getTaskByUniqueID(0).Name);
            // Every task in the original plan, including the summary task, must come back under
            // the same UniqueID with an equal name, duration, dates and outline level.
            foreach (Task task in plan.AllTasks)
            {
                Task read = opened.getTaskByUniqueID(task.UniqueID);
                Assert.Equal(task.Name, read.Name);
                Assert.Equal(task.Duration.ToString(), read.Duration.ToString());
                Assert.Equal((DateTime)task.Start, (DateTime)read.Start);
                Assert.Equal((DateTime)task.Finish, (DateTime)read.Finish);
                Assert.Equal(task.OutlineLevel, read.OutlineLevel);
            }
            Assert.Equal(ConstraintTypeEnum.START_NO_EARLIER_THAN, opened.getTaskByUniqueID(test.UniqueID).ConstraintType.Type);
            // The constraint date reads back at 08:00 on that Monday, not at midnight.
            Assert.Equal(monday.AddHours(8), (DateTime)opened.getTaskByUniqueID(test.UniqueID).ConstraintDate);
            Assert.Equal(design.UniqueID, ((MPPRelation)opened.getTaskByUniqueID(build.UniqueID).Predecessors[0]).RelTask.UniqueID);
            Resource alice = opened.AllResources.Cast<Resource>().Single();
            Assert.Equal("Alice", alice.Name);
            Assert.Equal("Docs 😀", alice.Hyperlink);
            // Field 49 set to "Alice" on Build yields the single resource, and its first
            // assignment points to Build.
            Assert.Equal(build.UniqueID, ((ResourceAssignment)alice.ResourceAssignments[0]).Task.UniqueID);
            MPXCalendarException read2 = opened.GetProjectCalendar().Exceptions.Single();
            Assert.Equal(holiday.FromDate, read2.FromDate);
            Assert.False(read2.IsWorking);

            // A stream that cannot be written makes the save fail instead of passing in silence.
            Assert.Throws<NotSupportedException>(() => plan.Save(new MemoryStream(new byte[0], false), "mpp"));
        }

        [Fact]
        public void AStreamThatIsNotACompoundFileIsRefused()
        {
            Lang lang = TestLang.Load();
            // Five arbitrary bytes are not a compound file, so the constructor throws before
            // anything is imported.
            MPXException e = Assert.Throws<MPXException>(() => new MPPFile(new MemoryStream(new byte[] { 1, 2, 3, 4, 5 }), "", lang, true, null));
            Assert.Equal(lang.ValueForKeyNewLine("kException_InvalidFile"), e.Message);

            // A compound file without the project storage.
            POIFSFileSystem fs = new POIFSFileSystem();
            fs.Root.createDocument("Other", new MemoryStream(new byte[] { 1, 2, 3 }));
            MemoryStream stream = new MemoryStream();
            fs.writeFilesystem(stream);
            stream.Position = 0;
            e = Assert.Throws<MPXException>(() => new MPPFile(stream, "", lang, true, null));
            Assert.Equal(lang.ValueForKeyNewLine("kException_InvalidFile"), e.Message);
        }
    }
}
