/*
 * Exercises MPPFile's scheduling end to end with xUnit. Each test builds its own plan with
 * NewPlan, adds tasks by typed text with Add, then links, moves, recalculates or edits calendars,
 * and checks the resulting dates with AssertDates. No state is shared between tests apart from the
 * read-only Monday start. The assertions show the Standard calendar working Monday to Friday,
 * 08:00–12:00 and 13:00–17:00, eight hours a day, so a two-day task from Monday 08:00 ends Tuesday
 * 17:00. The first group runs whole jobs, and the second pins down the duration, link, calendar
 * and outline rules those jobs rely on.
 */
using System;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using Xunit;

namespace ValdeTra.Tests
{
    /// <summary>
    /// Tasks set by text, links, scheduling, calendars and baselines, on a new project
    /// made as a caller makes it and started on Monday 2024-03-04 08:00 (Standard calendar).
    /// </summary>
    public class ScheduleTests
    {
        /// <summary>
        /// Monday 2024-03-04 at 08:00, the same instant as At(4, 8). It is a read-only value, so
        /// tests share it without affecting one another.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2024, 3, 4, 8, 0, 0);

        /// <summary>
        /// Runs the same three steps a caller runs, in the same order. It returns a new plan on
        /// each call, so no test sees another's tasks or calendars.
        /// </summary>
        private static MPPFile NewPlan()
        {
            MPPFile plan = new MPPFile(TestLang.Load(), true);
            plan.Import();
            plan.SetStartDate(Monday);
            return plan;
        }

        /// <summary>
        /// Appends a task and sets two fields as text, which the first test reads back as Name and
        /// Duration. The duration text goes through the same parser as typed input, so "2d?" yields
        /// an estimate. SetField's result is not checked here; tests that need it assert it
        /// themselves.
        /// </summary>
        private static Task Add(MPPFile plan, string name, string duration)
        {
            Task task = plan.AddTaskAtEnd();
            task.SetField(14, name);
            task.SetField(29, duration);
            return task;
        }

        /// <summary>
        /// Covers March 2024 at whole hours only; for example, At(11, 17) is Monday the 11th at
        /// 17:00. The 30-minute duration case builds its own DateTime.
        /// </summary>
        private static DateTime At(int day, int hour)
        {
            return new DateTime(2024, 3, day, hour, 0, 0);
        }

        /// <summary>
        /// Casts Start and Finish to DateTime before comparing, so both instants must match
        /// exactly.
        /// </summary>
        private static void AssertDates(Task task, DateTime start, DateTime finish)
        {
            Assert.Equal(start, (DateTime)task.Start);
            Assert.Equal(finish, (DateTime)task.Finish);
        }

        // Jobs

        [Fact]
        public void ATaskAddedAtTheEndTakesItsFieldsAsText()
        {
            MPPFile plan = NewPlan();
            // Created before B refers to it, because the calendar field takes a base calendar by
            // name and the test later checks that B holds this same instance.
            MPXCalendar night = plan.AddBaseCalendar("Night");
            Task a = Add(plan, "A", "2d");
            Task b = Add(plan, "B", "1d");

            // Half of A's two days complete gives an actual duration of one day, which is checked
            // below.
            Assert.True(a.SetField(32, "50"));
            Assert.True(b.SetField(17, "Must Start On"));
            // Must Start On with Thursday 08:00 pins B to Thursday 08:00–17:00.
            Assert.True(b.SetField(18, "2024-03-07 08:00"));
            Assert.True(b.SetField(437, "2024-03-20"));
            Assert.True(b.SetField(25, "700"));
            Assert.True(b.SetField(94, "call the client"));
            Assert.True(b.SetField(128, "Fixed Work"));
            // Resolved by name to the Night calendar added above.
            Assert.True(b.SetField(402, "Night"));
            Assert.True(a.SetField(51, "text"));
            Assert.True(a.SetField(87, "3.5"));
            Assert.True(a.SetField(265, "2024-05-01"));
            // Typed "Yes" reads back as true through Flag1.
            Assert.True(a.SetField(72, "Yes"));

            Assert.Equal("A", a.Name);
            Assert.Equal("2 days", a.Duration.ToString());
            Assert.Equal(50M, a.PercentComplete.Percent);
            Assert.Equal("1 day", a.ActualDuration.ToString());
            Assert.Equal(ConstraintTypeEnum.MUST_START_ON, b.ConstraintType.Type);
            AssertDates(b, At(7, 8), At(7, 17));
            Assert.Equal(new DateTime(2024, 3, 20), (DateTime)b.Deadline);
            Assert.Equal(700, b.Priority);
            Assert.Equal("call the client", b.NotesText);
            Assert.Equal(MPPTaskTypeEnum.FIXED_WORK, b.Type.TaskType);
            Assert.Same(night, b.TaskCalendar);
            Assert.Equal("text", a.Text1);
            Assert.Equal("3.5", a.Number1.ToString());
            Assert.Equal(new DateTime(2024, 5, 1), (DateTime)a.Date1);
            Assert.True(a.Flag1.Bool);

            // Switching to manual scheduling resets B's constraint to As Soon As Possible, so the
            // earlier Must Start On is gone.
            Assert.True(b.SetField(1280, "Manually Scheduled"));
            Assert.True(b.IsManual);
            Assert.Equal(ConstraintTypeEnum.AS_SOON_AS_POSSIBLE, b.ConstraintType.Type);
            Assert.True(b.SetField(1280, "Auto Scheduled"));
            Assert.False(b.IsManual);

            // Level 2 places B under A, the row above, and that turns A into a summary.
            Assert.True(b.SetField(85, "2"));
            Assert.Equal(2, b.OutlineLevel);
            Assert.Same(a, b.ParentTask);
            Assert.True(a.Summary.Bool);
        }

        [Fact]
        public void TasksLinkedByAddLinkAndByPredecessorTextFollowTheirPredecessors()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d"), c = Add(plan, "C", "1d");
            // A zero-lag finish-to-start link puts B right after A's Tuesday 17:00 finish, running
            // Wednesday 08:00 to Friday 17:00.
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));

            // Typed predecessors are row 1 with a one-day lag and row 2 plain. Read back, the lag
            // unit is spelled out and the separator becomes a comma.
            Assert.True(c.SetField(47, "1FS+1d;2"));

            Assert.Equal("1FS+1 day,2", c.Predecessors.ToString());
            // A typed link also registers on the predecessor's side.
            Assert.Same(c, a.Successors.RelationForTask(c).RelTask);
            AssertDates(b, At(6, 8), At(8, 17));
            // C waits for the later of its two predecessors. A plus a day gives Thursday 08:00,
            // but B ends Friday 17:00, so C lands on Monday the 11th.
            AssertDates(c, At(11, 8), At(11, 17));
        }

        [Fact]
        public void ALinkThatWouldCloseACycleIsRefused()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d");
            // Makes A, row 1, the predecessor of B.
            b.SetField(47, "1");

            // The two argument orders give different answers for the same pair, so callers must
            // pass the tasks in the right order.
            Assert.True(plan.CheckForCicles(a, b));
            Assert.False(plan.CheckForCicles(b, a));
            // Making B a predecessor of A would close the loop, so the typed value adds no link on
            // either side.
            a.SetField(47, "2");
            Assert.Equal(0, a.Predecessors.Count);
            Assert.Equal(0, b.Successors.Count);
        }

        [Fact]
        public void CalculateProjectSchedulesLinkedTasksOnTheStandardCalendar()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d"), c = Add(plan, "C", "1d");
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            plan.AddLink(b, c, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));

            plan.CalculateProject();

            AssertDates(a, At(4, 8), At(5, 17));
            AssertDates(b, At(6, 8), At(8, 17));
            AssertDates(c, At(11, 8), At(11, 17));
            // Unique ID 0 is the project summary. It spans Monday the 4th 08:00 to Monday the 11th
            // 17:00: 2 + 3 + 1 = six working days.
            Task summary = plan.getTaskByUniqueID(0);
            AssertDates(summary, At(4, 8), At(11, 17));
            Assert.Equal("6 days", summary.Duration.ToString());
            // With a single chain and no other tasks, every task is critical and has zero slack.
            foreach (Task task in new[] { a, b, c })
            {
                Assert.True(task.Critical.Bool);
                Assert.Equal(0, task.TotalSlack.MppValue);
            }

            // A non-working Wednesday moves B and C a day on.
            MPXCalendarException wednesday = plan.GetProjectCalendar().addCalendarException();
            // One date range on the project calendar. Dates change only after the explicit
            // recalculation on the next line.
            wednesday.FromDate = wednesday.ToDate = new DateTime(2024, 3, 6);
            plan.CalculateProject();
            // B still needs three working days: Thursday, Friday and Monday. C follows on Tuesday.
            AssertDates(b, At(7, 8), At(11, 17));
            AssertDates(c, At(12, 8), At(12, 17));

            // A start typed on A becomes a start-no-earlier-than constraint.
            Assert.True(a.SetField(35, "2024-03-05 08:00"));
            Assert.Equal(ConstraintTypeEnum.START_NO_EARLIER_THAN, a.ConstraintType.Type);
            Assert.Equal(At(5, 8), (DateTime)a.ConstraintDate);
            // A now works Tuesday, skips the non-working Wednesday, and finishes Thursday.
            AssertDates(a, At(5, 8), At(7, 17));
        }

        [Fact]
        public void AConstraintTypeChosenBeforeItsDateTakesTheTasksOwnStartOrFinish()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d");
            Task b = Add(plan, "B", "2d");

            // No date is typed, so each constraint date comes from the task's current dates: A's
            // start, Monday 08:00, and B's finish, Tuesday 17:00. Both tasks stay where they were.
            Assert.True(a.SetField(17, "Start No Earlier Than"));
            Assert.True(b.SetField(17, "Must Finish On"));

            Assert.Equal(ConstraintTypeEnum.START_NO_EARLIER_THAN, a.ConstraintType.Type);
            Assert.Equal(At(4, 8), (DateTime)a.ConstraintDate);
            AssertDates(a, At(4, 8), At(5, 17));
            Assert.Equal(ConstraintTypeEnum.MUST_FINISH_ON, b.ConstraintType.Type);
            Assert.Equal(At(5, 17), (DateTime)b.ConstraintDate);
            AssertDates(b, At(4, 8), At(5, 17));
        }

        [Fact]
        public void MovingTheProjectAWeekShiftsEveryDateAWeek()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d");
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            // The constraint, deadline and status date are set before the move so that the move's
            // effect on each can be checked.
            a.SetField(35, "2024-03-05 08:00");
            b.SetField(437, "2024-03-15");
            plan.SetStatusDate(new DateTime(2024, 3, 6));

            // Moves the start seven days on. The constraint date, task dates and deadline shift a
            // week, while the status date stays on the 6th.
            plan.MoveProject(Monday.AddDays(7), true);

            Assert.Equal(Monday.AddDays(7), plan.ProjectHeader.StartDate);
            Assert.Equal(At(12, 8), (DateTime)a.ConstraintDate);
            AssertDates(a, At(12, 8), At(13, 17));
            // B follows A's Wednesday 13th finish with Thursday and Friday, then ends Monday the
            // 18th.
            AssertDates(b, At(14, 8), At(18, 17));
            Assert.Equal(new DateTime(2024, 3, 22), (DateTime)b.Deadline);
            Assert.Equal(new DateTime(2024, 3, 6), plan.ProjectHeader.StatusDate);
        }

        [Fact]
        public void RecurringTasksAndSplitsAreScheduled()
        {
            MPPFile plan = NewPlan();
            ViewData view = plan.Views[plan.DefaultViewName];
            // The recurring inserts go through view data, which is made the active view first.
            plan.ActiveViewData = view;
            RecurringTask meeting = new RecurringTask { Name = "Meet", CalendarName = "Standard", StartDate = Monday, FinishDate = At(18, 8), Duration = 1, DurationType = "5" };
            // The summary goes in at row 0, then one sub-task per listed date goes in from row 1
            // on, each lasting an hour.
            Task summary = view.InsertRecurringSummaryTask(0, meeting);
            view.InsertRecurringSubTasks(summary, 1, new Support.Collections.ArrayList { Monday, At(11, 8), At(18, 8) }, meeting, "1h");
            plan.CalculateProject();

            Assert.True(summary.Summary.Bool);
            Assert.Equal(new[] { "Meet 1", "Meet 2", "Meet 3" }, summary.ChildTasks.Cast<Task>().Select(t => t.Name));
            // The last occurrence, Monday the 18th 08:00–09:00, is also where the summary ends.
            AssertDates(summary.ChildTasks.Cast<Task>().Last(), At(18, 8), At(18, 9));
            AssertDates(summary, At(4, 8), At(18, 9));

            // A fixed-duration task split over Wednesday keeps its working days around the gap.
            Task split = Add(plan, "Split", "4d");
            // The two dates bound the gap: work stops Tuesday 17:00 and resumes Thursday 08:00.
            // The four days therefore fall on Monday–Tuesday and Thursday–Friday, finishing Friday
            // the 8th.
            Assert.True(split.SetField(100, "2024-03-05 17:00"));
            Assert.True(split.SetField(99, "2024-03-07 08:00"));
            AssertDates(split, At(4, 8), At(8, 17));
            // The first working piece holds 16 hours, the two days before the gap.
            Assert.Equal(TimeSpan.FromHours(16), split.GetSplitsArray()[0]);
        }

        [Fact]
        public void BaseCalendarsAreAddedCopiedAndDeleted()
        {
            MPPFile plan = NewPlan();
            MPXCalendar standard = plan.GetProjectCalendar();
            Assert.Equal("Standard", standard.Name);

            MPXCalendar mine = plan.AddBaseCalendar("Mine");
            // Day numbers start at 1 for Sunday, so a new base calendar is off on Sunday and works
            // eight hours on Monday.
            Assert.False(mine.isWorkingDay(1));
            Assert.True(mine.isWorkingDay(2));
            Assert.Equal(8, mine.getCalendarHours(2).IntervalTotal);

            // A copy that works Saturday mornings schedules a task there.
            MPXCalendar copy = plan.AddCopyOfBaseCalendar(standard, "Copy");
            // A fresh copy compares equal to its source until it is edited.
            Assert.True(copy.SameCalendar(standard));
            copy.SetWorkingDay(7, true);
            // Gives Saturday four working hours, 09:00–13:00.
            copy.addCalendarHours(7).SetInterval(new DateTime(1, 1, 1, 9, 0, 0), new DateTime(1, 1, 1, 13, 0, 0), IntervalType.Interval_1);
            Task task = Add(plan, "A", "1d");
            task.SetField(402, "Copy");
            task.SetField(35, "2024-03-08 13:00");
            // One day is eight hours: four on Friday 13:00–17:00 and four on Saturday 09:00–13:00,
            // so the task finishes Saturday 13:00.
            AssertDates(task, At(8, 13), new DateTime(2024, 3, 9, 13, 0, 0));

            // Every second Monday off, then removed again.
            MPXCalendarException mondays = copy.addCalendarException();
            mondays.FromDate = new DateTime(2024, 3, 1);
            mondays.ToDate = new DateTime(2024, 4, 30);
            mondays.Units = MPXCalendarException.RecurrenceType.Weekly;
            // The mask has one bit per DayOfWeek value, and Monday is bit 1.
            mondays.WeekDays = 1 << (int)DayOfWeek.Monday;
            mondays.Every = 2;
            // Occurrences are computed on request after the fields are set. They are compared as
            // day numbers only, so 8 and 22 are April dates.
            mondays.setOccurrences();
            Assert.Equal(new[] { 11, 25, 8, 22 }, mondays.getOccurrences().Select(d => d.Day));
            // The 11th is an occurrence and so is off. The 18th falls between occurrences and
            // works.
            Assert.False(copy.isWorkingDate(At(11, 10)));
            Assert.True(copy.isWorkingDate(At(18, 10)));
            copy.DeleteCalendarException(mondays);
            Assert.True(copy.isWorkingDate(At(11, 10)));

            // Deleting the copy sends the task that used it back to the Standard calendar, as the
            // last assertion shows.
            plan.DeleteBaseCalendar(copy);
            Assert.DoesNotContain(copy, plan.BaseCalendars.Cast<MPXCalendar>());
            Assert.Same(standard, task.TaskCalendar);
        }

        [Fact]
        public void AWorkWeekChangesTheWorkingDaysOfItsDates()
        {
            MPPFile plan = NewPlan();
            // Covers 11 to 17 March only; the weeks around it keep the normal days.
            MPXCalendarWorkWeek week = plan.GetProjectCalendar().addCalendarWorkWeek();
            week.FromDate = new DateTime(2024, 3, 11);
            week.ToDate = new DateTime(2024, 3, 17);
            // Makes every day except 3, Tuesday in this numbering, non-working, so that week has
            // one working day.
            for (int day = 1; day <= 7; day++)
            {
                if (day != 3)
                {
                    week.SetNonWorkingDay(day);
                }
            }

            Task task = Add(plan, "A", "7d");

            // Monday to Friday, the Tuesday of the short week, then Monday 18th.
            AssertDates(task, At(4, 8), At(18, 17));
        }

        [Fact]
        public void SetBaselineCopiesStartFinishAndDurationAndClearRemovesThem()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d");
            // B follows A, so its baseline becomes Wednesday the 6th to Friday the 8th.
            b.SetField(47, "1");

            // Copies the current values. The duration change on the next line does not reach the
            // baseline.
            plan.SetBaseline(false);
            b.SetField(29, "5d");

            Assert.Equal(At(6, 8), (DateTime)b.BaselineStart);
            Assert.Equal(At(8, 17), (DateTime)b.BaselineFinish);
            Assert.Equal("3 days", b.BaselineDuration.ToString());
            Assert.Equal("5 days", b.Duration.ToString());

            // After the clear, the baseline start reads back as DateTime.MinValue.
            plan.SetBaselineAll(true);
            Assert.Equal(DateTime.MinValue, (DateTime)b.BaselineStart);
        }

        [Fact]
        public void AlertsAndEditRulesAnswerForTypedValues()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d");

            // Saturday the 9th and Sunday the 10th are weekend days, Friday the 1st is before the
            // Monday 4th start, and Tuesday the 5th raises no alert.
            Assert.Equal(MPPFile.AlertType.START_ONNONWORKING, a.GetAlertType(35, "2024-03-09 08:00"));
            Assert.Equal(MPPFile.AlertType.FINISH_ONNONWORKING, a.GetAlertType(36, "2024-03-10 17:00"));
            Assert.Equal(MPPFile.AlertType.START_BEFOREPROJECTSTART, a.GetAlertType(35, "2024-03-01 08:00"));
            Assert.Equal(MPPFile.AlertType.NONE, a.GetAlertType(35, "2024-03-05 08:00"));

            // Cancelling the non-working alert keeps the start.
            a.SetAlertResult(MPPFile.AlertType.START_ONNONWORKING, MPPFile.AlertResult.CANCEL);
            // With that alert answered Cancel, the typed start is dropped and no constraint is
            // added.
            a.SetField(35, "2024-03-09 08:00");
            AssertDates(a, At(4, 8), At(5, 17));
            Assert.Equal(ConstraintTypeEnum.AS_SOON_AS_POSSIBLE, a.ConstraintType.Type);

            // The bare check refuses the field. With a screen and the flag, a normal task's
            // duration is editable, but the project summary's is not.
            Assert.False(MPPFile.IsFieldEditable(ClassType.TASK, 29, a));
            Assert.True(MPPFile.IsFieldEditable(ClassType.TASK, 29, a, ScreenTypes.GANTT_CHART, true));
            Assert.False(MPPFile.IsFieldEditable(ClassType.TASK, 29, plan.getTaskByUniqueID(0), ScreenTypes.GANTT_CHART, true));
            Assert.False(MPPFile.IsScreenEditable(ScreenTypes.GANTT_CHART));
            Assert.True(MPPFile.IsScreenEditable(ScreenTypes.GANTT_CHART, true));

            // The corrector turns the double-spaced text into a value IsFieldCorrect accepts,
            // while raw text with a single space is refused.
            Assert.True(plan.IsFieldCorrect(ClassType.TASK, 47, FieldValuesCorrector.GetCorrectPredecessorValue("1  1FS")));
            Assert.False(plan.IsFieldCorrect(ClassType.TASK, 47, "1 1FS"));
        }

        // Rules the jobs rest on

        [Theory]
        [InlineData("2d", "2 days", 9600, 5, 17)]
        [InlineData("4h", "4 hrs", 2400, 4, 12)]
        [InlineData("30m", "30 mins", 300, 4, 8)]
        [InlineData("1w", "1 wk", 24000, 8, 17)]
        [InlineData("1mo", "1 mon", 96000, 29, 17)]
        [InlineData("1.5 days", "1.5 days", 7200, 5, 12)]
        [InlineData("2d?", "2 days?", 9600, 5, 17)]
        public void DurationTextReadsInEachUnitAndPrintsBackTheSameValue(string text, string printed, double tenthsOfMinutes, int finishDay, int finishHour)
        {
            MPPFile plan = NewPlan();
            Task task = Add(plan, "A", text);

            Assert.Equal(printed, task.Duration.ToString());
            // MppValue counts tenths of a minute. For example, 2d is 2 × 8 h × 60 × 10 = 9600, and
            // 1mo is 96000, which is 160 hours or twenty working days ending Friday the 29th.
            Assert.Equal(tenthsOfMinutes, task.Duration.MppValue);
            Assert.Equal(text.EndsWith("?"), task.Duration.Estimated);
            // Parsing the printed text gives the same value back, so ToString round-trips.
            Assert.Equal(tenthsOfMinutes, new MPPDuration(plan, task.Duration.ToString()).MppValue);
            // Only the 30-minute case ends off the hour, at Monday 08:30.
            Assert.Equal(new DateTime(2024, 3, finishDay, finishHour, text == "30m" ? 30 : 0, 0), (DateTime)task.Finish);
        }

        [Fact]
        public void DaysAndWeeksFollowTheProjectsHoursPerDayAndWeek()
        {
            MPPFile plan = NewPlan();
            // Changes how days and weeks convert to hours; the calendar's daily working times stay
            // 08:00–17:00.
            plan.DefaultSettings.DefaultHoursInDay = 6;
            plan.DefaultSettings.DefaultHoursInWeek = 30;

            Task task = Add(plan, "A", "2d");

            Assert.Equal(TimeSpan.FromHours(12), task.Duration.Span());
            Assert.Equal(TimeSpan.FromHours(30), new MPPDuration(plan, "1w").Span());
            // Twelve hours from Monday 08:00 are eight on Monday and four on Tuesday morning,
            // ending at 12:00.
            AssertDates(task, At(4, 8), At(5, 12));
        }

        [Theory]
        [InlineData("3ed", "3 edays", 43200)]
        [InlineData("2 ewks", "2 ewks", 201600)]
        [InlineData("12eh", "12 ehrs", 7200)]
        public void ElapsedDurationTextCountsCalendarTime(string text, string printed, double tenthsOfMinutes)
        {
            // Elapsed units count calendar time at 600 tenths per minute-hour scale: 3ed is 3 × 24
            // h × 600 = 43200, 2 ewks is 14 × 24 h × 600 = 201600, and 12eh is 7200.
            MPPDuration duration = new MPPDuration(NewPlan(), text);

            Assert.True(duration.correct);
            Assert.True(duration.IsElapsed());
            Assert.Equal(printed, duration.ToString());
            Assert.Equal(tenthsOfMinutes, duration.MppValue);
        }

        [Theory]
        [InlineData(29, "xyz")]
        [InlineData(29, "")]
        [InlineData(35, "not a date")]
        [InlineData(18, "31/31/2024")]
        [InlineData(32, "150")]
        [InlineData(25, "high")]
        [InlineData(47, "1;9")]
        public void AnUnreadableValueIsRefusedAndChangesNothing(int field, string value)
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d");
            Task b = Add(plan, "B", "1d");
            // B starts with a predecessor and 50% complete, so the assertions below can show that
            // none of these moved.
            b.SetField(47, "1");
            b.SetField(32, "50");

            // Each value is refused: a missing or unknown duration, text or an impossible month as
            // a date, a percent over 100, a word as a priority, and a predecessor row with no
            // task.
            Assert.False(b.SetField(field, value));

            Assert.Equal("1 day", b.Duration.ToString());
            AssertDates(b, At(6, 8), At(6, 17));
            Assert.Equal(50M, b.PercentComplete.Percent);
            Assert.Equal("1", b.Predecessors.ToString());
            Assert.Equal(ConstraintTypeEnum.AS_SOON_AS_POSSIBLE, b.ConstraintType.Type);
        }

        [Fact]
        public void WorkingTimeSkipsTheWeekendAndANonWorkingException()
        {
            MPPFile plan = NewPlan();
            Task task = Add(plan, "A", "4d");
            // The typed start is Thursday the 7th, and the weekend is skipped.
            task.SetField(35, "2024-03-07 08:00");

            // Thursday, Friday, Monday, Tuesday.
            AssertDates(task, At(7, 8), At(12, 17));

            MPXCalendarException monday = plan.GetProjectCalendar().addCalendarException();
            monday.FromDate = monday.ToDate = new DateTime(2024, 3, 11);
            plan.CalculateProject();
            // With Monday the 11th off, the fourth day moves to Wednesday the 13th.
            AssertDates(task, At(7, 8), At(13, 17));
            // From Friday 13:00 to Tuesday 08:00, only Friday afternoon works: four hours, or 240
            // minutes.
            Assert.Equal(240, plan.GetProjectCalendar().getDurationInMinutes(At(8, 13), At(12, 8)).Duration);

            // Four working hours back from Tuesday 10:00: two that morning, two from Monday's end.
            MPXCalendar calendar = plan.GetProjectCalendar();
            Assert.Equal(At(4, 15), calendar.GetDateNegative(At(5, 10), -240));
            // With Monday a morning only, the walk back ends inside that one interval.
            calendar.addCalendarHours(2).SetInterval(new DateTime(1, 1, 1, 8, 0, 0), new DateTime(1, 1, 1, 12, 0, 0), IntervalType.Interval_1);
            DateTime back = DateTime.MinValue;
            // The walk runs on a background thread joined with a ten-second limit, so a walk that
            // never returns fails the test instead of holding the run.
            var walk = new System.Threading.Thread(() => back = calendar.GetDateNegative(At(5, 10), -240)) { IsBackground = true };
            walk.Start();
            Assert.True(walk.Join(TimeSpan.FromSeconds(10)));
            // Two hours come from Tuesday 08:00–10:00 and two more back from Monday 12:00, ending
            // at 10:00.
            Assert.Equal(At(4, 10), back);
        }

        [Theory]
        [InlineData(RelationEnum.FINISH_START, "1d", 7, 8, 11, 17)]
        [InlineData(RelationEnum.FINISH_START, "4h", 6, 13, 11, 12)]
        [InlineData(RelationEnum.FINISH_START, "-1d", 5, 8, 7, 17)]
        [InlineData(RelationEnum.FINISH_START, "2ed", 8, 8, 12, 17)]
        [InlineData(RelationEnum.START_START, "1d", 5, 8, 7, 17)]
        [InlineData(RelationEnum.FINISH_FINISH, "2d", 5, 8, 7, 17)]
        [InlineData(RelationEnum.START_FINISH, "4d", 5, 8, 7, 17)]
        public void EachLinkTypeWithALagPlacesTheSuccessor(RelationEnum type, string lag, int startDay, int startHour, int finishDay, int finishHour)
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d");

            // A runs Monday 08:00 to Tuesday 17:00, and B needs three days. With FS+4h, B starts
            // Wednesday 13:00 after the midday gap and ends Monday 12:00. FS+2ed adds 48 calendar
            // hours to Tuesday 17:00, reaching Thursday 17:00, so B starts Friday 08:00. SF+4d
            // sets B's finish four days after A's start, Thursday 17:00.
            plan.AddLink(a, b, type, new MPPDuration(plan, lag));
            plan.CalculateProject();

            AssertDates(b, At(startDay, startHour), At(finishDay, finishHour));
        }

        [Fact]
        public void APercentLagTypedAsTextIsThatShareOfThePredecessor()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "1d");

            // Half of A's two days is stored and printed as a one-day lag, so B starts Thursday
            // after Wednesday's lag day.
            Assert.True(b.SetField(47, "1FS+50%"));

            Assert.Equal("1FS+1 day", b.Predecessors.ToString());
            AssertDates(b, At(7, 8), At(7, 17));
        }

        [Fact]
        public void CalculateProjectRefusesACycleWithAWarning()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "2d"), b = Add(plan, "B", "3d");
            plan.AddLink(a, b, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            plan.AddLink(b, a, RelationEnum.FINISH_START, new MPPDuration(plan, "0d"));
            string warning = null;
            // Captures only the message key; the arguments are ignored.
            plan.ShowWarning = (key, args) => warning = key;

            plan.CalculateProject();

            Assert.Equal("kWarning_Circular_Relationship", warning);
        }

        [Fact]
        public void ASummaryRollsUpItsSubtasksAndTheirEstimateAndALooseTaskHasSlack()
        {
            MPPFile plan = NewPlan();
            Task summary = Add(plan, "S", "1d");
            Task a = Add(plan, "A", "2d?"), b = Add(plan, "B", "3d");
            a.SetField(85, "2");
            b.SetField(85, "2");
            // A and B go under S, and B's typed predecessor 2 is A's row.
            b.SetField(47, "2");
            Task loose = Add(plan, "X", "1d");

            Assert.True(summary.Summary.Bool);
            // S spans A on Monday–Tuesday and B on Wednesday–Friday.
            AssertDates(summary, At(4, 8), At(8, 17));
            // An estimated subtask makes the summary's duration an estimate too.
            Assert.Equal("5 days?", summary.Duration.ToString());
            // X takes only Monday while the project runs to Friday, which leaves four days of
            // slack.
            Assert.Equal("4 days", loose.TotalSlack.ToString());
            Assert.False(loose.Critical.Bool);
            Assert.True(b.Critical.Bool);
        }

        [Fact]
        public void ATypedOutlineLevelMovesOneLevelAtATime()
        {
            MPPFile plan = NewPlan();
            Task a = Add(plan, "A", "1d"), b = Add(plan, "B", "1d"), c = Add(plan, "C", "1d");
            // B sits under A at level 2.
            b.SetField(85, "2");

            // A typed 4 is accepted but lands at level 2, no deeper than B above it.
            Assert.True(c.SetField(85, "4"));
            Assert.Equal(2, c.OutlineLevel);
            Assert.Same(a, c.ParentTask);

            // Back at level 1, the parent becomes the project summary, unique ID 0.
            Assert.True(c.SetField(85, "1"));
            Assert.Equal(1, c.OutlineLevel);
            Assert.Same(plan.getTaskByUniqueID(0), c.ParentTask);
        }

        [Fact]
        public void CalendarExceptionsAndHoursKeepTheirIndexAndDayRange()
        {
            MPPFile plan = NewPlan();
            MPXCalendar calendar = plan.GetProjectCalendar();
            MPXCalendarException last = calendar.addCalendarException();
            // Inserting at 0 puts the new exception first and shifts the earlier one to index 1.
            MPXCalendarException first = calendar.addCalendarException(0);

            Assert.Same(first, calendar.Exceptions[0]);
            Assert.Equal(0, first.Index);
            Assert.Equal(1, last.Index);

            Assert.Equal(7, calendar.addCalendarHours(7).Day);
            // Days run from 1 to 7, so 8 throws.
            Assert.Throws<MPXException>(() => calendar.addCalendarHours(8));
        }
    }
}
