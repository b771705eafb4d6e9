/*
 * Reads several storage directories of a project file into the MPPFile model.
 * processAssignmentRPData scans the project directory for sub-directories whose names extend
 * "TBkndAssn". For each record it creates a child task under one shared summary task, attaches a
 * resource assignment with its dates, costs, work and contour, and widens the project header
 * dates. reprocessResourceRPWork then re-totals each resource's work from its assignments. The
 * CEdl, CFilter and CGrouping readers decode view defaults, filter definitions and group
 * definitions from the FixedMeta, FixedData, VarMeta and Var2Data streams of their directories.
 * CEdl looks its default filter up in file.Filters, which CFilter fills through file.addFilter, so
 * the name is only found if filters were read first.
 */
using System;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
	internal partial class MPP14File {
		/// <summary>
		/// Each matching directory is read through the same four streams. FixedData records drive
		/// the loop, and VarMeta/Var2Data supply variable-length fields keyed by each record's
		/// first int. Every kept record yields one new task under summaryTask, with exactly one
		/// assignment.
		/// </summary>
		void processAssignmentRPData(MPPFile file, DirectoryEntry projectDir) {
            Task summaryTask;
            Task task;

            MPXCalendar calendar = null;
            MPPUtility.getWorkUnits((int) file.Options.Schedule.WorkTypeUnits);
            _ = file.Options.Schedule.DurationTypeUnits;
			int taskId;
			int resourceId;
            // The unique-ID base starts at 10485760 and grows by 1<<22 (4194304) after each
            // matching directory. Tasks from the first directory get 10485760 + id2 and those from
            // the second get 14680064 + id2, so the ranges of two directories cannot overlap while
            // every id2 lies in 0..4194303.
            int assignmentIndex = 10485760;
            int assignmentIncrement = 1<<22;
            int support = 0;

			// Shared parent for every task built here: outline level 1, ID -1, UniqueID 1, with
			// the task of unique ID 0 as its parent. Each child gets outline level 2 and this task
			// as its ParentTask.
			summaryTask = new Task();
			summaryTask.OutlineLevel = 1;
            summaryTask.Summary = new MPPBool(file, true);
			summaryTask.ID = -1;
            summaryTask.UniqueID= 1;	
            summaryTask.ParentTask = file.getTaskByUniqueID(0);
            summaryTask.PercentComplete = new MPPPercent(file,0);
	        summaryTask.IsNull = false;
			summaryTask.Name = "0";
            byte[] tm;          
            // Every resource's Work starts at zero before assignments are attached.
            // reprocessResourceRPWork later recomputes Work from the assignments.
            foreach (object r in file.AllResources) {
                ((Resource)r).Work = new MPPWork(file, 0);
            }
			System.Collections.Generic.IEnumerator<object> i = projectDir.Entries;
            while (i.MoveNext()) {			
				DirectoryNode dir = i.Current as DirectoryNode;
                DirectoryNode dirNode;
				// The file's own assignments, in TBkndAssn itself, are read by processAssignments.
				if (dir!=null && dir.Name.StartsWith("TBkndAssn") && dir.Name != "TBkndAssn" && (dirNode = (DirectoryNode)dir) != null) {
					FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dirNode.getEntry("FixedMeta")), 34);
					FixedData fixedData = new FixedData(ASSIGNMENT_ACTUAL_COST, new DocumentInputStream((DocumentEntry)dirNode.getEntry("FixedData")));
                    VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dirNode.getEntry("VarMeta")), ASSIGNMENT_START);
                    Var2Data varData = new Var2Data(varMeta,new DocumentInputStream((DocumentEntry)dirNode.getEntry("Var2Data")));
					int items = fixedData.ItemCount;
					for (int loop=0; loop < items; loop++) {
						byte[] data = fixedData.getByteArrayValue(loop);
						// The first int of the record is the key into both varMeta.m_table and
						// varData. Records whose key has no VarMeta entry are skipped, so no task
						// or assignment is made for them.
						taskId = MPPUtility.getInt(data, 0);

                        if (!varMeta.m_table.ContainsKey(taskId)) {
                            continue;
                        }

                        // id2 at offset 4 becomes the visible ID and, added to assignmentIndex,
                        // the UniqueID. resourceId at offset 8 is looked up among the file's
                        // resources below.
                        int id2 = MPPUtility.getInt(data, 4);
						resourceId = MPPUtility.getInt(data, 8);

                        task = new Task();
                        task.ID = -1;
                        task.VisibleID = id2;
                        task.UniqueID=assignmentIndex + id2;
                        task.PercentComplete = new MPPPercent(file,0);
                        task.Summary = new MPPBool(file,false);
                        task.ParentFile = file;
                        task.ParentTask = summaryTask;
                        task.IsNull = false;
                        task.Name = "";
                        task.OutlineLevel = 2;

                        // The value under key 148 in this record's VarMeta table is itself a key
                        // into varData.m_map, and that block is decoded as the task name. A
                        // missing key or a failed cast is swallowed here, leaving Name as "".
                        try {
                            SortedList vm =(SortedList) varMeta.m_table[taskId];
                            support = (int) vm[148];
                            if (varData.m_map.Contains(support)) {
                                tm = (byte[]) varData.m_map[support];
                                task.Name = MPPUtility.getUnicodeString(tm);
                            }
                            support = (int) vm[149];
                            if (varData.m_map.Contains(support)) {
                                tm = (byte[]) varData.m_map[support];
                                MPPUtility.getUnicodeString(tm);
                            }


                        } catch {
                        }

                        // This is null when no resource has the unique ID. The assignment is then
                        // created without a resource and uses the project calendar.
                        Resource resource = file.getResourceByUniqueID(resourceId);

                        if (task != null && !task.IsNull) {
                            ResourceAssignment assignment;

                            if (resource != null) {
                                assignment = task.addResourceAssignment(resource);
                                resource.addResourceAssignment(assignment);
                                // Work resources schedule on their own calendar, and any other
                                // resource type uses the project calendar. The choice ends up in
                                // assignment.Calendar further down.
                                if (resource.Type.ResourceType == MPPResourceTypeEnum.WORK) {
                                    calendar = resource.ResourceCalendar;
                                }
                                else {
                                    calendar = file.GetProjectCalendar();
                                }
                            } else {
                                assignment = task.addResourceAssignment();
                                calendar = file.GetProjectCalendar();
                            }

                            int start;
                            int finish;
                            int cs;
                            int ct;
                            int units;
                            int work;
                            int dat;
                            int acwp;

                            // Field offsets inside the fixed record depend on the layout. For
                            // example, the start timestamp is at 52 for 2013 files and at
                            // ASSIGNMENT_START otherwise. All reads below use these variables, so
                            // a layout change only needs this block.
                            if (file.IsFrom2013) {
                                start = 52;
                                finish = 56;
                                cs = 28;
                                ct = 68;
                                dat = 60;
                                units = 12;
                                work = 20;
                                acwp = 76;
                            } else {
                                start = ASSIGNMENT_START;
                                finish = 16;
                                cs = ASSIGNMENT_WORK;
                                ct = 86;
                                dat = ASSIGNMENT_RESUME_DATE;
                                work = ASSIGNMENT_UNITS;
                                units = 46;
                                acwp = 94;
                            }

                            // The task's work, start and finish come from the same offsets as the
                            // assignment's own values, so task and assignment agree.
                            assignment.Task.Work = new MPPWork(file, MPPUtility.getDouble(data, work));
                            assignment.Task.Start = new MPPDate(file, MPPUtility.getTimestamp(data, start));
                            assignment.Task.Finish = new MPPDate(file, MPPUtility.getTimestamp(data, finish));
                            
                            // AssignmentUniqueID reuses the record key, not the task's UniqueID.
                            assignment.AssignmentUniqueID = taskId;
                            assignment.Cost = new MPPCost(file, MPPUtility.getDouble(data, ct));
                            assignment.ActualCost = new MPPCost(file, MPPUtility.getDouble(data, acwp));
                            assignment.Work = new MPPWork(file, MPPUtility.getDouble(data, work), assignment.Resource);
                            assignment.ActualWork = new MPPWork(file, MPPUtility.getDouble(data, cs), assignment.Resource);
                            assignment.Start = new MPPDate(file, MPPUtility.getTimestamp(data, start));
                            if (task.PercentComplete.Percent > 0) {
                                assignment.ActualStart = new MPPDate(file, assignment.Start.Date);
                            }
                            assignment.Finish = new MPPDate(file, MPPUtility.getTimestamp(data, finish));
                            if (task.PercentComplete.Percent == 100) {
                                assignment.ActualFinish = new MPPDate(file, assignment.Finish.Date);
                            }
                            
                            // The stored double is divided by 100 before wrapping, so a stored
                            // 10000 is passed as 100.
                            assignment.Units = new MPPPercent(file, MPPUtility.getDouble(data, units) / 100.0d);

                            // Peak units treat Units.Percent as a percentage and divide it by 100
                            // in decimal arithmetic.
                            assignment.AssignmentPeakUnits = (decimal) ((assignment.Units.Percent/100.0M));
                            assignment.resumeDate = MPPUtility.getTimestamp(data, dat);
                            assignment.Calendar = calendar;
                            // These are the Var2Data blocks stored under this record's keys.
                            // dataRemaining also feeds the contour choice below, and both are
                            // available to processTimePhasedData14.
                            assignment.dataPast = varData.getByteArray(taskId, ASSIGNMENT_DATA_PAST_KEY);
                            assignment.dataRemaining = varData.getByteArray(taskId, ASSIGNMENT_DATA_REMAINING_KEY);

                            // The created timestamp is read from offset 0 of its block, so it is
                            // only set when that block exists and holds at least 4 bytes.
                            byte[] createdData = varData.getByteArray(taskId, ASSIGNMENT_DATA_CREATED_KEY);
                            if (createdData !=null && createdData.Length >= 4) {
                                assignment.Created = new MPPDate(file, MPPUtility.getTimestamp(createdData, 0));
                            }

                            // The contour is chosen in three steps. If the FixedMeta entry at the
                            // same index has byte 8 above 0x0a, it is CONTOURED. Otherwise byte 28
                            // of dataRemaining is cast to the enum when that block is longer than
                            // 28 bytes. In every other case it stays FLAT.
                            bool bFixed = false;
                            if (fixedMeta.ItemCount > loop) {
                                tm = fixedMeta.getByteArrayValue(loop);
                                if (tm != null && tm.Length > 8) {
                                    bFixed = tm[8] > 0x0a;
                                }
                            }
                            MPPWorkContourEnum enumerator = MPPWorkContourEnum.FLAT ;
                            if (!bFixed) {
                                if (assignment.dataRemaining != null && assignment.dataRemaining.Length>28) {
                                    enumerator = (MPPWorkContourEnum) MPPUtility.getByte(assignment.dataRemaining, 28);
                                }
                            } else {
                                enumerator = MPPWorkContourEnum.CONTOURED;
                            }
                            assignment.WorkContour = new MPPWorkContour(file, enumerator);

                            // Runs after dates, work, calendar and contour are set, so time-phased
                            // processing sees the finished assignment.
                            processTimePhasedData14(file, assignment);

                            // Header dates with a year before 1980 count as unset and take this
                            // assignment's dates. After that the start only moves earlier and the
                            // finish only later, so the header spans every assignment read here.
                            // For example, a header start of 1 Mar followed by an assignment
                            // starting 15 Feb becomes 15 Feb.
                            if (file.ProjectHeader.StartDate.Year < 1980) {
                                file.ProjectHeader.StartDate = assignment.Start.Date;
                            }
                            if (file.ProjectHeader.FinishDate.Year < 1980) {
                                file.ProjectHeader.FinishDate = assignment.Finish.Date;
                            }
                            if (assignment.Start.Date.Ticks < file.ProjectHeader.StartDate.Ticks) {
                                file.ProjectHeader.StartDate = assignment.Start.Date;
                            }
                            if (assignment.Finish.Date.Ticks > file.ProjectHeader.FinishDate.Ticks) {
                                file.ProjectHeader.FinishDate = assignment.Finish.Date;
                            }
                        }

					}
					// The base advances once per matching directory, after all its records, even
					// when none of them produced a task.
					assignmentIndex += assignmentIncrement;
				}
			}
		}

        /// <summary>
        /// For each non-null resource, sums Work and ActualWork over all its assignments with
        /// MPPWork's + operator. Work and RegularWork get the total, and RemainingWork gets the
        /// total minus the actual. For example, assignments of 8 and 16 with actual work 4 give
        /// Work 24 and RemainingWork 20. A resource with no assignments ends at 0.
        /// </summary>
        private void reprocessResourceRPWork(MPPFile file) {
            MPPWork work_;
            MPPWork actualWork_;

            foreach (Resource r in file.AllResources) {
                if (!r.IsNull) {
                    work_ = new MPPWork(file, 0);
                    actualWork_ = new MPPWork(file, 0);

                    foreach (ResourceAssignment ra in r.ResourceAssignments) {
                        actualWork_ = actualWork_ + (ra.ActualWork);
                        work_ = work_ + (ra.Work);
                    }
                    r.Work = new MPPWork(file, work_.Work);
                    r.RemainingWork = new MPPWork(file, work_.Work - actualWork_.Work);

                    r.RegularWork = new MPPWork(file, work_.Work);
                }
            }
        }

        void process_214_CCommandBar( MPPFile file, DirectoryEntry projectDir) {
        }

        /// <summary>
        /// Reads the default filter and view settings. The first FixedData record longer than 129
        /// bytes with a nonzero byte 128 names the default filter ID. Var2Data blocks then give the
        /// visible-item list and view name. Any exception is swallowed, leaving whatever was set
        /// before the failure.
        /// </summary>
        void process_214_CEdl(MPPFile file, DirectoryEntry projectDir) {
			try {
                DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry("CEdl");

                VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")), ASSIGNMENT_START);
                Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));
                FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), 10, true);
                FixedData fixedData = new FixedData(fixedMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
				int cnt = fixedData.ItemCount;
                bool defaultFilterFound = false;
                bool viewHasFilter = false;
                cnt = fixedData.ItemCount;
                // The ID stays -2 when no record qualifies, so the filter lookup below only
                // matches a filter whose ID is -2.
                int filterId = -2;
                for (int i = 0; i < cnt; i++) {
                    byte[] data = fixedData.getByteArrayValue(i);
                    if (data.Length > 129) {
                        int bits = (int) MPPUtility.getByte(data, 128);
                        if (bits > 0) {
                            filterId = bits;
                            defaultFilterFound = true;
                            break;
                        }
                    }
                }
                foreach (Filter filter in file.Filters) {
                    if (filterId == filter.ID) {
                        file.DefaultFilterName = filter.Name;
                        // This is true only when a default filter was found and that filter has no
                        // rows. It later clears DefaultVisibleItems for a view name present in
                        // file.Views.
                        viewHasFilter = (defaultFilterFound && filter.Rows.Count == 0);
                        break;
                    }
                }
				string viewName = "";
                // From offset 16, each block is a run of records: an int length at pos and an int
                // key at pos+4. The length is rounded up to even, and ASSIGNMENT_START is added to
                // get the full record size. For example, a length of 7 gives 8 + ASSIGNMENT_START
                // bytes. Parsing stops on a non-positive or overrunning size, and the first record
                // per key wins.
                for (int index = 0; index < varData.m_map.Count; index++) {
                    byte[] data = (byte[]) varData.m_map.GetByIndex(index);
                    SortedList pm = new SortedList();
                    int pos = 16;
                    while (pos < (data.Length - ASSIGNMENT_START)) {
                        int length = MPPUtility.getInt(data, pos);
                        int bits = MPPUtility.getInt(data, pos + 4);
                        MPPUtility.getInt(data, pos + 8);
                        if ((length % 2) == 1) {
                            length++;
                        }
                        length += ASSIGNMENT_START;
                        if (length <= 0 || (pos + length) > data.Length) {
                            break;
                        }
                        byte[] sl = new byte[length];
                        Array.Copy(data, pos, sl, 0, length);
                        pos += length;
                        if (!pm.Contains(bits)) {
                            pm.Add(bits, sl);
                        }
                    }
                    // This record begins with its byte size. The (size - ASSIGNMENT_START) / 4
                    // ints after the header become DefaultVisibleItems, but only if the record
                    // really holds size bytes. Otherwise the list is left empty, not null.
                    if ( pm.Contains(641728565)) {
                        file.DefaultVisibleItems = new ArrayList();
                        byte[] _visibilityItems = (byte[]) pm[641728565];
                        int size = MPPUtility.getInt(_visibilityItems);
                        int nbrItems = (size - ASSIGNMENT_START) / 4;
                        if (_visibilityItems.Length >= size && nbrItems > 0) {
                            for (int i = 0; i < nbrItems; i++) {
                                file.DefaultVisibleItems.Add(MPPUtility.getInt(_visibilityItems, ASSIGNMENT_START + (i * 4)));
                            }
                        }
                    }
                    if ( pm.Contains(641728536)){
                        // The name starts after the ASSIGNMENT_START header, with ampersands
                        // removed by RemoveAmp. A later block with the same key overwrites
                        // viewName, so the last one wins.
                        viewName = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString((byte[]) pm[641728536], ASSIGNMENT_START));
                        if (viewHasFilter && file.Views.ContainsKey(viewName)) {
                            file.DefaultVisibleItems = null;
                        }
                    }
                }
                // With no default view yet, the last view name read becomes the default. When the
                // default differs from that name and the file is not from 2013, the visible items
                // are dropped.
                if (file.DefaultViewName == string.Empty) {
                    file.DefaultViewName = viewName;
                }
				if (file.DefaultViewName != viewName && !file.IsFrom2013) {
                    file.DefaultVisibleItems = null;
				}
			} catch {
			}
		}

        /// <summary>
        /// Works in two passes. FixedData records give each filter's ID, name and menu flag.
        /// Var2Data blocks, found by the filter ID in their first short, give its type and
        /// criteria. Only filters whose type string is "tasks" or "resources" are handed to
        /// file.addFilter.
        /// </summary>
        void process_214_CFilter(MPPFile file, DirectoryEntry projectDir) {
			DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry("CFilter");
            Hashtable filterTable = new Hashtable();
            FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), 10);
            FixedData fixedData = new FixedData(238 - 8, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
            VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")), ASSIGNMENT_START);
            Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));
			int cnt = fixedData.ItemCount;
			for (int i = 0; i < cnt; i++) {
				byte[] data = fixedData.getByteArrayValue(i);
                byte[] meta = fixedMeta.getByteArrayValue(i);
                // meta[8] & 23 == 23 requires bits 0, 1, 2 and 4, and ShowInMenu also needs bit 3.
                // For example, 0x17 passes but is hidden from the menu, while 0x1F passes and is
                // shown. Filters with an empty name are dropped, and for duplicate IDs the first
                // one is kept.
                if (meta != null && data.Length >= ASSIGNMENT_ACTUAL_COST && ((meta[8] & 23) == 23)) {
					Filter filter = new Filter();
					filter.ID = MPPUtility.getShort(data, 0);
					filter.Name = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, 4));
					if (filter.Name != "") {
                        filter.ShowInMenu = (meta[8] & 31) == 31;
                        if (!filterTable.Contains(filter.ID)) {
							filterTable.Add(filter.ID, filter);
						}
					}
				}
			}
            // Criteria items are fixed-size: item f starts at item_size + f * offset. Here
            // item_size serves as the first item's position and offset as the stride. n comes from
            // offset 14 of the block, and dataStart from offset 16 is the base for strings inside
            // the block.
            int item_size = ASSIGNMENT_RESUME_DATE;
			int offset = ASSIGNMENT_BASELINE_START;
			cnt = varData.m_map.Count;
			for (int i = 0; i < cnt; i++) {
				byte[] data = (byte[]) varData.m_map.GetByIndex(i);
				int id = MPPUtility.getShort(data, 0);
				Filter filter = (Filter)filterTable[id];
				if (filter != null) {
					int n = MPPUtility.getShort(data, 14);
					int dataStart = MPPUtility.getShort(data, 16);
					string type = MPPUtility.getUnicodeString(data, dataStart);
					ClassType mask = type == "tasks" ? ClassType.TASK : (type == "resources" ? ClassType.RESOURCE : ClassType.NONE);
                    if (mask != ClassType.NONE) {
                        filter.Type = mask;
						file.addFilter(filter);
						Filter.Row row = null;
						Filter.ColumnTypes ct = Filter.ColumnTypes.NONE;
						Filter.AndOrTypes cAndOr = Filter.AndOrTypes.DEFAULT;
						Filter.AndOrTypes cLast = Filter.AndOrTypes.DEFAULT;
						// The leading short of each item gives its kind. 39 sets ShowSummaryRows,
						// and 1000 or more is a test. 7 is a field name or values, depending on
						// the short at +4 being 3 or 4. 25–28 are connectors and 0–1 are values.
						// Any other kind leaves ct as NONE and the item is ignored.
						for (int f = 0; f < n; f++) {
                            id = MPPUtility.getShort(data, (item_size + f * offset));

							MPPUtility.getShort(data, item_size + f * offset + 34);
                            ct = Filter.ColumnTypes.NONE;
							if (id == 39) {
								filter.ShowSummaryRows = true;
							}
							if (id >= 1000) {
								ct = Filter.ColumnTypes.TEST;
							}
							if (id == 7) {
                                int data34 = MPPUtility.getShort(data, item_size + f * offset + 4);
                                if (data34 == 3) {
									ct = Filter.ColumnTypes.FIELD_NAME;
								}
								if (data34 == 4) {
									ct = Filter.ColumnTypes.VALUES;
								}
							}
							if (id >= 25 && id <= 28) {
								ct = Filter.ColumnTypes.AND_OR;
							}
							if (id >= 0 && id <= 1) {
								ct = Filter.ColumnTypes.VALUES;
							}
							switch (ct) {
								case Filter.ColumnTypes.AND_OR:
									{
										// 27 and 28 open a new row, take the id as their connector
										// and reset the running connector state. 25 and 26 only
										// record cLast. When the previous item was also 25 or 26,
										// cAndOr first takes the earlier cLast.
										if (id == 27 || id == 28) {
											row = new Filter.Row();
											filter.Rows.Add(row);
											cAndOr = Filter.AndOrTypes.DEFAULT;
											cLast = Filter.AndOrTypes.DEFAULT;
											row.AndOr = (Filter.AndOrTypes)id;
										} else {
											int data16 = MPPUtility.getShort(data, item_size + (f - 1) * offset);
											if (data16 >= 25 && data16 <= 26) {
												cAndOr = cLast;
											}
											cLast = (Filter.AndOrTypes)id;
										}
										break;
									}
								case Filter.ColumnTypes.TEST:
									{
										// Each test opens a new row. Its connector is cLast, or
										// cAndOr when the item just before was a 25/26 connector.
										row = new Filter.Row();
										filter.Rows.Add(row);
										row.Test = (Filter.TestTypes)id;
                                        row.AndOr = cLast;
										int data16 = MPPUtility.getShort(data, item_size + (f - 1) * offset);
										if (data16 >= 25 && data16 <= 26) {
											row.AndOr = cAndOr;
                                        }
                                        break;
									}
								case Filter.ColumnTypes.FIELD_NAME:
									{
										// Fills the field of the row opened by the preceding test.
										// When filter.Type is the enum's zero value, the ID goes
										// through SwitchScheduled.
										row.FieldID = MPPUtility.getShort(data, item_size + f * offset + 8);
										if (filter.Type == 0) {
											row.FieldID = SwitchScheduled(row.FieldID);
                                        }
                                        break;
									}
								case Filter.ColumnTypes.VALUES:
									{
										// Adds a value to the current row, with the item's kind id
										// cast to ValueType. The payload sits at +14 for literal
										// values. Prompt text is found at dataStart plus the short
										// at +30.
										FilterValue rs = new FilterValue();
										row.Values.Add(rs);
										rs.ValueType = (FilterValue.ValueTypes)id;
										switch (rs.ValueType) {
											case FilterValue.ValueTypes.READ:
												{
													int stringLocation = MPPUtility.getShort(data, item_size + f * offset + 30);
													rs.Text = MPPUtility.getUnicodeString(data, dataStart + stringLocation);
													rs.DataType = (FilterValue.DataTypes)MPPUtility.getShort(data, item_size + f * offset + 8);
													filter.RequestValues = true;
													break;
												}
											case FilterValue.ValueTypes.FIELD:
												{
													rs.Value = (int)MPPUtility.getShort(data, item_size + f * offset + 8);
													break;
												}
											case FilterValue.ValueTypes.VALUE:
												{
													rs.DataType = (FilterValue.DataTypes)MPPUtility.getShort(data, item_size + f * offset + 8);
													switch (rs.DataType) {
														case FilterValue.DataTypes.BOOL:
															{
																rs.Value = MPPUtility.getByte(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.COST:
															{
																rs.Value = MPPUtility.getDouble(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.DATE:
															{
																rs.Value = MPPUtility.getDate2(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.TIME:
															{
																rs.Value = MPPUtility.getDate2(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.WORK:
															{
																// Work values are floored to whole units before
																// boxing as double.
																rs.Value = (double)Math.Floor(MPPUtility.getDouble(data, item_size + f * offset + 14));
																break;
															}
														case FilterValue.DataTypes.DURATION:
															{
																rs.Value = (int)MPPUtility.getInt(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.ENUMERATION:
															{
																rs.Value = MPPUtility.getShort(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.SHORT:
															{
																rs.Value = MPPUtility.getShort(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.PERCENT:
															{
																rs.Value = MPPUtility.getShort(data, item_size + f * offset + 14);
																break;
															}
														case FilterValue.DataTypes.TEXT:
													case FilterValue.DataTypes.STRING:
                                                        {
                                                            // The short at +12 picks the payload shape. 2 is a
                                                            // short, and 11 is a byte. 19 is an int when the
                                                            // short at +10 is 7, and a timestamp otherwise. Any
                                                            // other code reads a string at dataStart plus the
                                                            // short at +26, where 65535 yields "".
                                                            int textType = MPPUtility.getShort(data, item_size + f * offset + 12);
															switch (textType) {
																case 2:
																	{
                                                                        rs.Value = MPPUtility.getShort(data, item_size + f * offset + 14);
																		break;
																	}
																case 11:
																	{
                                                                        rs.Value = MPPUtility.getByte(data, item_size + f * offset + 14);
																		break;
																	}
																case 19:
																	{
                                                                        textType = MPPUtility.getShort(data, item_size + f * offset + 10);
																		if (textType == 7) {
                                                                            rs.Value = MPPUtility.getInt(data, item_size + f * offset + 14);
																		} else {
                                                                            rs.Value = MPPUtility.getTimestamp(data, item_size + f * offset + 14);
																		}
																		break;
																	}
																default:
																	{
                                                                        textType = MPPUtility.getShort(data, item_size + f * offset + 26);
																		if (textType != 65535) {
                                                                            rs.Value = MPPUtility.getUnicodeString(data, dataStart + textType);
																		} else {
																			rs.Value = "";
																		}
																		break;
																	}
															}
															break;
                                                        }
														default:
															{
																rs.Value = MPPUtility.getShort(data, item_size + f * offset + 14);
																break;
															}
													}
													break;
												}
										}
										break;
                                    }
							}
						}
						string s1 = filter.Name + "\t" + PrintRows(filter.Rows) + " - ";
						Filter.AndOrTypes last = Filter.AndOrTypes.DEFAULT;
						Filter.AndOrTypes current = Filter.AndOrTypes.DEFAULT;
						int insertRow = -1;
						// Finds the first row with an AND/OR connector whose preceding row's
						// connector is the enum's zero value. If the first row is a group row, it
						// is moved there. Inserting at insertRow and then removing index 0 leaves
						// it just before that row. For example, [GA, 1, A2] becomes [1, GA, A2].
						for (int j = 0; j < filter.Rows.Count; j++) {
                            current = ((Filter.Row)filter.Rows[j]).AndOr;
							if (current == Filter.AndOrTypes.AND || current == Filter.AndOrTypes.OR) {
                                if (last == 0) {
                                    insertRow = j;
                                    break;
                                }
							}
							last = current;
						}
						if (insertRow != -1 && filter.Rows.Count > 0) {
							current = ((Filter.Row)filter.Rows[0]).AndOr;
							if (current == Filter.AndOrTypes.GROUP_AND || current == Filter.AndOrTypes.GROUP_OR) {
								object firstRow = filter.Rows[0];
								filter.Rows.Insert(insertRow, firstRow);
								filter.Rows.RemoveAt(0);
							}
						}
						last = Filter.AndOrTypes.DEFAULT;
						current = Filter.AndOrTypes.DEFAULT;
						// Rows whose connector is the zero value take the AND/OR of the row before
						// them. Because current is updated, the connector carries on through a run
						// of such rows.
						for (int j = 0; j < filter.Rows.Count; j++) {
                            current = ((Filter.Row)filter.Rows[j]).AndOr;
							if (current == 0) {
                                if (last == Filter.AndOrTypes.AND || last == Filter.AndOrTypes.OR) {
                                    ((Filter.Row)filter.Rows[j]).AndOr = last;
                                    current = last;
                                }
							}
							last = current;
						}
						// An AND/OR row right after a group row is reset to DEFAULT. last starts
						// as GROUP_AND, so an AND/OR first row is reset too.
						last = Filter.AndOrTypes.GROUP_AND;
						current = Filter.AndOrTypes.DEFAULT;
						for (int j = 0; j < filter.Rows.Count; j++) {
                            current = ((Filter.Row)filter.Rows[j]).AndOr;
							if ( current == Filter.AndOrTypes.AND || current == Filter.AndOrTypes.OR) {
								if (last == Filter.AndOrTypes.GROUP_AND || last == Filter.AndOrTypes.GROUP_OR) {
									((Filter.Row) filter.Rows[j]).AndOr = Filter.AndOrTypes.DEFAULT;
								}
							}
							last = current;
						}
						s1 += PrintRows(filter.Rows);
					}
				}
			}
		}

		/// <summary>
		/// Builds a compact trace of row connectors. GA and GO mark group rows. AND, OR and DEFAULT
		/// rows get A, O or nothing plus a counter that counts only those rows. For example, [GA,
		/// DEFAULT, AND] gives "GA 1 A2 ". Rows with other connector values add nothing.
		/// </summary>
		private string PrintRows(ArrayList rows) {
			string s = "";
			
			int dcc = 0;
			foreach (Filter.Row row in rows) {
                switch (row.AndOr) {
					case Filter.AndOrTypes.GROUP_AND: {
						s += "GA "; break;
					}
					case Filter.AndOrTypes.GROUP_OR: {
						s += "GO "; break;
					}
					case Filter.AndOrTypes.AND : {
						dcc++;
						s = s + "A" + dcc + " ";
						break;
					}
					case Filter.AndOrTypes.OR: {
						dcc++;
						s = s + "O" + dcc + " ";
						break;
					}
					case Filter.AndOrTypes.DEFAULT: {
						dcc++;
						s = s + dcc + " ";
						break;
					}
				}
			}
			return s;
		}

		/// <summary>
		/// Works like the filter reader. FixedData records with the same meta flag test give each
		/// group's ID, raw and ampersand-free names, English name, menu flag and type from byte
		/// 108. Var2Data blocks, found by the group ID in their first short, give the summary and
		/// assignment flags, and byte 10 holds the count of group-by entries.
		/// </summary>
		void process_214_CGrouping(MPPFile file, DirectoryEntry projectDir) {
			DirectoryEntry dir = (DirectoryEntry)projectDir.getEntry("CGrouping");
			Hashtable grTable = new Hashtable();
            FixedMeta fixedMeta = new FixedMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("FixedMeta")), 10);
            FixedData fixedData = new FixedData(238 - 8, new DocumentInputStream((DocumentEntry)dir.getEntry("FixedData")));
            VarMeta varMeta = new VarMeta(new DocumentInputStream((DocumentEntry)dir.getEntry("VarMeta")),ASSIGNMENT_START);
            Var2Data varData = new Var2Data(varMeta, new DocumentInputStream((DocumentEntry)dir.getEntry("Var2Data")));
            int cnt = fixedData.ItemCount;
			for (int i = 0; i < cnt; i++) {
				byte[] data = fixedData.getByteArrayValue(i);
                byte[] meta = fixedMeta.getByteArrayValue(i);
                if (meta !=null && data.Length >= ASSIGNMENT_ACTUAL_COST && ((meta[8] & 23) == 23)) {
                    Group gr = new Group();
                    gr.ID = MPPUtility.getShort(data, 0);
                    gr.FullName = MPPUtility.getUnicodeString(data, 4);
                    gr.Name = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, 4));
                    if (gr.Name != "") {
                        // Bit 3 of byte 118 chooses where the English name starts:
                        // ASSIGNMENT_BASELINE_COST when set, 136 otherwise.
                        int englishNameOffset = (data[118] & 8) == 8 ? ASSIGNMENT_BASELINE_COST : 136;
                        gr.EnglishName = MPPUtility.RemoveAmp(MPPUtility.getUnicodeString(data, englishNameOffset));
                        gr.ShowInMenu = (meta[8] & 31) == 31;
                        gr.Type = (ClassType)data[108];
                        if (!grTable.Contains(gr.ID)) {
                            grTable.Add(gr.ID, gr);
                        }
					}
				}
			}
            // Group-by entry f starts at ASSIGNMENT_START + f * ASSIGNMENT_RTF_NOTES_KEY, and all
            // fields below are offsets from that start.
            int sizeField = ASSIGNMENT_START;
            int sizeGroup = ASSIGNMENT_RTF_NOTES_KEY;

			cnt = varData.m_map.Count;
			for (int i = 0; i < cnt; i++) {
				byte[] data = (byte[]) varData.m_map.GetByIndex(i);
				int id = MPPUtility.getShort(data, 0);
				Group group = (Group)grTable[id];
				if (group != null) {
					group.ShowSummaryTasks = MPPUtility.getByte(data, 4) == 1;
					group.GroupAssignments = MPPUtility.getByte(data, 11) == 1;
					int n = MPPUtility.getByte(data, 10);
					file.addGroup(group);
					for (int f = 0; f < n; f++) {
						Group.GroupBy groupBy = new Group.GroupBy();
                        groupBy.FieldName = MPPUtility.getShort(data, sizeField + f * sizeGroup);
                        groupBy.FieldType = MPPUtility.getByte(data, sizeField + f * sizeGroup + 5);
						// A field type of 0 sends the field name through SwitchScheduled, as the
						// filter reader does for zero-typed filters.
						if (groupBy.FieldType == 0) {
							groupBy.FieldName = SwitchScheduled(groupBy.FieldName);
						}
                        groupBy.Order = MPPUtility.getByte(data, sizeField + f * sizeGroup + 4) == 1;

                        groupBy.CellBackground = MPPUtility.getInt(data, sizeField + f * sizeGroup + 22);
                        groupBy.ColorRGB = true;
                        // Only the low four bits of the short at +34 are kept as the pattern, so
                        // 0x2B gives 11.
                        groupBy.Pattern = MPPUtility.getShort(data, sizeField + f * sizeGroup + 34) & 15;
                        groupBy.Style = new TextStyle();
						int fontNo = MPPUtility.getByte(data, sizeField + f * sizeGroup + 6);
						int ti = MPPUtility.getByte(data, sizeField + f * sizeGroup + 9);
                        int color = MPPUtility.getInt(data, sizeField + f * sizeGroup + 10);
						// Style bits in the byte at +9 are 1 bold, 2 italic, 4 underline and 8
						// strike. For example, 5 means bold and underlined. The background color
						// is fixed, not read from the data.
						groupBy.Style.Bold = (ti & 1) != 0;
						groupBy.Style.Italic = (ti & 2) != 0;
						groupBy.Style.Underline = (ti & 4) != 0;
						groupBy.Style.Strike = (ti & 8) != 0;
						groupBy.Style.color = color;
						groupBy.Style.backColor = 0x00ffffff;
                        groupBy.Style.colorRGB = true;
						// The font is looked up by the byte at +6 in file.MPPFonts. An unknown
						// number leaves the font name and size unset.
						if (file.MPPFonts.ContainsKey(fontNo)) {
							groupBy.Style.FontName = ((MPPFont) file.MPPFonts[fontNo]).Name;
							groupBy.Style.FontSize = ((MPPFont) file.MPPFonts[fontNo]).Size;
						}
						groupBy.Interval = new Group.GroupInterval();
                        groupBy.Interval.GroupOn = (Group.GroupOn)MPPUtility.getByte(data, sizeField + f * sizeGroup + 38);
						// t1 and t2 are type codes telling ReadType how to decode StartAt at +47
						// and Interval at +63.
						int t1 = MPPUtility.getInt(data, sizeField + f * sizeGroup + 35);
						int t2 = MPPUtility.getInt(data, sizeField + f * sizeGroup + 55);
						groupBy.Interval.StartAt = ReadType(data, t1, sizeField + f * sizeGroup + 47);
						groupBy.Interval.Interval = ReadType(data, t2, sizeField + f * sizeGroup + 63);
						group.Rows.Add(groupBy);
					}
				}
			}
		}
		/// <summary>
		/// Returns the int at offset for type codes 3 and 5. Any other code yields 0, so an unknown
		/// code leaves the interval field at zero instead of failing.
		/// </summary>
		private int ReadType(byte[] data, int type, int offset) {
			int value = 0;
			switch (type) {
				case 3: {
					value = MPPUtility.getInt(data, offset);
                    break;
				}
				case 5: {
					value = MPPUtility.getInt(data, offset);
					break;
				}
			}
			return value;
		}

        void process_214_CMap(MPPFile file, DirectoryEntry projectDir) {
        }

        void process_214_CReport(MPPFile file, DirectoryEntry projectDir) {
        }
    }
}
