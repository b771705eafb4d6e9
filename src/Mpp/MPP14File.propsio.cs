using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValdeTra.poifs.filesystem;
using ValdeTra.src.mpp.Agile;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Reads the root "\u0005SummaryInformation" stream (title, author, subject, keywords,
		/// comments) as SummaryInformation.SetData writes it. DocumentSummaryInformation holds
		/// nothing of the model (DocumentSummaryInformation.SetData keeps it as it is).
		/// </summary>
		internal void processSummaryInformation(MPPFile file, POIFSFileSystem fs) {
			if (!fs.Root.hasEntry("\u0005SummaryInformation")) {
				return;
			}
			SummaryInformation si = new SummaryInformation(new DocumentInputStream((DocumentEntry)fs.Root.getEntry("\u0005SummaryInformation")));
			ProjectHeader header = file.ProjectHeader;
			if (si.InitialName != null) header.ProjectTab = si.InitialName;
			if (si.Author != null) header.Author = si.Author;
			if (si.Subject != null) header.Subject = si.Subject;
			if (si.Keywords != null) header.Keywords = si.Keywords;
			if (si.Comments != null) header.Comments = si.Comments;
		}

		/// <summary>
		/// Reads the "   114/Props" stream that SetProps114 writes (a 16-byte header with the
		/// record count at 12, then records of size, key, type and a value of size bytes) into
		/// the project header and settings, and the custom-field names of the TBkndTask and
		/// TBkndRsc Props. Also sets what a file needs after reading (Options, OptionsViewDate,
		/// DatePattern).
		/// </summary>
		internal void processProps114(MPPFile file, DirectoryEntry dir114) {
			mFile = file;
			if (file.Options == null) file.Options = new Options();
			if (file.OptionsViewDate == null) file.OptionsViewDate = new OptionsViewDate();
			if (file.DatePattern == null && file.Lang != null) file.DatePattern = new MPPDatePattern(file.Lang);

			Dictionary<int, byte[]> props = ReadProps(ReadDocument(dir114, "Props"), 16, 1);
			ProjectHeader header = file.ProjectHeader;
			byte[] v;
			if (props.TryGetValue(MPPFile.Props.START, out v) && v.Length >= 4) header.StartDate = header.SavedStartDate = MPPUtility.getTimestamp(v, 0);
			if (props.TryGetValue(MPPFile.Props.FINISH, out v) && v.Length >= 4) header.FinishDate = header.SavedFinishDate = MPPUtility.getTimestamp(v, 0);
			if (props.TryGetValue(MPPFile.Props.DATE_STATUS, out v) && v.Length >= 4) header.StatusDate = MPPUtility.getTimestamp(v, 0);
			if (props.TryGetValue(MPPFile.Props.DATE_LAST_UPDATED, out v) && v.Length >= 4) header.DateLastUpdated = MPPUtility.getTimestamp(v, 0);
			if (props.TryGetValue(MPPFile.Props.WEEK_START_DAY, out v) && v.Length >= 2) header.WeekStartDay = MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.NAME, out v)) header.ProjectTab = MPPUtility.getUnicodeString(v);
			if (props.TryGetValue(MPPFile.Props.CALENDAR, out v) && MPPUtility.getUnicodeString(v) != "") header.Calendar = MPPUtility.getUnicodeString(v);

			DefaultSettings defaults = file.DefaultSettings;
			if (props.TryGetValue(MPPFile.Props.HOURS_PER_DAY, out v) && v.Length >= 4) defaults.DefaultHoursInDay = MPPUtility.getInt(v, 0) / 60.0;
			if (props.TryGetValue(MPPFile.Props.HOURS_PER_WEEK, out v) && v.Length >= 4) defaults.DefaultHoursInWeek = MPPUtility.getInt(v, 0) / 60.0;
			if (props.TryGetValue(MPPFile.Props.DAYS_PER_MONTH, out v) && v.Length >= 2) defaults.DefaultDaysPerMonth = MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.TASK_TYPE, out v) && v.Length >= 2) defaults.DefaultTaskType = (MPPTaskTypeEnum)MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.TASK_MODE, out v) && v.Length >= 2) defaults.DefaultTaskMode = (MPPTaskModeEnum)MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.DURATION_UNITS, out v) && v.Length >= 2) file.Options.Schedule.DurationTypeUnits = DurationUnitsFromCode(MPPUtility.getShort(v, 0));
			if (props.TryGetValue(MPPFile.Props.WORK_UNITS, out v) && v.Length >= 2) file.Options.Schedule.WorkTypeUnits = (int)WorkUnitsFromCode(MPPUtility.getShort(v, 0));

			CurrencySettings currency = file.CurrencySettings;
			if (props.TryGetValue(MPPFile.Props.CURRENCY_SYMBOL, out v)) currency.CurrencySymbol = MPPUtility.getUnicodeString(v);
			if (props.TryGetValue(MPPFile.Props.CURRENCY_NAME, out v)) currency.setCurrencyName(MPPUtility.getUnicodeString(v));
			if (props.TryGetValue(MPPFile.Props.CURRENCY_PLACEMENT, out v) && v.Length >= 2) currency.SymbolPosition = MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.CURRENCY_DIGITS, out v) && v.Length >= 2) currency.CurrencyDigits = MPPUtility.getShort(v, 0);

			// Times of day in tenths of a minute.
			if (props.TryGetValue(MPPFile.Props.START_TIME, out v) && v.Length >= 2) file.DateTimeSettings.DefaultStartTime = MPPUtility.getShort(v, 0) / 10;
			if (props.TryGetValue(MPPFile.Props.END_TIME, out v) && v.Length >= 2) file.DateTimeSettings.DefaultEndTime = MPPUtility.getShort(v, 0) / 10;

			if (props.TryGetValue(MPPFile.Props.SUBPROJECTS, out v) && v.Length >= 16) processSubprojects(file, v);

			if (props.TryGetValue(MPPFile.Props.AGILE_METHODOLOGY, out v) && v.Length >= 2) file.AgileMethodology = (MPPFile.AgileMethodologies)MPPUtility.getShort(v, 0);
			if (props.TryGetValue(MPPFile.Props.AGILE_CUSTOM_DATE, out v) && v.Length >= 4) {
				// Four 0xFF bytes: the agile finish date follows the project finish.
				DateTime date = MPPUtility.getTimestamp(v, 0);
				header.IsAgileFinishDateCustom = date != DateTime.MinValue;
				header.AgileCustomDate = date;
			}

			processCustomFieldNames(file.Task_Custom_Fields, dir114, "TBkndTask");
			processCustomFieldNames(file.Resource_Custom_Fields, dir114, "TBkndRsc");
		}

		/// <summary>
		/// The subprojects list of replaceDataSubprojects: a KeyList(0x40) with one item per
		/// subproject, numbered from 1 as the writer numbers them, keyed by the task's unique id
		/// as Import looks them up.
		/// </summary>
		private void processSubprojects(MPPFile file, byte[] data) {
			KeyList list = new KeyList(0x0040);
			list.SetData(data);
			for (int i = 0; i < list.ItemsCount; i++) {
				SubprojectInfo info = new SubprojectInfo();
				foreach (KeyList.Key key in list.Items[i]) {
					info.SetValue(key.id, key.data);
				}
				info.ID = i + 1;
				info.TaskUniqueId = info.TaskUID;
				if (!file.SubProjectsInfo.ContainsKey(info.TaskUniqueId)) {
					file.SubProjectsInfo.Add(info.TaskUniqueId, info);
				}
			}
		}

		/// <summary>
		/// The custom-field names that SetTasksOrResourceProps114 writes in the record with key
		/// 71303169: size twice, the count, then per name its id (the field number in the low 16
		/// bits) and its offset from the value start plus 4, then the UTF-16 names.
		/// </summary>
		private void processCustomFieldNames(ValdeTra.Support.Collections.SortedList fields, DirectoryEntry dir114, string directory) {
			if (!dir114.hasEntry(directory)) return;
			Dictionary<int, byte[]> props = ReadProps(ReadDocument((DirectoryEntry)dir114.getEntry(directory), "Props"), 16, 1);
			byte[] v;
			if (!props.TryGetValue(MPPFile.Props.CUSTOM_FIELDS, out v) || v.Length < 12) return;
			int count = MPPUtility.getInt(v, 8);
			for (int i = 0; i < count && 12 + i * 8 + 8 <= v.Length; i++) {
				int key = MPPUtility.getInt(v, 12 + i * 8) & 0xFFFF;
				int offset = MPPUtility.getInt(v, 12 + i * 8 + 4) + 4;
				if (offset < 0 || offset >= v.Length) continue;
				string name = MPPUtility.getUnicodeString(v, offset);
				CustomField field = fields.ContainsKey(key) ? (CustomField)fields[key] : null;
				if (field == null) {
					field = new CustomField();
					fields[key] = field;
				}
				field.Name = name;
			}
		}

		/// <summary>
		/// Reads the calendars that MPXCalendar.SetData writes to "   114/TBkndCal". FixedMeta:
		/// a 56-byte header (count at 8), then a 10-byte item per calendar whose int at 4 is the
		/// offset of its FixedData row (base calendar unique id or 0, resource id, unique id).
		/// VarMeta: a 24-byte header, then 12-byte entries (unique id, Var2Data offset, type 1
		/// for the name, 8 for the data). A calendar without data is the U.S. standard week.
		/// </summary>
		internal void processCalendars(MPPFile file, DirectoryEntry dir114) {
			mFile = file;
			if (!dir114.hasEntry("TBkndCal")) return;
			DirectoryEntry dir = (DirectoryEntry)dir114.getEntry("TBkndCal");
			byte[] fixedMeta = ReadDocument(dir, "FixedMeta");
			byte[] fixedData = ReadDocument(dir, "FixedData");
			byte[] varMeta = ReadDocument(dir, "VarMeta");
			byte[] var2Data = ReadDocument(dir, "Var2Data");

			Dictionary<int, string> names = new Dictionary<int, string>();
			Dictionary<int, byte[]> datas = new Dictionary<int, byte[]>();
			int varCount = varMeta.Length >= 24 ? MPPUtility.getInt(varMeta, 8) : 0;
			for (int i = 0; i < varCount && 24 + i * 12 + 12 <= varMeta.Length; i++) {
				int pos = 24 + i * 12;
				int uid = MPPUtility.getInt(varMeta, pos);
				int offset = MPPUtility.getInt(varMeta, pos + 4);
				int type = MPPUtility.getShort(varMeta, pos + 8);
				if (offset < 0 || offset + 4 > var2Data.Length) continue;
				int length = MPPUtility.getInt(var2Data, offset);
				if (length < 0 || offset + 4 + length > var2Data.Length) continue;
				byte[] value = new byte[length];
				Array.Copy(var2Data, offset + 4, value, 0, length);
				if (type == 1) names[uid] = MPPUtility.getUnicodeString(value);
				else if (type == 8) datas[uid] = value;
			}

			List<int[]> rows = new List<int[]>();
			int count = fixedMeta.Length >= 16 ? MPPUtility.getInt(fixedMeta, 8) : 0;
			for (int i = 0; i < count && 56 + i * 10 + 10 <= fixedMeta.Length; i++) {
				int offset = MPPUtility.getInt(fixedMeta, 56 + i * 10 + 4);
				if (offset < 0 || offset + 12 > fixedData.Length) continue;
				rows.Add(new int[] { MPPUtility.getInt(fixedData, offset), MPPUtility.getInt(fixedData, offset + 4), MPPUtility.getInt(fixedData, offset + 8) });
			}

			// Base calendars first, in unique id order, so that the derived ones find them.
			foreach (int[] row in rows.Where(r => r[0] <= 0).OrderBy(r => r[2])) {
				MPXCalendar cal = file.addBaseCalendar();
				cal.UniqueID = row[2];
				string name;
				cal.Name = names.TryGetValue(row[2], out name) ? name : MPXCalendar.DEFAULT_BASE_CALENDAR_NAME;
				byte[] data;
				if (datas.TryGetValue(row[2], out data)) ReadCalendarData(file, cal, data, true);
				else cal.SetUSStandard();
				file.Calendars.Add(cal);
			}
			foreach (int[] row in rows.Where(r => r[0] > 0).OrderBy(r => r[2])) {
				MPXCalendar cal = file.addResourceCalendar(row[0]);
				cal.UniqueID = row[2];
				cal.ResourceID = row[1];
				string name;
				cal.Name = names.TryGetValue(row[2], out name) ? name : "";
				byte[] data;
				if (datas.TryGetValue(row[2], out data)) ReadCalendarData(file, cal, data, false);
				file.Calendars.Add(cal);
			}
			file.m_baseStandardCalendar = file.getBaseCalendar(MPXCalendar.DEFAULT_BASE_CALENDAR_NAME)
				?? file.BaseCalendars.OfType<MPXCalendar>().FirstOrDefault();
		}

		/// <summary>
		/// The data block of MPXCalendar.CalendarData: seven 60-byte days (Sunday first), the
		/// exception count and 92-byte exceptions (each followed by its name, padded to 4 bytes,
		/// when the length at 0x58 is set), the work week count and work weeks (seven 60-byte
		/// days, a 16-byte block with the dates and the padded name length at 12, the name).
		/// A day whose flag byte is set has the hours of the base calendar (of the calendar for a
		/// work week); these stay shared, as a derived calendar shares them when made.
		/// </summary>
		private void ReadCalendarData(MPPFile file, MPXCalendar cal, byte[] data, bool isBase) {
			int pos = 0;
			for (int i = 0; i < 7 && pos + 60 <= data.Length; i++, pos += 60) {
				if (!isBase && data[pos] != 0) continue;
				MPXCalendarHours hours = cal.addCalendarHours(i + 1);
				ReadHours(data, pos, hours);
				cal.SetWorkingDay(i + 1, hours.IntervalTotal > 0 ? MPXCalendar.WORKING : MPXCalendar.NON_WORKING);
			}
			pos = 7 * 60;
			int excCount = pos + 4 <= data.Length ? MPPUtility.getInt(data, pos) : 0;
			pos += 4;
			for (int i = 0; i < excCount && pos + 92 <= data.Length; i++) {
				MPXCalendarException ex = cal.addCalendarException();
				ex.FromDate = MPPUtility.getDate2(data, pos);
				ex.ToDate = MPPUtility.getDate2(data, pos + 2);
				ReadHours(data, pos + 12, ex);
				ex.Units = (MPXCalendarException.RecurrenceType)MPPUtility.getInt(data, pos + 0x48);
				int b0 = data[pos + 0x4C], b1 = data[pos + 0x4D], b2 = data[pos + 0x4E];
				switch (ex.Units) {
					case MPXCalendarException.RecurrenceType.Weekly:
						ex.WeekDays = MPPUtility.getShort(data, pos + 0x4C);
						ex.Every = MPPUtility.getShort(data, pos + 0x4E);
						break;
					case MPXCalendarException.RecurrenceType.Monthly:
						if (b0 >= 1 && b0 <= 31) ex.MonthDay = new DateTime(1, 1, b0);
						ex.Every = MPPUtility.getShort(data, pos + 0x4E);
						break;
					case MPXCalendarException.RecurrenceType.MonthlyAdv:
						ex.MonthWeek = b0;
						ex.WeekDay = (DayOfWeek)((b1 - 3 + 7) % 7);
						ex.Every = MPPUtility.getShort(data, pos + 0x4E);
						break;
					case MPXCalendarException.RecurrenceType.Yearly:
						// A leap year, so that 29 February is kept.
						if (b0 < 12 && b1 >= 1 && b1 <= DateTime.DaysInMonth(2000, b0 + 1)) ex.YearDate = new DateTime(2000, b0 + 1, b1);
						break;
					case MPXCalendarException.RecurrenceType.YearlyAdv:
						ex.YearMonth = b0 + 1;
						ex.MonthWeek = b1;
						ex.WeekDay = (DayOfWeek)((b2 - 3 + 7) % 7);
						break;
				}
				int nameLength = MPPUtility.getInt(data, pos + 0x58);
				pos += 92;
				if (nameLength > 0) {
					ex.SaveName = MPPUtility.getUnicodeString(data, pos, nameLength);
					pos += (nameLength + 3) / 4 * 4;
				}
			}
			int weekCount = pos + 4 <= data.Length ? MPPUtility.getInt(data, pos) : 0;
			pos += 4;
			for (int i = 0; i < weekCount && pos + 7 * 60 + 16 <= data.Length; i++) {
				MPXCalendarWorkWeek week = cal.addCalendarWorkWeek();
				for (int d = 0; d < 7; d++, pos += 60) {
					if (data[pos] != 0) continue;
					MPXCalendarHours hours = week.addCalendarHours(d + 1);
					ReadHours(data, pos, hours);
					week.SetWorkingDay(d + 1, (short)(hours.IntervalTotal > 0 ? MPXCalendar.WORKING : MPXCalendar.NON_WORKING));
				}
				week.FromDate = MPPUtility.getDate2(data, pos);
				week.ToDate = MPPUtility.getDate2(data, pos + 2);
				int nameLength = MPPUtility.getInt(data, pos + 12);
				pos += 16;
				if (nameLength > 0 && pos + nameLength <= data.Length) {
					week.Name = MPPUtility.getUnicodeString(data, pos, nameLength);
					pos += nameLength;
				}
			}
		}

		/// <summary>
		/// One 60-byte day of SetCalendarHoursData: start times (tenths of a minute) at 8, 10 and
		/// 12, interval lengths (tenths of a minute) at 20, 24 and 28.
		/// </summary>
		private static void ReadHours(byte[] data, int offset, MPXCalendarHours hours) {
			for (int k = 0; k < 3; k++) {
				int length = MPPUtility.getInt(data, offset + 20 + k * 4);
				if (length <= 0) continue;
				DateTime from = DateTime.MinValue.AddMinutes(MPPUtility.getShort(data, offset + 8 + k * 2) / 10.0);
				hours.SetInterval(from, from.AddMinutes(length / 10.0), (IntervalType)(k + 1));
			}
		}

		/// <summary>
		/// Reads the sprints that Sprints.SetData writes to "   114/TBkndSprint": 38-byte
		/// FixedData records (index, unique id, Guid, start, finish, duration units, duration) and
		/// the titles in Var2Data by unique id.
		/// </summary>
		internal void processSprints(MPPFile file, DirectoryEntry dir114) {
			if (!dir114.hasEntry("TBkndSprint")) return;
			DirectoryEntry dir = (DirectoryEntry)dir114.getEntry("TBkndSprint");
			byte[] fixedMeta = ReadDocument(dir, "FixedMeta");
			byte[] fixedData = ReadDocument(dir, "FixedData");
			Dictionary<int, string> titles = ReadTitles(dir);
			int count = fixedMeta.Length >= 16 ? MPPUtility.getInt(fixedMeta, 8) : 0;
			file.Sprints.Clear();
			for (int i = 0; i < count && (i + 1) * 38 <= fixedData.Length; i++) {
				int pos = i * 38;
				int index = MPPUtility.getInt(fixedData, pos);
				int uid = MPPUtility.getInt(fixedData, pos + 4);
				byte[] guid = new byte[16];
				Array.Copy(fixedData, pos + 8, guid, 0, 16);
				string title;
				if (!titles.TryGetValue(uid, out title)) title = "";
				Sprint sprint = new Sprint(index, uid, title,
					new MPPDate(file, MPPUtility.getTimestamp(fixedData, pos + 24)),
					new MPPDate(file, MPPUtility.getTimestamp(fixedData, pos + 28)),
					new MPPDuration(file, MPPUtility.getInt(fixedData, pos + 34), MPPUtility.getShort(fixedData, pos + 32)));
				sprint.Guid = new Guid(guid);
				file.Sprints.Add(sprint);
			}
		}

		/// <summary>
		/// Reads the board columns that BoardColumns.SetData writes to "   114/TBkndBoard":
		/// 8-byte FixedData records (board position, unique id) and the titles in Var2Data.
		/// </summary>
		internal void processBoardColumns(MPPFile file, DirectoryEntry dir114) {
			if (!dir114.hasEntry("TBkndBoard")) return;
			DirectoryEntry dir = (DirectoryEntry)dir114.getEntry("TBkndBoard");
			byte[] fixedMeta = ReadDocument(dir, "FixedMeta");
			byte[] fixedData = ReadDocument(dir, "FixedData");
			Dictionary<int, string> titles = ReadTitles(dir);
			int count = fixedMeta.Length >= 16 ? MPPUtility.getInt(fixedMeta, 8) : 0;
			file.BoardColumns.Clear();
			for (int i = 0; i < count && (i + 1) * 8 <= fixedData.Length; i++) {
				BoardColumn column = new BoardColumn();
				column.UniqueId = MPPUtility.getInt(fixedData, i * 8 + 4);
				string title;
				column.Title = titles.TryGetValue(column.UniqueId, out title) ? title : "";
				file.BoardColumns.Add(column);
			}
		}

		/// <summary>
		/// Reads the "   214/Props" stream that SetProps214 writes: records as in 114 with values
		/// padded to an even length. The first record (key 54525953) holds the fonts, 68-byte
		/// slots from offset 204 of the stream, each marked 2, then the size and the UTF-16
		/// name. Slot i is font i (slot 2 a copy of font 0, as SetViews214 sets it).
		/// </summary>
		internal void processProps214(MPPFile file, DirectoryEntry dir214) {
			byte[] data = ReadDocument(dir214, "Props");
			Dictionary<int, byte[]> props = ReadProps(data, 16, 2);
			byte[] fonts;
			if (props.TryGetValue(MPPFile.Props.FONTS_214, out fonts)) {
				file.MPPFonts.Clear();
				int end = 28 + fonts.Length;
				for (int slot = 0, pos = 204; pos + 68 <= end && MPPUtility.getShort(data, pos) == 2; slot++, pos += 68) {
					file.MPPFonts[slot] = new MPPFont(MPPUtility.getUnicodeString(data, pos + 4, 64), MPPUtility.getShort(data, pos + 2));
				}
			}
			// A file without fonts gets font 0, the default text style (Calibri 11), which the
			// view writer copies to font 2.
			if (!file.MPPFonts.ContainsKey(0)) file.MPPFonts[0] = new MPPFont("Calibri", 11);
			byte[] v;
			if (props.TryGetValue(MPPFile.Props.SHOW_SUMMARY_214, out v) && v.Length >= 2) file.ProjectHeader.ShowProjectSummaryTask = MPPUtility.getShort(v, 0) != 0;
			if (props.TryGetValue(MPPFile.Props.DEFAULT_VIEW_214, out v)) file.DefaultViewName = MPPUtility.getUnicodeString(v);
			if (props.TryGetValue(MPPFile.Props.PAGE_START_214, out v) && v.Length >= 4) file.PageSetupTimescaleDateRangeStart = MPPUtility.getTimestamp(v, 0);
			if (props.TryGetValue(MPPFile.Props.PAGE_FINISH_214, out v) && v.Length >= 4) file.PageSetupTimescaleDateRangeFinish = MPPUtility.getTimestamp(v, 0);
		}

		/// <summary>
		/// Reads the root documents "Update" (SetUpdate) and "UAct" (SetUserActivityHistory),
		/// each when present.
		/// </summary>
		internal void processUpdateAndHistory(MPPFile file, POIFSFileSystem fs) {
			if (fs.Root.hasEntry("Update")) {
				file.GetUpdate(new DocumentInputStream((DocumentEntry)fs.Root.getEntry("Update")));
			}
			if (fs.Root.hasEntry("UAct")) {
				file.GetUserActivityHistory(new DocumentInputStream((DocumentEntry)fs.Root.getEntry("UAct")));
			}
		}

		/// <summary>
		/// The titles of a VarMeta/Var2Data pair as Sprints.SetData writes them: 12-byte entries
		/// after a 24-byte header (unique id, offset), each title a 4-byte length and UTF-16 text.
		/// </summary>
		private static Dictionary<int, string> ReadTitles(DirectoryEntry dir) {
			Dictionary<int, string> titles = new Dictionary<int, string>();
			byte[] varMeta = ReadDocument(dir, "VarMeta");
			byte[] var2Data = ReadDocument(dir, "Var2Data");
			int count = varMeta.Length >= 24 ? MPPUtility.getInt(varMeta, 8) : 0;
			for (int i = 0; i < count && 24 + i * 12 + 12 <= varMeta.Length; i++) {
				int uid = MPPUtility.getInt(varMeta, 24 + i * 12);
				int offset = MPPUtility.getInt(varMeta, 24 + i * 12 + 4);
				if (offset < 0 || offset + 4 > var2Data.Length) continue;
				int length = MPPUtility.getInt(var2Data, offset);
				titles[uid] = MPPUtility.getUnicodeString(var2Data, offset + 4, length);
			}
			return titles;
		}

		/// <summary>
		/// The records of a Props stream: the count is the short at 12, records start after the
		/// header; each has size, key and type, then size bytes of value, padded to align.
		/// </summary>
		private static Dictionary<int, byte[]> ReadProps(byte[] data, int header, int align) {
			Dictionary<int, byte[]> props = new Dictionary<int, byte[]>();
			if (data.Length < header) return props;
			int count = MPPUtility.getShort(data, 12);
			int pos = header;
			for (int i = 0; i < count && pos + 12 <= data.Length; i++) {
				int size = MPPUtility.getInt(data, pos);
				int key = MPPUtility.getInt(data, pos + 4);
				if (size < 0 || pos + 12 + size > data.Length) break;
				byte[] value = new byte[size];
				Array.Copy(data, pos + 12, value, 0, size);
				if (!props.ContainsKey(key)) props.Add(key, value);
				pos += 12 + (size % align == 0 ? size : size / align * align + align);
			}
			return props;
		}

		/// <summary>
		/// The bytes of a document of the directory, empty when it is absent.
		/// </summary>
		private static byte[] ReadDocument(DirectoryEntry dir, string name) {
			if (!dir.hasEntry(name)) return new byte[0];
			return new DocumentInputStream((DocumentEntry)dir.getEntry(name)).ToArray();
		}

		/// <summary>The unit of a duration code (MPPUtility.getDurationUnits reversed).</summary>
		private static TimeUnitsEnum DurationUnitsFromCode(int code) {
			switch (code) {
				case 3: return TimeUnitsEnum.MINUTES;
				case 4: return TimeUnitsEnum.ELAPSED_MINUTES;
				case 5: return TimeUnitsEnum.HOURS;
				case 6: return TimeUnitsEnum.ELAPSED_HOURS;
				case 8: return TimeUnitsEnum.ELAPSED_DAYS;
				case 9: return TimeUnitsEnum.WEEKS;
				case 10: return TimeUnitsEnum.ELAPSED_WEEKS;
				case 11: return TimeUnitsEnum.MONTHS;
				case 12: return TimeUnitsEnum.ELAPSED_MONTHS;
				case 19: return TimeUnitsEnum.PERCENT;
				case 20: return TimeUnitsEnum.ELAPSED_PERCENT;
				default: return TimeUnitsEnum.DAYS;
			}
		}

		/// <summary>The unit of a work code (MPPUtility.getWorkUnits reversed).</summary>
		private static TimeUnitsEnum WorkUnitsFromCode(int code) {
			switch (code) {
				case 1: return TimeUnitsEnum.MINUTES;
				case 3: return TimeUnitsEnum.DAYS;
				case 4: return TimeUnitsEnum.WEEKS;
				case 5: return TimeUnitsEnum.MONTHS;
				case 7: return TimeUnitsEnum.YEARS;
				default: return TimeUnitsEnum.HOURS;
			}
		}
	}
}
