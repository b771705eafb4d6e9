/*
 * Keeps a task's start, finish, duration and splits consistent through its calendar, resolves its
 * text styles, rolls up summary progress, and writes its fixed data block and metadata into the
 * parent file. Start is derived backward from finish, finish forward from start, and duration from
 * both ends. Splits live as offset pairs from the start in m_splits and as calendar dates in
 * m_Splits: SetSplitDates turns offsets into dates, SetSplit turns dates back into offsets.
 * SetMetrics turns dates into day offsets from the project's earliest start. SetData writes the
 * task's blocks into the parent file in a fixed order of six calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    public partial class Task : ICloneable
    {
        /// <summary>
        /// Builds the shared list of field ids kept in the variable data block once for the type;
        /// sorting afterwards means entries can be listed in any order.
        /// </summary>
        static Task()
        {
            varFields = new List<int>
            {
                14, TASK_HYPERLINK, TASK_RTF_NOTES, TASK_RECURRING,
                TASK_SUBPROJECT, TASK_SUBPROJECT_START, TASK_SUBPROJECT_FINISH, TASK_SUBPROJECT_ID,

                1287, 1285, 1286, 112, 6, 27, 179, 44, 43, 1,
                16, 51, 87, 103, 183, 52, 53, 265, 106, 54,
                88, 104, 184, 55, 56, 266, 107, 57, 89, 105,
                185, 58, 59, 267, 108, 60, 90, 275, 337, 61,
                62, 268, 258, 63, 91, 276, 338, 64, 65, 269,
                259, 66, 302, 277, 339, 282, 283, 270, 260, 67,
                303, 278, 340, 284, 285, 271, 261, 68, 304, 279,
                341, 286, 287, 272, 262, 69, 305, 280, 342, 288,
                289, 273, 263, 70, 306, 281, 343, 290, 291, 274,
                264, 317, 307, 318, 308, 319, 309, 320, 310, 321,
                311, 322, 312, 323, 313, 324, 314, 325, 315, 326,
                316, 327, 328, 329, 330, 331, 332, 333, 334, 335,
                336, 1421, 1412, 1414, 1416, 1413, 1415, 1417,
            };
            varFields.Sort();       // ensure ascending order
        }

        /// <summary>
        /// The ordering pairs each metadata write with its data write; AddTaskFixedMeta returns
        /// early for UniqueID 0, so the root task gets no new fixed metadata record.
        /// </summary>
        internal void SetData()
        {
            AddTaskFixedMeta();
            AddTaskFixedData();
            AddTaskFixed2Meta();
            AddTaskFixed2Data();
            AddTaskVarMeta();
            AddTaskVar2Data();
        }

        /// <summary>
        /// Three parses are tried in turn: the exact pattern of the file's default view date
        /// format, then the round-trip "o" format, then a lenient TryParse. The result is false
        /// only when all three fail, and then newDate is default(DateTime) from TryParse.
        /// </summary>
        internal bool ParseDate(string date, out DateTime newDate)
        {
            bool bChanged = false;
            // The view options hold a table of date patterns, and Default indexes into it; the
            // chosen pattern's ToString is used as a .NET format string.
            DateFormat dfx = (DateFormat)m_parentfile.OptionsViewDate.Patterns[m_parentfile.OptionsViewDate.Default];
            string dtFormatSpec = dfx.ToString();
            try
            {
                newDate = DateTime.ParseExact(date, dtFormatSpec, CultureInfo.CurrentCulture);
                bChanged = true;
            }
            catch
            {
                try
                {
                    newDate = DateTime.ParseExact(date, "o", CultureInfo.CurrentCulture);
                    return true;
                }
                catch { }
                bChanged = DateTime.TryParse(date, out newDate);
            }
            return bChanged;
        }

        // calculators

        // date from a start date, based on MPXCalendar and MPPDuration
        private DateTime getDate(MPXCalendar calendar, DateTime date, MPPDuration duration, int direction = 1)
        {
            // MinValue and MaxValue mean an unset date and are returned unchanged rather than
            // moved through the calendar.
            if (date == DateTime.MinValue || date == DateTime.MaxValue)
            {
                return date;
            }

            // MppValue divided by 10 is used as minutes, so a value of 4800 gives 480 minutes;
            // direction -1 moves the date backward by the same amount.
            if (!duration.IsElapsed())
            {
                return getDate(calendar, date, TimeSpan.FromMinutes((duration.MppValue / 10.0) * direction), false, true);
            }
            // Elapsed durations count wall-clock time, so they add minutes directly and ignore the
            // calendar and splits.
            return date.AddMinutes((duration.MppValue / 10.0) * direction);
        }
        private DateTime getDate(MPXCalendar calendar, DateTime date, TimeSpan span, bool ignoreType = false, bool useSplit = true)
        {
            // Split gaps are counted only when the task has splits, useSplit is true, and the task
            // is not fixed-duration or ignoreType overrides that; otherwise the calendar works
            // from its working time alone.
            return (hasSplit && (!IsFixedDuration || ignoreType)) && useSplit ? calendar.getDate(date, span, m_splits) : calendar.getDate(date, span);
        }
        private void SetStart()
        {
            MPXCalendar cal = GetCalendar();
            // The negated duration walks backward from Finish, so start and finish follow the same
            // calendar and split rules in both directions.
            m_Start.Date =  getDate(cal, m_Finish.Date, m_Duration.Span().Negate(), false, true);
        }

        internal DateTime GetDateStartingFrom(DateTime startingDate, TimeSpan span)
        {
            MPXCalendar cal = GetCalendar();
            // For a manually scheduled task starting on a nonworking date, the day exception from
            // getDayException is added to the calendar object returned by GetCalendar before
            // computing, and that calendar keeps the change.
            if (IsManual && !cal.isWorkingDate(startingDate))
            {
                // add exception
                MPXCalendarException x = cal.getDayException(startingDate, null);
                cal.Exceptions.Add(x);
            }
            return getDate(cal, startingDate, span, false, true);
        }
        internal DateTime getFinish(bool ignoreType = false)
        {
            MPXCalendar cal = GetCalendar();
            // Same handling as GetDateStartingFrom, using the task's own start.
            if (IsManual && !cal.isWorkingDate(m_Start))
            {
                // add exception
                MPXCalendarException x = cal.getDayException(m_Start, null);
                cal.Exceptions.Add(x);
            }
            // Finish is Start plus the duration span; with ignoreType true, a fixed-duration task
            // still counts its splits.
            return getDate(cal, m_Start.Date, m_Duration.Span(), ignoreType, true);
        }
        internal void SetFinish(bool ignoreType = false)
        {
            m_Finish.Date = getFinish(ignoreType);
        }

        // set Duration from Finish - Start
        internal MPPDuration GetDuration()
        {
            // A manual task gets exceptions for both ends when they fall on nonworking dates, so
            // both ends are measured as working time.
            MPXCalendar cal = GetCalendar();
            if (IsManual)
            {
                if (!cal.isWorkingDate(m_Start))
                {
                    // add exception
                    MPXCalendarException x = cal.getDayException(m_Start, null);
                    cal.Exceptions.Add(x);
                }
                if (!cal.isWorkingDate(m_Finish))
                {
                    // add exception
                    MPXCalendarException x = cal.getDayException(m_Finish, null);
                    cal.Exceptions.Add(x);
                }
            }

            // do not use DurProps for Summary else roll-ups will be screwed up
            TimeUnitsEnum unit = m_Summary.Bool ? m_parentfile.Options.Schedule.DurationTypeUnits : m_Duration.Type;
            
            // Unlike the MPPDuration constructor used in SetDuration, this measure passes
            // m_splits, so split gaps are taken out of the working time between the ends.
            TimeSpan span = cal.getDuration(m_Start, m_Finish, m_splits);
            return new MPPDuration(ParentFile, span, unit, false);
        }
        /// <summary>
        /// A split task that is not fixed-duration measures through GetDuration so gaps are
        /// excluded; any other task builds its duration from the two dates and the calendar,
        /// keeping the estimated flag. Splits are then trimmed to the new length, and actual and
        /// remaining durations are recomputed last because they depend on the new value.
        /// </summary>
        public void SetDuration()
        {
            MPXCalendar cal = GetCalendar();
            // do not use DurProps for Summary else roll-ups will be screwed up
            TimeUnitsEnum unit = m_Summary.Bool ? m_parentfile.Options.Schedule.DurationTypeUnits : m_Duration.Type;
            if (hasSplit && !IsFixedDuration)
            {
                m_Duration = GetDuration();
            }
            else
            {
                m_Duration = new MPPDuration(ParentFile, m_Start.Date, m_Finish.Date, cal, MPPUtility.getDurationUnits(unit), m_Estimated.Bool);
            }
            if (hasSplit)
            {
                UpdateSplits();
            }
            SetActualAndRemainingDuration();
        }

        internal bool hasBaseline
        {
            get
            {
                // Both baseline dates must exist and be set; MinValue counts as unset.
                return m_BaselineStart != null && m_BaselineFinish != null
                    && m_BaselineStart.Date != DateTime.MinValue
                    && m_BaselineFinish.Date != DateTime.MinValue;
            }
        }

        // SetMetrics([options]) - set Metrics/TooltipText from Start/Finish
        public void SetMetrics(bool metricsOnly = false)
        {
            // A null task has no bar, so its metrics are left unchanged.
            if (IsNull)
            {
                return;
            }
            DateTime earliest = ParentFile.EarliestStart.Date;
            Metrics.Start = (m_Start.Date - earliest).TotalDays;
            Metrics.Finish = (m_Finish.Date - earliest).TotalDays;
            // Worked example: Start 2, Finish 12, 30 percent complete gives 2 + 10 * 0.3 = 5. At 0
            // percent, or when Start equals Finish, the result equals Start and becomes NaN.
            Metrics.CompleteThrough = Metrics.Start + ((Metrics.Finish - Metrics.Start) * ((double)PercentComplete.Percent / 100.0));
            if (Metrics.CompleteThrough == Metrics.Start)
            {
                Metrics.CompleteThrough = double.NaN;
            }
            // The split dates are rebuilt from m_splits before being converted, so the day offsets
            // follow the current offsets and the current start date.
            SetSplitDates();
            Metrics.Splits = new double[Splits.Count];
            int z = 0;
            foreach (DateTime dt in Splits)
            {
                Metrics.Splits[z++] = (dt - earliest).TotalDays;
            }
            // Values without a date become NaN rather than a negative offset from the earliest
            // start.
            if (m_Deadline.Date != DateTime.MinValue)
            {
                Metrics.Deadline = (m_Deadline.Date - earliest).TotalDays;
            }
            else
            {
                Metrics.Deadline = double.NaN;
            }

            if (hasBaseline)
            {
                Metrics.BaselineStart = (m_BaselineStart.Date - earliest).TotalDays;
                Metrics.BaselineFinish = (m_BaselineFinish.Date - earliest).TotalDays;
            }
            else
            {
                Metrics.BaselineStart = double.NaN;
                Metrics.BaselineFinish = double.NaN;
            }
            if (!metricsOnly)
            {
                // Clears both tooltips and recolours links in every Gantt chart view; metricsOnly
                // skips these side effects.
                this.TooltipText = this.BaselineTooltipText = "";
                LinkColorReset();
            }
        }

        // getStyle
        public TextStyleEx GetTextStyle(ViewData view, int field = 65535)
        {
            // A style stored for this view wins, first for the exact field and then under key
            // 65535. Otherwise the style is chosen from the task's flags. Every later check
            // overrides earlier ones, so the order of precedence is: highlighted, inactive,
            // external, marked, root or subproject, summary, milestone, and finally critical or
            // normal.
            TextStyleEx tsx = null;
            Format format = null;
            Support.Collections.Hashtable styles = this.Styles;
            if (styles.Contains(view.Name))
            {
                format = (Format)styles[view.Name];
            }
            if (format != null && format.HasTextStyles)
            {
                if (format.TextStyles.ContainsKey(field))
                {
                    tsx = (TextStyleEx)format.TextStyles[field];
                }
                else if (format.TextStyles.ContainsKey(65535))
                {
                    tsx = (TextStyleEx)format.TextStyles[65535];
                }
            }
            if (tsx == null && !this.IsNull)
            {
                TextStyle ts = null;
                if (this.Critical.Bool)
                {
                    ts = view.TextStyles[3];
                }
                else
                {
                    ts = view.TextStyles[2];
                }
                if (this.Milestone.Bool)
                {
                    ts = view.TextStyles[5];
                }
                if (this.Summary.Bool)
                {
                    ts = view.TextStyles[4];
                }
                if (this.UniqueID == 0 || this.IsSubproject)
                {
                    ts = view.TextStyles[14];
                }
                if (this.Marked.Bool)
                {
                    ts = view.TextStyles[13];
                }
                if (this.ExternalTask.Bool)
                {
                    ts = view.TextStyles[15];
                }
                // Index 18 is read only when the view's style array is longer than 18, so views
                // with fewer styles are not indexed past their end.
                if (this.Active != null && !this.Active.Bool && view.TextStyles.Length > 18)
                {
                    ts = view.TextStyles[18];
                }
                if (Highlighted.Contains(view.Name))
                {
                    ts = view.TextStyles[0];
                }
                if (ts != null)
                {
                    tsx = new TextStyleEx(ts);
                }
            }
            // A null task with nothing stored, or a view style that is null, still yields a
            // default TextStyleEx, so callers never receive null.
            if (tsx == null)
            {
                tsx = new TextStyleEx();
            }
            return tsx;
        }
        public void SetTextStyle(ViewData view, TextStyleEx style, int field = 65535)
        {
            Format format;
            Support.Collections.Hashtable styles = this.Styles;
            // The first style set for a view creates and registers its Format; later calls update
            // that same Format for the field.
            if (styles.Contains(view.Name))
            {
                format = (Format)styles[view.Name];
            }
            else
            {
                format = new Format();
                styles.Add(view.Name, format);
            }
            format.SetTextStyle(style, field);
        }
        internal void LinkColorReset()
        {
            // Only Gantt chart views are recoloured; other screen types draw no links.
            foreach (ViewData vd in m_parentfile.Views.Values)
            {
                if (vd.ScreenType == ScreenTypes.GANTT_CHART)
                {
                    SetLinksColor(m_parentfile, vd.Name);
                }
            }
        }
        internal void SetSummaryPercent()
        {
            // Roll-up works over non-summary descendants only, so nested summaries are not counted
            // twice.
            var alltask = GetAllChildren();
            if (alltask.Count == 0)
            {
                return;
            }
            double Duration = 0, ActualDuration = 0, Work = 0, ActualWork = 0;
            bool AllZero = true;
            bool AllHundred = true;
            foreach (Task t in alltask)
            {
                // A task with no Active value counts as active; inactive tasks add neither
                // duration nor completion.
                if (t.Active == null || t.Active.Bool)
                {
                    if (t.Duration.MppValue != 0L)
                    {
                        AllZero = false;
                    }
                    Duration += t.Duration.MppValue;
                    ActualDuration += t.ActualDuration.MppValue;
                    Work += t.Work.MppValue;
                    ActualWork += t.ActualWork.MppValue;
                    if (t.PercentComplete.Percent < 100)
                    {
                        AllHundred = false;
                    }
                }
            }
            if (Duration > 0)
            {
                // Percent is actual over total duration across leaves. For example, durations 10,
                // 20 and 30 with actuals 10, 10 and 0 give 20 / 60 = 33.3 percent.
                m_PercentComplete.Percent = (decimal)(ActualDuration / Duration * 100);
                // Showing 100 also needs every counted leaf at 100 and, for auto tasks, actual
                // work equal to work within 0.0001; for manual tasks, percent work complete must
                // be 100.
                bool IsAutoDurationPercent = !IsManual && Math.Abs(ActualWork - Work) < 0.0001 // ignore precision issue
                    || IsManual && m_PercentWorkComplete.Percent == 100;
                m_PercentComplete.CanShow100Percent = AllHundred & IsAutoDurationPercent;
            }
            else if (AllZero && AllHundred)
            {
                m_PercentComplete.Percent = 100;
                m_PercentComplete.CanShow100Percent = true;
            }
            else
            {
                m_PercentComplete.Percent = 0;
                m_PercentComplete.CanShow100Percent = false;
            }
        }

        internal void SetPercent(MPPPercent mValue)
        {
            // Both percent fields take the same value. Actual start is set once any progress
            // exists and actual finish only at 100; otherwise each is MinValue.
            MPXCalendar cal = GetCalendar();
            m_PercentComplete.Percent = mValue.Percent;
            m_PercentWorkComplete.Percent = mValue.Percent;
            this.m_ActualStart.Date = mValue.Percent > 0 ? m_Start.Date : DateTime.MinValue;
            this.m_ActualFinish.Date = mValue.Percent == 100 ? m_Finish.Date : DateTime.MinValue;
            // Actual duration must be recomputed before Stop, because Stop is actual start plus
            // m_ActualDuration through the calendar; Resume is set to that same date.
            SetActualAndRemainingDuration();
            this.m_Stop.Date = cal.getDate(m_ActualStart.Date, m_ActualDuration);
            this.m_Resume.Date = this.m_Stop.Date;
        }
        internal void RefreshProgress()
        {
            // Re-applies the current percent so actual dates, durations and Stop/Resume follow any
            // new start, finish or duration.
            SetPercent(m_PercentComplete);
        }
        private List<Task> GetAllChildren()
        {
            var alltask = new List<Task>();
            // Tasks are walked in file order: collecting begins after this task and ends at the
            // first later task whose outline level is at or above this one. This works because
            // descendants follow their summary directly. Null tasks are skipped, and a non-summary
            // task gets an empty list.
            if (this.Summary.Bool)
            {
                bool StartIt = false;
                foreach (Task t in this.m_parentfile.AllTasks)
                {
                    if (!t.IsNull)
                    {
                        if (StartIt)
                        {
                            if (t.OutlineLevel <= this.OutlineLevel)
                            {
                                break;
                            }
                            if (!t.Summary.Bool)
                            {
                                alltask.Add(t);
                            }
                        }
                        if (t == this)
                        {
                            StartIt = true;
                        }
                    }
                }
            }
            return alltask;
        }
        internal List<Task> GetAllNonSummary()
        {
            var alltask = new List<Task>();
            // A leaf returns only itself, so callers can treat leaves and summaries alike.
            if (m_Summary.Bool)
            {
                alltask = GetAllChildren();
            }
            else
            {
                alltask.Add(this);
            }
            return alltask;
        }

        // MPP Interface
        private int GetTimeInt(TimeUnitsEnum _type)
        {
            // Any unit not listed falls back to the DAYS code through the recursive call.
            switch (_type)
            {
                case TimeUnitsEnum.MINUTES:
                    return 3;
                case TimeUnitsEnum.ELAPSED_MINUTES:
                    return 4;
                case TimeUnitsEnum.HOURS:
                    return 5;
                case TimeUnitsEnum.ELAPSED_HOURS:
                    return 6;
                case TimeUnitsEnum.DAYS:
                    return 7;
                case TimeUnitsEnum.ELAPSED_DAYS:
                    return 8;
                case TimeUnitsEnum.WEEKS:
                    return 9;
                case TimeUnitsEnum.ELAPSED_WEEKS:
                    return 10;
                case TimeUnitsEnum.MONTHS:
                    return 11;
                case TimeUnitsEnum.ELAPSED_MONTHS:
                    return 12;
                default:
                    return GetTimeInt(TimeUnitsEnum.DAYS);
            }
        }
 
        internal void CheckPredecessors()
        {
            // Drops predecessor links to any of this task's ancestors, removing both the
            // predecessor entry and the matching successor entry on the other task.
            if (this.Predecessors.Count == 0)
            {
                return;
            }
            var alltask = new List<Task>();
            Task t;
            for (t = this.ParentTask; t != null; t = t.ParentTask)
            {
                alltask.Add(t);
                // Stops the upward walk when a task is its own parent, which would otherwise loop
                // forever.
                if (t == t.ParentTask)
                {
                    break;
                }
            }
            var relLy = new List<MPPRelation>();
            foreach (MPPRelation r in this.Predecessors)
            {
                foreach (Task tx in alltask)
                {
                    if (r.RelTask == tx)
                    {
                        relLy.Add(r);
                        break;
                    }
                }
            }
            // Matches are collected first and removed afterwards, so Predecessors is not modified
            // while it is being enumerated.
            foreach (var r in relLy)
            {
                this.Predecessors.remove(r);
                MPPRelation r2 = r.RelTask.Successors.RelationForTask(this);
                r.RelTask.Successors.remove(r2);
            }
        }

        // splits
        internal bool canSplit
        {
            get
            {
                // Only non-summary, auto-scheduled tasks accept splits.
                return !m_Summary.Bool && !IsManual;
            }
        }
        internal bool hasSplit 
        {
            get
            {
                // Tests the offset list m_splits, which drives the date calculations, rather than
                // the Splits collection that HasSplit reads.
                return m_splits.Count > 0;
            }
        }
        public bool HasSplit
        {
            get
            {
                return Splits.Count > 0;
            }
        }
        public List<TimeSpan> GetSplitsArray()
        {
            // Flattens each split into two entries, [from, to, from, to, ...], which
            // SetSplitsArray reads back as pairs.
            var spans = new List<TimeSpan>();
            foreach (Split s in m_splits)
            {
                spans.Add(s.fromStart);
                spans.Add(s.toFinish);
            }
            return spans;
        }
        public void SetSplitsArray(List<TimeSpan> spans)
        {
            // Values are paired in order, so [2h, 5h, 8h, 9h] gives splits (2h, 5h) and (8h, 9h);
            // a trailing unpaired value adds nothing.
            m_splits = new List<Split>();
            TimeSpan start = TimeSpan.Zero;
            TimeSpan finish = TimeSpan.Zero;
            foreach(TimeSpan t in spans)
            {
                if (start == TimeSpan.Zero)
                {
                    start = t;
                }
                else
                {
                    finish = t;
                    m_splits.Add(new Split(start, finish));
                    start = finish = TimeSpan.Zero;
                }
            }
        }
        internal void AddSplit(int startMinutes, int finishMinutes)
        {
            // The arguments are minutes measured from the task start.
            TimeSpan sStart = TimeSpan.FromMinutes(startMinutes);
            TimeSpan sFinish = TimeSpan.FromMinutes(finishMinutes);
            Split s = new Split(sStart, sFinish);
            m_splits.Add(s);
        }
        // returns the time spent on the split period
        // to derive finish date
        private TimeSpan AddSplit(DateTime start, DateTime finish)
        {
            // Nothing is inserted and zero is returned when splitStart is on or before the start
            // day or after the finish day, or when the new split has zero length.
            if (splitStart <= m_Start.Date.Date || splitStart > m_Finish.Date.Date)
            {
                return TimeSpan.Zero;
            }
            Split sp = new Split(this, start, finish);
            if (sp.Span() == TimeSpan.Zero)
            {
                return TimeSpan.Zero;
            }
            return InsertSplit(sp);
        }
        internal TimeSpan InsertSplit(Split sp)
        {
            // Inserting a split equal to an existing one, as judged by Exists, removes it instead.
            // AddSpan is then applied with the negative length to each later split, and the
            // negative length is returned so the caller can shorten the finish.
            Split sp2 = null;
            if (sp.Exists(m_splits, out sp2))
            {
                m_splits.Remove(sp2);
                TimeSpan delta = sp.Span().Negate();
                foreach (Split s in m_splits)
                {
                    if (sp2.fromStart < s.fromStart)
                    {
                        s.AddSpan(delta);
                    }
                }
                return delta;
            }
            // A split overlapping another is rejected with zero, so nothing moves.
            if (sp.Overlaps(m_splits))
            {
                return TimeSpan.Zero;
            }
            // z counts splits that start earlier, so inserting at z keeps the list ordered by
            // fromStart; AddSpan is applied with the new length to each split at or after it, and
            // the positive length is returned.
            int z = 0;
            TimeSpan delta2 = sp.Span();
            foreach (Split s in m_splits)
            {
                if (sp.fromStart > s.fromStart)
                {
                    z++;
                }
                else
                {
                    s.AddSpan(delta2);
                }
            }
            m_splits.Insert(z, sp);
            return sp.Span();
        }
        public void RemoveSplit(Split sp)
        {
            if (sp == null)
            {
                return;
            }
            // Unlike InsertSplit, later splits are not shifted; only the dates are rebuilt.
            m_splits.Remove(sp);
            SetSplitDates();
        }
        public Split GetSplit(int splitIndex)
        {
            // Throws ArgumentOutOfRangeException for an index outside m_splits.
            return m_splits[splitIndex];
        }
        internal void UpdateSplits()
        {
            // remove any splits beyond new duration
            List<Split> keptSplits = new List<Split>();
            // The window starts at the task's length. For auto tasks each kept split widens it by
            // its own span, because a gap pushes the remaining work later. Example: duration 8h
            // with splits (2h, 4h) and (9h, 10h): the first is kept and the window becomes 10h,
            // then the second starts at 9h and is kept as well. This relies on m_splits being
            // sorted as InsertSplit keeps it.
            TimeSpan exclusionStart = m_Duration.Span();
            foreach (Split s in m_splits)
            {
                if (s.fromStart < exclusionStart)
                {
                    // A fixed-duration task keeps a split only if it both starts and ends inside
                    // the original length, and the window does not grow.
                    if (IsFixedDuration)
                    {
                        if (s.toFinish < exclusionStart)
                        {
                            keptSplits.Add(s);
                        }
                    }
                    else
                    {
                        keptSplits.Add(s);
                        exclusionStart += s.Span();
                    }
                }
            }

            m_splits = keptSplits;
        }
        internal void SetSplit()
        {
            // Offsets already present take precedence; dates are converted only to fill an empty
            // list.
            if (m_splits.Count > 0)
            {
                return;
            }

            for (int i = 0; i < m_Splits.Count; i++)
            {
                // m_Splits holds dates in start and finish pairs, so the loop reads two entries
                // per pass.
                DateTime start = (DateTime)m_Splits[i];
                DateTime finish = (DateTime)m_Splits[++i];
                m_splits.Add(new Split(this, start, finish));
            }
        }
        public void SetSplitDates()
        {
            MPXCalendar cal = GetCalendar();
            m_Splits.Clear();
            foreach(Split s in m_splits)
            {
                // Each split adds two dates: its start is the task start plus fromStart through
                // the calendar, and its end is the calendar date for toFinish passed through
                // getStart.
                m_Splits.Add(cal.getDate(m_Start.Date, s.fromStart));
                m_Splits.Add(cal.getStart(cal.getDate(m_Start.Date, s.toFinish)));
            }
        }

        // Save operation
        internal void AddTaskFixedData()
        {
            string path = "TBkndTask";
            string name = "FixedData";
            int headerSize = 48;
            // The template is cloned so that writing fields does not change the copy shared in
            // Items for later tasks.
            byte[] oldData = ParentFile.GetDocumentEntry(1, path, name);
            byte[] newData = (byte[])ParentFile.Items["Task_" + name].Clone();
            if (UniqueID == 0)
            {
                // keep the header only
                byte[] header = new byte[headerSize];
                // For the root task only the first 48 bytes of the existing entry are kept and
                // passed on with the new data.
                Array.Copy(oldData, header, headerSize);
                oldData = header;
            }
            if (IsNull)
            {
                // A null task writes a 16-byte record instead of the full template.
                newData = new byte[16];
            }
            SetFixedFields(newData);
            ParentFile.SetDocumentEntry(1, path, name, oldData, newData);
        }
        internal void SetFixedFields(byte[] newData)
        {
            if (IsNull)
            {
                // The null record holds ID at offset 0, unique ID at 4, and ID + 1 stored as a
                // double at 8.
                MPPUtility.setInt(newData, 0, m_ID);
                MPPUtility.setInt(newData, 4, m_UniqueID);
                int nextId = m_ID + 1;
                MPPUtility.setDouble(newData, 8, nextId);
                return;
            }
            int[] fixedFields =
            {
                23, 86, 35, 41, 37, 39, 36, 42, 38, 40,
                29, 28, 31, 0, 2, 4, 93, TASK_PARENT, 85, 128,
                402, 22, 17, 18, 8, 5, 7, 10, 32, 33,
                100, 99, 437, 25, 92,
            };
            // Each listed field is written into the buffer by SetFixedField.
            foreach (int field in fixedFields)
            {
                SetFixedField(field, newData);
            }
        }
        internal void AddTaskFixedMeta()
        {
            if (UniqueID == 0)
            {
                // The root task gets no metadata record here.
                return;
            }
            string path = "TBkndTask";
            string name = "FixedMeta";
            byte[] oldMeta = ParentFile.GetDocumentEntry(1, path, name);
            // The value at offset 12 is read before it is advanced and becomes this record's
            // offset in the new metadata, while the count at offset 8 goes up by one.
            int offset = MPPUtility.getInt(oldMeta, 12);
            MPPUtility.IntAdd(oldMeta, 8, 1);
            // Advances the running offset by the record size; 16 matches the null-task record
            // built in AddTaskFixedData.
            MPPUtility.IntAdd(oldMeta, 12, IsNull ? 16 : 202);
            MPPUtility.setByte(oldMeta, 159, 10);
            MPPUtility.setByte(oldMeta, 175, 239);
            byte[] newMeta = (byte[])ParentFile.Items["Task_" + name].Clone();
            MPPUtility.setInt(newMeta, 4, offset);
            SetMetaFields(newMeta);
            ParentFile.SetDocumentEntry(1, path, name, oldMeta, newMeta);
        }
    }
}
