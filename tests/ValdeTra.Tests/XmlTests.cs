/*
 * Tests saving a plan as MSPDI XML and reading it back. MakePlan builds a small plan and
 * calculates it. Some tests parse the saved stream with LINQ to XML in the project namespace and
 * check elements directly. The others pass it through Reopen into a fresh MPPFile and compare the
 * read fields with the original, finding tasks by name or by UniqueID. Monday is worked out from
 * today's date, so the dates change from run to run, but their weekdays stay fixed. The calendar
 * test calls Import and CalculateProject after reading, so it checks that the read calendar
 * schedules the same dates, not just that stored dates survive.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using Xunit;

namespace ValdeTra.Tests
{
    public class XmlTests
    {
        private static readonly XNamespace Ns = "http://schemas.microsoft.com/project";

        /// <summary>
        /// A new plan named Plan: summary task Phase over A (2 days, start no earlier than a
        /// Monday) and B (3 days, notes, Alice at 100%), A to B finish-to-start with a lag of one
        /// day, and a non-working exception on the Wednesday after A, which moves B to Friday.
        /// </summary>
        private static readonly DateTime Monday = DateTime.Today.AddDays(7 + (8 - (int)DateTime.Today.DayOfWeek) % 7);

        /// <summary>
        /// The holiday lands two days after Monday. Monday is Today plus 7 + (8 - weekday) % 7
        /// days: from a Wednesday (3) that is 7 + 5 = 12 days, and from a Monday it is 7 days. So A
        /// always runs Monday to Tuesday, the one-day lag falls on Thursday, and B starts Friday.
        /// </summary>
        private static MPPFile MakePlan(Lang lang)
        {
            MPPFile plan = new MPPFile(lang, true);
            // The tests call Import on a file before they edit it or calculate it: here on a new
            // file, and again after ImportFromXML further down.
            plan.Import();
            MPXCalendarException holiday = plan.GetProjectCalendar().addCalendarException();
            // Both ends are the same date, so the exception covers a single day.
            holiday.FromDate = holiday.ToDate = Monday.AddDays(2);
            Task phase = plan.AddTaskAtEnd();
            phase.SetField(14, "Phase");
            Task a = plan.AddTaskAtEnd();
            a.SetField(14, "A");
            a.SetField(29, "2d");
            a.SetField(85, "2");
            a.SetField(17, "Start No Earlier Than");
            a.SetField(18, Monday.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            Task b = plan.AddTaskAtEnd();
            b.SetField(14, "B");
            b.SetField(29, "3d");
            b.SetField(85, "2");
            b.SetField(49, "Alice");
            b.SetField(94, "Check <this> & that");
            // The lag of "1d" is one 8-hour day: 480 minutes, kept in tenths of a minute as 4800.
            // That is the number the saved LinkLag and the read link carry.
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "1d"));
            // The plan is calculated before it is saved, so the Start and Finish values compared
            // after reading are computed dates.
            plan.CalculateProject();
            // The saved Title is checked as "Plan", so the ".xml" ending does not reach the
            // document.
            plan.SetProjectName("Plan.xml");
            return plan;
        }

        /// <summary>
        /// Saves to an in-memory XML stream and imports it into a new file built only from the
        /// language. The read file is not calculated, so its dates are the ones written into the
        /// XML.
        /// </summary>
        private static MPPFile Reopen(Lang lang, MPPFile plan)
        {
            string contentType;
            MemoryStream xml = plan.Save("xml", out contentType);
            MPPFile opened = new MPPFile(lang);
            opened.ImportFromXML(xml);
            return opened;
        }

        private static Task ByName(MPPFile file, string name)
        {
            // Single throws when no task, or more than one task, has the name; the plans here use
            // each name once.
            return file.AllTasks.Cast<Task>().Single(t => t.Name == name);
        }

        [Fact]
        public void SaveAsXmlGivesAnMspdiDocumentAndItsContentType()
        {
            MPPFile plan = MakePlan(TestLang.Load());
            string contentType;
            MemoryStream stream = plan.Save("xml", out contentType);

            // Save reports the content type through the out parameter and returns a stream that
            // XDocument can load straight away.
            Assert.Equal("application/xml", contentType);
            XDocument document = XDocument.Load(stream);
            Assert.Equal(Ns + "Project", document.Root.Name);
            Assert.Equal("Plan", document.Root.Element(Ns + "Title").Value);
            // MSPDI elements sit in the project namespace, so each lookup needs Ns; a name without
            // it would match nothing.
            XElement b = document.Root.Element(Ns + "Tasks").Elements(Ns + "Task").Single(t => (string)t.Element(Ns + "Name") == "B");
            // Three days of 8 hours are written as 24 hours.
            Assert.Equal("PT24H0M0S", b.Element(Ns + "Duration").Value);
            Assert.Equal("Check <this> & that", b.Element(Ns + "Notes").Value);
            XElement link = b.Element(Ns + "PredecessorLink");
            Assert.Equal("4800", link.Element(Ns + "LinkLag").Value);
            // In MSPDI, link type 1 is finish-to-start.
            Assert.Equal("1", link.Element(Ns + "Type").Value);
            Assert.Equal("Alice", document.Root.Element(Ns + "Resources").Element(Ns + "Resource").Element(Ns + "Name").Value);
        }

        [Fact]
        public void SaveToAStreamAsXmlWritesTheDocument()
        {
            MPPFile plan = MakePlan(TestLang.Load());
            MemoryStream stream = new MemoryStream();
            plan.Save(stream, "xml");

            // Writing leaves the MemoryStream positioned at its end, so it is rewound before
            // XDocument reads it.
            stream.Position = 0;
            Assert.Equal(Ns + "Project", XDocument.Load(stream).Root.Name);
        }

        [Fact]
        public void ExportAsXmlWritesTheDocument()
        {
            MPPFile plan = MakePlan(TestLang.Load());
            MemoryStream stream = new MemoryStream();
            plan.Export(stream, "XML");

            stream.Position = 0;
            // Four tasks are saved: the project-level task "Plan" plus Phase, A and B. Export also
            // accepts the format name in upper case.
            Assert.Equal(4, XDocument.Load(stream).Root.Element(Ns + "Tasks").Elements(Ns + "Task").Count());
        }

        [Fact]
        public void ImportFromXmlReadsThePlanIntoANewFile()
        {
            Lang lang = TestLang.Load();
            MPPFile opened = Reopen(lang, MakePlan(lang));

            Assert.True(opened.IsXML);
            Assert.Equal("Plan", opened.ProjectHeader.ProjectTab);
            // The read file lists the task named after the plan first, followed by the outline in
            // order.
            Assert.Equal(new[] { "Plan", "Phase", "A", "B" }, opened.AllTasks.Cast<Task>().Select(t => t.Name));
        }

        [Fact]
        public void AStreamThatIsNotAProjectIsRefusedAsAnInvalidFile()
        {
            Lang lang = TestLang.Load();
            // Both bad inputs must raise the same localized message. The first is bytes that are
            // not XML at all; the second is well-formed XML whose root is not a project.
            string message = lang.ValueForKeyNewLine("kException_InvalidFile");

            MPXException notXml = Assert.Throws<MPXException>(() => new MPPFile(lang).ImportFromXML(new MemoryStream(new byte[] { 1, 2, 3 })));
            MPXException otherXml = Assert.Throws<MPXException>(() => new MPPFile(lang).ImportFromXML(new MemoryStream(Encoding.UTF8.GetBytes("<html><body/></html>"))));

            Assert.Equal(message, notXml.Message);
            Assert.Equal(message, otherXml.Message);
        }

        [Fact]
        public void TasksComeBackWithTheirOutlineDatesDurationsAndNotes()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            MPPFile opened = Reopen(lang, plan);

            // Each original task is matched to its counterpart through UniqueID, so the check does
            // not depend on the read file keeping list positions.
            foreach (Task task in plan.AllTasks)
            {
                Task read = opened.getTaskByUniqueID(task.UniqueID);
                Assert.Equal(task.Name, read.Name);
                Assert.Equal(task.ID, read.ID);
                Assert.Equal(task.OutlineLevel, read.OutlineLevel);
                Assert.Equal(task.Summary.Bool, read.Summary.Bool);
                Assert.Equal(task.Start.Date, read.Start.Date);
                Assert.Equal(task.Finish.Date, read.Finish.Date);
                Assert.Equal(task.Duration.MppValue, read.Duration.MppValue);
                Assert.Equal(task.Duration.Type, read.Duration.Type);
                Assert.Equal(task.PercentComplete.Percent, read.PercentComplete.Percent);
            }
            Assert.Equal("Phase", ByName(opened, "A").ParentTask.Name);
            Assert.Equal("Phase", ByName(opened, "B").ParentTask.Name);
            // The children must come back under their summary task in their original order.
            Assert.Equal(new[] { "A", "B" }, ByName(opened, "Phase").ChildTasks.Cast<Task>().Select(t => t.Name));
            Assert.Equal("Check <this> & that", ByName(opened, "B").NotesText);
        }

        [Fact]
        public void TheLinkAndTheConstraintComeBack()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            MPPFile opened = Reopen(lang, plan);

            Task a = ByName(opened, "A");
            MPPRelation link = ByName(opened, "B").Predecessors.Single();
            // Same proves the read link points to the very Task instance in the opened file, not
            // to a separate copy.
            Assert.Same(a, link.RelTask);
            Assert.Equal(RelationEnum.FINISH_START, link.Type);
            // 4800 tenths of a minute is the one-day lag, and its unit stays days rather than
            // being turned into hours.
            Assert.Equal(4800, link.Duration.MppValue);
            Assert.Equal(TimeUnitsEnum.DAYS, link.Duration.Type);
            Assert.Equal("B", a.Successors.Single().RelTask.Name);
            Assert.Equal(ConstraintTypeEnum.START_NO_EARLIER_THAN, a.ConstraintType.Type);
            Assert.Equal(ByName(plan, "A").ConstraintDate.Date, a.ConstraintDate.Date);
        }

        [Fact]
        public void TheResourceAndItsAssignmentComeBack()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            MPPFile opened = Reopen(lang, plan);

            // The plan has exactly one resource, taken from B's resource names, so Single also
            // checks that no duplicate was created.
            Resource alice = (Resource)opened.AllResources.Cast<Resource>().Single();
            Assert.Equal("Alice", alice.Name);
            Assert.False(alice.ResourceCalendar.IsBaseCalendar);
            ResourceAssignment original = (ResourceAssignment)ByName(plan, "B").ResourceAssignments[0];
            ResourceAssignment read = ByName(opened, "B").ResourceAssignments.Cast<ResourceAssignment>().Single();
            // The assignment must be linked both ways: to the resource, and listed among that
            // resource's own assignments.
            Assert.Same(alice, read.Resource);
            Assert.Contains(read, alice.ResourceAssignments.Cast<ResourceAssignment>());
            Assert.Equal(100m, read.Units.Percent);
            Assert.Equal(original.Work.MppValue, read.Work.MppValue);
            Assert.Equal(original.Start.Date, read.Start.Date);
            Assert.Equal(original.Finish.Date, read.Finish.Date);
        }

        [Fact]
        public void ResourceNamesComeBackFromTheAssignmentsAndTypingThemKeepsOneAssignmentEach()
        {
            Lang lang = TestLang.Load();
            string contentType;
            MemoryStream xml = MakePlan(lang).Save("xml", out contentType);
            // This file gets a second MPPFile as its third argument, and Import runs after
            // reading; only then is B edited through its resource-names field.
            MPPFile opened = new MPPFile(lang, true, new MPPFile(lang, true));
            opened.ImportFromXML(xml);
            opened.Import();
            Task b = ByName(opened, "B");

            Assert.Equal("Alice", b.ResourceNames.ToString());
            // The bracketed units set Alice to 50% on her existing assignment, and "Crane" adds a
            // second resource. The sorted check expects exactly one assignment per name, so Alice
            // is not added twice.
            b.SetField(49, "Alice[50%],Crane");
            Assert.Equal(new[] { "Alice", "Crane" }, b.ResourceAssignments.Cast<ResourceAssignment>().Select(r => r.Resource.Name).OrderBy(n => n));
        }

        [Fact]
        public void TheCalendarExceptionComesBackAndStillMovesTheTasks()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            string contentType;
            MemoryStream xml = plan.Save("xml", out contentType);
            MPPFile opened = new MPPFile(lang, true, new MPPFile(lang, true));
            opened.ImportFromXML(xml);

            // Single also checks that the one exception from MakePlan is read back once and not
            // duplicated.
            MPXCalendarException holiday = opened.GetProjectCalendar().Exceptions.Single();
            Assert.Equal(Monday.AddDays(2), holiday.FromDate);
            Assert.Equal(Monday.AddDays(2), holiday.ToDate);
            Assert.False(holiday.IsWorking);

            opened.Import();
            // Recalculating from the read calendar must give B the same Friday start. Trace: A
            // works Monday and Tuesday, Wednesday is the holiday, the lag takes Thursday, and B
            // starts Friday at 08:00.
            opened.CalculateProject();
            Assert.Equal(Monday.AddDays(4).AddHours(8), ByName(opened, "B").Start.Date);
            foreach (string name in new[] { "Phase", "A", "B" })
            {
                Assert.Equal(ByName(plan, name).Start.Date, ByName(opened, name).Start.Date);
                Assert.Equal(ByName(plan, name).Finish.Date, ByName(opened, name).Finish.Date);
            }
        }

        [Fact]
        public void EstimatedDurationsAndElapsedOrNegativeLagsKeepTheirUnits()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            Task a = ByName(plan, "A");
            Task b = ByName(plan, "B");
            Task c = plan.AddTaskAtEnd();
            c.SetField(14, "C");
            // The trailing "?" marks the duration as estimated, "2ed" is two elapsed days, and
            // "-4h" is a negative lag of four working hours.
            a.SetField(29, "3d?");
            plan.AddLink(a, c, RelationEnum.START_START, new MPPDuration(plan, "2ed"));
            plan.AddLink(b, c, RelationEnum.FINISH_FINISH, new MPPDuration(plan, "-4h"));
            plan.CalculateProject();
            MPPFile opened = Reopen(lang, plan);

            MPPDuration duration = ByName(opened, "A").Duration;
            Assert.True(duration.Estimated);
            Assert.Equal(3m, duration.Duration);
            Assert.Equal(TimeUnitsEnum.DAYS, duration.Type);
            // The predecessors are compared by position, in the order the links were added.
            MPPRelation[] links = ByName(opened, "C").Predecessors.ToArray();
            Assert.Equal(RelationEnum.START_START, links[0].Type);
            Assert.Equal(TimeUnitsEnum.ELAPSED_DAYS, links[0].Duration.Type);
            Assert.Equal(2m, links[0].Duration.Duration);
            Assert.Equal(RelationEnum.FINISH_FINISH, links[1].Type);
            Assert.Equal(TimeUnitsEnum.HOURS, links[1].Duration.Type);
            // Minus four hours at 600 tenths of a minute per hour gives -2400.
            Assert.Equal(-2400, links[1].Duration.MppValue);
        }

        [Fact]
        public void RecurringExceptionsAndWorkWeeksComeBackWithTheirHours()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            MPXCalendar calendar = plan.GetProjectCalendar();
            MPXCalendarException weekly = calendar.addCalendarException();
            weekly.FromDate = new DateTime(2027, 1, 1);
            weekly.ToDate = new DateTime(2027, 3, 1);
            weekly.Units = MPXCalendarException.RecurrenceType.Weekly;
            // The weekday mask 2 | 8 is 10, which is the number checked after reading.
            weekly.WeekDays = 2 | 8;
            weekly.Every = 2;
            // The 09:00 to 11:00 interval makes the exception a two-hour period, so IntervalTotal
            // reads 2.
            weekly.SetInterval(DateTime.MinValue.AddHours(9), DateTime.MinValue.AddHours(11), IntervalType.Interval_1);
            MPXCalendarException yearly = calendar.addCalendarException();
            yearly.FromDate = new DateTime(2027, 1, 1);
            yearly.ToDate = new DateTime(2030, 1, 1);
            yearly.Units = MPXCalendarException.RecurrenceType.YearlyAdv;
            yearly.YearMonth = 5;
            yearly.MonthWeek = 4;
            yearly.WeekDay = DayOfWeek.Monday;
            MPXCalendarWorkWeek summer = calendar.addCalendarWorkWeek();
            summer.FromDate = new DateTime(2027, 6, 1);
            summer.ToDate = new DateTime(2027, 8, 31);
            summer.Name = "Summer";
            summer.addCalendarHours(6).SetInterval(DateTime.MinValue.AddHours(7), DateTime.MinValue.AddHours(13), IntervalType.Interval_1);
            MPPFile opened = Reopen(lang, plan);

            MPXCalendar read = opened.GetProjectCalendar();
            // Index 0 is the Wednesday holiday from MakePlan, so the two exceptions added here are
            // read at indexes 1 and 2, in the order they were added.
            MPXCalendarException readWeekly = read.Exceptions[1];
            Assert.Equal(MPXCalendarException.RecurrenceType.Weekly, readWeekly.Units);
            Assert.Equal(10, readWeekly.WeekDays);
            Assert.Equal(2, readWeekly.Every);
            Assert.Equal(DateTime.MinValue.AddHours(9), readWeekly.FromTime1);
            Assert.Equal(2, readWeekly.IntervalTotal);
            // Comparing the full occurrence lists checks that the recurrence rule, and not just
            // its fields, gives the same dates.
            Assert.Equal(weekly.getOccurrences(), readWeekly.getOccurrences());
            MPXCalendarException readYearly = read.Exceptions[2];
            Assert.Equal(MPXCalendarException.RecurrenceType.YearlyAdv, readYearly.Units);
            Assert.Equal(yearly.getOccurrences(), readYearly.getOccurrences());
            // No interval was set on the yearly exception, so it must come back as non-working.
            Assert.False(readYearly.IsWorking);
            MPXCalendarWorkWeek readSummer = read.WorkWeeks.Single();
            Assert.Equal("Summer", readSummer.Name);
            Assert.Equal(summer.FromDate, readSummer.FromDate);
            Assert.Equal(summer.ToDate, readSummer.ToDate);
            // The day added as 6 is read at index 5, where its 07:00 to 13:00 interval totals 6
            // hours. Index 1 was never set by the test and reads 8.
            Assert.Equal(6, readSummer.Hours[5].IntervalTotal);
            Assert.Equal(8, readSummer.Hours[1].IntervalTotal);
        }

        [Fact]
        public void TaskCustomFieldsAndResourceFlagsComeBackAsExtendedAttributes()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            Task a = ByName(plan, "A");
            // Each field number set here is read back through a named property: 51 as Text1, 72 as
            // Flag1, 87 as Number1, 106 as Cost1 and 103 as Duration1.
            a.SetField(51, "hello");
            a.SetField(72, "Yes");
            a.SetField(87, "3.5");
            a.SetField(106, "12.5");
            a.SetField(103, "4h");
            // The custom field definition is stored under the same number, 51, as the Text1 value,
            // and its name "Owner" must come back too.
            plan.Task_Custom_Fields[51] = new CustomField { Name = "Owner" };
            ((Resource)plan.AllResources[0]).Flag10 = new MPPBool(plan, true);
            MPPFile opened = Reopen(lang, plan);

            Task read = ByName(opened, "A");
            Assert.Equal("hello", read.Text1);
            Assert.True(read.Flag1.Bool);
            Assert.Equal(3.5m, read.Number1.Number);
            // The cost is compared with the original task's value rather than with the text 12.5.
            Assert.Equal(a.Cost1.Cost, read.Cost1.Cost);
            // Four hours at 600 tenths of a minute per hour gives 2400, and the unit stays hours.
            Assert.Equal(2400, read.Duration1.MppValue);
            Assert.Equal(TimeUnitsEnum.HOURS, read.Duration1.Type);
            Assert.Equal("Owner", ((CustomField)opened.Task_Custom_Fields[51]).Name);
            Resource alice = (Resource)opened.AllResources[0];
            // Only the flag that was set, Flag10, comes back true; Flag1 on the resource stays
            // false.
            Assert.True(alice.Flag10.Bool);
            Assert.False(alice.Flag1.Bool);
        }

        [Fact]
        public void BaselinesComeBackUnderTheirNumbers()
        {
            Lang lang = TestLang.Load();
            MPPFile plan = MakePlan(lang);
            Task a = ByName(plan, "A");
            a.BaselineStart = new MPPDate(plan, Monday.AddHours(8));
            a.BaselineDuration = new MPPDuration(plan, "2d");
            a.Baseline3Start = new MPPDate(plan, Monday.AddDays(7).AddHours(8));
            a.Baseline3Work = new MPPWork(plan, 16m);
            MPPFile opened = Reopen(lang, plan);

            Task read = ByName(opened, "A");
            // The first baseline and baseline 3 each keep their own values.
            Assert.Equal(Monday.AddHours(8), read.BaselineStart.Date);
            Assert.Equal(a.BaselineDuration.MppValue, read.BaselineDuration.MppValue);
            Assert.Equal(Monday.AddDays(7).AddHours(8), read.Baseline3Start.Date);
            Assert.Equal(a.Baseline3Work.MppValue, read.Baseline3Work.MppValue);
            // Baseline 2 was never set, so its start reads DateTime.MinValue instead of borrowing
            // values from another baseline.
            Assert.Equal(DateTime.MinValue, read.Baseline2Start.Date);
        }
    }
}
