using System;
using System.Collections.Generic;
using System.Reflection;
using ValdeTra.Mpp.PrimitiveDefinitions;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Sizes of the task blocks as Task.SetData writes them: a FixedMeta item, a FixedData
		/// record (16 for a null task), a Fixed2Meta item. The first three items of each block
		/// belong to the template and are no tasks; the fourth is the project summary task.
		/// </summary>
		private const int TASK_FIXED_META_SIZE = 47;
		private const int TASK_FIXED_DATA_SIZE = 202;
		private const int TASK_FIXED2_META_SIZE = 93;
		private const int TASK_FIRST_ITEM = 3;

		/// <summary>
		/// An assignment record of TBkndAssn/FixedData, one after another from offset 0.
		/// </summary>
		private const int ASSIGNMENT_FIXED_META_SIZE = 34;

		/// <summary>
		/// The storage of the task links under "   214" (MPPRelation.SetData): FixedMeta items of
		/// RELATION_FIXED_META_SIZE bytes, FixedData records of RELATION_FIXED_DATA_SIZE bytes.
		/// </summary>
		internal const string RELATION_DIRECTORY = "TBkndCons";
		internal const int RELATION_FIXED_META_SIZE = 10;
		internal const int RELATION_FIXED_DATA_SIZE = 20;

		/// <summary>
		/// The Flag1 to Flag20 bits of a task's FixedMeta item (byte, bit), as
		/// Task.SetMetaFields sets them.
		/// </summary>
		private static readonly int[,] TASK_FLAG_BITS = {
			{ 24, 2 }, { 24, 4 }, { 24, 8 }, { 24, 16 }, { 24, 32 }, { 24, 64 }, { 24, 128 }, { 25, 1 }, { 25, 2 }, { 25, 4 },
			{ 33, 2 }, { 33, 4 }, { 33, 8 }, { 33, 16 }, { 33, 32 }, { 33, 64 }, { 33, 128 }, { 34, 1 }, { 34, 2 }, { 34, 4 },
		};

		private static DocumentInputStream OpenDocument(DirectoryEntry dir, string name) {
			return new DocumentInputStream((DocumentEntry)dir.getEntry(name));
		}

		/// <summary>
		/// Reads the tasks of "   114/TBkndTask" into file.AllTasks, in ID order, each under the
		/// task its parent UniqueID names, and indexes them in TasksUniqueIDs and TasksIDs.
		/// </summary>
		internal void processTasks(MPPFile file, DirectoryEntry projectDir) {
			DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry("TBkndTask");
			FixedMeta fixedMeta = new FixedMeta(OpenDocument(dir, "FixedMeta"), TASK_FIXED_META_SIZE);
			FixedData fixedData = new FixedData(fixedMeta, OpenDocument(dir, "FixedData"));
			FixedMeta fixed2Meta = new FixedMeta(OpenDocument(dir, "Fixed2Meta"), TASK_FIXED2_META_SIZE);
			FixedData fixed2Data = new FixedData(fixed2Meta, OpenDocument(dir, "Fixed2Data"));
			VarMeta varMeta = new VarMeta(OpenDocument(dir, "VarMeta"), ASSIGNMENT_START);
			Var2Data varData = new Var2Data(varMeta, OpenDocument(dir, "Var2Data"));

			List<Task> tasks = new List<Task>();
			Dictionary<int, Task> byUniqueID = new Dictionary<int, Task>();
			Dictionary<Task, int> parents = new Dictionary<Task, int>();
			for (int loop = TASK_FIRST_ITEM; loop < fixedMeta.ItemCount; loop++) {
				byte[] data = fixedData.getByteArrayValue(loop);
				if (data == null || data.Length < 16) {
					continue;
				}
				Task task = new Task(file);
				task.Duration = new MPPDuration(file, 0, MPPUtility.getDurationUnits(file.Options.Schedule.DurationTypeUnits));
				try {
					task.InitFields();
				} catch (NullReferenceException) when (file.Lang == null) {
					// The agile defaults, set last, name the "no sprint" entry in the file's
					// language; without one (new MPPFile(stream)) they stay unset.
				}
				task.ID = task.VisibleID = MPPUtility.getInt(data, 0);
				task.UniqueID = task.OldUniqueID = MPPUtility.getInt(data, 4);
				if (data.Length < TASK_FIXED_DATA_SIZE) {
					// A null task: its IDs only.
					task.IsNull = true;
					task.Name = "";
					task.TaskMode = new MPPTaskMode(file, MPPTaskModeEnum.AUTO_SCHEDULED);
					task.Type = new MPPTaskType(file, MPPTaskTypeEnum.FIXED_UNITS);
					task.ConstraintType = new MPPConstraintType(file, ConstraintTypeEnum.AS_SOON_AS_POSSIBLE);
					task.ConstraintDate = new MPPDate(file, DateTime.MinValue);
				} else {
					readTaskFixedData(file, task, data);
					readTaskMeta(file, task, fixedMeta.getByteArrayValue(loop), fixed2Meta.getByteArrayValue(loop), fixed2Data.getByteArrayValue(loop));
					readTaskVarData(file, task, varMeta, varData);
					parents[task] = MPPUtility.getInt(data, 142);
				}
				tasks.Add(task);
				byUniqueID[task.UniqueID] = task;
			}

			tasks.Sort((a, b) => a.ID != b.ID ? a.ID.CompareTo(b.ID) : a.UniqueID.CompareTo(b.UniqueID));
			foreach (Task task in tasks) {
				int parentID;
				Task parent;
				if (parents.TryGetValue(task, out parentID) && parentID != task.UniqueID && byUniqueID.TryGetValue(parentID, out parent)) {
					parent.addChildTask(task);
				}
				file.AllTasks.Add(task);
				file.TasksUniqueIDs[task.UniqueID] = task;
				file.TasksIDs[task.ID] = task;
			}
		}

		/// <summary>
		/// The fields Task.SetFixedFields writes into a task's FixedData record.
		/// </summary>
		private void readTaskFixedData(MPPFile file, Task task, byte[] data) {
			int units = MPPUtility.getShort(data, 164);
			task.Work = new MPPWork(file, MPPUtility.getDouble(data, 8));
			task.ActualWork = new MPPWork(file, MPPUtility.getDouble(data, 16));
			task.RemainingWork = new MPPWork(file, MPPUtility.getDouble(data, 24));
			task.Cost = new MPPCost(file, MPPUtility.getDouble(data, 32));
			task.ActualCost = new MPPCost(file, MPPUtility.getDouble(data, 40));
			// The file keeps no overtime: Import checks it on every task.
			task.OvertimeCost = new MPPCost(file, 0L);
			task.OvertimeWork = new MPPWork(file, 0L);
			task.FixedCost = new MPPCost(file, MPPUtility.getDouble(data, 48));
			task.RemainingCost = new MPPCost(file, MPPUtility.getDouble(data, 56));
			task.ConstraintType = new MPPConstraintType(file, (ConstraintTypeEnum)MPPUtility.getShort(data, 64));
			task.ConstraintDate = new MPPDate(file, MPPUtility.getTimestamp(data, 66));
			task.Priority = MPPUtility.getShort(data, 78);
			task.ActualDuration = new MPPDuration(file, MPPUtility.getInt(data, 80), units);
			task.Duration = new MPPDuration(file, MPPUtility.getInt(data, 84), units);
			task.RemainingDuration = new MPPDuration(file, MPPUtility.getInt(data, 88), units);
			task.PercentComplete = new MPPPercent(file, MPPUtility.getShort(data, 92));
			task.PercentWorkComplete = new MPPPercent(file, MPPUtility.getShort(data, 94));
			task.Start = new MPPDate(file, MPPUtility.getTimestamp(data, 96));
			task.Finish = new MPPDate(file, MPPUtility.getTimestamp(data, 100));
			task.EarlyStart = new MPPDate(file, MPPUtility.getTimestamp(data, 104));
			task.EarlyFinish = new MPPDate(file, MPPUtility.getTimestamp(data, 108));
			task.LateStart = new MPPDate(file, MPPUtility.getTimestamp(data, 112));
			task.LateFinish = new MPPDate(file, MPPUtility.getTimestamp(data, 116));
			task.ActualStart = new MPPDate(file, MPPUtility.getTimestamp(data, 120));
			task.ActualFinish = new MPPDate(file, MPPUtility.getTimestamp(data, 124));
			task.Created = new MPPDate(file, MPPUtility.getTimestamp(data, 128));
			task.Resume = new MPPDate(file, MPPUtility.getTimestamp(data, 132));
			task.Stop = new MPPDate(file, MPPUtility.getTimestamp(data, 136));
			task.Type = new MPPTaskType(file, (MPPTaskTypeEnum)MPPUtility.getShort(data, 140));
			task.Summary = new MPPBool(file, MPPUtility.getByte(data, 169) == 32);
			task.OutlineLevel = task.OutlineLevelOriginal = MPPUtility.getShort(data, 172);
			int calendarID = MPPUtility.getInt(data, 178);
			task.TaskCalendar = calendarID >= 0 ? file.getCalendarByUniqueID(calendarID) : null;
			task.Deadline = new MPPDate(file, MPPUtility.getTimestamp(data, 182));
			task.TotalSlack = new MPPDuration(file, MPPUtility.getInt(data, 186), MPPUtility.getDurationUnits(TimeUnitsEnum.DAYS));
			task.Estimated = new MPPBool(file, false);
			task.Critical = new MPPBool(file, false);
		}

		/// <summary>
		/// The flags of the task's FixedMeta and Fixed2Meta items and its Fixed2Data record
		/// (Task.SetMetaFields, SetMeta2Fields, SetFixed2Fields): task mode, placeholders, agile,
		/// milestone, subproject, collapsed, flags; for a manual task the start, finish and
		/// duration it shows, the FixedData dates being then its scheduled ones.
		/// </summary>
		private void readTaskMeta(MPPFile file, Task task, byte[] meta, byte[] meta2, byte[] data2) {
			bool manual = meta2 != null && (meta2[8] & 128) != 0;
			task.TaskMode = new MPPTaskMode(file, manual ? MPPTaskModeEnum.MANUALLY_SCHEDULED : MPPTaskModeEnum.AUTO_SCHEDULED);
			task.ScheduledStart = new MPPDate(file, task.Start.Date);
			task.ScheduledFinish = new MPPDate(file, task.Finish.Date);
			task.ScheduledDuration = new MPPDuration(file, task.Duration);
			if (meta2 != null) {
				task.Agile = new MPPBool(file, (meta2[9] & 64) != 0);
				if (manual) {
					// A placeholder is a manual text that is set; the texts themselves are not saved.
					task.ManualStartText = (meta2[87] & 2) != 0 ? "" : null;
					task.ManualFinishText = (meta2[87] & 4) != 0 ? "" : null;
					task.ManualDurationText = (meta2[87] & 8) != 0 ? "" : null;
				}
			}
			if (data2 != null && data2.Length >= 64) {
				byte[] guid = new byte[16];
				Array.Copy(data2, guid, 16);
				task.GUID = new Guid(guid);
				if (manual) {
					task.Start = new MPPDate(file, MPPUtility.getTimestamp(data2, 50));
					task.Finish = new MPPDate(file, MPPUtility.getTimestamp(data2, 54));
					task.Duration = new MPPDuration(file, MPPUtility.getInt(data2, 58), MPPUtility.getShort(data2, 62));
				}
			}
			if (meta != null) {
				task.Critical = new MPPBool(file, (meta[9] & 64) != 0 && !manual);
				task.Milestone = new MPPBool(file, (meta[10] & 2) != 0);
				task.IsSubproject = (meta[2] & 4) != 0;
				task.Rollup = new MPPBool(file, (meta[12] & 4) != 0);
				task.HideBar = new MPPBool(file, (meta[12] & 128) != 0);
				task.Collapsed = (meta[Task.TASK_RTF_NOTES] & 2) != 0;
				task.IgnoreResourceCalendar = new MPPBool(file, (meta[17] & 32) != 0);
				task.Recurring = new MPPBool(file, task.Summary.Bool && (meta[13] & 2) != 0);
				for (int i = 0; i < 20; i++) {
					MPPFields.SetTaskPropertyValue(i < 10 ? 72 + i : 282 + i, task, new MPPBool(file, (meta[TASK_FLAG_BITS[i, 0]] & TASK_FLAG_BITS[i, 1]) != 0));
				}
			}
		}

		/// <summary>
		/// The fields Task.SetVarField writes into Var2Data, each under the task's UniqueID and
		/// its field id (Task.varFields), decoded by the type of the field's property.
		/// </summary>
		private void readTaskVarData(MPPFile file, Task task, VarMeta varMeta, Var2Data varData) {
			SortedList types = (SortedList)varMeta.m_table[task.UniqueID];
			if (types == null) {
				return;
			}
			foreach (object key in types.Keys) {
				int type = (int)key;
				byte[] data = varData.getByteArray((int)types[key]);
				if (data == null || data.Length == 0) {
					continue;
				}
				switch (type) {
					case Task.TASK_RTF_NOTES:
						task.Notes = MPPUtility.getString(data);
						continue;
					case Task.TASK_HYPERLINK: {
						string[] texts = new string[3];
						int pos = 12;
						for (int i = 0; i < 3 && pos + 12 <= data.Length; i++) {
							int size = MPPUtility.getInt(data, pos);
							texts[i] = MPPUtility.getUnicodeString(data, pos + 12, size);
							pos += 12 + size;
						}
						task.Hyperlink = texts[0] ?? "";
						task.HyperlinkAddress = texts[1] ?? "";
						task.HyperlinkSubAddress = texts[2] ?? "";
						continue;
					}
					case Task.TASK_RECURRING:
						if (data.Length >= 0x4C) {
							task.RecurringTask = readRecurringTask(data);
						}
						continue;
					case 16:
						task.CustomWBS = MPPUtility.getUnicodeString(data);
						continue;
					// The agile values as MPPFields.GetTaskPropertyValue gives them.
					case 1421:
						task.Agile = new MPPBool(file, MPPUtility.getShort(data) != 0);
						continue;
					case 1412:
						task.BoardStatus = file.BoardColumns.GetByUniqueId(MPPUtility.getInt(data));
						continue;
					case 1413:
						// A sprint removed from the list since the task joined it reads as no sprint.
						task.Sprint = file.Sprints.GetByUniqueId(MPPUtility.getInt(data)) ?? file.Sprints.GetByUniqueId(0);
						continue;
					case 1414:
						task.BoardStatusColumnOrderingId = MPPUtility.getDouble(data, 0);
						continue;
					case 1415:
						task.SprintColumnOrderingId = MPPUtility.getDouble(data, 0);
						continue;
					case 1416:
						task.NextAvailableBoardStatusColumnOrderingId = MPPUtility.getDouble(data, 0);
						continue;
					case 1417:
						task.NextAvailableSprintColumnOrderingId = MPPUtility.getDouble(data, 0);
						continue;
					case 1285:
					case 1286:
					case 1287:
						// Written for every task; only a manual task keeps its shown values here
						// alone, and Fixed2Data has them too.
						continue;
				}
				string name;
				if (!MPPFields.TaskProperties.TryGetValue(type, out name)) {
					continue;
				}
				PropertyInfo property = typeof(Task).GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				object value = readValue(file, property == null ? null : property.PropertyType, data, property == null ? null : property.GetValue(task));
				if (value != null) {
					MPPFields.SetTaskPropertyValue(type, task, value);
				}
			}
		}

		/// <summary>
		/// A value as MPPFile.getData(object) writes it: a string in UTF-16, a date as a
		/// timestamp, a duration as its MppValue (in the units of current), a cost in hundredths,
		/// a number or work as a double. Null for a type it does not know.
		/// </summary>
		private object readValue(MPPFile file, System.Type type, byte[] data, object current) {
			if (type == typeof(string)) {
				return MPPUtility.getUnicodeString(data);
			}
			if (type == typeof(MPPDate) && data.Length >= 4) {
				return new MPPDate(file, MPPUtility.getTimestamp(data));
			}
			if (type == typeof(MPPDuration) && data.Length >= 4) {
				MPPDuration old = current as MPPDuration;
				int units = old != null ? old.TypeAsInt : MPPUtility.getDurationUnits(file.Options.Schedule.DurationTypeUnits);
				return new MPPDuration(file, MPPUtility.getInt(data), units);
			}
			if (data.Length < 8) {
				return null;
			}
			if (type == typeof(MPPCost)) {
				return new MPPCost(file, MPPUtility.getDouble(data, 0));
			}
			if (type == typeof(MPPNumber)) {
				return new MPPNumber(file, MPPUtility.getDouble(data, 0));
			}
			if (type == typeof(MPPWork)) {
				return new MPPWork(file, MPPUtility.getDouble(data, 0));
			}
			return null;
		}

		/// <summary>
		/// The recurrence block as MPPFile.getData(RecurringTask) writes it.
		/// </summary>
		private RecurringTask readRecurringTask(byte[] data) {
			RecurringTask r = new RecurringTask();
			r.StartDate = MPPUtility.getTimestamp(data, 4);
			r.FinishDate = MPPUtility.getTimestamp(data, 8);
			r.Duration = MPPUtility.getInt(data, 0xc);
			r.DurationType = MPPUtility.getShort(data, 0x10).ToString();
			r.NumberOfOccurrences = MPPUtility.getShort(data, 0x12);
			r.RecurranceType = MPPUtility.getShort(data, 20);
			r.LengthRadioIndex = MPPUtility.getShort(data, 0x18);
			r.DailyBoxRadioIndex = MPPUtility.getShort(data, 0x1a);
			string days = "";
			for (int i = 0; i < 7; i++) {
				days += (char)('0' + MPPUtility.getShort(data, 0x1c + i * 2));
			}
			r.WeeklyBoxDayOfWeekIndex = days;
			r.MonthlyBoxRadioIndex = MPPUtility.getShort(data, 0x2a);
			r.YearlyBoxRadioIndex = MPPUtility.getShort(data, 0x2c);
			r.DailyBoxComboIndex = MPPUtility.getShort(data, 0x2e);
			r.WeeklyBoxComboIndex = MPPUtility.getShort(data, 0x30);
			r.MonthlyBoxFirstLastComboIndex = MPPUtility.getShort(data, 50);
			r.MonthlyBoxDayComboIndex = MPPUtility.getShort(data, 0x34);
			r.MonthlyBoxBottomRadioFrequencyComboIndex = MPPUtility.getShort(data, 0x36);
			r.MonthlyBoxDayIndex = MPPUtility.getShort(data, 0x38);
			r.MonthlyBoxTopRadioFrequencyComboIndex = MPPUtility.getShort(data, 0x3a);
			r.YearlyBoxFirstLastComboIndex = MPPUtility.getShort(data, 60);
			r.YearlyBoxDayComboIndex = MPPUtility.getShort(data, 0x3e);
			r.YearlyBoxMonthComboIndex = MPPUtility.getShort(data, 0x40);
			r.YearlyBoxDate = MPPUtility.getTimestamp(data, 0x44);
			return r;
		}

		/// <summary>
		/// Reads the assignments of "   114/TBkndAssn" (ResourceAssignment.SetData): one 110-byte
		/// FixedData record each, from offset 0, with its Var2Data blocks under its UniqueID less
		/// 1048576. An assignment with no resource (-65535) is added to its task alone.
		/// </summary>
		internal void processAssignments(MPPFile file, DirectoryEntry projectDir) {
			DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry("TBkndAssn");
			FixedMeta fixedMeta = new FixedMeta(OpenDocument(dir, "FixedMeta"), ASSIGNMENT_FIXED_META_SIZE);
			FixedData fixedData = new FixedData(ASSIGNMENT_ACTUAL_COST, OpenDocument(dir, "FixedData"));
			VarMeta varMeta = new VarMeta(OpenDocument(dir, "VarMeta"), ASSIGNMENT_START);
			Var2Data varData = new Var2Data(varMeta, OpenDocument(dir, "Var2Data"));
			Dictionary<int, Task> tasks = new Dictionary<int, Task>();
			foreach (Task t in file.AllTasks) {
				tasks[t.UniqueID] = t;
			}

			for (int loop = 0; loop < fixedData.ItemCount; loop++) {
				byte[] data = fixedData.getByteArrayValue(loop);
				int id = MPPUtility.getInt(data, 0);
				Task task;
				if (!tasks.TryGetValue(MPPUtility.getInt(data, 4), out task) || task.IsNull) {
					continue;
				}
				int resourceID = MPPUtility.getInt(data, 8);
				Resource resource = resourceID == -65535 ? null : file.getResourceByUniqueID(resourceID);
				ResourceAssignment assignment;
				if (resource != null) {
					assignment = task.addResourceAssignment(resource);
					resource.addResourceAssignment(assignment);
					// The task's resource names are not stored: they are those of its assignments.
					string names = task.ResourceNames.ToString();
					task.ResourceNames = new MPPTextList(file, names.Length == 0 ? resource.Name : names + (file.Delimiter != '\0' ? file.Delimiter : ',') + resource.Name);
				} else {
					assignment = task.addResourceAssignment();
				}
				assignment.AssignmentUniqueID = id + 1048576;
				assignment.Units = new MPPPercent(file, MPPUtility.getDouble(data, 12) / 100.0d);
				assignment.AssignmentPeakUnits = assignment.Units.Percent / 100.0m;
				assignment.ActualWork = new MPPWork(file, MPPUtility.getDouble(data, 28), resource);
				assignment.Work = new MPPWork(file, MPPUtility.getDouble(data, 36), resource);
				assignment.RemainingWork = new MPPWork(file, MPPUtility.getDouble(data, 44), resource);
				assignment.Start = new MPPDate(file, MPPUtility.getTimestamp(data, 52));
				assignment.Finish = new MPPDate(file, MPPUtility.getTimestamp(data, 56));
				assignment.resumeDate = MPPUtility.getTimestamp(data, 60);
				assignment.Cost = new MPPCost(file, MPPUtility.getDouble(data, 68));
				assignment.ActualCost = new MPPCost(file, MPPUtility.getDouble(data, 76));
				assignment.ActualStart = new MPPDate(file, task.PercentComplete.Percent > 0 ? assignment.Start.Date : DateTime.MinValue);
				assignment.ActualFinish = new MPPDate(file, task.PercentComplete.Percent == 100 ? assignment.Finish.Date : DateTime.MinValue);
				assignment.Calendar = resource != null && resource.Type.ResourceType == MPPResourceTypeEnum.WORK && resource.ResourceCalendar != null ? resource.ResourceCalendar : file.GetProjectCalendar();

				byte[] created = varData.getByteArray(id, ASSIGNMENT_DATA_CREATED_KEY);
				assignment.Created = new MPPDate(file, created != null && created.Length >= 4 ? MPPUtility.getTimestamp(created) : task.Created.Date);
				assignment.dataPast = varData.getByteArray(id, ASSIGNMENT_DATA_PAST_KEY);
				assignment.dataRemaining = varData.getByteArray(id, ASSIGNMENT_DATA_REMAINING_KEY);
				processTimePhasedData14(file, assignment);
			}
		}

		/// <summary>
		/// Reads the task links of "   214/TBkndCons" (MPPRelation.SetData) and adds each to both
		/// of its tasks.
		/// </summary>
		internal void processRelations(MPPFile file, DirectoryEntry projectDir) {
			if (!projectDir.hasEntry(RELATION_DIRECTORY)) {
				return;
			}
			DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry(RELATION_DIRECTORY);
			FixedMeta fixedMeta = new FixedMeta(OpenDocument(dir, "FixedMeta"), RELATION_FIXED_META_SIZE);
			FixedData fixedData = new FixedData(fixedMeta, OpenDocument(dir, "FixedData"));
			Dictionary<int, Task> tasks = new Dictionary<int, Task>();
			foreach (Task t in file.AllTasks) {
				tasks[t.UniqueID] = t;
			}

			for (int loop = 0; loop < fixedData.ItemCount; loop++) {
				byte[] data = fixedData.getByteArrayValue(loop);
				Task predecessor;
				Task successor;
				if (data.Length < RELATION_FIXED_DATA_SIZE || !tasks.TryGetValue(MPPUtility.getInt(data, 4), out predecessor) ||
					!tasks.TryGetValue(MPPUtility.getInt(data, 8), out successor)) {
					continue;
				}
				MPPDuration lag = new MPPDuration(file, MPPUtility.getInt(data, 14), MPPUtility.getShort(data, 18));
				file.AddLink(predecessor, successor, (RelationEnum)MPPUtility.getShort(data, 12), lag);
			}
		}
	}
}
