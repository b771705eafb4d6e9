/*
 * Converts the plan to and from MSPDI XML. Export builds one XElement tree under the Project root,
 * with one WriteXml method per calendar, task, resource and assignment. All of them turn model
 * values into element text through AddXml and XmlText, so a null, empty or unset value leaves its
 * element out. Import loads the document, clears the template's tasks, resources, assignments and
 * calendars, then reads project settings, calendars, resources, tasks, assignments and links in
 * that order, because later steps look up what earlier ones created or set. Both sides share the
 * same conventions: lengths in tenths of a minute, costs in hundredths, and duration formats with
 * 32 added for an estimate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The plan as an MSPDI document (the XML form of a project plan, namespace
    /// http://schemas.microsoft.com/project): the project's properties, then Calendars, Tasks,
    /// Resources and Assignments, each element in the order of the schema's sequence. Only
    /// values the model holds are written. Dates are written as yyyy-MM-ddTHH:mm:ss, times of
    /// day as HH:mm:ss, durations and work as PT#H#M#S, costs in hundredths, rates per hour,
    /// units as a fraction (1 = 100%).
    /// </summary>
    public partial class MPPFile
    {
        /// <summary>
        /// Every element the writer creates is in this namespace. The reader instead takes the
        /// namespace from the root it loads, so a document in another namespace, or in none, is
        /// read the same way.
        /// </summary>
        private static readonly XNamespace MSPDI = "http://schemas.microsoft.com/project";

        /// <summary>
        /// The resource unique ID of an assignment without a resource.
        /// </summary>
        private const int XML_NO_RESOURCE = -65535;

        /// <summary>
        /// A task field as an MSPDI FieldID: this base plus the field id of Task.MPPConst (Text1,
        /// 51, is 188743731).
        /// </summary>
        private const int XML_TASK_FIELD_BASE = 0x0B400000;

        /// <summary>
        /// A resource field as an MSPDI FieldID: this base plus the field's number. Resource
        /// Flag1 to Flag20 are the numbers of XML_RESOURCE_FLAGS.
        /// </summary>
        private const int XML_RESOURCE_FIELD_BASE = 0x0C400000;
        /// <summary>
        /// Position i in this table belongs to resource flag i + 1. Writing adds the entry to
        /// XML_RESOURCE_FIELD_BASE. Reading turns a FieldID back into a position with Array.IndexOf
        /// after subtracting the base, and skips a FieldID that is not in the table.
        /// </summary>
        private static readonly int[] XML_RESOURCE_FLAGS =
        {
            0x7F, 0x80, 0x81, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87, 0x7E,
            0xC3, 0xC4, 0xC5, 0xC6, 0xC7, 0xC8, 0xC9, 0xCA, 0xCB, 0xCC,
        };

        /// <summary>
        /// The task custom fields written as extended attributes.
        /// </summary>
        private static readonly Regex XmlCustomField = new Regex(@"^(Text|Start|Finish|Date|Duration|Cost|Number|Flag)\d+$");

        #region Xml write

        /// <summary>
        /// Writes the plan to the stream as an MSPDI document in UTF-8.
        /// </summary>
        internal void ExportToXML(Stream stream)
        {
            // The children of Project are added in the order the schema's sequence expects. Each
            // AddXml call drops an empty value, so the order holds for whatever subset is actually
            // written.
            XElement project = new XElement(MSPDI + "Project");
            ProjectHeader header = ProjectHeader;
            // Name takes Project, which the reader sets from the title (or Name) together with the
            // file name, so a plan read from MSPDI writes the same text back here.
            AddXml(project, "Name", Project);
            AddXml(project, "Title", header.ProjectTab);
            AddXml(project, "Subject", header.Subject);
            AddXml(project, "Author", header.Author);
            AddXmlDate(project, "CreationDate", header.DateCreated);
            AddXmlDate(project, "LastSaved", header.DateLastUpdated);
            AddXmlDate(project, "StartDate", header.StartDate);
            AddXmlDate(project, "FinishDate", header.FinishDate);
            AddXml(project, "FYStartDate", header.FiscalYear);
            AddXml(project, "CurrencyDigits", CurrencySettings.CurrencyDigits);
            AddXml(project, "CurrencySymbol", CurrencySettings.CurrencySymbol);
            AddXml(project, "CurrencyCode", CurrencySettings.getCurrencyName());
            AddXml(project, "CurrencySymbolPosition", CurrencySettings.SymbolPosition);
            // GetProjectCalendar is consulted only when the header names a calendar. With no
            // calendar named, CalendarUID is left out and the reader keeps the template's project
            // calendar.
            MPXCalendar projectCalendar = header.Calendar != null ? GetProjectCalendar() : null;
            if (projectCalendar != null)
            {
                AddXml(project, "CalendarUID", projectCalendar.UniqueID);
            }
            // XmlTime writes only the time of day, e.g. a default start at 8:00 becomes
            // "08:00:00"; ReadXmlProject turns it back into 480 minutes.
            AddXml(project, "DefaultStartTime", XmlTime(DateTimeSettings.DefaultStartTimeAsDate));
            AddXml(project, "DefaultFinishTime", XmlTime(DateTimeSettings.DefaultEndTimeAsDate));
            // Hours become whole minutes, e.g. 8 hours as 480 and 7.5 hours as 450; the reader
            // divides by 60.0 to get hours back.
            AddXml(project, "MinutesPerDay", (int)Math.Round(DefaultSettings.DefaultHoursInDay * 60));
            AddXml(project, "MinutesPerWeek", (int)Math.Round(DefaultSettings.DefaultHoursInWeek * 60));
            AddXml(project, "DaysPerMonth", DefaultSettings.DefaultDaysPerMonth);
            AddXml(project, "DefaultTaskType", (int)DefaultSettings.DefaultTaskType);
            // Without Options, DurationFormat and WorkFormat are not written, and the reader then
            // keeps the units of the Options it creates.
            if (Options != null)
            {
                AddXml(project, "DurationFormat", MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits));
                AddXml(project, "WorkFormat", MPPUtility.getWorkUnits(Options.Schedule.WorkTypeUnits));
            }
            AddXml(project, "WeekStartDay", header.WeekStartDay);
            AddXmlDate(project, "StatusDate", header.StatusDate);
            // A bool goes through XmlText and is written as 1 or 0; XmlBoolValue accepts 1 or
            // true, in any case, as true.
            AddXml(project, "NewTasksAreManual", DefaultSettings.DefaultTaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED);

            // The custom fields that tasks use or that have a name.
            XElement attributes = new XElement(MSPDI + "ExtendedAttributes");
            // The ExtendedAttributes list must come before the tasks that refer to it. A field is
            // declared here when any task holds a value in it or when it has an alias.
            foreach (KeyValuePair<int, string> field in XmlCustomFields())
            {
                CustomField custom = Task_Custom_Fields.ContainsKey(field.Key) ? Task_Custom_Fields[field.Key] as CustomField : null;
                // This scans every non-null task for each custom field. A value counts only when
                // XmlCustomValue returns text, so a field that is off, zero or empty in every task
                // is declared only if it has a name.
                bool used = AllTasks.Cast<Task>().Any(t => !t.IsNull && XmlCustomValue(MPPFields.GetTaskPropertyValue(field.Key, t)) != null);
                if (used || (custom != null && !String.IsNullOrEmpty(custom.Name)))
                {
                    XElement attribute = new XElement(MSPDI + "ExtendedAttribute");
                    AddXml(attribute, "FieldID", XML_TASK_FIELD_BASE + field.Key);
                    AddXml(attribute, "FieldName", field.Value);
                    // When the field has no CustomField or an empty name, AddXml drops the null or
                    // empty value and no Alias is written. ReadXmlProject ignores an empty alias.
                    AddXml(attribute, "Alias", custom != null ? custom.Name : null);
                    attributes.Add(attribute);
                }
            }
            // A resource flag is declared only when at least one non-null resource has it on. Its
            // FieldName is Flag1 to Flag20 by table position, and it carries no alias.
            for (int i = 0; i < XML_RESOURCE_FLAGS.Length; i++)
            {
                if (AllResources.Cast<Resource>().Any(r => !r.IsNull && XmlResourceFlag(r, i)))
                {
                    XElement attribute = new XElement(MSPDI + "ExtendedAttribute");
                    AddXml(attribute, "FieldID", XML_RESOURCE_FIELD_BASE + XML_RESOURCE_FLAGS[i]);
                    AddXml(attribute, "FieldName", "Flag" + (i + 1));
                    attributes.Add(attribute);
                }
            }
            project.Add(attributes);

            // XmlCalendars puts base calendars first, so each BaseCalendarUID in a derived
            // calendar refers to a calendar that appears earlier in the list.
            XElement calendars = new XElement(MSPDI + "Calendars");
            foreach (MPXCalendar calendar in XmlCalendars())
            {
                calendars.Add(WriteXmlCalendar(calendar));
            }
            project.Add(calendars);

            // Null tasks are written too, as UID, ID and IsNull only, so blank rows keep their IDs
            // when the file is read back.
            XElement tasks = new XElement(MSPDI + "Tasks");
            foreach (Task task in AllTasks)
            {
                tasks.Add(WriteXmlTask(task));
            }
            project.Add(tasks);

            XElement resources = new XElement(MSPDI + "Resources");
            foreach (Resource resource in AllResources)
            {
                resources.Add(WriteXmlResource(resource));
            }
            project.Add(resources);

            // Assignments are collected by walking each task's ResourceAssignments, so they follow
            // the order of the tasks; an assignment not listed under any task in AllTasks is not
            // written.
            XElement assignments = new XElement(MSPDI + "Assignments");
            foreach (Task task in AllTasks)
            {
                foreach (ResourceAssignment assignment in task.ResourceAssignments)
                {
                    assignments.Add(WriteXmlAssignment(assignment));
                }
            }
            project.Add(assignments);

            // UTF8Encoding(false) writes no byte-order mark. Indent only changes whitespace, which
            // the reader ignores.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            // Disposing the writer flushes the document into the stream. With the default
            // XmlWriterSettings.CloseOutput of false, the stream itself stays open for the caller.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                new XDocument(new XDeclaration("1.0", "utf-8", "yes"), project).Save(writer);
            }
        }

        /// <summary>
        /// The calendars of the file, base calendars first (a derived calendar names its base),
        /// each once: those of Calendars and any base calendar not listed there.
        /// </summary>
        private List<MPXCalendar> XmlCalendars()
        {
            // Contains prevents duplicates, so a calendar held in both BaseCalendars and Calendars
            // is written once, in the position where it is first found.
            List<MPXCalendar> list = new List<MPXCalendar>();
            foreach (MPXCalendar calendar in BaseCalendars)
            {
                if (!list.Contains(calendar))
                    list.Add(calendar);
            }
            foreach (MPXCalendar calendar in Calendars)
            {
                if (!list.Contains(calendar))
                    list.Add(calendar);
            }
            // OrderBy is a stable sort, so the order within base and derived calendars stays as
            // collected while every base calendar moves ahead of every derived one.
            return list.OrderBy(c => c.IsBaseCalendar ? 0 : 1).ToList();
        }

        private XElement WriteXmlCalendar(MPXCalendar calendar)
        {
            XElement xml = new XElement(MSPDI + "Calendar");
            AddXml(xml, "UID", calendar.UniqueID);
            AddXml(xml, "Name", calendar.Name);
            AddXml(xml, "IsBaseCalendar", calendar.IsBaseCalendar);
            // A base calendar's own BaseCalendar is ignored. It gets BaseCalendarUID -1, which
            // XmlIsBaseCalendar also treats as a base calendar when IsBaseCalendar is missing.
            MPXCalendar baseCalendar = calendar.IsBaseCalendar ? null : calendar.BaseCalendar;
            AddXml(xml, "BaseCalendarUID", baseCalendar != null ? baseCalendar.UniqueID : -1);

            // A derived calendar lists only the days whose hours are its own; the others follow
            // its base calendar.
            XElement weekDays = new XElement(MSPDI + "WeekDays");
            // Days 0 to 6 of Hours become DayType 1 to 7; the reader passes DayType directly to
            // addCalendarHours and SetWorkingDay.
            for (int day = 0; day < 7; day++)
            {
                MPXCalendarHours hours = calendar.Hours[day];
                // The skip applies only to a derived calendar. A day marked DEFAULT, or one whose
                // hours equal the base calendar's, is left out, and the reader then uses the base
                // calendar's hours for it.
                if (baseCalendar != null && (calendar.Days[day] == MPXCalendar.DEFAULT || SameXmlHours(hours, baseCalendar.Hours[day])))
                {
                    continue;
                }
                weekDays.Add(WriteXmlWeekDay(day + 1, hours));
            }
            xml.Add(weekDays);

            // The Exceptions element is written even when the calendar has none. Its presence
            // tells ReadXmlCalendar not to treat DayType 0 week days as exceptions in the old
            // form.
            XElement exceptions = new XElement(MSPDI + "Exceptions");
            foreach (MPXCalendarException exception in calendar.Exceptions)
            {
                exceptions.Add(WriteXmlException(exception));
            }
            xml.Add(exceptions);

            // A work week lists only the days whose hours differ from those of its calendar.
            XElement workWeeks = new XElement(MSPDI + "WorkWeeks");
            foreach (MPXCalendarWorkWeek week in calendar.WorkWeeks)
            {
                XElement xmlWeek = new XElement(MSPDI + "WorkWeek");
                xmlWeek.Add(WriteXmlTimePeriod(week.FromDate, week.ToDate));
                AddXml(xmlWeek, "Name", week.SaveName);
                XElement days = new XElement(MSPDI + "WeekDays");
                for (int day = 0; day < 7; day++)
                {
                    // A work week day is written only where its hours differ from the calendar's
                    // own week, so a work week that matches the calendar writes an empty WeekDays.
                    if (!SameXmlHours(week.Hours[day], calendar.Hours[day]))
                    {
                        days.Add(WriteXmlWeekDay(day + 1, week.Hours[day]));
                    }
                }
                xmlWeek.Add(days);
                workWeeks.Add(xmlWeek);
            }
            xml.Add(workWeeks);
            return xml;
        }

        private XElement WriteXmlWeekDay(int dayType, MPXCalendarHours hours)
        {
            XElement xml = new XElement(MSPDI + "WeekDay");
            AddXml(xml, "DayType", dayType);
            // A day counts as working only when it has hours with a positive IntervalTotal.
            // Otherwise DayWorking is 0 and no WorkingTimes follow, and ReadXmlWorkingTimes leaves
            // that day without intervals.
            AddXml(xml, "DayWorking", hours != null && hours.IntervalTotal > 0);
            if (hours != null && hours.IntervalTotal > 0)
            {
                xml.Add(WriteXmlWorkingTimes(hours));
            }
            return xml;
        }

        /// <summary>
        /// An exception in the form of the Exceptions element: its period, occurrences, name,
        /// recurrence (type, period, days of week, month item and position, month, month day)
        /// and hours.
        /// </summary>
        private XElement WriteXmlException(MPXCalendarException exception)
        {
            XElement xml = new XElement(MSPDI + "Exception");
            // The range always comes from TimePeriod. Occurrences holds the count computed by
            // getOccurrences, and the reader recomputes it with setOccurrences instead of reading
            // it.
            AddXml(xml, "EnteredByOccurrences", false);
            xml.Add(WriteXmlTimePeriod(exception.FromDate, exception.ToDate));
            AddXml(xml, "Occurrences", exception.getOccurrences().Count());
            AddXml(xml, "Name", exception.SaveName);
            // Recurrence codes: Weekly 6, Monthly 4, MonthlyAdv 5, Yearly 2, YearlyAdv 3, anything
            // else 1. ReadXmlException maps the same codes back and reads any unlisted code as
            // Daily.
            switch (exception.Units)
            {
                case MPXCalendarException.RecurrenceType.Weekly:
                    AddXml(xml, "Type", 6);
                    AddXml(xml, "Period", exception.Every);
                    AddXml(xml, "DaysOfWeek", exception.WeekDays);
                    break;
                case MPXCalendarException.RecurrenceType.Monthly:
                    AddXml(xml, "Type", 4);
                    AddXml(xml, "Period", exception.Every);
                    // Only the day of the month is written. The reader stores it as that day in
                    // January of year 1, so the month and year of MonthDay are not carried over.
                    AddXml(xml, "MonthDay", exception.MonthDay.Day);
                    break;
                case MPXCalendarException.RecurrenceType.MonthlyAdv:
                    AddXml(xml, "Type", 5);
                    AddXml(xml, "Period", exception.Every);
                    // The weekday is shifted by 3, so Sunday (0) is 3 and Saturday (6) is 9. The
                    // reader clamps MonthItem to 3..9 before subtracting 3.
                    AddXml(xml, "MonthItem", (int)exception.WeekDay + 3);
                    AddXml(xml, "MonthPosition", exception.MonthWeek);
                    break;
                case MPXCalendarException.RecurrenceType.Yearly:
                    AddXml(xml, "Type", 2);
                    // Month is zero-based here: January (1) is written as 0, and the reader adds
                    // 1.
                    AddXml(xml, "Month", exception.YearDate.Month - 1);
                    AddXml(xml, "MonthDay", exception.YearDate.Day);
                    break;
                case MPXCalendarException.RecurrenceType.YearlyAdv:
                    AddXml(xml, "Type", 3);
                    AddXml(xml, "MonthItem", (int)exception.WeekDay + 3);
                    AddXml(xml, "MonthPosition", exception.MonthWeek);
                    AddXml(xml, "Month", exception.YearMonth - 1);
                    break;
                default:
                    AddXml(xml, "Type", 1);
                    AddXml(xml, "Period", exception.Every);
                    break;
            }
            AddXml(xml, "DayWorking", exception.IsWorking);
            if (exception.IsWorking)
            {
                // An exception is itself an MPXCalendarHours, so its working times are written the
                // same way as a week day's.
                xml.Add(WriteXmlWorkingTimes(exception));
            }
            return xml;
        }

        private XElement WriteXmlTimePeriod(DateTime from, DateTime to)
        {
            XElement xml = new XElement(MSPDI + "TimePeriod");
            AddXmlDate(xml, "FromDate", from.Date);
            // FromDate is cut to midnight and ToDate moves to 23:59 of its own day. For example,
            // an exception ending on day D at 14:00 is written with a ToDate of D at 23:59:00, so
            // the last day counts in full.
            AddXmlDate(xml, "ToDate", to.Date.AddDays(1).AddMinutes(-1));
            return xml;
        }

        private XElement WriteXmlWorkingTimes(MPXCalendarHours hours)
        {
            XElement xml = new XElement(MSPDI + "WorkingTimes");
            AddXmlWorkingTime(xml, hours.Interval1, hours.FromTime1, hours.ToTime1);
            AddXmlWorkingTime(xml, hours.Interval2, hours.FromTime2, hours.ToTime2);
            AddXmlWorkingTime(xml, hours.Interval3, hours.FromTime3, hours.ToTime3);
            return xml;
        }

        private void AddXmlWorkingTime(XElement parent, double interval, DateTime from, DateTime to)
        {
            // An interval of zero is skipped, and the remaining ones are written in order. If
            // intervals 1 and 3 are set, two WorkingTime elements are written, and the reader
            // stores them as intervals 1 and 2.
            if (interval > 0)
            {
                parent.Add(new XElement(MSPDI + "WorkingTime",
                    new XElement(MSPDI + "FromTime", XmlTime(from)),
                    new XElement(MSPDI + "ToTime", XmlTime(to))));
            }
        }

        /// <summary>
        /// True when both days have the same working times (or are both the same object).
        /// </summary>
        private static bool SameXmlHours(MPXCalendarHours a, MPXCalendarHours b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null)
                return false;
            // Days count as equal only when all three from/to pairs and IntervalTotal match. Two
            // nulls are equal through ReferenceEquals, while one null and one set day are not.
            return a.FromTime1 == b.FromTime1 && a.ToTime1 == b.ToTime1 && a.FromTime2 == b.FromTime2 && a.ToTime2 == b.ToTime2 &&
                   a.FromTime3 == b.FromTime3 && a.ToTime3 == b.ToTime3 && a.IntervalTotal == b.IntervalTotal;
        }

        private XElement WriteXmlTask(Task task)
        {
            XElement xml = new XElement(MSPDI + "Task");
            AddXml(xml, "UID", task.UniqueID);
            // A null task writes only UID, ID and IsNull. ReadXmlTask then gives it the fixed
            // defaults of its own null branch.
            if (task.IsNull)
            {
                AddXml(xml, "ID", task.ID);
                AddXml(xml, "IsNull", true);
                return xml;
            }
            AddXml(xml, "GUID", task.GUID.ToString());
            AddXml(xml, "ID", task.ID);
            AddXml(xml, "Name", task.Name);
            AddXml(xml, "Active", task.Active);
            // Manual is left out when TaskMode is null, and the reader then takes the task as auto
            // scheduled.
            if (task.TaskMode != null)
            {
                AddXml(xml, "Manual", task.TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED);
            }
            if (task.Type != null)
            {
                AddXml(xml, "Type", (int)task.Type.TaskType);
            }
            AddXml(xml, "IsNull", false);
            AddXml(xml, "CreateDate", task.Created);
            AddXml(xml, "Contact", task.Contact);
            AddXml(xml, "WBS", task.WBS);
            AddXml(xml, "OutlineNumber", task.OutlineNumber);
            AddXml(xml, "OutlineLevel", task.OutlineLevel);
            AddXml(xml, "Priority", task.Priority);
            AddXml(xml, "Start", task.Start);
            AddXml(xml, "Finish", task.Finish);
            AddXml(xml, "Duration", task.Duration);
            // A manual task writes its dates and duration twice. On reading, ManualStart,
            // ManualFinish and ManualDuration replace the plain values when present.
            if (task.IsManual)
            {
                AddXml(xml, "ManualStart", task.Start);
                AddXml(xml, "ManualFinish", task.Finish);
                AddXml(xml, "ManualDuration", task.Duration);
            }
            // DurationFormat follows Duration so the reader can rebuild the units and the estimate
            // flag; the PT text alone holds only the length.
            if (task.Duration != null)
            {
                AddXml(xml, "DurationFormat", XmlDurationFormat(task.Duration));
            }
            AddXml(xml, "Work", task.Work);
            AddXml(xml, "Stop", task.Stop);
            AddXml(xml, "Resume", task.Resume);
            AddXml(xml, "EffortDriven", task.EffortDriven);
            AddXml(xml, "Recurring", task.Recurring);
            AddXml(xml, "OverAllocated", task.Overallocated);
            // Estimated is written as 0 when the task has no duration.
            AddXml(xml, "Estimated", task.Duration != null && task.Duration.Estimated);
            AddXml(xml, "Milestone", task.Milestone);
            AddXml(xml, "Summary", task.Summary);
            AddXml(xml, "Critical", task.Critical);
            AddXml(xml, "EarlyStart", task.EarlyStart);
            AddXml(xml, "EarlyFinish", task.EarlyFinish);
            AddXml(xml, "LateStart", task.LateStart);
            AddXml(xml, "LateFinish", task.LateFinish);
            // Slack is written as a plain number of tenths of a minute, not in PT form. The reader
            // builds FreeSlack in the task's duration format and TotalSlack in days.
            AddXmlTenths(xml, "FreeSlack", task.FreeSlack);
            AddXmlTenths(xml, "TotalSlack", task.TotalSlack);
            AddXml(xml, "FixedCost", task.FixedCost);
            if (task.FixedCostAccrual != null)
            {
                AddXml(xml, "FixedCostAccrual", (int)task.FixedCostAccrual.AccrueAt);
            }
            AddXml(xml, "PercentComplete", task.PercentComplete);
            AddXml(xml, "PercentWorkComplete", task.PercentWorkComplete);
            AddXml(xml, "Cost", task.Cost);
            AddXml(xml, "OvertimeCost", task.OvertimeCost);
            AddXml(xml, "OvertimeWork", task.OvertimeWork);
            AddXml(xml, "ActualStart", task.ActualStart);
            AddXml(xml, "ActualFinish", task.ActualFinish);
            AddXml(xml, "ActualDuration", task.ActualDuration);
            AddXml(xml, "ActualCost", task.ActualCost);
            AddXml(xml, "ActualWork", task.ActualWork);
            AddXml(xml, "RemainingDuration", task.RemainingDuration);
            AddXml(xml, "RemainingCost", task.RemainingCost);
            AddXml(xml, "RemainingWork", task.RemainingWork);
            if (task.ConstraintType != null)
            {
                AddXml(xml, "ConstraintType", (int)task.ConstraintType.Type);
            }
            // -1 stands for no task calendar; the reader treats any negative CalendarUID as null.
            AddXml(xml, "CalendarUID", task.TaskCalendar != null ? task.TaskCalendar.UniqueID : -1);
            AddXml(xml, "ConstraintDate", task.ConstraintDate);
            AddXml(xml, "Deadline", task.Deadline);
            if (task.LevelingDelay != null)
            {
                AddXmlTenths(xml, "LevelingDelay", task.LevelingDelay);
                AddXml(xml, "LevelingDelayFormat", XmlDurationFormat(task.LevelingDelay));
            }
            AddXml(xml, "Hyperlink", task.Hyperlink);
            AddXml(xml, "HyperlinkAddress", task.HyperlinkAddress);
            AddXml(xml, "HyperlinkSubAddress", task.HyperlinkSubAddress);
            AddXml(xml, "IgnoreResourceCalendar", task.IgnoreResourceCalendar);
            AddXml(xml, "Notes", task.NotesText);
            AddXml(xml, "HideBar", task.HideBar);
            AddXml(xml, "Rollup", task.Rollup);
            AddXml(xml, "PhysicalPercentComplete", task.PhysicalPercentComplete);
            if (task.EarnedValueMethod != null)
            {
                // The method is mapped by name, so the text of task.EarnedValueMethod must equal a
                // member name of MPPEarnedValueMethodEnum, or Enum.Parse throws.
                AddXml(xml, "EarnedValueMethod", (int)(MPPEarnedValueMethodEnum)Enum.Parse(typeof(MPPEarnedValueMethodEnum), task.EarnedValueMethod.ToString()));
            }
            foreach (MPPRelation relation in task.Predecessors)
            {
                XElement link = new XElement(MSPDI + "PredecessorLink");
                // Links are written on the successor and name the predecessor by UniqueID.
                // ReadXmlLinks resolves them only after every task exists, so a link may point
                // forward in the list.
                AddXml(link, "PredecessorUID", relation.RelTask.UniqueID);
                AddXml(link, "Type", (int)relation.Type);
                // The lag is written as rounded tenths of a minute, with its units and estimate
                // flag in LagFormat, e.g. one day of eight hours as 4800.
                AddXml(link, "LinkLag", (int)Math.Round(relation.Duration.MppValue));
                AddXml(link, "LagFormat", XmlDurationFormat(relation.Duration));
                xml.Add(link);
            }
            foreach (KeyValuePair<int, string> field in XmlCustomFields())
            {
                object value = MPPFields.GetTaskPropertyValue(field.Key, task);
                // Values that are off, zero, empty or unset give null here and are not written, so
                // a task lists only the custom fields it actually uses.
                string text = XmlCustomValue(value);
                if (text != null)
                {
                    XElement attribute = new XElement(MSPDI + "ExtendedAttribute");
                    AddXml(attribute, "FieldID", XML_TASK_FIELD_BASE + field.Key);
                    AddXml(attribute, "Value", text);
                    // Only duration fields also carry DurationFormat; XmlCustomFieldValue falls
                    // back to the default duration units when it is missing.
                    if (value is MPPDuration)
                    {
                        AddXml(attribute, "DurationFormat", XmlDurationFormat((MPPDuration)value));
                    }
                    xml.Add(attribute);
                }
            }
            // The baseline and the baselines 1 to 10 that hold a value.
            for (int number = 0; number <= 10; number++)
            {
                // Number 0 reads BaselineStart and the like, while 1 to 10 read Baseline1Start and
                // the like. Task must have every one of these properties for all eleven numbers
                // with exactly these types, because the names are built as strings and the casts
                // are direct.
                string prefix = number == 0 ? "Baseline" : "Baseline" + number;
                MPPDate start = (MPPDate)typeof(Task).GetProperty(prefix + "Start").GetValue(task);
                MPPDate finish = (MPPDate)typeof(Task).GetProperty(prefix + "Finish").GetValue(task);
                MPPDuration duration = (MPPDuration)typeof(Task).GetProperty(prefix + "Duration").GetValue(task);
                MPPWork work = (MPPWork)typeof(Task).GetProperty(prefix + "Work").GetValue(task);
                MPPCost cost = (MPPCost)typeof(Task).GetProperty(prefix + "Cost").GetValue(task);
                // A baseline is written only when at least one of its five values gives text, i.e.
                // a set date or a nonzero duration, work or cost.
                if (XmlCustomValue(start) == null && XmlCustomValue(finish) == null && XmlCustomValue(duration) == null &&
                    XmlCustomValue(work) == null && XmlCustomValue(cost) == null)
                {
                    continue;
                }
                XElement baseline = new XElement(MSPDI + "Baseline");
                AddXml(baseline, "Number", number);
                AddXml(baseline, "Start", start);
                AddXml(baseline, "Finish", finish);
                AddXml(baseline, "Duration", duration);
                if (duration != null)
                {
                    AddXml(baseline, "DurationFormat", XmlDurationFormat(duration));
                }
                AddXml(baseline, "Work", work);
                AddXml(baseline, "Cost", cost);
                xml.Add(baseline);
            }
            return xml;
        }

        private XElement WriteXmlResource(Resource resource)
        {
            XElement xml = new XElement(MSPDI + "Resource");
            AddXml(xml, "UID", resource.UniqueID);
            AddXml(xml, "ID", resource.ID);
            // Unlike a task, a null resource writes its ID before the check, so it keeps UID and
            // ID.
            if (resource.IsNull)
            {
                AddXml(xml, "IsNull", true);
                return xml;
            }
            AddXml(xml, "Name", resource.Name);
            // Without a type the resource is written as work. The codes are material 0, work 1 and
            // cost 2, and ReadXmlResources maps them back the same way.
            MPPResourceTypeEnum type = resource.Type != null ? resource.Type.ResourceType : MPPResourceTypeEnum.WORK;
            AddXml(xml, "Type", type == MPPResourceTypeEnum.MATERIAL ? 0 : type == MPPResourceTypeEnum.COST ? 2 : 1);
            AddXml(xml, "IsNull", false);
            AddXml(xml, "Initials", resource.Initials);
            AddXml(xml, "MaterialLabel", resource.MaterialLabel);
            AddXml(xml, "Code", resource.Code);
            AddXml(xml, "Group", resource.Group);
            if (resource.Workgroup != null)
            {
                AddXml(xml, "WorkGroup", XmlWorkgroup(resource.Workgroup.Workgroup));
            }
            AddXml(xml, "EmailAddress", resource.EmailAddress);
            AddXml(xml, "Hyperlink", resource.Hyperlink);
            AddXml(xml, "HyperlinkAddress", resource.HyperlinkAddress);
            AddXml(xml, "HyperlinkSubAddress", resource.HyperlinkSubAddress);
            AddXml(xml, "OverAllocated", resource.Overallocated);
            // A resource without assignments has no start (MaxValue) and no finish (MinValue).
            if (resource.Start != null && resource.Start.Date != DateTime.MaxValue)
            {
                AddXml(xml, "Start", resource.Start);
            }
            // A finish of MinValue gives no text in XmlText, so a resource without assignments
            // writes neither Start nor Finish; the reader restores MaxValue and MinValue for them.
            AddXml(xml, "Finish", resource.Finish);
            if (resource.AccrueAt != null)
            {
                AddXml(xml, "AccrueAt", (int)resource.AccrueAt.AccrueAt);
            }
            AddXml(xml, "Work", resource.Work);
            AddXml(xml, "RegularWork", resource.RegularWork);
            AddXml(xml, "RemainingWork", resource.RemainingWork);
            if (resource.StandardRate != null)
            {
                // The rate is written as its plain number, not in hundredths like MPPCost values,
                // and ReadXmlResources reads StandardRate without dividing. The format code
                // written after it is a fixed value the reader does not read back.
                AddXml(xml, "StandardRate", resource.StandardRate.Cost);
                AddXml(xml, "StandardRateFormat", 2);
            }
            if (resource.OvertimeRate != null)
            {
                AddXml(xml, "OvertimeRate", resource.OvertimeRate.Cost);
                AddXml(xml, "OvertimeRateFormat", 2);
            }
            // CostPerUse is an MPPCost, so it is written in hundredths, e.g. 12.5 as 1250.
            AddXml(xml, "CostPerUse", resource.CostPerUse);
            if (resource.ResourceCalendar != null)
            {
                AddXml(xml, "CalendarUID", resource.ResourceCalendar.UniqueID);
            }
            AddXml(xml, "Notes", resource.NotesText);
            if (resource.BookingType != null)
            {
                // Proposed is written as 2 and everything else as 1; the reader maps 2 back to
                // proposed and any other value to committed.
                AddXml(xml, "BookingType", resource.BookingType.BookingType == MPPBookingTypeEnum.PROPOSED ? 2 : 1);
            }
            AddXml(xml, "CreationDate", resource.Created);
            for (int i = 0; i < XML_RESOURCE_FLAGS.Length; i++)
            {
                if (XmlResourceFlag(resource, i))
                {
                    // A set flag is written with Value 1. A flag that is off is not written at
                    // all, so reading leaves it at its InitFields default.
                    xml.Add(new XElement(MSPDI + "ExtendedAttribute",
                        new XElement(MSPDI + "FieldID", XML_RESOURCE_FIELD_BASE + XML_RESOURCE_FLAGS[i]),
                        new XElement(MSPDI + "Value", "1")));
                }
            }
            // A resource holds only baseline 0 work and cost; the reader looks for them in the
            // first Baseline whose Number is missing or 0.
            if (XmlCustomValue(resource.BaselineWork) != null || XmlCustomValue(resource.BaselineCost) != null)
            {
                XElement baseline = new XElement(MSPDI + "Baseline");
                AddXml(baseline, "Number", 0);
                AddXml(baseline, "Work", resource.BaselineWork);
                AddXml(baseline, "Cost", resource.BaselineCost);
                xml.Add(baseline);
            }
            // IsCostResource repeats the cost type. The reader lets a true value override the Type
            // code.
            AddXml(xml, "IsCostResource", type == MPPResourceTypeEnum.COST);
            return xml;
        }

        private XElement WriteXmlAssignment(ResourceAssignment assignment)
        {
            XElement xml = new XElement(MSPDI + "Assignment");
            AddXml(xml, "UID", assignment.AssignmentUniqueID);
            AddXml(xml, "TaskUID", assignment.Task.UniqueID);
            // An assignment without a resource is written with the placeholder resource UID, and
            // ReadXmlAssignments adds it back to its task only.
            AddXml(xml, "ResourceUID", assignment.Resource != null ? assignment.Resource.UniqueID : XML_NO_RESOURCE);
            AddXml(xml, "ActualCost", assignment.ActualCost);
            AddXml(xml, "ActualFinish", assignment.ActualFinish);
            AddXml(xml, "ActualStart", assignment.ActualStart);
            AddXml(xml, "ActualWork", assignment.ActualWork);
            AddXml(xml, "Cost", assignment.Cost);
            // Delay is raw tenths of a minute; ReadXmlAssignments reads it in the default duration
            // units.
            AddXmlTenths(xml, "Delay", assignment.Delay);
            AddXml(xml, "Finish", assignment.Finish);
            AddXml(xml, "LinkedFields", assignment.LinkedFields);
            AddXml(xml, "Notes", assignment.NotesText);
            AddXml(xml, "OvertimeWork", assignment.OvertimeWork);
            AddXml(xml, "PeakUnits", assignment.AssignmentPeakUnits);
            AddXml(xml, "RemainingCost", assignment.RemainingCost);
            AddXml(xml, "RemainingWork", assignment.RemainingWork);
            AddXml(xml, "Start", assignment.Start);
            // resumeDate is a plain DateTime, so it goes through AddXmlDate and is skipped when it
            // is MinValue.
            AddXmlDate(xml, "Resume", assignment.resumeDate);
            if (assignment.Units != null)
            {
                // Units are written as a fraction of one, e.g. 50 percent as 0.5; the reader
                // multiplies by 100 and assumes 100 percent when Units is missing.
                AddXml(xml, "Units", assignment.Units.Percent / 100);
            }
            AddXml(xml, "Work", assignment.Work);
            if (assignment.WorkContour != null)
            {
                // The contour is mapped by name, so the text of WorkContour must equal a member
                // name of MPPWorkContourEnum.
                AddXml(xml, "WorkContour", (int)(MPPWorkContourEnum)Enum.Parse(typeof(MPPWorkContourEnum), assignment.WorkContour.ToString()));
            }
            AddXml(xml, "CreationDate", assignment.Created);
            if (XmlCustomValue(assignment.BaselineStart) != null || XmlCustomValue(assignment.BaselineFinish) != null ||
                XmlCustomValue(assignment.BaselineWork) != null || XmlCustomValue(assignment.BaselineCost) != null)
            {
                XElement baseline = new XElement(MSPDI + "Baseline");
                AddXml(baseline, "Number", 0);
                AddXml(baseline, "Start", assignment.BaselineStart);
                AddXml(baseline, "Finish", assignment.BaselineFinish);
                AddXml(baseline, "Work", assignment.BaselineWork);
                AddXml(baseline, "Cost", assignment.BaselineCost);
                xml.Add(baseline);
            }
            return xml;
        }

        /// <summary>
        /// True when the resource's flag (0 for Flag1) is set.
        /// </summary>
        private static bool XmlResourceFlag(Resource resource, int index)
        {
            // Resource must have properties Flag1 to Flag20 of type MPPBool, since the name is
            // built from the index; a null flag counts as off.
            MPPBool flag = (MPPBool)typeof(Resource).GetProperty("Flag" + (index + 1)).GetValue(resource);
            return flag != null && flag.Bool;
        }

        /// <summary>
        /// The task custom fields (Text1 to Text30, Start1 to Start10, ..., Flag1 to Flag20) by
        /// field id, with their property names.
        /// </summary>
        private static IEnumerable<KeyValuePair<int, string>> XmlCustomFields()
        {
            // Sorted by field id, so the extended attributes come out in ascending FieldID order
            // both in the project's list and in each task.
            return MPPFields.TaskProperties.Where(f => XmlCustomField.IsMatch(f.Value)).OrderBy(f => f.Key);
        }

        /// <summary>
        /// The text of a custom field or baseline value, or null when it holds nothing: an empty
        /// text, a flag that is off, a zero number, cost, duration or work, no date.
        /// </summary>
        private static string XmlCustomValue(object value)
        {
            // These checks treat zero as no value; a date needs no check here, because XmlText
            // gives null for MinValue.
            if (value == null ||
                (value is MPPBool && !((MPPBool)value).Bool) ||
                (value is MPPNumber && ((MPPNumber)value).Number == 0) ||
                (value is MPPCost && ((MPPCost)value).Cost == 0) ||
                (value is MPPDuration && ((MPPDuration)value).MppValue == 0) ||
                (value is MPPWork && ((MPPWork)value).MppValue == 0))
            {
                return null;
            }
            string text = XmlText(value);
            // An empty result also counts as no value, so an empty Text field is skipped like a
            // missing one.
            return String.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// Adds a child element with the value's text; null values add nothing. Dates add
        /// nothing when unset (MinValue), durations and work are written as PT#H#M#S, costs in
        /// hundredths, percentages as whole numbers, booleans as 0 or 1.
        /// </summary>
        private static void AddXml(XElement parent, string name, object value)
        {
            // An empty string is skipped along with null, so an element is never written with
            // empty content.
            string text = XmlText(value);
            if (!String.IsNullOrEmpty(text))
            {
                parent.Add(new XElement(MSPDI + name, text));
            }
        }

        private static void AddXmlDate(XElement parent, string name, DateTime date)
        {
            if (date != DateTime.MinValue)
            {
                parent.Add(new XElement(MSPDI + name, XmlDate(date)));
            }
        }

        /// <summary>
        /// A duration as a whole number of tenths of a minute (slack, delay).
        /// </summary>
        private static void AddXmlTenths(XElement parent, string name, MPPDuration duration)
        {
            if (duration != null)
            {
                // The length is rounded to whole tenths, e.g. 12.6 becomes 13, and written without
                // the PT form.
                parent.Add(new XElement(MSPDI + name, ((long)Math.Round(duration.MppValue)).ToString(CultureInfo.InvariantCulture)));
            }
        }

        private static string XmlText(object value)
        {
            if (value == null)
                return null;
            // Strings are returned unchanged, so names and notes go out as written; XElement
            // escapes markup characters.
            if (value is string)
                return (string)value;
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is MPPBool)
                return ((MPPBool)value).Bool ? "1" : "0";
            // A date of MinValue stands for no date and gives null, which AddXml drops.
            if (value is MPPDate)
                return ((MPPDate)value).Date == DateTime.MinValue ? null : XmlDate(((MPPDate)value).Date);
            if (value is MPPDuration)
                return XmlDuration(((MPPDuration)value).MppValue);
            if (value is MPPWork)
                return XmlDuration(((MPPWork)value).MppValue);
            // Costs go out in hundredths with up to two further decimals, e.g. 12.345 becomes
            // "1234.5".
            if (value is MPPCost)
                return (((MPPCost)value).Cost * 100).ToString("0.##", CultureInfo.InvariantCulture);
            if (value is MPPNumber)
                return ((MPPNumber)value).Number.ToString(CultureInfo.InvariantCulture);
            // Math.Round rounds half to even, so 12.5 percent is written as 12 and 13.5 as 14.
            if (value is MPPPercent)
                return Math.Round(((MPPPercent)value).Percent).ToString(CultureInfo.InvariantCulture);
            // Covers the plain numbers such as int, double and decimal, written in the invariant
            // culture so the decimal point is always a dot.
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        private static string XmlDate(DateTime date)
        {
            // The date is written without a time zone or fractional seconds, in the format
            // XmlDateValue reads back in the invariant culture.
            return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A time of day (a DateTime on day 1 of year 1); the end of the day is 24:00:00.
        /// </summary>
        private static string XmlTime(DateTime time)
        {
            // The time of day is measured from DateTime.MinValue, so a DateTime one full day later
            // gives 24 hours and is written as "24:00:00", while 8:30 is written as "08:30:00".
            TimeSpan span = time - DateTime.MinValue;
            return String.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// A length in tenths of a minute as PT#H#M#S, e.g. 4800 as PT8H0M0S; a negative length
        /// starts with a minus sign.
        /// </summary>
        private static string XmlDuration(double tenths)
        {
            // One tenth of a minute is 6 seconds, so 4800 tenths give 28800 seconds, i.e. 8 h 0 m
            // 0 s. For -125 the magnitude gives 750 seconds, so the text is "-PT0H12M30S".
            double seconds = Math.Round(Math.Abs(tenths) * 6);
            long hours = (long)(seconds / 3600);
            long minutes = (long)((seconds - hours * 3600) / 60);
            long rest = (long)(seconds - hours * 3600 - minutes * 60);
            return String.Format(CultureInfo.InvariantCulture, "{0}PT{1}H{2}M{3}S", tenths < 0 ? "-" : "", hours, minutes, rest);
        }

        /// <summary>
        /// The duration format code of MSPDI (the MPP units code, 32 more for an estimate).
        /// </summary>
        private static int XmlDurationFormat(MPPDuration duration)
        {
            // For example, units code 7 gives 7, and 39 when estimated; XmlDuration reads codes 35
            // to 52 as estimates and subtracts 32.
            return duration.TypeAsInt + (duration.Estimated ? 32 : 0);
        }

        /// <summary>
        /// MSPDI work groups: 0 default, 1 none, 2 e-mail, 3 web (Project Server).
        /// </summary>
        private static int XmlWorkgroup(MPPWorkgroupEnum workgroup)
        {
            // ReadXmlResources maps 1, 2 and 3 back, and any other number to DEFAULT.
            switch (workgroup)
            {
                case MPPWorkgroupEnum.NONE: return 1;
                case MPPWorkgroupEnum.E_MAIL_ONLY: return 2;
                case MPPWorkgroupEnum.PROJECT_SERVER: return 3;
                default: return 0;
            }
        }

        #endregion

        #region Xml read

        /// <summary>
        /// Reads an MSPDI document into this file (made from the template, new MPPFile(lang)) in
        /// place of its tasks, resources, assignments and calendars, as the .mpp reader builds
        /// them: calendars, resources, tasks under their parents by outline level, assignments,
        /// then the links. A stream that is not XML, or XML whose root is not a Project, is
        /// refused with the invalid-file message.
        /// </summary>
        public void ImportFromXML(Stream stream)
        {
            XDocument document = null;
            Exception error = null;
            // Any failure to load the stream is caught and passed as the inner exception of the
            // MPXException below.
            try
            {
                document = XDocument.Load(stream);
            }
            catch (Exception e)
            {
                error = e;
            }
            // document is null only when Load failed, and then error is set, so the short-circuit
            // keeps document.Root from being read in that case.
            if (error != null || document.Root.Name.LocalName != "Project")
            {
                // Without a language the message key itself is used as the text.
                throw new MPXException(Lang != null ? Lang.ValueForKeyNewLine("kException_InvalidFile") : "kException_InvalidFile", error);
            }
            XElement project = document.Root;
            // All later lookups use the root's namespace, so element names match whatever
            // namespace the document declares.
            XNamespace ns = project.Name.Namespace;
            IsXML = true;

            // Only the plan's contents are cleared. Settings the template holds stay unless
            // ReadXmlProject finds a value for them.
            AllTasks.Clear();
            TasksUniqueIDs.Clear();
            TasksIDs.Clear();
            AllResources.Clear();
            AllResourceAssignments.Clear();
            BaseCalendars.Clear();
            Calendars.Clear();
            allTasks = null;

            // The order matters. ReadXmlProject makes sure Options exists before ReadXmlTask reads
            // its units, calendars must exist before resources and tasks look them up, and links
            // need TasksUniqueIDs, which ReadXmlTasks fills.
            ReadXmlProject(project, ns);
            ReadXmlCalendars(project, ns);
            ReadXmlResources(project, ns);
            ReadXmlTasks(project, ns);
            ReadXmlAssignments(project, ns);
            ReadXmlLinks(project, ns);

            // Files written by other programs (Excel among them) carry no page setup; the range
            // read with the template decides whether all dates are printed.
            SetPageSetupTimescaleDateRangeValues();
        }

        private void ReadXmlProject(XElement project, XNamespace ns)
        {
            ProjectHeader header = ProjectHeader;
            string text;
            // The name of the project is its title, or else the name of its file; the file then
            // takes it, as a file read from an .mpp does.
            if ((text = XmlValue(project, ns, "Title") ?? XmlValue(project, ns, "Name")) != null) header.ProjectTab = text;
            mFileName = Project = header.ProjectTab;
            if ((text = XmlValue(project, ns, "Subject")) != null) header.Subject = text;
            if ((text = XmlValue(project, ns, "Author")) != null) header.Author = text;
            DateTime date;
            if (XmlDateValue(project, ns, "CreationDate", out date)) header.DateCreated = date;
            if (XmlDateValue(project, ns, "LastSaved", out date)) header.DateLastUpdated = date;
            // The saved start and finish take the same values, as when a plan is read from an .mpp
            // file.
            if (XmlDateValue(project, ns, "StartDate", out date)) header.StartDate = header.SavedStartDate = date;
            if (XmlDateValue(project, ns, "FinishDate", out date)) header.FinishDate = header.SavedFinishDate = date;
            if (XmlDateValue(project, ns, "StatusDate", out date)) header.StatusDate = date;
            int number;
            if (XmlIntValue(project, ns, "FYStartDate", out number)) header.FiscalYear = number;
            if (XmlIntValue(project, ns, "WeekStartDay", out number)) header.WeekStartDay = number;
            if (XmlIntValue(project, ns, "CurrencyDigits", out number)) CurrencySettings.CurrencyDigits = number;
            if ((text = XmlValue(project, ns, "CurrencySymbol")) != null) CurrencySettings.CurrencySymbol = text;
            if ((text = XmlValue(project, ns, "CurrencyCode")) != null) CurrencySettings.setCurrencyName(text);
            if (XmlIntValue(project, ns, "CurrencySymbolPosition", out number)) CurrencySettings.SymbolPosition = number;
            TimeSpan time;
            // A time of day becomes whole minutes, e.g. "08:00:00" gives 480; a value of
            // "24:00:00" gives 1440.
            if (XmlTimeValue(project, ns, "DefaultStartTime", out time)) DateTimeSettings.DefaultStartTime = (int)time.TotalMinutes;
            if (XmlTimeValue(project, ns, "DefaultFinishTime", out time)) DateTimeSettings.DefaultEndTime = (int)time.TotalMinutes;
            // Minutes become hours, e.g. 480 gives 8.0 and 450 gives 7.5.
            if (XmlIntValue(project, ns, "MinutesPerDay", out number)) DefaultSettings.DefaultHoursInDay = number / 60.0;
            if (XmlIntValue(project, ns, "MinutesPerWeek", out number)) DefaultSettings.DefaultHoursInWeek = number / 60.0;
            if (XmlIntValue(project, ns, "DaysPerMonth", out number)) DefaultSettings.DefaultDaysPerMonth = number;
            if (XmlIntValue(project, ns, "DefaultTaskType", out number)) DefaultSettings.DefaultTaskType = (MPPTaskTypeEnum)number;
            bool flag;
            if (XmlBoolValue(project, ns, "NewTasksAreManual", out flag)) DefaultSettings.DefaultTaskMode = flag ? MPPTaskModeEnum.MANUALLY_SCHEDULED : MPPTaskModeEnum.AUTO_SCHEDULED;
            // An Options object is created when missing, because ReadXmlTask and
            // ReadXmlAssignments read Options.Schedule.DurationTypeUnits.
            if (Options == null) Options = new Options();
            // An estimate code is reduced by 32 first, so 39 and 7 give the same units.
            if (XmlIntValue(project, ns, "DurationFormat", out number)) Options.Schedule.DurationTypeUnits = XmlDurationUnits(number);
            if (XmlIntValue(project, ns, "WorkFormat", out number)) Options.Schedule.WorkTypeUnits = (int)XmlWorkUnits(number);

            // The names (aliases) of the task custom fields.
            XElement attributes = project.Element(ns + "ExtendedAttributes");
            if (attributes != null)
            {
                foreach (XElement attribute in attributes.Elements(ns + "ExtendedAttribute"))
                {
                    string alias = XmlValue(attribute, ns, "Alias");
                    // Only FieldIDs that fall on a task property key are used, and only when the
                    // alias is not empty. For example, 188743731 minus the base gives 51, which is
                    // Text1.
                    if (XmlIntValue(attribute, ns, "FieldID", out number) && !String.IsNullOrEmpty(alias) && MPPFields.TaskProperties.ContainsKey(number - XML_TASK_FIELD_BASE))
                    {
                        int key = number - XML_TASK_FIELD_BASE;
                        // A CustomField that already exists keeps its other settings and gets only
                        // the new name.
                        CustomField field = Task_Custom_Fields.ContainsKey(key) ? (CustomField)Task_Custom_Fields[key] : null;
                        if (field == null)
                        {
                            field = new CustomField();
                            Task_Custom_Fields[key] = field;
                        }
                        field.Name = alias;
                    }
                }
            }
        }

        /// <summary>
        /// The calendars, base calendars first so that the derived ones find them; the project
        /// calendar named by CalendarUID becomes the header's calendar.
        /// </summary>
        private void ReadXmlCalendars(XElement project, XNamespace ns)
        {
            XElement calendars = project.Element(ns + "Calendars");
            // A missing Calendars element gives an empty list, and both loops then add nothing.
            List<XElement> list = calendars == null ? new List<XElement>() : calendars.Elements(ns + "Calendar").ToList();
            // All base calendars are created before any derived one, whatever their order in the
            // document, so getBaseCalendarByUniqueID can find a derived calendar's base.
            foreach (XElement xml in list.Where(c => XmlIsBaseCalendar(c, ns)))
            {
                MPXCalendar calendar = addBaseCalendar();
                ReadXmlCalendar(calendar, xml, ns);
                // A base calendar is put in Calendars as well as BaseCalendars, so it can be found
                // by getCalendarByUniqueID.
                Calendars.Add(calendar);
            }
            foreach (XElement xml in list.Where(c => !XmlIsBaseCalendar(c, ns)))
            {
                int baseID;
                // A missing BaseCalendarUID, or one that names no base calendar, falls back to the
                // standard base calendar, then to the first base calendar, and to -1 when there is
                // none.
                if (!XmlIntValue(xml, ns, "BaseCalendarUID", out baseID) || getBaseCalendarByUniqueID(baseID) == null)
                {
                    MPXCalendar standard = getBaseCalendar(MPXCalendar.DEFAULT_BASE_CALENDAR_NAME) ?? BaseCalendars.OfType<MPXCalendar>().FirstOrDefault();
                    baseID = standard != null ? standard.UniqueID : -1;
                }
                MPXCalendar calendar = addResourceCalendar(baseID);
                ReadXmlCalendar(calendar, xml, ns);
                Calendars.Add(calendar);
            }
            // The standard calendar is chosen again after the import, with the same fallback to
            // the first base calendar.
            m_baseStandardCalendar = getBaseCalendar(MPXCalendar.DEFAULT_BASE_CALENDAR_NAME) ?? BaseCalendars.OfType<MPXCalendar>().FirstOrDefault();

            int projectCalendar;
            MPXCalendar named;
            // The project calendar is set only when CalendarUID names a base calendar; otherwise
            // the header keeps its calendar name.
            if (XmlIntValue(project, ns, "CalendarUID", out projectCalendar) && (named = getBaseCalendarByUniqueID(projectCalendar)) != null)
            {
                ProjectHeader.Calendar = named.Name;
            }
        }

        private bool XmlIsBaseCalendar(XElement calendar, XNamespace ns)
        {
            bool isBase;
            int baseID;
            // An explicit IsBaseCalendar decides. Without it, a calendar is base when
            // BaseCalendarUID is missing or negative, as the writer's -1 is.
            if (XmlBoolValue(calendar, ns, "IsBaseCalendar", out isBase))
                return isBase;
            return !XmlIntValue(calendar, ns, "BaseCalendarUID", out baseID) || baseID < 0;
        }

        /// <summary>
        /// A calendar's name, week days, exceptions and work weeks. A base calendar without a
        /// week day keeps the standard week it starts with; the old form of an exception (a week
        /// day of type 0 with a time period) is read as a daily exception.
        /// </summary>
        private void ReadXmlCalendar(MPXCalendar calendar, XElement xml, XNamespace ns)
        {
            int number;
            // Without a UID the calendar keeps the id given when it was added.
            if (XmlIntValue(xml, ns, "UID", out number)) calendar.UniqueID = number;
            // A nameless base calendar gets the standard name; a nameless derived calendar gets an
            // empty name.
            calendar.Name = XmlValue(xml, ns, "Name") ?? (calendar.IsBaseCalendar ? MPXCalendar.DEFAULT_BASE_CALENDAR_NAME : "");
            if (calendar.IsBaseCalendar)
            {
                // Only days with no hours get them. A working day gets the default intervals, so a
                // base calendar with no WeekDays keeps a usable week.
                for (int day = 1; day <= 7; day++)
                {
                    if (calendar.Hours[day - 1] == null)
                    {
                        MPXCalendarHours hours = calendar.addCalendarHours(day);
                        if (calendar.Days[day - 1] == MPXCalendar.WORKING)
                            hours.SetDefaultIntervals(this);
                    }
                }
            }

            XElement weekDays = xml.Element(ns + "WeekDays");
            if (weekDays != null)
            {
                foreach (XElement weekDay in weekDays.Elements(ns + "WeekDay"))
                {
                    int dayType;
                    // A missing DayType leaves dayType at 0, which selects the old exception form
                    // below.
                    XmlIntValue(weekDay, ns, "DayType", out dayType);
                    if (dayType >= 1 && dayType <= 7)
                    {
                        MPXCalendarHours hours = calendar.addCalendarHours(dayType);
                        ReadXmlWorkingTimes(hours, weekDay, ns);
                        // The working flag follows the intervals read: a day with no working times
                        // becomes non-working.
                        calendar.SetWorkingDay(dayType, hours.IntervalTotal > 0 ? MPXCalendar.WORKING : MPXCalendar.NON_WORKING);
                    }
                    else if (dayType == 0 && xml.Element(ns + "Exceptions") == null)
                    {
                        // The old form applies only when the calendar has no Exceptions element,
                        // so a document with both does not create each exception twice.
                        MPXCalendarException exception = calendar.addCalendarException();
                        ReadXmlTimePeriod(weekDay, ns, exception);
                        ReadXmlWorkingTimes(exception, weekDay, ns);
                    }
                }
            }

            XElement exceptions = xml.Element(ns + "Exceptions");
            if (exceptions != null)
            {
                foreach (XElement element in exceptions.Elements(ns + "Exception"))
                {
                    // Each Exception element becomes a new exception, in document order.
                    ReadXmlException(calendar.addCalendarException(), element, ns);
                }
            }

            XElement workWeeks = xml.Element(ns + "WorkWeeks");
            if (workWeeks != null)
            {
                foreach (XElement element in workWeeks.Elements(ns + "WorkWeek"))
                {
                    MPXCalendarWorkWeek week = calendar.addCalendarWorkWeek();
                    XElement period = element.Element(ns + "TimePeriod");
                    DateTime date;
                    if (period != null && XmlDateValue(period, ns, "FromDate", out date)) week.FromDate = date;
                    if (period != null && XmlDateValue(period, ns, "ToDate", out date)) week.ToDate = date;
                    // A work week without a name gets an empty string, not null.
                    week.Name = XmlValue(element, ns, "Name") ?? "";
                    XElement days = element.Element(ns + "WeekDays");
                    // Week days are read from a WeekDays wrapper when there is one, otherwise from
                    // WeekDay elements placed directly in the WorkWeek.
                    IEnumerable<XElement> dayList = days != null ? days.Elements(ns + "WeekDay") : element.Elements(ns + "WeekDay");
                    foreach (XElement weekDay in dayList)
                    {
                        int dayType;
                        if (XmlIntValue(weekDay, ns, "DayType", out dayType) && dayType >= 1 && dayType <= 7)
                        {
                            MPXCalendarHours hours = week.addCalendarHours(dayType);
                            ReadXmlWorkingTimes(hours, weekDay, ns);
                            week.SetWorkingDay(dayType, (short)(hours.IntervalTotal > 0 ? MPXCalendar.WORKING : MPXCalendar.NON_WORKING));
                        }
                    }
                }
            }
        }

        private void ReadXmlException(MPXCalendarException exception, XElement xml, XNamespace ns)
        {
            ReadXmlTimePeriod(xml, ns, exception);
            // A missing Name leaves SaveName null.
            exception.SaveName = XmlValue(xml, ns, "Name");
            int type, period, number;
            // A missing or unreadable Type leaves type at 0, which the switch reads as Daily.
            XmlIntValue(xml, ns, "Type", out type);
            if (XmlIntValue(xml, ns, "Period", out period)) exception.Every = period;
            // A missing MonthItem defaults to 3, i.e. Sunday. Values outside 3..9 are clamped, so
            // 12 gives Saturday and 0 gives Sunday.
            int monthItem = XmlIntValue(xml, ns, "MonthItem", out number) ? number : 3;
            DayOfWeek weekDay = (DayOfWeek)(Math.Max(3, Math.Min(9, monthItem)) - 3);
            int position = XmlIntValue(xml, ns, "MonthPosition", out number) ? number : 0;
            int month = XmlIntValue(xml, ns, "Month", out number) ? number : 0;
            // Defaults are position 0, month 0 (January) and day 1, used when the recurrence needs
            // a value the element lacks.
            int monthDay = XmlIntValue(xml, ns, "MonthDay", out number) ? number : 1;
            switch (type)
            {
                case 6:
                    exception.Units = MPXCalendarException.RecurrenceType.Weekly;
                    if (XmlIntValue(xml, ns, "DaysOfWeek", out number)) exception.WeekDays = number;
                    break;
                case 4:
                    exception.Units = MPXCalendarException.RecurrenceType.Monthly;
                    // The day is kept as that day in January of year 1, the only part the writer
                    // reads back. A day outside 1..31 leaves MonthDay as it was.
                    if (monthDay >= 1 && monthDay <= 31) exception.MonthDay = new DateTime(1, 1, monthDay);
                    break;
                case 5:
                    exception.Units = MPXCalendarException.RecurrenceType.MonthlyAdv;
                    exception.MonthWeek = position;
                    exception.WeekDay = weekDay;
                    break;
                case 2:
                    exception.Units = MPXCalendarException.RecurrenceType.Yearly;
                    // A leap year, so that 29 February is kept.
                    if (month >= 0 && month < 12 && monthDay >= 1 && monthDay <= DateTime.DaysInMonth(2000, month + 1)) exception.YearDate = new DateTime(2000, month + 1, monthDay);
                    break;
                case 3:
                    exception.Units = MPXCalendarException.RecurrenceType.YearlyAdv;
                    // Month is zero-based in the document, so 0 gives January (1); a missing Month
                    // also gives January.
                    exception.YearMonth = month + 1;
                    exception.MonthWeek = position;
                    exception.WeekDay = weekDay;
                    break;
                default:
                    exception.Units = MPXCalendarException.RecurrenceType.Daily;
                    break;
            }
            ReadXmlWorkingTimes(exception, xml, ns);
            // Occurrences are recomputed last, after the period and recurrence are set, so they do
            // not depend on the Occurrences element.
            exception.setOccurrences();
        }

        private void ReadXmlTimePeriod(XElement xml, XNamespace ns, MPXCalendarException exception)
        {
            XElement period = xml.Element(ns + "TimePeriod");
            DateTime date;
            // A missing TimePeriod, or a date that cannot be parsed, leaves the exception's own
            // dates unchanged.
            if (period != null && XmlDateValue(period, ns, "FromDate", out date)) exception.FromDate = date;
            if (period != null && XmlDateValue(period, ns, "ToDate", out date)) exception.ToDate = date;
        }

        /// <summary>
        /// Up to three working times into the day's intervals; a day that is not working, or has
        /// no working times, has none.
        /// </summary>
        private void ReadXmlWorkingTimes(MPXCalendarHours hours, XElement xml, XNamespace ns)
        {
            bool working;
            // A missing DayWorking does not stop the read; only an explicit false leaves the day
            // without intervals.
            if (XmlBoolValue(xml, ns, "DayWorking", out working) && !working)
                return;
            XElement times = xml.Element(ns + "WorkingTimes");
            if (times == null)
                return;
            int index = 0;
            foreach (XElement time in times.Elements(ns + "WorkingTime"))
            {
                TimeSpan from, to;
                // Only the first three valid working times are used. A WorkingTime with a missing
                // or unreadable bound is skipped without using up an interval number.
                if (index < 3 && XmlTimeValue(time, ns, "FromTime", out from) && XmlTimeValue(time, ns, "ToTime", out to))
                {
                    // An end at or before the start runs past midnight. For example, 22:00 to
                    // 06:00 becomes 22:00 to 30:00, and 00:00 to 00:00 becomes a full 24 hours.
                    if (to <= from)
                        to = to.Add(TimeSpan.FromDays(1));
                    // Times are stored as DateTimes on day 1 of year 1, the form XmlTime writes
                    // back. Intervals are numbered 1, 2, 3 in the order they are read.
                    hours.SetInterval(DateTime.MinValue.Add(from), DateTime.MinValue.Add(to), (IntervalType)(++index));
                }
            }
        }

        /// <summary>
        /// The resources, in the order of the document, as processResources reads them: the
        /// defaults of InitFields, then the values the document has. A resource's calendar is
        /// the one its CalendarUID names.
        /// </summary>
        private void ReadXmlResources(XElement project, XNamespace ns)
        {
            XElement resources = project.Element(ns + "Resources");
            if (resources == null)
                return;
            foreach (XElement xml in resources.Elements(ns + "Resource"))
            {
                Resource resource = addResource();
                // InitFields sets the defaults first; every field below changes only when the
                // document has a value for it.
                resource.InitFields();
                int number;
                if (XmlIntValue(xml, ns, "UID", out number)) resource.UniqueID = number;
                if (XmlIntValue(xml, ns, "ID", out number)) resource.ID = number;
                bool flag;
                // Any IsNull other than true or 1 counts as not null. A null resource with no Name
                // keeps a null name, while other resources get an empty one.
                resource.IsNull = XmlBoolValue(xml, ns, "IsNull", out flag) && flag;
                string name = XmlValue(xml, ns, "Name");
                resource.Name = name ?? (resource.IsNull ? null : string.Empty);
                // Type codes map as 0 to material, 2 to cost, and anything else to work.
                if (XmlIntValue(xml, ns, "Type", out number))
                    resource.Type = new MPPResourceType(this, number == 0 ? MPPResourceTypeEnum.MATERIAL : number == 2 ? MPPResourceTypeEnum.COST : MPPResourceTypeEnum.WORK);
                // A true IsCostResource makes the resource a cost resource even when Type says
                // otherwise.
                if (XmlBoolValue(xml, ns, "IsCostResource", out flag) && flag)
                    resource.Type = new MPPResourceType(this, MPPResourceTypeEnum.COST);
                // The ?? keeps the InitFields value when the element is missing; an empty element
                // still replaces it with an empty string.
                resource.Initials = XmlValue(xml, ns, "Initials") ?? resource.Initials;
                resource.MaterialLabel = XmlValue(xml, ns, "MaterialLabel") ?? resource.MaterialLabel;
                resource.Code = XmlValue(xml, ns, "Code") ?? resource.Code;
                resource.Group = XmlValue(xml, ns, "Group") ?? resource.Group;
                if (XmlIntValue(xml, ns, "WorkGroup", out number))
                    resource.Workgroup = new MPPWorkgroup(this, number == 1 ? MPPWorkgroupEnum.NONE : number == 2 ? MPPWorkgroupEnum.E_MAIL_ONLY : number == 3 ? MPPWorkgroupEnum.PROJECT_SERVER : MPPWorkgroupEnum.DEFAULT);
                resource.EmailAddress = XmlValue(xml, ns, "EmailAddress") ?? resource.EmailAddress;
                resource.Hyperlink = XmlValue(xml, ns, "Hyperlink") ?? resource.Hyperlink;
                resource.HyperlinkAddress = XmlValue(xml, ns, "HyperlinkAddress") ?? resource.HyperlinkAddress;
                resource.HyperlinkSubAddress = XmlValue(xml, ns, "HyperlinkSubAddress") ?? resource.HyperlinkSubAddress;
                if (XmlBoolValue(xml, ns, "OverAllocated", out flag)) resource.Overallocated = new MPPBool(this, flag);
                // NA stands for no date: MaxValue for a start and MinValue for a finish.
                DateTime date;
                resource.Start = new MPPDate(this, XmlDateValue(xml, ns, "Start", out date) ? date : DateTime.MaxValue);
                resource.Finish = new MPPDate(this, XmlDateValue(xml, ns, "Finish", out date) ? date : DateTime.MinValue);
                // An AccrueAt value outside MPPAccrueAtEnum is ignored, and the default stays.
                if (XmlIntValue(xml, ns, "AccrueAt", out number) && Enum.IsDefined(typeof(MPPAccrueAtEnum), number))
                    resource.AccrueAt = new MPPAccrueType(this, (MPPAccrueAtEnum)number);
                MPPWork work;
                if ((work = XmlWorkValue(xml, ns, "Work")) != null) resource.Work = work;
                if ((work = XmlWorkValue(xml, ns, "RegularWork")) != null) resource.RegularWork = work;
                if ((work = XmlWorkValue(xml, ns, "RemainingWork")) != null) resource.RemainingWork = work;
                decimal amount;
                // The rate is taken as its plain number, as WriteXmlResource writes it, without
                // the hundredths used for costs.
                if (XmlDecimalValue(xml, ns, "StandardRate", out amount)) resource.StandardRate = new MPPRate(this, (double)amount);
                // HasUnits is set from IsMaterial on whatever StandardRate is present, read or
                // default: true for any resource that is not material.
                resource.StandardRate.HasUnits = !resource.IsMaterial();
                if (XmlDecimalValue(xml, ns, "OvertimeRate", out amount)) resource.OvertimeRate = new MPPRate(this, (double)amount);
                MPPCost cost;
                if ((cost = XmlCostValue(xml, ns, "CostPerUse")) != null) resource.CostPerUse = cost;
                if (XmlIntValue(xml, ns, "CalendarUID", out number))
                {
                    // Resource calendars are searched first, then base calendars; an unknown UID
                    // leaves the resource calendar unchanged.
                    MPXCalendar calendar = getCalendarByUniqueID(number) ?? getBaseCalendarByUniqueID(number);
                    if (calendar != null)
                    {
                        // A non-base calendar is tied to this resource through m_ResourceID; a
                        // base calendar is only referenced.
                        if (!calendar.IsBaseCalendar)
                            calendar.m_ResourceID = resource.UniqueID;
                        resource.ResourceCalendar = calendar;
                    }
                }
                string notes = XmlValue(xml, ns, "Notes");
                if (notes != null)
                {
                    // Plain text in both; Import turns it into RTF.
                    resource.Notes = resource.NotesText = notes;
                }
                if (XmlIntValue(xml, ns, "BookingType", out number))
                    resource.BookingType = new MPPBookingType(this, number == 2 ? MPPBookingTypeEnum.PROPOSED : MPPBookingTypeEnum.COMMITTED);
                if (XmlDateValue(xml, ns, "CreationDate", out date)) resource.Created = new MPPDate(this, date);
                foreach (XElement attribute in xml.Elements(ns + "ExtendedAttribute"))
                {
                    // The FieldID is turned back into a flag position in XML_RESOURCE_FLAGS; any
                    // other FieldID gives -1 and is ignored.
                    int index = XmlIntValue(attribute, ns, "FieldID", out number) ? Array.IndexOf(XML_RESOURCE_FLAGS, number - XML_RESOURCE_FIELD_BASE) : -1;
                    if (index >= 0 && XmlBoolValue(attribute, ns, "Value", out flag))
                    {
                        typeof(Resource).GetProperty("Flag" + (index + 1)).SetValue(resource, new MPPBool(this, flag));
                    }
                }
                // Only baseline 0, the first Baseline with Number missing or 0, is read for a
                // resource.
                XElement baseline = XmlBaseline(xml, ns);
                if (baseline != null)
                {
                    if ((work = XmlWorkValue(baseline, ns, "Work")) != null) resource.BaselineWork = work;
                    if ((cost = XmlCostValue(baseline, ns, "Cost")) != null) resource.BaselineCost = cost;
                }
            }
        }

        /// <summary>
        /// The tasks, as processTasks reads them: each made with its default fields, then given
        /// the values of the document, placed under the nearest task before it with a lower
        /// outline level, added in ID order and indexed in TasksUniqueIDs and TasksIDs.
        /// </summary>
        private void ReadXmlTasks(XElement project, XNamespace ns)
        {
            XElement tasks = project.Element(ns + "Tasks");
            if (tasks == null)
                return;
            List<Task> list = new List<Task>();
            foreach (XElement xml in tasks.Elements(ns + "Task"))
            {
                // All tasks are built first, so the outline can be set up on a list sorted by ID.
                list.Add(ReadXmlTask(xml, ns));
            }

            // The document lists tasks in outline order; each task's parent is the last task
            // before it with a lower outline level (the project summary task, level 0, for the
            // top level).
            List<Task> parents = new List<Task>();
            // Sorting by ID, then by UniqueID, puts the tasks in outline order. For example, with
            // levels 0, 1, 2, 1 the level 2 task goes under the first level 1 task, and the last
            // task pops back to sit under the level 0 task.
            foreach (Task task in list.OrderBy(t => t.ID).ThenBy(t => t.UniqueID))
            {
                // Null tasks take no part in the outline and do not end a parent's run, but they
                // are still added to the lists.
                if (!task.IsNull)
                {
                    // Pops every task at the same or a deeper level, so the top of the stack is
                    // the nearest earlier task with a lower level.
                    while (parents.Count > 0 && parents[parents.Count - 1].OutlineLevel >= task.OutlineLevel)
                    {
                        parents.RemoveAt(parents.Count - 1);
                    }
                    if (parents.Count > 0)
                    {
                        parents[parents.Count - 1].addChildTask(task);
                    }
                    parents.Add(task);
                }
                // The indexer overwrites, so with duplicate IDs or UniqueIDs the task later in
                // sort order is the one the index keeps.
                AllTasks.Add(task);
                TasksUniqueIDs[task.UniqueID] = task;
                TasksIDs[task.ID] = task;
            }
        }

        private Task ReadXmlTask(XElement xml, XNamespace ns)
        {
            Task task = new Task(this);
            // The task starts with a zero duration in the project's default duration units, so
            // Duration is never null when Estimated is read below.
            task.Duration = new MPPDuration(this, 0, MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits));
            try
            {
                task.InitFields();
            }
            catch (NullReferenceException) when (Lang == null)
            {
                // The agile defaults, set last, name the "no sprint" entry in the file's
                // language; without one they stay unset, as the .mpp reader leaves them.
            }
            int number;
            bool flag;
            DateTime date;
            if (XmlIntValue(xml, ns, "UID", out number)) task.UniqueID = number;
            // The visible ID is the same as the document's ID.
            if (XmlIntValue(xml, ns, "ID", out number)) task.ID = task.VisibleID = number;
            // A null task keeps only its IDs and gets fixed defaults: auto scheduled, fixed units,
            // as soon as possible and no constraint date.
            if (XmlBoolValue(xml, ns, "IsNull", out flag) && flag)
            {
                // A null task: its IDs only.
                task.IsNull = true;
                task.Name = "";
                task.TaskMode = new MPPTaskMode(this, MPPTaskModeEnum.AUTO_SCHEDULED);
                task.Type = new MPPTaskType(this, MPPTaskTypeEnum.FIXED_UNITS);
                task.ConstraintType = new MPPConstraintType(this, ConstraintTypeEnum.AS_SOON_AS_POSSIBLE);
                task.ConstraintDate = new MPPDate(this, DateTime.MinValue);
                return task;
            }
            Guid guid;
            // A missing or malformed GUID keeps the GUID the new task was given.
            if (Guid.TryParse(XmlValue(xml, ns, "GUID"), out guid)) task.GUID = guid;
            task.Name = XmlValue(xml, ns, "Name") ?? "";
            if (XmlBoolValue(xml, ns, "Active", out flag)) task.Active = new MPPBool(this, flag);
            // A task is manual only when Manual is true or 1; a missing Manual gives auto
            // scheduled.
            task.TaskMode = new MPPTaskMode(this, XmlBoolValue(xml, ns, "Manual", out flag) && flag ? MPPTaskModeEnum.MANUALLY_SCHEDULED : MPPTaskModeEnum.AUTO_SCHEDULED);
            // An undefined or missing Type gives the project's default task type.
            task.Type = new MPPTaskType(this, XmlIntValue(xml, ns, "Type", out number) && Enum.IsDefined(typeof(MPPTaskTypeEnum), number) ? (MPPTaskTypeEnum)number : DefaultSettings.DefaultTaskType);
            if (XmlDateValue(xml, ns, "CreateDate", out date)) task.Created = new MPPDate(this, date);
            task.Contact = XmlValue(xml, ns, "Contact") ?? task.Contact;
            // OutlineLevelOriginal keeps the level as read, while ReadXmlTasks uses OutlineLevel
            // for the parent search.
            if (XmlIntValue(xml, ns, "OutlineLevel", out number)) task.OutlineLevel = task.OutlineLevelOriginal = number;
            if (XmlIntValue(xml, ns, "Priority", out number)) task.Priority = number;
            // A missing date becomes an MPPDate of MinValue, which the writer leaves out again.
            task.Start = XmlMppDate(xml, ns, "Start");
            task.Finish = XmlMppDate(xml, ns, "Finish");
            // This format also applies to slack, actual and remaining duration, and to leveling
            // delay and baselines when they carry no format of their own.
            int format = XmlIntValue(xml, ns, "DurationFormat", out number) ? number : MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits);
            MPPDuration duration;
            if ((duration = XmlDurationValue(xml, ns, "Duration", format)) != null) task.Duration = duration;
            // IsManual depends on the TaskMode set above, so this block must come after it.
            if (task.IsManual)
            {
                // A manual task shows its manual dates and duration.
                if (XmlDateValue(xml, ns, "ManualStart", out date)) task.Start = new MPPDate(this, date);
                if (XmlDateValue(xml, ns, "ManualFinish", out date)) task.Finish = new MPPDate(this, date);
                if ((duration = XmlDurationValue(xml, ns, "ManualDuration", format)) != null) task.Duration = duration;
            }
            // Estimated is set on the duration chosen last, and task.Estimated below copies that
            // flag.
            if (XmlBoolValue(xml, ns, "Estimated", out flag)) task.Duration.Estimated = flag;
            MPPWork work;
            if ((work = XmlWorkValue(xml, ns, "Work")) != null) task.Work = work;
            task.Stop = XmlMppDate(xml, ns, "Stop");
            task.Resume = XmlMppDate(xml, ns, "Resume");
            if (XmlBoolValue(xml, ns, "EffortDriven", out flag)) task.EffortDriven = new MPPBool(this, flag);
            task.Estimated = new MPPBool(this, task.Duration.Estimated);
            if (XmlBoolValue(xml, ns, "OverAllocated", out flag)) task.Overallocated = new MPPBool(this, flag);
            if (XmlBoolValue(xml, ns, "Milestone", out flag)) task.Milestone = new MPPBool(this, flag);
            task.Summary = new MPPBool(this, XmlBoolValue(xml, ns, "Summary", out flag) && flag);
            // A task is recurring only when it is also a summary task.
            task.Recurring = new MPPBool(this, task.Summary.Bool && XmlBoolValue(xml, ns, "Recurring", out flag) && flag);
            // A manual task is never read as critical.
            task.Critical = new MPPBool(this, XmlBoolValue(xml, ns, "Critical", out flag) && flag && !task.IsManual);
            task.EarlyStart = XmlMppDate(xml, ns, "EarlyStart");
            task.EarlyFinish = XmlMppDate(xml, ns, "EarlyFinish");
            task.LateStart = XmlMppDate(xml, ns, "LateStart");
            task.LateFinish = XmlMppDate(xml, ns, "LateFinish");
            // Slack is raw tenths of a minute. Free slack takes the task's duration format and
            // total slack takes days, e.g. 4800 tenths of total slack kept in day units.
            if (XmlIntValue(xml, ns, "FreeSlack", out number)) task.FreeSlack = new MPPDuration(this, number, format);
            if (XmlIntValue(xml, ns, "TotalSlack", out number)) task.TotalSlack = new MPPDuration(this, number, MPPUtility.getDurationUnits(TimeUnitsEnum.DAYS));
            MPPCost cost;
            if ((cost = XmlCostValue(xml, ns, "FixedCost")) != null) task.FixedCost = cost;
            if (XmlIntValue(xml, ns, "FixedCostAccrual", out number) && Enum.IsDefined(typeof(MPPAccrueAtEnum), number)) task.FixedCostAccrual = new MPPAccrueType(this, (MPPAccrueAtEnum)number);
            decimal amount;
            if (XmlDecimalValue(xml, ns, "PercentComplete", out amount)) task.PercentComplete = new MPPPercent(this, amount);
            if (XmlDecimalValue(xml, ns, "PercentWorkComplete", out amount)) task.PercentWorkComplete = new MPPPercent(this, amount);
            if ((cost = XmlCostValue(xml, ns, "Cost")) != null) task.Cost = cost;
            // Overtime cost and work default to zero rather than staying at their InitFields
            // values.
            task.OvertimeCost = XmlCostValue(xml, ns, "OvertimeCost") ?? new MPPCost(this, 0m);
            task.OvertimeWork = XmlWorkValue(xml, ns, "OvertimeWork") ?? new MPPWork(this, 0d);
            task.ActualStart = XmlMppDate(xml, ns, "ActualStart");
            task.ActualFinish = XmlMppDate(xml, ns, "ActualFinish");
            if ((duration = XmlDurationValue(xml, ns, "ActualDuration", format)) != null) task.ActualDuration = duration;
            if ((cost = XmlCostValue(xml, ns, "ActualCost")) != null) task.ActualCost = cost;
            if ((work = XmlWorkValue(xml, ns, "ActualWork")) != null) task.ActualWork = work;
            if ((duration = XmlDurationValue(xml, ns, "RemainingDuration", format)) != null) task.RemainingDuration = duration;
            if ((cost = XmlCostValue(xml, ns, "RemainingCost")) != null) task.RemainingCost = cost;
            if ((work = XmlWorkValue(xml, ns, "RemainingWork")) != null) task.RemainingWork = work;
            // An undefined or missing constraint type becomes as soon as possible.
            task.ConstraintType = new MPPConstraintType(this, XmlIntValue(xml, ns, "ConstraintType", out number) && Enum.IsDefined(typeof(ConstraintTypeEnum), number) ? (ConstraintTypeEnum)number : ConstraintTypeEnum.AS_SOON_AS_POSSIBLE);
            // A negative CalendarUID, as the writer's -1 is, clears the task calendar; an unknown
            // UID also gives null.
            if (XmlIntValue(xml, ns, "CalendarUID", out number)) task.TaskCalendar = number >= 0 ? getCalendarByUniqueID(number) : null;
            task.ConstraintDate = XmlMppDate(xml, ns, "ConstraintDate");
            task.Deadline = XmlMppDate(xml, ns, "Deadline");
            if (XmlIntValue(xml, ns, "LevelingDelay", out number))
            {
                int delayFormat;
                // The delay keeps its own LevelingDelayFormat when present, otherwise it takes the
                // task's duration format.
                task.LevelingDelay = XmlDuration(number, XmlIntValue(xml, ns, "LevelingDelayFormat", out delayFormat) ? delayFormat : format);
            }
            if (XmlDecimalValue(xml, ns, "PhysicalPercentComplete", out amount)) task.PhysicalPercentComplete = new MPPPercent(this, amount);
            if (XmlIntValue(xml, ns, "EarnedValueMethod", out number) && Enum.IsDefined(typeof(MPPEarnedValueMethodEnum), number)) task.EarnedValueMethod = new MPPEarnedValueMethod(this, (MPPEarnedValueMethodEnum)number);
            // Hyperlink fields become an empty string when missing, not the InitFields value.
            task.Hyperlink = XmlValue(xml, ns, "Hyperlink") ?? "";
            task.HyperlinkAddress = XmlValue(xml, ns, "HyperlinkAddress") ?? "";
            task.HyperlinkSubAddress = XmlValue(xml, ns, "HyperlinkSubAddress") ?? "";
            task.IgnoreResourceCalendar = new MPPBool(this, XmlBoolValue(xml, ns, "IgnoreResourceCalendar", out flag) && flag);
            string notes = XmlValue(xml, ns, "Notes");
            if (notes != null)
            {
                // Plain text in both; Import turns it into RTF.
                task.Notes = task.NotesText = notes;
            }
            task.HideBar = new MPPBool(this, XmlBoolValue(xml, ns, "HideBar", out flag) && flag);
            task.Rollup = new MPPBool(this, XmlBoolValue(xml, ns, "Rollup", out flag) && flag);
            foreach (XElement attribute in xml.Elements(ns + "ExtendedAttribute"))
            {
                string name;
                // The FieldID must land on a task property whose name is a custom field; other
                // extended attributes, such as the resource flags, are skipped.
                if (XmlIntValue(attribute, ns, "FieldID", out number) && MPPFields.TaskProperties.TryGetValue(number - XML_TASK_FIELD_BASE, out name) && XmlCustomField.IsMatch(name))
                {
                    object value = XmlCustomFieldValue(attribute, ns, name);
                    if (value != null)
                    {
                        // A value that cannot be read gives null and leaves the field at its
                        // default.
                        MPPFields.SetTaskPropertyValue(number - XML_TASK_FIELD_BASE, task, value);
                    }
                }
            }
            foreach (XElement baseline in xml.Elements(ns + "Baseline"))
            {
                // A Baseline without a Number is baseline 0; numbers outside 0..10 are skipped.
                int baselineNumber = XmlIntValue(baseline, ns, "Number", out number) ? number : 0;
                if (baselineNumber < 0 || baselineNumber > 10)
                {
                    continue;
                }
                string prefix = baselineNumber == 0 ? "Baseline" : "Baseline" + baselineNumber;
                // Each value is set through reflection on the property built from the prefix, e.g.
                // Baseline3Start for Number 3.
                if (XmlDateValue(baseline, ns, "Start", out date)) typeof(Task).GetProperty(prefix + "Start").SetValue(task, new MPPDate(this, date));
                if (XmlDateValue(baseline, ns, "Finish", out date)) typeof(Task).GetProperty(prefix + "Finish").SetValue(task, new MPPDate(this, date));
                int baselineFormat = XmlIntValue(baseline, ns, "DurationFormat", out number) ? number : format;
                if ((duration = XmlDurationValue(baseline, ns, "Duration", baselineFormat)) != null) typeof(Task).GetProperty(prefix + "Duration").SetValue(task, duration);
                if ((work = XmlWorkValue(baseline, ns, "Work")) != null) typeof(Task).GetProperty(prefix + "Work").SetValue(task, work);
                if ((cost = XmlCostValue(baseline, ns, "Cost")) != null) typeof(Task).GetProperty(prefix + "Cost").SetValue(task, cost);
            }
            // The scheduled values copy the final start, finish and duration, so they must be
            // taken after the manual values and every other field are read.
            task.ScheduledStart = new MPPDate(this, task.Start.Date);
            task.ScheduledFinish = new MPPDate(this, task.Finish.Date);
            task.ScheduledDuration = new MPPDuration(this, task.Duration);
            return task;
        }

        /// <summary>
        /// The assignments, as processAssignments reads them: each added to its task and its
        /// resource; one without a resource (-65535) to its task alone.
        /// </summary>
        private void ReadXmlAssignments(XElement project, XNamespace ns)
        {
            XElement assignments = project.Element(ns + "Assignments");
            if (assignments == null)
                return;
            // Tasks are looked up by UniqueID in a local dictionary built from AllTasks.
            Dictionary<int, Task> tasks = new Dictionary<int, Task>();
            foreach (Task t in AllTasks)
            {
                tasks[t.UniqueID] = t;
            }
            foreach (XElement xml in assignments.Elements(ns + "Assignment"))
            {
                int number;
                Task task;
                // An assignment whose TaskUID is missing, unknown or points to a null task is
                // dropped.
                if (!XmlIntValue(xml, ns, "TaskUID", out number) || !tasks.TryGetValue(number, out task) || task.IsNull)
                {
                    continue;
                }
                int resourceID = XmlIntValue(xml, ns, "ResourceUID", out number) ? number : XML_NO_RESOURCE;
                // The placeholder UID gives no resource. Otherwise the resource is looked up by
                // UniqueID, and the assignment is added without a resource whenever that lookup
                // returns null.
                Resource resource = resourceID == XML_NO_RESOURCE ? null : getResourceByUniqueID(resourceID);
                ResourceAssignment assignment;
                if (resource != null)
                {
                    assignment = task.addResourceAssignment(resource);
                    // The assignment is attached to both sides, so the task and the resource each
                    // list it.
                    resource.addResourceAssignment(assignment);
                    // The task's resource names are not stored: they are those of its assignments.
                    string names = task.ResourceNames.ToString();
                    // Names are joined with the file's Delimiter, or a comma when Delimiter is the
                    // null character. For example, two resources A and B give "A,B".
                    task.ResourceNames = new MPPTextList(this, names.Length == 0 ? resource.Name : names + (Delimiter != '\0' ? Delimiter : ',') + resource.Name);
                }
                else
                {
                    assignment = task.addResourceAssignment();
                }
                if (XmlIntValue(xml, ns, "UID", out number)) assignment.AssignmentUniqueID = number;
                decimal amount;
                // Units of 0.5 become 50 percent; a missing Units gives 100 percent.
                assignment.Units = new MPPPercent(this, XmlDecimalValue(xml, ns, "Units", out amount) ? amount * 100 : 100m);
                // Peak units default to the units as a fraction, e.g. 1.0 for 100 percent.
                assignment.AssignmentPeakUnits = XmlDecimalValue(xml, ns, "PeakUnits", out amount) ? amount : assignment.Units.Percent / 100.0m;
                MPPWork work;
                // Work values carry the resource, and missing ones default to zero work.
                assignment.ActualWork = XmlWorkValue(xml, ns, "ActualWork", resource) ?? new MPPWork(this, 0d, resource);
                assignment.Work = XmlWorkValue(xml, ns, "Work", resource) ?? new MPPWork(this, 0d, resource);
                assignment.RemainingWork = XmlWorkValue(xml, ns, "RemainingWork", resource) ?? new MPPWork(this, 0d, resource);
                if ((work = XmlWorkValue(xml, ns, "OvertimeWork", resource)) != null) assignment.OvertimeWork = work;
                assignment.Start = XmlMppDate(xml, ns, "Start");
                assignment.Finish = XmlMppDate(xml, ns, "Finish");
                DateTime date;
                // A missing Resume leaves resumeDate at MinValue, which WriteXmlAssignment skips.
                assignment.resumeDate = XmlDateValue(xml, ns, "Resume", out date) ? date : DateTime.MinValue;
                assignment.Cost = XmlCostValue(xml, ns, "Cost") ?? new MPPCost(this, 0m);
                assignment.ActualCost = XmlCostValue(xml, ns, "ActualCost") ?? new MPPCost(this, 0m);
                MPPCost cost;
                if ((cost = XmlCostValue(xml, ns, "RemainingCost")) != null) assignment.RemainingCost = cost;
                assignment.ActualStart = XmlMppDate(xml, ns, "ActualStart");
                assignment.ActualFinish = XmlMppDate(xml, ns, "ActualFinish");
                // Delay is raw tenths of a minute in the project's default duration units.
                if (XmlIntValue(xml, ns, "Delay", out number)) assignment.Delay = new MPPDuration(this, number, MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits));
                bool flag;
                if (XmlBoolValue(xml, ns, "LinkedFields", out flag)) assignment.LinkedFields = new MPPBool(this, flag);
                string notes = XmlValue(xml, ns, "Notes");
                if (notes != null)
                {
                    assignment.Notes = assignment.NotesText = notes;
                }
                if (XmlIntValue(xml, ns, "WorkContour", out number) && Enum.IsDefined(typeof(MPPWorkContourEnum), number))
                {
                    assignment.WorkContour = new MPPWorkContour(this, (MPPWorkContourEnum)number);
                }
                // Only a work resource with its own calendar gives the assignment that calendar;
                // every other case uses the project calendar.
                assignment.Calendar = resource != null && resource.Type.ResourceType == MPPResourceTypeEnum.WORK && resource.ResourceCalendar != null ? resource.ResourceCalendar : GetProjectCalendar();
                // Without a CreationDate, the assignment takes its task's creation date.
                assignment.Created = XmlDateValue(xml, ns, "CreationDate", out date) ? new MPPDate(this, date) : new MPPDate(this, task.Created.Date);
                XElement baseline = XmlBaseline(xml, ns);
                if (baseline != null)
                {
                    if (XmlDateValue(baseline, ns, "Start", out date)) assignment.BaselineStart = new MPPDate(this, date);
                    if (XmlDateValue(baseline, ns, "Finish", out date)) assignment.BaselineFinish = new MPPDate(this, date);
                    if ((work = XmlWorkValue(baseline, ns, "Work", resource)) != null) assignment.BaselineWork = work;
                    if ((cost = XmlCostValue(baseline, ns, "Cost")) != null) assignment.BaselineCost = cost;
                }
            }
        }

        /// <summary>
        /// The predecessor links of each task, added to both of their tasks as processRelations
        /// adds them; the lag is in tenths of a minute, in the units of its format.
        /// </summary>
        private void ReadXmlLinks(XElement project, XNamespace ns)
        {
            XElement tasks = project.Element(ns + "Tasks");
            if (tasks == null)
                return;
            foreach (XElement xml in tasks.Elements(ns + "Task"))
            {
                int uid;
                Task successor;
                // UIDs come from the Tasks element a second time, now resolved through
                // TasksUniqueIDs, so both ends of a link are in the plan.
                if (!XmlIntValue(xml, ns, "UID", out uid) || (successor = (Task)TasksUniqueIDs[uid]) == null)
                {
                    continue;
                }
                foreach (XElement link in xml.Elements(ns + "PredecessorLink"))
                {
                    int number;
                    Task predecessor;
                    if (!XmlIntValue(link, ns, "PredecessorUID", out number) || (predecessor = (Task)TasksUniqueIDs[number]) == null)
                    {
                        continue;
                    }
                    // An undefined or missing type becomes finish-to-start.
                    RelationEnum type = XmlIntValue(link, ns, "Type", out number) && Enum.IsDefined(typeof(RelationEnum), number) ? (RelationEnum)number : RelationEnum.FINISH_START;
                    int lag = XmlIntValue(link, ns, "LinkLag", out number) ? number : 0;
                    // A missing LagFormat means days, so a lag of 4800 tenths with no format is
                    // kept in day units.
                    int format = XmlIntValue(link, ns, "LagFormat", out number) ? number : MPPUtility.getDurationUnits(TimeUnitsEnum.DAYS);
                    // AddLink takes the predecessor first and the successor second, and builds the
                    // lag with XmlDuration, so a format from 35 to 52 marks it estimated.
                    AddLink(predecessor, successor, type, XmlDuration(lag, format));
                }
            }
        }

        /// <summary>
        /// The value of a custom field's extended attribute in the type of its property.
        /// </summary>
        private object XmlCustomFieldValue(XElement attribute, XNamespace ns, string name)
        {
            decimal amount;
            DateTime date;
            int format;
            bool flag;
            // The property name chooses the type. Start, Finish and Date names fall through to the
            // last line and read as dates.
            if (name.StartsWith("Text"))
                return XmlValue(attribute, ns, "Value");
            if (name.StartsWith("Flag"))
                return XmlBoolValue(attribute, ns, "Value", out flag) ? new MPPBool(this, flag) : null;
            if (name.StartsWith("Number"))
                return XmlDecimalValue(attribute, ns, "Value", out amount) ? new MPPNumber(this, (double)amount) : null;
            // A cost is read in hundredths, e.g. 1250 gives 12.5.
            if (name.StartsWith("Cost"))
                return XmlCostValue(attribute, ns, "Value");
            if (name.StartsWith("Duration"))
                return XmlDurationValue(attribute, ns, "Value", XmlIntValue(attribute, ns, "DurationFormat", out format) ? format : MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits));
            return XmlDateValue(attribute, ns, "Value", out date) ? new MPPDate(this, date) : null;
        }

        private XElement XmlBaseline(XElement xml, XNamespace ns)
        {
            int number;
            // The first Baseline with no Number, or Number 0, is used; later baselines are ignored
            // by this lookup.
            return xml.Elements(ns + "Baseline").FirstOrDefault(b => !XmlIntValue(b, ns, "Number", out number) || number == 0);
        }

        private static string XmlValue(XElement parent, XNamespace ns, string name)
        {
            XElement element = parent.Element(ns + name);
            // Value joins all text in the element, so an empty element gives an empty string,
            // while a missing one gives null.
            return element == null ? null : element.Value;
        }

        private static bool XmlIntValue(XElement parent, XNamespace ns, string name, out int value)
        {
            decimal number;
            value = 0;
            if (!XmlDecimalValue(parent, ns, name, out number))
                return false;
            // Numbers are read as decimals and rounded half to even, so "2.5" gives 2 and "3.5"
            // gives 4; a value outside the int range throws OverflowException.
            value = (int)Math.Round(number);
            return true;
        }

        private static bool XmlDecimalValue(XElement parent, XNamespace ns, string name, out decimal value)
        {
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // whitespace; a missing element gives null, which TryParse rejects.
            return decimal.TryParse(XmlValue(parent, ns, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool XmlBoolValue(XElement parent, XNamespace ns, string name, out bool value)
        {
            string text = XmlValue(parent, ns, name);
            // The result tells whether the element exists, not whether it parsed: text other than
            // 1 or true still returns true, with the value false.
            value = text != null && (text.Trim() == "1" || text.Trim().ToLowerInvariant() == "true");
            return text != null;
        }

        private static bool XmlDateValue(XElement parent, XNamespace ns, string name, out DateTime value)
        {
            string text = XmlValue(parent, ns, name);
            value = DateTime.MinValue;
            // A missing element or unreadable text gives false with MinValue, the value callers
            // use for no date.
            return text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }

        private MPPDate XmlMppDate(XElement parent, XNamespace ns, string name)
        {
            DateTime date;
            return new MPPDate(this, XmlDateValue(parent, ns, name, out date) ? date : DateTime.MinValue);
        }

        /// <summary>
        /// A time of day HH:mm:ss, 24:00:00 being the end of the day.
        /// </summary>
        private static bool XmlTimeValue(XElement parent, XNamespace ns, string name, out TimeSpan value)
        {
            value = TimeSpan.Zero;
            string text = XmlValue(parent, ns, name);
            if (text == null)
                return false;
            // Only the whole seconds are read, so "08:30:15.5" gives 8:30:15. Missing parts count
            // as zero, so "8" gives 8:00:00; an empty text fails on the hours.
            string[] parts = text.Trim().Split(':');
            int hours, minutes = 0, seconds = 0;
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out hours) ||
                (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes)) ||
                (parts.Length > 2 && !int.TryParse(parts[2].Split('.')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds)))
                return false;
            // TimeSpan accepts hours over 23, so "24:00:00" gives one full day, as XmlTime writes
            // the end of the day.
            value = new TimeSpan(hours, minutes, seconds);
            return true;
        }

        /// <summary>
        /// A length PT#H#M#S (a leading minus for a negative one, days as #D before the T) in
        /// tenths of a minute.
        /// </summary>
        private static bool XmlTenthsValue(XElement parent, XNamespace ns, string name, out double tenths)
        {
            tenths = 0;
            string text = XmlValue(parent, ns, name);
            if (text == null)
                return false;
            text = text.Trim();
            // The minus sign is taken off before parsing and put back on the result, so
            // "-PT0H12M30S" gives -125 tenths.
            bool negative = text.StartsWith("-");
            try
            {
                // For example, "PT8H0M0S" is 480 minutes, i.e. 4800 tenths; a duration with days
                // such as "P1DT2H" gives 1560 minutes, i.e. 15600 tenths.
                tenths = XmlConvert.ToTimeSpan(negative ? text.Substring(1) : text).TotalMinutes * 10;
            }
            catch (FormatException)
            {
                return false;
            }
            if (negative)
                tenths = -tenths;
            return true;
        }

        private MPPDuration XmlDurationValue(XElement parent, XNamespace ns, string name, int format)
        {
            double tenths;
            // Tenths are rounded to whole numbers before the duration is built, so fractions of a
            // tenth are lost.
            return XmlTenthsValue(parent, ns, name, out tenths) ? XmlDuration((int)Math.Round(tenths), format) : null;
        }

        /// <summary>
        /// A duration from tenths of a minute and an MSPDI duration format (an estimate being 32
        /// more than its units).
        /// </summary>
        private MPPDuration XmlDuration(int tenths, int format)
        {
            // For example, 39 gives units 7 marked estimated, while 7 gives the same units not
            // estimated. Codes outside 35..52 are used as given.
            bool estimated = format >= 35 && format <= 52;
            return new MPPDuration(this, tenths, estimated ? format - 32 : format, estimated);
        }

        private MPPWork XmlWorkValue(XElement parent, XNamespace ns, string name, Resource resource = null)
        {
            // For example, "PT8H0M0S" is 4800 tenths and is stored as 480000.
            double tenths;
            // MPPWork takes the stored value, minutes × 1000.
            return XmlTenthsValue(parent, ns, name, out tenths) ? new MPPWork(this, tenths * 100, resource) : null;
        }

        /// <summary>
        /// A cost written in hundredths.
        /// </summary>
        private MPPCost XmlCostValue(XElement parent, XNamespace ns, string name)
        {
            decimal amount;
            // The text is read in hundredths, so "1250" gives a cost of 12.5.
            return XmlDecimalValue(parent, ns, name, out amount) ? new MPPCost(this, amount / 100) : null;
        }

        /// <summary>The units of an MSPDI duration format (MPP units codes, 7 days).</summary>
        private static TimeUnitsEnum XmlDurationUnits(int code)
        {
            // The units are taken from the Type of a throwaway MPPDuration built from the code; a
            // code above 32 first loses its estimate offset.
            return new MPPDuration(null, 0, code > 32 ? code - 32 : code).Type;
        }

        /// <summary>The units of an MSPDI work format: 1 minutes, 2 hours, 3 days, 4 weeks, 5 months.</summary>
        private static TimeUnitsEnum XmlWorkUnits(int code)
        {
            // A work format of 2, or any unknown code, gives hours.
            switch (code)
            {
                case 1: return TimeUnitsEnum.MINUTES;
                case 3: return TimeUnitsEnum.DAYS;
                case 4: return TimeUnitsEnum.WEEKS;
                case 5: return TimeUnitsEnum.MONTHS;
                default: return TimeUnitsEnum.HOURS;
            }
        }

        #endregion
    }
}
