/*
 * Writes an in-memory project back into the compound-file streams it was loaded from.
 * SetProjectData is the driver: it resets the file system, loads items, then runs the writers in a
 * fixed order. The root summary streams, the "Update" and "UAct" documents, the "   114" block
 * (calendars, tasks, resources, assignments, Props, board columns, sprints) and the "   214" block
 * (Edl, relations, views, tables, Props) are written in that order. Props streams have a 16-byte
 * header with a record count at offset 12, followed by records that each have a 12-byte header
 * (payload size at +0, key at +4) and then the payload. replaceData finds a record by key, splices
 * in bytes from the getData overloads and returns the size change, which callers add to the header
 * ints at offsets 0 and 4. GetDocumentEntry resolves block 0 to the root, block 1 to "   114" and
 * any other block to "   214".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;
using ValdeTra.support.UserActivity;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// Set the project data
        /// </summary>
        internal void SetProjectData()
        {
            // Every later step reads or creates entries in fs, so the reset and the item load must
            // come before any writer runs.
            ResetFS();

            LoadItems();

            // The default filter name is kept only when the UI language is English, the default
            // view lists tasks and that view has a filter; in every other case it is an empty
            // string.
            isEN = Lang.ApplicationCulture.TwoLetterISOLanguageName.ToUpper() == "EN";
            // When there is no active view, the localized Gantt Chart view is used as the default.
            defaultView = ActiveViewData ?? Views[Lang.ValueForKey("kView_Gantt_Chart")];
            DefaultViewName = Lang.GetDefaultViewName(defaultView);
            DefaultFilterName = isEN ? (defaultView.Filter != null && defaultView.ItemsType == ViewItemsType.Tasks ? defaultView.Filter.Name : "") : "";
            SetSummaryInformation();
            SetDocumentSummaryInformation();
            SetUpdate();
            SetUserActivityHistory();

            // Calendars go first because SetCalendars114 renumbers every resource's ID and
            // UniqueID to 1..n in AllResources order, and SetResources114 later writes resources
            // sorted by that UniqueID.
            SetCalendars114();
            SetTasks114();
            SetResources114();
            SetAssignments114();
            // Besides the main "   114" Props, this step also rebuilds the TBkndTask and TBkndRsc
            // Props streams from the custom-field lists.
            SetProps114();

            SetBoardColumn114();
            SetSprint114();

            SetEdl214();
            SetConstraints214();
            // SetViews214 replaces MPPFonts with the format file's fonts, and SetProps214 later
            // writes those fonts, so the views step must stay ahead of it.
            SetViews214();
            SetTable214();

            SetProps214();

            ResetResourceIDs();
        }

        /// <summary>
        /// Outside a subproject, every child resource of each resource takes its parent's ID as
        /// both its ID and its UniqueID.
        /// </summary>
        internal void ResetResourcesIds()
        {
            if (!IsSubProject)
            {
                foreach (Resource parentResource in GetAllResources())
                {
                    foreach (Resource childResource in parentResource.Children)
                    {
                        childResource.ID = childResource.UniqueID = parentResource.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Relations are collected and numbered by GetAllRelations, and each one writes its own
        /// data.
        /// </summary>
        internal void SetConstraints214()
        {
            foreach (MPPRelation rel in GetAllRelations())
            {
                rel.SetData();
            }
        }
        /// <summary>
        /// Walks the predecessors of every task and tags each relation with its owning task, this
        /// file and a running UniqueID. A relation is dropped through Remove and left out of the
        /// result when either end reports IsNull. The counter advances only for kept relations, so
        /// the returned list is numbered 0, 1, 2 and so on in walk order.
        /// </summary>
        public MPPRelationList GetAllRelations()
        {
            var rels = new MPPRelationList();
            var i = 0;
            // The inner loop runs over a list built by ToList, so a Remove that changes
            // Predecessors does not disturb the enumeration.
            foreach (Task t in AllTasks)
                foreach (MPPRelation t_rel in t.Predecessors.ToList())
                {
                    t_rel.ParentTask = t;
                    t_rel.UniqueID = i;
                    t_rel.ParentFile = this;

                    if (t_rel.ParentTask.IsNull || t_rel.RelTask.IsNull)
                        t_rel.Remove();
                    else
                    {
                        rels.add(t_rel);
                        i += 1;
                    }
                }

            return rels;
        }

        /// <summary>
        /// Rebuilds the Props stream of TBkndTask or TBkndRsc in two passes: the first computes the
        /// output size, the second copies records and rewrites the custom-field name block.
        /// Example: two named fields "A" and "Cost" add 12 sub-header bytes, 2*8 entry bytes and
        /// (1+1)*2 + (4+1)*2 = 14 name bytes, plus the kept trailer.
        /// </summary>
        internal void SetTasksOrResourceProps114(string directory, SortedList customFields)
        {
            var bytes = GetDocumentEntry(1, directory, "Props");
            var outData = new byte[bytes.Length];
            // outIndex starts at the input length and, by the end of the first pass, holds the
            // final output length.
            var outIndex = bytes.Length;

            const int headerSize = 16;
            var resizeIndex = headerSize;

            const int defaultSize = 12;
            var sizeToChopLater = 0;
            var replacedKeys = new SortedList();
            var replacedKeyLength = 0;
            // The record count is the short at offset 12 of the 16-byte header.
            var numberOfProps = MPPUtility.getShort(bytes, 12);

            for (var j = 0; j < numberOfProps; j++)
            {
                // Each record header holds the payload size at +0 and the key at +4. The 12-byte
                // step skips the whole header, and the later step of propSize skips the payload.
                var propSize = MPPUtility.getInt(bytes, resizeIndex);
                var propKey = MPPUtility.getInt(bytes, resizeIndex + 4);
                resizeIndex += defaultSize;

                // This key marks the custom-field name block. It is rebuilt from the custom field
                // list, so the output size is first recomputed: the old body is dropped, then 12
                // bytes of sub-header, the trailing data kept after the old names, 8 bytes per name
                // record and the UTF-16 name text are added.
                if (propKey == 71303169)
                {
                    outIndex -= propSize;
                    outIndex += 12;

                    // The old names end where the first size of the sub-header, which counts the
                    // bytes after itself, says.
                    var oldSubKeyIndex = resizeIndex + 4 + MPPUtility.getInt(bytes, resizeIndex);
                    // This is the part of the record after the old names. It is copied through
                    // unchanged after the new names.
                    sizeToChopLater = (resizeIndex + propSize) - oldSubKeyIndex;
                    // The trailer is counted once here and copied through in the second pass.
                    outIndex += sizeToChopLater;

                    // Fields with a null or empty name are left out. Each kept name costs (Length
                    // + 1) * 2 bytes: UTF-16 text followed by a two-byte terminator.
                    foreach (KeyValuePair<object, object> kv in customFields)
                    {
                        if (!string.IsNullOrEmpty(((CustomField)kv.Value).Name))
                        {
                            replacedKeys.Add(kv.Key, ((CustomField)kv.Value).Name);
                            replacedKeyLength += (((CustomField)kv.Value).Name.Length + 1) * 2;
                        }
                    }

                    outIndex += replacedKeyLength;
                    outIndex += replacedKeys.Count * 8;
                }
                resizeIndex += propSize;
            }

            // In the second pass, resizeIndex walks the input and outIndexOrg walks the output.
            outData = new byte[outIndex];
            var outIndexOrg = 0;
            resizeIndex = 0;

            // The 16-byte header is copied as is, and then both size ints at offsets 0 and 4 are
            // adjusted by the growth, which can be negative.
            MPPUtility.SetBytes(outData, outIndexOrg, bytes, resizeIndex, headerSize);
            MPPUtility.IntAdd(outData, 0, outIndex - bytes.Length);
            MPPUtility.IntAdd(outData, 4, outIndex - bytes.Length);
            resizeIndex += headerSize;
            outIndexOrg += headerSize;

            for (var j = 0; j < numberOfProps; j++)
            {
                var propSize = MPPUtility.getInt(bytes, resizeIndex);
                var propKey = MPPUtility.getInt(bytes, resizeIndex + 4);

                if (propKey == 71303169)
                {
                    // The new payload size is the same sum as in the first pass. For the two-name
                    // example with an 8-byte trailer it is 12 + 16 + 14 + 8 = 50.
                    MPPUtility.setInt(outData, outIndexOrg, 12 + (8 * replacedKeys.Count) + replacedKeyLength + sizeToChopLater);
                    resizeIndex += 4;
                    outIndexOrg += 4;

                    // The key and the third header int (8 bytes) are copied unchanged.
                    MPPUtility.SetBytes(outData, outIndexOrg, bytes, resizeIndex, defaultSize - 4);
                    resizeIndex += defaultSize - 4;
                    outIndexOrg += defaultSize - 4;

                    // Both sub-header ints hold the name block size counted after the first
                    // sub-header int: 8 + 8n + name bytes. The input side skips the two old ints
                    // at 179.
                    MPPUtility.setInt(outData, outIndexOrg, 8 + (8 * replacedKeys.Count) + replacedKeyLength);
                    outIndexOrg += 4;

                    MPPUtility.setInt(outData, outIndexOrg, 8 + (8 * replacedKeys.Count) + replacedKeyLength);
                    outIndexOrg += 4;
                    resizeIndex += 8;

                    // The new name count replaces the old one, and the input side steps past the
                    // old count.
                    MPPUtility.setInt(outData, outIndexOrg, replacedKeys.Count);
                    resizeIndex += 4;
                    outIndexOrg += 4;

                    var i = 0;
                    // sizeSum - 4 is written as each entry's offset. The first entry gets 8 + 8n,
                    // and each later entry grows by the previous name's bytes. With n = 2 and "A"
                    // first, the values are 20 and then 24.
                    var sizeSum = 12 + replacedKeys.Count * 8;
                    // The name text starts right after the n 8-byte entries.
                    var metaUnicodeStarIndex = outIndexOrg + replacedKeys.Count * 8;
                    foreach (KeyValuePair<object, object> kv in replacedKeys)
                    {
                        // The high 16 bits are 0xB40 for TBkndTask and 0xC40 for any other
                        // directory, and the low 16 bits come from the field key. Key 5 in the
                        // task directory gives 0x0B400005.
                        var id = ((directory.Equals("TBkndTask")) ? 0xB40 : 0xC40) << 16 | ((int)kv.Key & 0xFFFF);
                        MPPUtility.setInt(outData, outIndexOrg + i * 8, id);
                        MPPUtility.setInt(outData, outIndexOrg + i * 8 + 4, sizeSum - 4);
                        MPPUtility.setUnicode(outData, metaUnicodeStarIndex, (string)kv.Value);
                        sizeSum += (((string)kv.Value).Length + 1) * 2;
                        metaUnicodeStarIndex += (((string)kv.Value).Length + 1) * 2;
                        i += 1;
                    }

                    // Output continues after the last name. The input skips the rest of the old
                    // names so that it lands on the trailer.
                    outIndexOrg = metaUnicodeStarIndex;
                    // the rest of the entry will be data after the custom field definitions, so
                    // the old names are skipped
                    resizeIndex += propSize - 12 - sizeToChopLater;
                    MPPUtility.SetBytes(outData, outIndexOrg, bytes, resizeIndex, sizeToChopLater);
                    resizeIndex += sizeToChopLater;
                    outIndexOrg += sizeToChopLater;
                }
                else
                {
                    // Records other than the custom-field block are copied verbatim: the 12-byte
                    // header, then the payload.
                    MPPUtility.SetBytes(outData, outIndexOrg, bytes, resizeIndex, defaultSize);
                    resizeIndex += defaultSize;
                    outIndexOrg += defaultSize;

                    MPPUtility.SetBytes(outData, outIndexOrg, bytes, resizeIndex, propSize);
                    resizeIndex += propSize;
                    outIndexOrg += propSize;
                }
            }

            // The rebuilt stream replaces the original Props entry in the same directory.
            SetDocumentEntry(1, directory, "Props", outData);
        }

        internal void SetTasks114()
        {
            // Tasks are written in UniqueID order.
            var ch = AllTasks.Cast<Task>().OrderBy(x => x.UniqueID).ToList();
            // Each task serializes itself.
            foreach (Task t in ch)
                t.SetData();
        }


        internal void SetResources114()
        {

            // Resource data is reprocessed before writing, and resources are written sorted by the
            // UniqueIDs that SetCalendars114 assigned.
            reprocessResourceData();
            foreach (Resource res in AllResources.OfType<object>().OrderBy(x => ((Resource)x).UniqueID).ToList())
                res.SetData();
        }

        internal void SetAssignments114()
        {
            // Assignment UniqueIDs are renumbered in list order starting above 1048576: the first
            // gets 1048577 and the second 1048578.
            var max = 1048576;
            foreach (ResourceAssignment assn in AllResourceAssignments)
            {
                // The increment happens before the assignment, so the previous value of max is
                // never used as an ID.
                assn.AssignmentUniqueID = (max = max + 1);
                assn.SetData();
            }
        }

        internal void SetSummaryInformation()
        {
            // Read-modify-write: the stream's current bytes are patched from the project header
            // and then stored back under the same name.
            var data = GetDocumentEntry(0, "", "\u0005SummaryInformation");
            SummaryInformation.SetData(ref data, ProjectHeader);
            SetDocumentEntry(0, "", "\u0005SummaryInformation", data);
        }

        internal void SetDocumentSummaryInformation()
        {
            // Same read-modify-write pattern as SetSummaryInformation, for the document summary
            // stream.
            var data = GetDocumentEntry(0, "", "\u0005DocumentSummaryInformation");
            DocumentSummaryInformation.SetData(ref data, ProjectHeader);
            SetDocumentEntry(0, "", "\u0005DocumentSummaryInformation", data);
        }

        /// <summary>
        /// Fills the editable-field set only when it is empty. It seeds the set with the ID field
        /// and then adds each column field of the localized Gantt Chart view's table.
        /// </summary>
        internal void SetTaskUpdateEditableTaskFieldsBasedOnGanttChartTable()
        {
            // An existing non-empty set is kept as is.
            if (TaskUpdateEditableTaskFields.Any())
                return;

            TaskUpdateEditableTaskFields.Add((int)TaskFieldType.ID);

            // Any failure, such as a missing view or table, is swallowed. At least the ID field
            // stays in the set, plus any columns added before the failure.
            try
            {
                const string tableName = "kView_Gantt_Chart";
                var tb = Views[Lang.ValueForKey(tableName)].Table;
                foreach (Column column in tb.Columns)
                {
                    TaskUpdateEditableTaskFields.Add(column.FieldType);
                }
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Writes the editable task fields as a count int followed by one int per field id. With
        /// three ids the stream is 3 * 4 + 4 = 16 bytes. When the set is null, no "Update" document
        /// is created.
        /// </summary>
        internal void SetUpdate()
        {
            if (TaskUpdateEditableTaskFields == null)
                return;

            var length = TaskUpdateEditableTaskFields.Count;

            var data = new byte[length * 4 + 4];
            var pos = 0;

            MPPUtility.setInt(data, pos, length);
            pos += 4;
            foreach (var id in TaskUpdateEditableTaskFields)
            {
                MPPUtility.setInt(data, pos, id);
                pos += 4;
            }

            // The document is created directly under the root, not inside a numbered block.
            fs.Root.createDocument("Update", new MemoryStream(data));
        }

        /// <summary>
        /// Reverse of SetUpdate: it reads a 4-byte count and then that many 4-byte ids, replacing
        /// whatever the set held.
        /// </summary>
        internal void GetUpdate(Stream stream)
        {
            if (TaskUpdateEditableTaskFields == null)
                TaskUpdateEditableTaskFields = new HashSet<int>();

            TaskUpdateEditableTaskFields.Clear();

            var tempBytes = new byte[4];

            stream.Read(tempBytes, 0, tempBytes.Length);
            var len = MPPUtility.getInt(tempBytes);

            for (var i = 0; i < len; i++)
            {
                stream.Read(tempBytes, 0, tempBytes.Length);
                var id = MPPUtility.getInt(tempBytes);
                TaskUpdateEditableTaskFields.Add(id);
            }
        }

        /// <summary>
        /// The "UAct" document is created only when the history has entries.
        /// </summary>
        internal void SetUserActivityHistory()
        {
            if (!UserActivityHistory.HasEntries())
                return;

            fs.Root.createDocument("UAct", UserActivityHistory.ToMemoryStream());
        }

        internal void GetUserActivityHistory(Stream stream)
        {
            // The history is rebuilt from the stream and replaces the current one.
            UserActivityHistory = UserActivityHistory.Build(this, stream);
        }

        /// <summary>
        /// Patches the main "   114" Props record by record, then fixes the header sizes and writes
        /// the stream. After that, the task and resource Props streams are rebuilt.
        /// </summary>
        internal void SetProps114()
        {
            var tgBytes = GetDocumentEntry(1, "", "Props");
            var newLength = 0;
            const int offset = 16;

            var thisAssembly = new AssemblyName(typeof(MPPFile).GetTypeInfo().Assembly.FullName);
            // The assembly's build number is used as minutes after today's midnight. Build 615
            // gives 615 / 60 = 10 hours and 615 % 60 = 15 minutes, so 10:15 today.
            var minutes = thisAssembly.Version.Build;
            ProjectHeader.DateLastUpdated = DateTime.Today.AddHours(minutes / 60).AddMinutes(minutes % 60);

            replaceData(ref tgBytes, Props.START, offset, ProjectHeader.StartDate);
            replaceData(ref tgBytes, Props.FINISH, offset, ProjectHeader.FinishDate);
            // The status date record is touched only when a status date is set.
            if (ProjectHeader.StatusDate != DateTime.MinValue)
            {
                replaceData(ref tgBytes, Props.DATE_STATUS, offset, ProjectHeader.StatusDate);
            }
            replaceData(ref tgBytes, Props.DATE_LAST_UPDATED, offset, ProjectHeader.DateLastUpdated);
            replaceData(ref tgBytes, Props.WEEK_START_DAY, offset, (short)ProjectHeader.WeekStartDay);
            // The return values of fixed-width writes are ignored. Only the name, calendar,
            // currency text, subproject and agile records add to newLength and so to the header
            // sizes.
            newLength += replaceData(ref tgBytes, Props.NAME, offset, ProjectHeader.ProjectTab);
            newLength += replaceData(ref tgBytes, Props.CALENDAR, offset, ProjectHeader.Calendar);

            // Duration
            replaceData(ref tgBytes, Props.HOURS_PER_DAY, offset, (int)(DefaultSettings.DefaultHoursInDay * 60)); // minutes
            // Hours per week are stored in minutes, like hours per day; 40 hours give 2400.
            replaceData(ref tgBytes, Props.HOURS_PER_WEEK, offset, (int)(DefaultSettings.DefaultHoursInWeek * 60)); // minutes
            replaceData(ref tgBytes, Props.DAYS_PER_MONTH, offset, (short)DefaultSettings.DefaultDaysPerMonth); // default 20

            {
                // Duration and work units come from the schedule options and are mapped to the
                // file's codes.
                replaceData(ref tgBytes, Props.DURATION_UNITS, offset, (short)MPPUtility.getDurationUnits(Options.Schedule.DurationTypeUnits));

                replaceData(ref tgBytes, Props.WORK_UNITS, offset,
                    (short)MPPUtility.getWorkUnits(Options.Schedule.WorkTypeUnits));
            }

            var taskType = DefaultSettings.DefaultTaskType;
            var taskMode = DefaultSettings.DefaultTaskMode;

            replaceData(ref tgBytes, Props.TASK_TYPE, offset, (short)taskType);
            replaceData(ref tgBytes, Props.TASK_MODE, offset, (short)taskMode);

            // Currency
            newLength += replaceData(ref tgBytes, Props.CURRENCY_SYMBOL, offset,
                CurrencySettings.CurrencySymbol);
            newLength += replaceData(ref tgBytes, Props.CURRENCY_NAME, offset,
                CurrencySettings.getCurrencyName());
            replaceData(ref tgBytes, Props.CURRENCY_PLACEMENT, offset,
                (short)CurrencySettings.SymbolPosition);
            replaceData(ref tgBytes, Props.CURRENCY_DIGITS, offset,
                (short)CurrencySettings.CurrencyDigits);

            // DateTime
            replaceData(ref tgBytes, Props.START_TIME, offset,
                (short)(DateTimeSettings.DefaultStartTimeAsDate.TimeOfDay.TotalMinutes *
                        10));
            // Like the start time, the end time is stored as minutes after midnight times ten:
            // 17:00 gives 1020 * 10 = 10200.
            replaceData(ref tgBytes, Props.END_TIME, offset,
                (short)(DateTimeSettings.DefaultEndTimeAsDate.TimeOfDay.TotalMinutes *
                        10));

            // The subproject record is variable-sized, so its change counts toward header growth.
            newLength += replaceDataSubprojects(ref tgBytes, offset);

            // These helpers append their record when it is missing, which lengthens the stream.
            // Their return values are added like size changes.
            newLength += AddOrReplacePropsAgileMethodologyKey(ref tgBytes, offset);
            newLength += AddOrReplacePropsAgileCustomDateKey(ref tgBytes, offset);

            // update the size of the correct fields in the header
            MPPUtility.IntAdd(tgBytes, 0, newLength);
            MPPUtility.IntAdd(tgBytes, 4, newLength);

            // The main Props must be stored before the two task and resource Props rebuilds, which
            // read and write other entries of the same block.
            SetDocumentEntry(1, "", "Props", tgBytes);
            SetTasksOrResourceProps114("TBkndTask", Task_Custom_Fields);
            SetTasksOrResourceProps114("TBkndRsc", Resource_Custom_Fields);
        }

        /// <summary>
        /// Collects SubPrjInfo from tasks in AllTasks order, skipping null ones, and numbers them
        /// 1, 2, 3 as they go. Their keys are gathered into a KeyList that replaces the SUBPROJECTS
        /// record.
        /// </summary>
        internal int replaceDataSubprojects(ref byte[] props, int header)
        {
            var el = new KeyList(0x0040);
            // http://msdn.microsoft.com/en-au/library/cc323099(v=office.12).aspx

            var subprojectList =
                AllTasks.Select(t => ((Task)t).SubPrjInfo)
                    .Where(s => s != null)
                    .ToList();
            var i = 1;
            foreach (var subprojectInfo in subprojectList)
            {
                subprojectInfo.ID = i++;
                el.AddItem(subprojectInfo.GetKeys());
            }

            return replaceData(ref props, Props.SUBPROJECTS, header, el.GetData());
        }

        /// <summary>
        /// Scans the records for key 37753823. If the key is found, the two-byte value at the start
        /// of its payload is overwritten and 0 is returned. Otherwise a 14-byte record (size 2,
        /// key, third int 2, short value) is appended, the record count is raised by one, and 14 is
        /// returned so the caller can grow the header sizes.
        /// </summary>
        internal int AddOrReplacePropsAgileMethodologyKey(ref byte[] data, int headerSize)
        {
            var size = MPPUtility.getShort(data, 12);
            var index = headerSize;

            // 检查Agile方法论是否已经存在于 Props通道
            for (var i = 0; i < size; i++)
            {
                var propSize = MPPUtility.getInt(data, index);
                var key = MPPUtility.getInt(data, index + 4);

                // index + 12 is the first payload byte of the found record.
                if (key == 37753823)
                {
                    MPPUtility.setShort(data, index + 12, (short)AgileMethodology);
                    return 0;
                }

                // The step to the next record is the payload size plus its 12-byte header, with no
                // alignment padding.
                index += propSize + 12;
            }

            // Agile方法论不存在 于 Props通道 添加一个
            var bytes = new byte[14];
            MPPUtility.setInt(bytes, 0, 2);
            MPPUtility.setInt(bytes, 4, 37753823);
            MPPUtility.setInt(bytes, 8, 2);
            MPPUtility.setShort(bytes, 12, (short)AgileMethodology);

            var newLength = bytes.Length;
            var newData = new byte[data.Length + newLength];

            Array.Copy(data, newData, data.Length);
            Array.Copy(bytes, 0, newData, data.Length, bytes.Length);

            data = newData;

            // The appended record must be counted in the short at offset 12, or later scans would
            // stop before reaching it.
            MPPUtility.ShortAdd(newData, 12, 1);

            return newLength;
        }

        /// <summary>
        /// Same scan-or-append pattern as the agile methodology key, for key 37753824 with a 4-byte
        /// payload. The payload is four 0xFF bytes when the agile finish date is not custom, and
        /// the custom date otherwise. The method returns 0 when the record is found and 16 when one
        /// is appended.
        /// </summary>
        internal int AddOrReplacePropsAgileCustomDateKey(ref byte[] data, int headerSize)
        {
            var size = MPPUtility.getShort(data, 12);
            var index = headerSize;

            for (var i = 0; i < size; i++)
            {
                var propSize = MPPUtility.getInt(data, index);
                var key = MPPUtility.getInt(data, index + 4);

                if (key == 37753824)
                {
                    // An existing record is overwritten in place, since both payload forms are 4
                    // bytes.
                    if (!ProjectHeader.IsAgileFinishDateCustom)
                    {
                        var nullbytes = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };
                        MPPUtility.SetBytes(data, index + 12, nullbytes, 0, 4);
                    }
                    else
                    {
                        MPPUtility.setDate(data, index + 12, ProjectHeader.AgileCustomDate);
                    }
                    return 0;
                }

                index += propSize + 12;
            }

            // The new record is a 12-byte header plus a 4-byte payload.
            var bytes = new byte[16];
            MPPUtility.setInt(bytes, 0, 4);
            MPPUtility.setInt(bytes, 4, 37753824);
            MPPUtility.setInt(bytes, 8, 4);
            if (!ProjectHeader.IsAgileFinishDateCustom)
            {
                var nullbytes = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };
                MPPUtility.SetBytes(bytes, 12, nullbytes, 0, 4);
            }
            else
            {
                MPPUtility.setDate(bytes, 12, ProjectHeader.AgileCustomDate);
            }

            var newLength = bytes.Length;
            var newData = new byte[data.Length + newLength];

            Array.Copy(data, newData, data.Length);
            Array.Copy(bytes, 0, newData, data.Length, bytes.Length);

            data = newData;

            MPPUtility.ShortAdd(newData, 12, 1);

            return newLength;
        }

        /// <summary>
        /// Writes fonts and a few view settings into the "   214" Props. Records in this stream are
        /// 2-byte aligned, so the aligned replaceData overload is used.
        /// </summary>
        internal void SetProps214()
        {
            var bData = GetDocumentEntry(2, "", "Props");
            var newLength = 0;
            const int offset = 16;
            const int align = 2;
            var pos = 204;
            var size = 68;

            // Fonts are written at a fixed offset of 204 with a 68-byte stride: a short 2, the
            // size as a short, then the UTF-16 name at +4. The second font starts at 272.
            foreach (MPPFont mppFont in MPPFonts.Values)
            {
                MPPUtility.setShort(bData, pos, 2);
                MPPUtility.setShort(bData, pos + 2, (short)mppFont.Size);
                MPPUtility.setUnicode(bData, pos + 4, mppFont.Name);
                pos += size;
            }

            replaceData(ref bData, 54525961, offset, align, ProjectHeader.ShowProjectSummaryTask ? (short)1 : (short)0);
            // Of these writes, only the default view name can change in size, so only its change
            // adjusts the header.
            newLength += replaceData(ref bData, 54525959, offset, align, DefaultViewName);

            // Each timescale range record is written only when its date is set.
            if (PageSetupTimescaleDateRangeStart != DateTime.MinValue)
            {
                replaceData(ref bData, 54525981, offset, align, PageSetupTimescaleDateRangeStart);
            }

            if (PageSetupTimescaleDateRangeFinish != DateTime.MinValue)
            {
                replaceData(ref bData, 54525982, offset, align, PageSetupTimescaleDateRangeFinish);
            }

            MPPUtility.IntAdd(bData, 0, newLength);
            MPPUtility.IntAdd(bData, 4, newLength);

            SetDocumentEntry(2, "", "Props", bData);
        }

        internal void SetEdl214()
        {
            var edl = new Edl(this);
            edl.SetData();
        }


        /// <summary>
        /// Every name in customViews is resolved through Lang to a view, which gets its English
        /// name set before it serializes itself.
        /// </summary>
        internal void SetViews214()
        {
            // copy photonts and assign font 2 in 12.0 equal to font 0 in 14.0
            MPPFonts = formatFile.MPPFonts;
            // Key 2 is copied from key 0; a template read back already holds it.
            MPPFonts[2] = MPPFonts[0];
            foreach (var viewName in customViews)
            {
                var viewData = Views[Lang.ValueForKey(viewName)];
                viewData.EnName = Lang.GetViewEnglishName(viewData.Name);
                viewData.SetData();
            }
        }

        /// <summary>
        /// Returns the VarMeta document under "   214"/CV_iew, reached by casting each step of the
        /// path.
        /// </summary>
        internal POIFSDocument GetCViewVarMeta()
        {
            const string pView = "   214";
            const string pDir = "CV_iew";
            const string pEntry = "VarMeta";
            return
                ((DocumentNode)((DirectoryEntry)((DirectoryEntry)fs.Root.getEntry(pView)).getEntry(pDir)).getEntry(
                    pEntry)).Document;
        }

        /// <summary>
        /// After Table.InitData, tables are bound to this file and numbered 1..n in list order
        /// before each one writes itself.
        /// </summary>
        internal void SetTable214()
        {
            Table.InitData(this);
            var intId = 0;
            foreach (Table tb in Tables)
            {
                tb.mFile = this;
                tb.ID = ++intId;
                tb.SetData();
            }
        }

        /// <summary>
        /// Returns the first table whose ResourceFlag matches and whose name equals the localized
        /// entry table name, or null when there is none.
        /// </summary>
        public Table GetEntryTable(bool isResource = false)
        {
            var name = Lang.ValueForKey("kTable_Entry");

            foreach (Table tb in Tables)
            {
                if (tb.ResourceFlag == isResource && tb.Name == name)
                {
                    return tb;
                }
            }

            return null;
        }

        /// <summary>
        /// Renumbers resources, moves some resource-calendar base calendars out of the low ID
        /// range, renumbers all calendars and then writes them.
        /// </summary>
        internal void SetCalendars114()
        {
            var i = 0;
            foreach (Resource res in AllResources)
            {
                // Resource ID and UniqueID both become 1..n in AllResources order.
                res.UniqueID = res.ID = ++i;
                // Only resources whose calendar exists and is not itself a base calendar are
                // processed.
                if (res.ResourceCalendar != null && res.ResourceCalendar.IsBaseCalendar == false)
                {
                    res.ResourceCalendar.m_ResourceID = res.UniqueID;
                    // hack: for Project 2010 timephased resource availability, there's only a resource calendar for the resource, not a base calendar for it.
                    // my code picks up this fake calendar and does not recognize it. So fix this here.
                    var cal = res.ResourceCalendar.BaseCalendar;
                    if (cal.Name != "Standard" && cal.UniqueID > 1 &&
                        cal.UniqueID < 10000)
                    {
                        // the application has added a calendar relation with id  for timeline resource availability.
                        // need to make this unique for the reset of this project,
                        // until the timephased sections are create (after this code is executed)
                        cal.UniqueID += 10000;
                    }
                }
            }

            // write calendars
            i = 1;
            // Calendars are renumbered 1..n in order of their current UniqueID, so those raised by
            // 10000 end up last. IDs 1, 3 and 10005 become 1, 2 and 3.
            foreach (MPXCalendar cal in Calendars.OfType<object>().OrderBy(x => ((MPXCalendar)x).UniqueID).ToList())
            {
                cal.UniqueID = i;
                i += 1;
            }

            // This second pass runs only after every calendar has its final UniqueID, so
            // UpdateBaseUID sees the new numbers.
            foreach (MPXCalendar cal in Calendars.OfType<object>().OrderBy(x => ((MPXCalendar)x).UniqueID).ToList())
            {
                cal.UpdateBaseUID();
                cal.SetData();
            }
        }

        internal void SetBoardColumn114()
        {
            // The null check covers a project without board columns, as the existing comment
            // notes.
            if (BoardColumns != null) // Import may create empty project
            {
                BoardColumns.SetData();
            }
        }

        internal void SetSprint114()
        {
            Sprints.SetData();
        }

        /// <summary>
        /// Turns a value into payload bytes. Wrapper types are first unwrapped to primitives, and
        /// the primitive is then written by its typed overload. A null value gives an empty array,
        /// and so does any type not handled here. When allowEmpty is false, a MinValue date, a zero
        /// double, an empty string, an empty note or a string array with only null or empty items
        /// falls through to an empty array.
        /// </summary>
        internal byte[] getData(object value, bool allowEmpty = true)
        {
            if (value == null)
            {
                return new byte[] { };
            }

            if (value is byte[])
            {
                return (byte[])value;
            }

            if (value is MPPDate)
            {
                value = ((MPPDate)value).Date;
            }

            if (value is MPPDuration)
            {
                value = (int)((MPPDuration)value).MppValue;
            }

            if (value is MPPCost)
            {
                // Costs are stored in hundredths: 12.34 becomes 1234.
                value = (double)((MPPCost)value).Cost * 100d;
            }

            if (value is MPPNumber)
            {
                value = (double)((MPPNumber)value).Number;
            }

            if (value is MPPWork)
            {
                value = (double)((MPPWork)value).MppValueRaw;
            }

            if (value is DateTime)
            {
                if (allowEmpty || (DateTime)value != DateTime.MinValue)
                {
                    return getData((DateTime)value);
                }
            }

            if (value is short)
            {
                return getData((short)value);
            }

            if (value is int)
            {
                return getData((int)value);
            }

            if (value is double)
            {
                if (allowEmpty || (double)value != 0)
                {
                    return getData((double)value);
                }
            }

            if (value is string)
            {
                if (allowEmpty || ((string)value) != string.Empty)
                {
                    // Strings are written as UTF-16 with a two-byte zero terminator.
                    return getData((string)value, true);
                }
            }

            if (value is MPPNote)
            {
                if (allowEmpty || !((MPPNote)value).isEmpty)
                {
                    // Note RTF text is written one byte per char, keeping each char's low byte,
                    // followed by a one-byte terminator.
                    return getData(((MPPNote)value).RTFText, false);
                }
            }

            if (value is string[])
            {
                // The array counts as empty only when every item is null or empty.
                bool isEmpty = true;
                foreach (var item in (string[])value)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        isEmpty = false;
                    }
                }
                if (allowEmpty || !isEmpty)
                {
                    return getData((string[])value);
                }
            }


            if (value is RecurringTask)
            {
                return getData((RecurringTask)value);
            }

            return new byte[0];
        }

        internal byte[] getData(DateTime value)
        {
            var data = new byte[4];
            // Dates are packed into 4 bytes by setTimestamp.
            MPPUtility.setTimestamp(data, 0, value);
            return data;
        }

        internal byte[] getData(short value)
        {
            var data = new byte[2];
            MPPUtility.setShort(data, 0, value);
            return data;
        }

        internal byte[] getData(int value)
        {
            var data = new byte[4];
            MPPUtility.setInt(data, 0, value);
            return data;
        }

        internal byte[] getData(double value)
        {
            var data = new byte[8];
            MPPUtility.setDouble(data, 0, value);
            return data;
        }

        internal byte[] getData(string value, bool unicode = true)
        {
            return getData(value, unicode, true);
        }

        /// <summary>
        /// Uses the first three items. The output is a 12-byte header (total size at 0, short 1 at
        /// 6, short 4 at 8) followed by three key records with ids 0, 1 and 2. For {"a","bc",""}
        /// the size is 12 + 36 + (1 + 2 + 0 + 3) * 2 = 60.
        /// </summary>
        internal byte[] getData(string[] value)
        {
            var offset = 12;
            var size = 12;
            var ret = offset + 3 * size + (value[0].Length + value[1].Length + value[2].Length + 3) * 2;
            var data = new byte[ret];
            MPPUtility.setInt(data, 0, ret);
            MPPUtility.setShort(data, 6, 1);
            MPPUtility.setShort(data, 8, 4);
            var index = offset;
            index += setUnicodeKey(data, index, value[0], 0, size);
            index += setUnicodeKey(data, index, value[1], 1, size);
            index += setUnicodeKey(data, index, value[2], 2, size);
            return data;
        }

        /// <summary>
        /// The record has a fixed size of 0x4C (76) bytes, with its own length at offset 0.
        /// DurationType must parse as a short, and WeeklyBoxDayOfWeekIndex must have at least seven
        /// characters, each one a digit.
        /// </summary>
        internal byte[] getData(RecurringTask recurringInfo)
        {
            var data = new byte[0x4C];
            MPPUtility.setInt(data, 0, data.Length);
            MPPUtility.setTimestamp(data, 4, recurringInfo.StartDate);
            MPPUtility.setTimestamp(data, 8, recurringInfo.FinishDate);
            MPPUtility.setInt(data, 0xc, recurringInfo.Duration);
            MPPUtility.setShort(data, 0x10, short.Parse(recurringInfo.DurationType));
            MPPUtility.setShort(data, 0x12, (short)recurringInfo.NumberOfOccurrences);
            MPPUtility.setShort(data, 20, (short)recurringInfo.RecurranceType);
            MPPUtility.setShort(data, 0x18, (short)recurringInfo.LengthRadioIndex);
            MPPUtility.setShort(data, 0x1a, (short)recurringInfo.DailyBoxRadioIndex);
            // Each of the seven characters becomes a short through getShort, so "0100010" gives 0,
            // 1, 0, 0, 0, 1, 0.
            var chArray = recurringInfo.WeeklyBoxDayOfWeekIndex.ToCharArray();
            MPPUtility.setShort(data, 0x1c, getShort(chArray[0]));
            MPPUtility.setShort(data, 30, getShort(chArray[1]));
            MPPUtility.setShort(data, 0x20, getShort(chArray[2]));
            MPPUtility.setShort(data, 0x22, getShort(chArray[3]));
            MPPUtility.setShort(data, 0x24, getShort(chArray[4]));
            MPPUtility.setShort(data, 0x26, getShort(chArray[5]));
            MPPUtility.setShort(data, 40, getShort(chArray[6]));
            MPPUtility.setShort(data, 0x2a, (short)recurringInfo.MonthlyBoxRadioIndex);
            MPPUtility.setShort(data, 0x2c, (short)recurringInfo.YearlyBoxRadioIndex);
            MPPUtility.setShort(data, 0x2e, (short)recurringInfo.DailyBoxComboIndex);
            MPPUtility.setShort(data, 0x30, (short)recurringInfo.WeeklyBoxComboIndex);
            MPPUtility.setShort(data, 50, (short)recurringInfo.MonthlyBoxFirstLastComboIndex);
            MPPUtility.setShort(data, 0x34, (short)recurringInfo.MonthlyBoxDayComboIndex);
            MPPUtility.setShort(data, 0x36, (short)recurringInfo.MonthlyBoxBottomRadioFrequencyComboIndex);
            MPPUtility.setShort(data, 0x38, (short)recurringInfo.MonthlyBoxDayIndex);
            MPPUtility.setShort(data, 0x3a, (short)recurringInfo.MonthlyBoxTopRadioFrequencyComboIndex);
            MPPUtility.setShort(data, 60, (short)recurringInfo.YearlyBoxFirstLastComboIndex);
            MPPUtility.setShort(data, 0x3e, (short)recurringInfo.YearlyBoxDayComboIndex);
            MPPUtility.setShort(data, 0x40, (short)recurringInfo.YearlyBoxMonthComboIndex);
            MPPUtility.setTimestamp(data, 0x44, recurringInfo.YearlyBoxDate);
            return data;
        }

        /// <summary>
        /// Maps '0'..'9' to 0..9 by subtracting 48; '7' (55) gives 7.
        /// </summary>
        internal short getShort(char x)
        {
            return (short)(x - 48);
        }

        /// <summary>
        /// Writes a 12-byte header (text byte count including the terminator, id, type) followed by
        /// UTF-16 text and a zero terminator. It returns the total bytes used: "ab" gives bsize 6
        /// and returns 18.
        /// </summary>
        internal int setUnicodeKey(byte[] data, int offset, string value, int id, int type)
        {
            var bsize = value.Length * 2 + 2;

            MPPUtility.setInt(data, offset, bsize);
            MPPUtility.setInt(data, offset + 4, id);
            MPPUtility.setInt(data, offset + 8, type);

            for (var i = 0; i < value.Length; i++)
            {
                // UTF-16 code units, so a character beyond 16 bits takes its surrogate pair.
                var ch = value[i];

                MPPUtility.setShort(data, offset + 12 + i * 2, (short)ch);
            }
            // The terminator fills the last two bytes of the bsize span.
            MPPUtility.setShort(data, offset + 12 + bsize - 2, 0);

            return bsize + 12;
        }

        /// <summary>
        /// Each char takes 2 bytes in UTF-16 mode or 1 byte otherwise. The terminator adds one more
        /// unit, left as zero by array initialization. "Hi" in UTF-16 with a terminator takes 6
        /// bytes.
        /// </summary>
        internal byte[] getData(string value, bool isUnicode, bool isNullTerminated)
        {
            var nullTerminationMultiplier = isUnicode ? 2 : 1;
            byte[] bb = new byte[value.Length * nullTerminationMultiplier + (isNullTerminated ? nullTerminationMultiplier : 0)];

            for (int i = 0; i < value.Length; i++)
            {
                int ch = (int)value[i];
                if (isUnicode)
                {
                    MPPUtility.setShort(bb, i * nullTerminationMultiplier, (short)ch);
                }
                else
                {
                    bb[i * nullTerminationMultiplier] = (byte)ch;
                }
            }

            return bb;
        }

        /// <summary>
        /// Walks the records from the header end until it reaches the one with the key, then
        /// replaces that record's payload with getData(value). It returns new minus old payload
        /// size, for example +4 when a 10-byte name becomes 14 bytes. The loop stops only on a
        /// matching key, so the key is expected to be present.
        /// </summary>
        internal int replaceData(ref byte[] data, int key, int header, object value)
        {
            var newData = getData(value);

            var index = header;
            var metaKey = 0;
            // Starting at -12 makes the first step land exactly on the header offset.
            var metaLength = -12;

            while (metaKey != key)
            {
                index += 12 + metaLength;
                metaLength = MPPUtility.getInt(data, index);
                metaKey = MPPUtility.getInt(data, index + 4);
                MPPUtility.getInt(data, index + 8);
            }

            var oldLength = MPPUtility.getShort(data, index);
            var newLength = newData.Length;
            var sizeChange = newLength - oldLength;
            // The record header takes the new payload size before the copy, so the copied prefix
            // already carries it.
            MPPUtility.setInt(data, index, newLength);

            var newData2 = new byte[data.Length + sizeChange];

            // The prefix up to the end of the record header is copied, then the tail after the old
            // payload is shifted by sizeChange, and finally the new payload is placed in between.
            Array.Copy(data, newData2, index + 12);
            Array.Copy(data, index + 12 + oldLength, newData2, index + 12 + newLength,
                newData2.Length - index - 12 - newLength);

            Array.Copy(newData, 0, newData2, index + 12, newData.Length);

            data = newData2;

            return sizeChange;
        }

        /// <summary>
        /// Same as the other replaceData, except that payload lengths are rounded up to align while
        /// stepping: 7 bytes with align 2 step as 8. The found record's old length is read
        /// unrounded.
        /// </summary>
        internal int replaceData(ref byte[] data, int key, int header, int align, object value)
        {
            var newData = getData(value);

            var index = header;
            var metaKey = 0;
            var metaLength = -12;

            while (metaKey != key)
            {
                index += 12 + metaLength;
                metaLength = MPPUtility.getInt(data, index);
                metaKey = MPPUtility.getInt(data, index + 4);
                MPPUtility.getInt(data, index + 8);

                if (metaLength % align != 0)
                {
                    metaLength = metaLength / align * align + align;
                }
            }

            var oldLength = MPPUtility.getShort(data, index);
            var newLength = newData.Length;
            var sizeChange = newLength - oldLength;
            MPPUtility.setInt(data, index, newLength);

            var newData2 = new byte[data.Length + sizeChange];

            Array.Copy(data, newData2, index + 12);
            Array.Copy(data, index + 12 + oldLength, newData2, index + 12 + newLength,
                newData2.Length - index - 12 - newLength);

            Array.Copy(newData, 0, newData2, index + 12, newData.Length);

            data = newData2;

            return sizeChange;
        }

        /// <summary>
        /// Reads a whole document into a new array. Block 0 is the root, 1 is "   114" and any
        /// other value is "   214", and an empty directory name means the entry sits directly in
        /// that block. A zero-size document gives an empty array without a read.
        /// </summary>
        internal byte[] GetDocumentEntry(int _block, string _directory, string _entry)
        {
            var pRoot = _block == 1 ? "   114" : "   214";
            var pDir = _directory;
            var pEntry = _entry;

            var parent = _block == 0
                ? fs.Root
                : (DirectoryEntry)fs.Root.getEntry(pRoot);

            if (pDir != string.Empty)
                parent = (DirectoryEntry)parent.getEntry(pDir);

            var dn = (DocumentNode)parent.getEntry(pEntry);

            var poid = dn.Document;
            var buffer = new byte[poid.Size];

            if (buffer.Length != 0)
            {
                poid.read(buffer, 0);
            }

            return buffer;
        }

        /// <summary>
        /// Resolves the same path as the byte-array overload, with the block given as "0", "1" or
        /// anything else, but returns the entry itself without reading its contents.
        /// </summary>
        internal DocumentEntry GetDocumentEntry(string _block, string _directory, string _entry)
        {
            var pRoot = _block == "1" ? "   114" : "   214";
            var pDir = _directory;
            var pEntry = _entry;

            var parent = _block == "0"
                ? fs.Root
                : (DirectoryEntry)fs.Root.getEntry(pRoot);

            if (pDir != string.Empty)
                parent = (DirectoryEntry)parent.getEntry(pDir);

            var dn = (DocumentNode)parent.getEntry(pEntry);

            return dn;
        }
    }
}
