using System;
using System.Text;
using ValdeTra.Support.Collections;


namespace ValdeTra.Mpp
{
    public partial class Task : ICloneable
    {
        /// <summary>
        /// Turns two dates into day offsets from EarliestStart, multiplied by mStep. When the
        /// scaled finish is more than one unit past the scaled start, it is pulled back by one. For
        /// example, a start 2 days and a finish 4 days after EarliestStart with mStep 10 give 20
        /// and 40, and the finish becomes 39. Returns true when neither value is NaN.
        /// </summary>
        public bool SetDrawStartFinish(out double mStart, out double mFinish, DateTime StartDate, DateTime FinishDate, float mStep, ViewData mView)
        {
            mStart = (double)float.NaN;
            mFinish = (double)float.NaN;
            mStart = (StartDate - EarliestStart).TotalDays;
            mFinish = (FinishDate - EarliestStart).TotalDays;
            if (!double.IsNaN(mStart))
            {
                // Only a non-NaN offset is scaled, so a NaN offset stays NaN and makes the method
                // return false.
                mStart *= mStep;
            }
            if (!double.IsNaN(mFinish))
            {
                mFinish *= mStep;
                // The finish is shortened by one only when the bar is wider than one unit. A
                // finish at or within one unit of the start keeps its scaled value.
                if (mFinish > mStart + 1)
                {
                    mFinish -= 1;
                }
            }
            return !double.IsNaN(mStart) && !double.IsNaN(mFinish);
        }

        /// <summary>
        /// Reads the precomputed start and finish from the given task's Metrics and multiplies them
        /// by mStep, with no shortening of the finish. It returns false only when both metrics are
        /// negative.
        /// </summary>
        private bool SetDrawStartFinish(Task mTask, out double mStart, out double mFinish, float mStep)
        {
            mStart = mTask.Metrics.Start;
            mFinish = mTask.Metrics.Finish;
            // Only both values negative counts as "not drawable". With a start of -1 and a finish
            // of 3 at step 2, the result is -2 and 6, and the method returns true.
            if (mStart < 0 && mFinish < 0)
            {
                mStart = (double)float.NaN;
                mFinish = (double)float.NaN;
            }
            if (!double.IsNaN(mStart))
            {
                mStart *= mStep;
            }
            if (!double.IsNaN(mFinish))
            {
                mFinish *= mStep;
            }
            return !double.IsNaN(mStart) && !double.IsNaN(mFinish);
        }

        /// <summary>
        /// A task fits a bar style only when it passes every filter in the show mask and clears
        /// every exclusion in the hide mask. A zero mask on either side adds no condition from that
        /// side.
        /// </summary>
        static public bool CheckStyleGantt(Task mTask, long mShowType, long mHideType)
        {
            return Task.CheckStyleGanttShow(mTask, mShowType) && Task.CheckStyleGanttHide(mTask, mHideType);
        }

        /// <summary>
        /// Each set bit in mType adds one condition, and retVal is cleared when any condition
        /// fails, so the result is the AND of all selected tests. For example, mType 40 (bits 8 and
        /// 32) requires the task to be both critical and marked. The later checks do not stop at
        /// the first failure; every selected bit is evaluated. A task with HideBar set fails
        /// regardless of the mask.
        /// </summary>
        static public bool CheckStyleGanttShow(Task mTask, long mType)
        {
            bool retVal = true;
            // Bits 8 and 16 test Critical in opposite directions, so a mask with both bits set
            // passes no task.
            if ((mType & 8L) == 8L)
            {
                if (mTask.Critical.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 16L) == 16L)
            {
                if (mTask.Critical.Bool == true)
                {
                    retVal = false;
                }
            }
            // Bit 1 rejects summary tasks, milestones, subprojects and the task with UniqueID 0.
            if ((mType & 1L) == 1L)
            {
                if ((mTask.Summary.Bool == true) || (mTask.Milestone.Bool == true) || (mTask.IsSubproject == true) || (mTask.UniqueID == 0))
                {
                    retVal = false;
                }
            }
            if ((mType & 2L) == 2L)
            {
                if (mTask.Milestone.Bool == false)
                {
                    retVal = false;
                }
            }
            // Bit 4 passes only tasks with a non-negative UniqueID that are not recurring and that
            // are a summary task, a subproject or UniqueID 0.
            if ((mType & 4L) == 4L)
            {
                if (((mTask.Summary.Bool == false) && (mTask.UniqueID != 0) && (mTask.IsSubproject == false)) ||
                   (mTask.UniqueID < 0) || (mTask.Recurring.Bool == true))
                {
                    retVal = false;
                }
            }
            // The empty branch is the passing case: with bit 134217728 set, only UniqueID 0 or a
            // subproject survives.
            if ((mType & 134217728L) == 134217728L)
            {
                if ((mTask.UniqueID == 0) || (mTask.IsSubproject == true))
                {
                }
                else
                {
                    retVal = false;
                }
            }
            // The empty branch is the passing case: with this bit set, only tasks with a negative
            // UniqueID survive.
            if ((mType & 1099511627776L) == 1099511627776L)
            {
                if (mTask.UniqueID < 0)
                {
                }
                else
                {
                    retVal = false;
                }
            }
            // This bit requires at least one split. SetLinksColor tests the same bit in a style's
            // show mask to skip such styles.
            if ((mType & 268435456L) == 268435456L)
            {
                if (mTask.Splits.Count == 0)
                {
                    retVal = false;
                }
            }
            if ((mType & 32L) == 32L)
            {
                if (mTask.Marked.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 536870912L) == 536870912L)
            {
                if (mTask.ExternalTask.Bool == false)
                {
                    retVal = false;
                }
            }
            // Bits 65536 through 33554432, then 1073741824 through 549755813888, each require one
            // of Flag1 to Flag20 to be true. They are not a single contiguous run.
            if ((mType & 65536L) == 65536L)
            {
                if (mTask.Flag1.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 131072L) == 131072L)
            {
                if (mTask.Flag2.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 262144L) == 262144L)
            {
                if (mTask.Flag3.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 524288L) == 524288L)
            {
                if (mTask.Flag4.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 1048576L) == 1048576L)
            {
                if (mTask.Flag5.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 2097152L) == 2097152L)
            {
                if (mTask.Flag6.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 4194304L) == 4194304L)
            {
                if (mTask.Flag7.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 8388608L) == 8388608L)
            {
                if (mTask.Flag8.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 16777216L) == 16777216L)
            {
                if (mTask.Flag9.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 33554432L) == 33554432L)
            {
                if (mTask.Flag10.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 1073741824L) == 1073741824L)
            {
                if (mTask.Flag11.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 2147483648L) == 2147483648L)
            {
                if (mTask.Flag12.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 4294967296L) == 4294967296L)
            {
                if (mTask.Flag13.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 8589934592L) == 8589934592L)
            {
                if (mTask.Flag14.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 17179869184L) == 17179869184L)
            {
                if (mTask.Flag15.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 34359738368L) == 34359738368L)
            {
                if (mTask.Flag16.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 68719476736L) == 68719476736L)
            {
                if (mTask.Flag17.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 137438953472L) == 137438953472L)
            {
                if (mTask.Flag18.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 274877906944L) == 274877906944L)
            {
                if (mTask.Flag19.Bool == false)
                {
                    retVal = false;
                }
            }
            if ((mType & 549755813888L) == 549755813888L)
            {
                if (mTask.Flag20.Bool == false)
                {
                    retVal = false;
                }
            }
            // These bits reject every task outright, whatever its properties.
            if ((mType & 67108864L) == 67108864L)
            {
                retVal = false;
            }
            if ((mType & 2199023255552L) == 2199023255552L)
            {
                retVal = false;
            }
            if ((mType & 4398046511104L) == 4398046511104L)
            {
                retVal = false;
            }
            // This bit needs a TaskMode object whose mode differs from the enum's default value. A
            // null TaskMode fails.
            if ((mType & 17592186044416L) == 17592186044416L)
            {
                if ((mTask.TaskMode == null) || (mTask.TaskMode.TaskMode == default(MPPTaskModeEnum)))
                {
                    retVal = false;
                }
            }
            if ((mType & 8796093022208L) == 8796093022208L)
            {
                // A null Active passes here; only an explicit false fails.
                if ((mTask.Active != null) && (mTask.Active.Bool == false))
                {
                    retVal = false;
                }
            }
            if ((mType & 562949953421312L) ==
                562949953421312L)
            {
                if (mTask.HasPlaceholder)
                {
                    retVal = false;
                }
            }
            // This bit passes only tasks that have a placeholder, no placeholder duration, and
            // either both or neither of the start and finish placeholders.
            if ((mType & 281474976710656L) == 281474976710656L)
            {
                if (mTask.PlaceholderDuration || (!mTask.HasPlaceholder || (mTask.PlaceholderStart ^ mTask.PlaceholderFinish)))
                {
                    retVal = false;
                }
            }
            if ((mType & 70368744177664L) ==
                70368744177664L)
            {
                // This bit passes only tasks that have a placeholder and no start placeholder.
                if (mTask.PlaceholderStart || (!mTask.HasPlaceholder))
                {
                    retVal = false;
                }
            }
            if ((mType & 140737488355328L) ==
                140737488355328L)
            {
                // This bit passes tasks that have a placeholder and no finish placeholder, unless
                // the duration is a placeholder while the start is not.
                if (mTask.PlaceholderFinish || (!mTask.HasPlaceholder) || (mTask.PlaceholderDuration && !mTask.PlaceholderStart))
                {
                    retVal = false;
                }
            }
            if ((mType & 35184372088832L) ==
                35184372088832L)
            {
                retVal = false;
            }
            if ((mType & 1125899906842624L) == 1125899906842624L)
            {
                retVal = false;
            }
            // HideBar is checked for every call, so a hidden-bar task fails even when mType is 0.
            if (mTask.HideBar.Bool == true)
            {
                retVal = false;
            }
            return retVal;
        }

        static public bool CheckStyleGanttHide(Task mTask, long mType)
        {
            bool retVal = true;
            if ((mType & 8L) == 8L)
            {
                if (mTask.Critical.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 16L) == 16L)
            {
                if (mTask.Critical.Bool == false)
                {
                    retVal = false;
                }
            }
            // Bit 1 keeps only summary tasks or milestones that are neither subprojects nor
            // UniqueID 0; every other task fails.
            if ((mType & 1L) == 1L)
            {
                if (((mTask.Summary.Bool == false) && (mTask.Milestone.Bool == false)) || (mTask.IsSubproject == true) ||
                  (mTask.UniqueID == 0))
                {
                    retVal = false;
                }
            }
            if ((mType & 2L) == 2L)
            {
                if ((mTask.Milestone.Bool == true) && (mTask.Summary.Bool == false))
                {
                    retVal = false;
                }
            }
            // Summary tasks, UniqueID 0 and subprojects are excluded only when their UniqueID is
            // non-negative, so negative-ID tasks always pass this bit.
            if ((mType & 4L) == 4L)
            {
                if ((mTask.Summary.Bool == true) || (mTask.UniqueID == 0) || (mTask.IsSubproject == true))
                {
                    if (mTask.UniqueID >= 0)
                    {
                        retVal = false;
                    }
                }
            }
            if ((mType & 134217728L) == 134217728L)
            {
                if ((mTask.UniqueID == 0) || (mTask.IsSubproject == true))
                {
                    retVal = false;
                }
            }
            if ((mType & 1099511627776L) == 1099511627776L)
            {
                if (mTask.UniqueID < 0)
                {
                    retVal = false;
                }
            }
            if ((mType & 268435456L) == 268435456L)
            {
                if (mTask.Splits.Count > 0)
                {
                    retVal = false;
                }
            }
            if ((mType & 32L) == 32L)
            {
                if (mTask.Marked.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 536870912L) == 536870912L)
            {
                if (mTask.ExternalTask.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 65536L) == 65536L)
            {
                if (mTask.Flag1.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 131072L) == 131072L)
            {
                if (mTask.Flag2.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 262144L) == 262144L)
            {
                if (mTask.Flag3.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 524288L) == 524288L)
            {
                if (mTask.Flag4.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 1048576L) == 1048576L)
            {
                if (mTask.Flag5.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 2097152L) == 2097152L)
            {
                if (mTask.Flag6.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 4194304L) == 4194304L)
            {
                if (mTask.Flag7.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 8388608L) == 8388608L)
            {
                if (mTask.Flag8.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 16777216L) == 16777216L)
            {
                if (mTask.Flag9.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 33554432L) == 33554432L)
            {
                if (mTask.Flag10.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 1073741824L) == 1073741824L)
            {
                if (mTask.Flag11.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 2147483648L) == 2147483648L)
            {
                if (mTask.Flag12.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 4294967296L) == 4294967296L)
            {
                if (mTask.Flag13.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 8589934592L) == 8589934592L)
            {
                if (mTask.Flag14.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 17179869184L) == 17179869184L)
            {
                if (mTask.Flag15.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 34359738368L) == 34359738368L)
            {
                if (mTask.Flag16.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 68719476736L) == 68719476736L)
            {
                if (mTask.Flag17.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 137438953472L) == 137438953472L)
            {
                if (mTask.Flag18.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 274877906944L) == 274877906944L)
            {
                if (mTask.Flag19.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 549755813888L) == 549755813888L)
            {
                if (mTask.Flag20.Bool == true)
                {
                    retVal = false;
                }
            }
            if ((mType & 17592186044416L) == 17592186044416L)
            {
                // Only an explicit manually scheduled mode is excluded; a null TaskMode passes.
                if ((mTask.TaskMode != null) && (mTask.TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED))
                {
                    retVal = false;
                }
            }
            if ((mType & 8796093022208L) ==
               8796093022208L)
            {
                // Here a null Active fails together with an Active of true, so only an explicit
                // false passes.
                if ((mTask.Active == null) || (mTask.Active.Bool == true))
                {
                    retVal = false;
                }
            }
            if ((mType & 562949953421312L) ==
                562949953421312L)
            {
                if (mTask.HasPlaceholder)
                {
                    retVal = false;
                }
            }
            if ((mType & 281474976710656L) == 281474976710656L)
            {
                if (mTask.PlaceholderDuration)
                {
                    retVal = false;
                }
            }
            if ((mType & 70368744177664L) ==
                70368744177664L)
            {
                if (mTask.PlaceholderStart)
                {
                    retVal = false;
                }
            }
            if ((mType & 140737488355328L) ==
                140737488355328L)
            {
                if (mTask.PlaceholderFinish)
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Shifts a drawing offset right by the gap between a subproject's start date and the main
        /// project's start date, in pixels. For example, a gap of 3.5 days at 10 pixels per day
        /// adds 35. Nothing happens for tasks with no ParentFile or no IsFromSubProject key.
        /// </summary>
        internal void CorrectOffsetForSubprojects(MPPFile mpp, ref MPPPoint Offset, double pixelsperday)
        {
            if (this.ParentFile != null)
            {
                if (this.IsFromSubProject != null)
                {
                    // The subproject file is looked up in mpp.SubProjects by the task's
                    // IsFromSubProject value and cast to MPPFile.
                    MPPFile mppSub = (MPPFile)mpp.SubProjects[this.IsFromSubProject];
                    double myXOffsetInDays = (mppSub.ProjectHeader.StartDate -
                        mpp.ProjectHeader.StartDate).TotalDays;
                    // Convert.ToInt32 rounds half to even, so 2.5 pixels becomes 2 and 3.5 becomes
                    // 4.
                    Offset.X += Convert.ToInt32(myXOffsetInDays * pixelsperday);
                }
            }
        }


        public bool HasBaseline
        {
            // Both baseline dates must differ from DateTime.MinValue; a task with only one
            // baseline date set reports no baseline.
            get { return (DateTime)this.BaselineStart != DateTime.MinValue && (DateTime)this.BaselineFinish != DateTime.MinValue; }
        }

        /// <summary>
        /// Returns the point where the progress line meets this task: ProgressLineStart.Middle
        /// moved horizontally by x, with Y unchanged. A non-milestone moves by its completed days
        /// times mWidth. A milestone moves to its metric start rounded to a multiple of mUnitSize.
        /// </summary>
        internal MPPPoint GetProgressLineStart(MPPFile mFile, DateTime mDate, ViewData mView, float mWidth, float mUnitSize)
        {
            double x;
            if (!Milestone.Bool)
            {
                x = GetMetricPercentCompleteForDate(mDate, mView) * mWidth;
            }
            else
            {
                double mMetricStart = ProgressLineStart.MetricStart(mView.ProgressLines.ProgressLinesRelationTo.Value) * mWidth;
                // For non-negative values this rounds up to the next multiple of mUnitSize. With
                // mUnitSize 10, a metric start of 25 gives (2 + 1) * 10 = 30, while 20 stays 20
                // because the division is exact.
                x = (int)(((int)(mMetricStart / mUnitSize) + (((int)(mMetricStart / mUnitSize) == (mMetricStart / mUnitSize)) ? 0 : 1)) * mUnitSize);
            }
            MPPPoint mPoint = new MPPPoint(ProgressLineStart.Middle.X + (int)x, ProgressLineStart.Middle.Y);
            return mPoint;
        }

        /// <summary>
        /// Returns how many days of the task count as done at mDate. The result is the smaller of
        /// elapsed-time progress and PercentComplete, applied to the metric span and pushed forward
        /// to the next working date of the project calendar. It returns -1 when mDate falls before
        /// the task's start day, and 0 when mDate is on the last representable day or when any step
        /// throws.
        /// </summary>
        public double GetMetricPercentCompleteForDate(DateTime mDate, ViewData mView)
        {
            double retVal = 0;

            try
            {
                MPPDate MetricDateStart = ProgressLineStart.Start(mView.ProgressLines.ProgressLinesRelationTo.Value);
                MPPDuration MetricDateDuration = ProgressLineStart.Duration(mView.ProgressLines.ProgressLinesRelationTo.Value);

                // The start is reduced to midnight so that whole calendar days are counted,
                // regardless of the task's start time.
                DateTime DateStart = new DateTime(MetricDateStart.Date.Year, MetricDateStart.Date.Month, MetricDateStart.Date.Day, 0, 0, 0);

                // This guard runs before AddDays(1), which would overflow past DateTime.MaxValue
                // and throw.
                if (mDate.Date == DateTime.MaxValue.Date) return 0;

                // The count includes mDate's own day: when mDate falls on the start day, daysCount
                // is 1.
                int daysCount = (mDate.Date.AddDays(1) - DateStart).Days;
                if (daysCount < 0)
                {
                    retVal = -1;
                }
                else
                {
                    // Elapsed-time progress is 100 / duration per day. With a duration of 4 and
                    // daysCount 2, this is 50. A zero duration makes the decimal division throw,
                    // and the catch then leaves the result at 0.
                    decimal dPercentOfTaskDone = ((decimal)100 / (decimal)MetricDateDuration.Duration) * daysCount;
                    // Progress is capped by the task's recorded PercentComplete. In the example
                    // above, a PercentComplete of 30 lowers 50 to 30.
                    if (PercentComplete.Percent < dPercentOfTaskDone)
                    {
                        dPercentOfTaskDone = PercentComplete.Percent;
                    }
                    double TaskMetricStart = ProgressLineStart.MetricStart(mView.ProgressLines.ProgressLinesRelationTo.Value);
                    // The capped percentage is applied to the metric span. A span from 0 to 10 at
                    // 30 percent gives 3 days done.
                    double NumberOfDaysDoneInAllTask = (ProgressLineStart.MetricFinish(mView.ProgressLines.ProgressLinesRelationTo.Value) - TaskMetricStart) * (double)dPercentOfTaskDone / 100d;

                    var taskStart = ProgressLineStart.Start(mView.ProgressLines.ProgressLinesRelationTo.Value).Date;
                    DateTime DateToWork = taskStart.AddDays(NumberOfDaysDoneInAllTask);
                    // If the computed date lands on non-working time, the next working date is
                    // taken, and the skipped days are added so the line lands on working time.
                    var workingDate = this.ParentFile.GetProjectCalendar().getNextWorkingDate(DateToWork);


                    NumberOfDaysDoneInAllTask += workingDate.Subtract(DateToWork).TotalDays;
                    retVal = NumberOfDaysDoneInAllTask;

                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        /// <summary>
        /// Sets the Standard property to point to the first line that fits this task.
        /// </summary>
        /// <param name="mFile"></param>
        /// <param name="mView"></param>
        public void SetStandard(MPPFile mFile, ViewData mView)
        {
            // TimeRange is passed as the step when testing whether a style has a drawable range.
            // Only the boolean result is used here, not the computed positions.
            double TimeRange = 100;
            // mRow stays 0, so only bar styles on the first row are examined.
            int mRow = 0;

            if ((mView == null) || (this.IsNull) || (mView.ScreenType != ScreenTypes.GANTT_CHART) || (mView.BarStyles == null))
            {
                return;
            }

            ArrayList mGanttBars = mView.BarStyles;
            Format mFormatTask = null;
            TextStyle[] mTextStyles = mView.TextStyles;
            mFormatTask = (Format)Styles[mView.Name];
            // Both bar-text lengths are reset to -1 on every call that passes the entry guard.
            LeftBarTextLength = RightBarTextLength = -1;

            // A task-level Format override with the same Bar_Type, or a style whose Standard is 0
            // or less, sets m_Standard to 0 and stops. A first style with a positive Standard
            // stores its value. A second such style finds m_Standard nonzero, resets it to 0 and
            // stops. m_Standard is not cleared on entry, so its value before the call takes part
            // in that test.
            foreach (BarStyleGanttChart bar_style in mGanttBars)
            {
                if (bar_style.Style_Row == mRow)
                {
                    if (Task.CheckStyleGantt(this, (long)bar_style.Style_ShowForTasks, (long)bar_style.Style_HideForTasks))
                    {
                        // The style is skipped only when AllwaysRollup and HideRollup are both on
                        // and the task is a collapsed summary.
                        if (!mView.GLayout.AllwaysRollup || !mView.GLayout.HideRollup || !this.Summary.Bool || !this.Collapsed)
                        {
                            double Start, End;
                            bool bRet = SetDrawStartFinish(this, out Start, out End, bar_style.Style_From, bar_style.Style_To, (float)TimeRange, true);
                            if (bRet == true)
                            {
                                // Styles of Bar_Type 2 are considered only when the layout shows
                                // splits.
                                if ((bar_style.Bar_Type != 2) || (mView.GLayout.ShowSplit))
                                {
                                    BarStyleGanttChartEx mBarStyleEx = null;
                                    if ((mFormatTask != null) && mFormatTask.HasBarStyles)
                                    {
                                        foreach (BarStyleGanttChartEx mLoopEx in mFormatTask.BarStyles)
                                        {
                                            if (mLoopEx != null)
                                            {
                                                if (mLoopEx.Bar_Type == bar_style.Bar_Type)
                                                {
                                                    mBarStyleEx = mLoopEx;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (mBarStyleEx != null)
                                    {
                                        m_Standard = 0;
                                        return;
                                    }
                                    else if (bar_style.Standard > 0)
                                    {
                                        if (m_Standard == 0)
                                        {
                                            m_Standard = bar_style.Standard;
                                        }
                                        else
                                        {
                                            m_Standard = 0;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        m_Standard = 0;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first style on row mRow that fits the task and runs from field 35 to field 35
        /// or 36. It returns the point where that bar begins: mOffset moved by the metric start
        /// times mWidth, vertically centered on the bar. It returns false and a default-constructed
        /// point when no style qualifies.
        /// </summary>
        public bool GetTaskStartPoint(MPPFile mFile, ViewData mView, float mWidth, MPPPoint mOffset, int mRow, float mUnitSize, out MPPPoint mOffsetRet)
        {
            bool bRetVal = false;
            mOffsetRet = new MPPPoint();
            foreach (BarStyleGanttChart bar_style in mView.BarStyles)
            {
                if (bar_style.Style_Row == mRow)
                {
                    if (Task.CheckStyleGantt(this, (long)bar_style.Style_ShowForTasks, (long)bar_style.Style_HideForTasks))
                    {
                        if (bar_style.Style_From == 35)
                        {
                            if ((bar_style.Style_To == 35) || (bar_style.Style_To == 36))
                            {
                                if (!mView.GLayout.AllwaysRollup || !mView.GLayout.HideRollup || !this.Summary.Bool || !this.Collapsed)
                                {
                                    double x;
                                    if (!Milestone.Bool)
                                    {
                                        x = ProgressLineStart.MetricStart(mView.ProgressLines.ProgressLinesRelationTo.Value) * mWidth;
                                    }
                                    else
                                    {
                                        // Milestones start at the offset itself, with no
                                        // horizontal shift.
                                        x = 0;
                                    }
                                    // With RoundBars on, a bottom timescale tier of days or
                                    // coarser, and a task starting exactly at the file's default
                                    // start hour and minute, x is rounded down to a whole unit.
                                    // For example, 47 with mUnitSize 10 becomes 40.
                                    if (mView.GLayout.RoundBars && (int)mView.Timescale.BottomTier.Units >= Constants.TimescaleUnits.DAYS)
                                    {
                                        if (this.Start.Date.Hour == mFile.DateTimeSettings.DefaultStartTimeAsDate.Hour)
                                        {
                                            if (this.Start.Date.Minute == mFile.DateTimeSettings.DefaultStartTimeAsDate.Minute)
                                            {
                                                x = (int)(x / mUnitSize) * mUnitSize;
                                            }
                                        }
                                    }
                                    mOffsetRet.X = mOffset.X + (int)x;
                                    // Y is moved down by half the bar height, so the point sits on
                                    // the bar's vertical middle.
                                    mOffsetRet.Y = mOffset.Y + mView.GLayout.BarHeight / 2;
                                    bRetVal = true;
                                    // The first qualifying style decides the result; later styles
                                    // are not examined.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Records, for the named view, the link color, the link row and which bar shapes are
        /// present. These are taken from the styles that fit this task, on any row. Each accepted
        /// style replaces the entries written by the previous one, so the last accepted style wins.
        /// Non-Gantt views are left untouched.
        /// </summary>
        public void SetLinksColor(MPPFile mFile, string mView)
        {
            if (this.IsNull)
            {
                return;
            }

            ArrayList mGanttBars = mFile.Views[mView].BarStyles;
            TextStyle[] mTextStyles = mFile.Views[mView].TextStyles;
            Format mFormatTask = (Format)Styles[mView];
            ScreenTypes ViewType = mFile.Views[mView].ScreenType;
            bool bFound = false;

            if (ViewType == ScreenTypes.GANTT_CHART)
            {
                BarStyleGanttChartEx mStyle = null;
                foreach (BarStyleGanttChart bar_style in mGanttBars)
                {
                    if (Task.CheckStyleGantt(this, (long)bar_style.Style_ShowForTasks, (long)bar_style.Style_HideForTasks))
                    {
                        mStyle = null;
                        if ((mFormatTask != null) && (mFormatTask.HasBarStyles))
                        {
                            // A task-level Format entry with the same Bar_Type overrides the view
                            // style's shapes and colors. A null entry in that list throws before
                            // the try block, so it is not wrapped.
                            foreach (BarStyleGanttChartEx mLoopEx in mFormatTask.BarStyles)
                            {
                                if (mLoopEx == null)
                                {
                                    throw new System.Exception("mLoop is null");
                                }
                                if (mLoopEx.Bar_Type == bar_style.Bar_Type)
                                {
                                    mStyle = mLoopEx;
                                    break;
                                }
                            }
                        }

                        try
                        {
                            bool mIsRGB = bar_style.Color_RGB;
                            // Styles whose show mask includes the split bit are skipped entirely
                            // for links.
                            if ((bar_style.Style_ShowForTasks & 268435456L) != 268435456L)
                            {
                                double currentStart, currentEnd;
                                bool bRet = SetDrawStartFinish(this, out currentStart, out currentEnd,
                                    (int)bar_style.Style_From, (int)bar_style.Style_To, 1, true);
                                if (bRet == false)
                                {
                                    continue;
                                }
                                else
                                {
                                    //checks if the current style contains a end of the bar column
                                    bool bIsEndStyle = bar_style.Style_To == 36;
                                    //checks if a link to end of the bar style is already present
                                    if (bFound && !bIsEndStyle)
                                        continue;
                                    else
                                    {
                                        // Once a style ending at field 36 has been accepted, later
                                        // styles with any other end are skipped. Later field-36
                                        // styles can still replace it, and earlier non-36 styles
                                        // have already been overwritten by then.
                                        if (bIsEndStyle)
                                            bFound = true;
                                    }

                                    // The old entries for this view are removed first, because the
                                    // Add calls below would otherwise meet an existing key.
                                    if (LinkColor.Contains(mView))
                                    {
                                        LinkColor.Remove(mView);
                                    }
                                    if (LinkRow.Contains(mView))
                                    {
                                        LinkRow.Remove(mView);
                                    }
                                    if (Metrics.ShapeStart.Contains(mView))
                                    {
                                        Metrics.ShapeStart.Remove(mView);
                                    }
                                    if (Metrics.ShapeMiddle.Contains(mView))
                                    {
                                        Metrics.ShapeMiddle.Remove(mView);
                                    }
                                    if (Metrics.ShapeFinish.Contains(mView))
                                    {
                                        Metrics.ShapeFinish.Remove(mView);
                                    }
                                    if (mStyle != null)
                                    {
                                        Metrics.ShapeStart.Add(mView, (mStyle.Start_Shape > 0) ? 1 : 0);
                                        Metrics.ShapeMiddle.Add(mView, (mStyle.Middle_Shape > 0) ? 1 : 0);
                                        Metrics.ShapeFinish.Add(mView, (mStyle.End_Shape > 0) ? 1 : 0);
                                        // The link color follows the first shape present, in the
                                        // order middle, finish, start. Black is used when the
                                        // style draws no shape at all.
                                        if ((int)Metrics.ShapeMiddle[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(mStyle.Middle_Color, mIsRGB));
                                        }
                                        else if ((int)Metrics.ShapeFinish[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(mStyle.End_Color, mIsRGB));
                                        }
                                        else if ((int)Metrics.ShapeStart[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(mStyle.Start_Color, mIsRGB));
                                        }
                                        else
                                        {
                                            LinkColor.Add(mView, MPPColor.Black);
                                        }
                                    }
                                    else
                                    {
                                        Metrics.ShapeStart.Add(mView, (bar_style.Start_Shape > 0) ? 1 : 0);
                                        Metrics.ShapeMiddle.Add(mView, (bar_style.Middle_Shape > 0) ? 1 : 0);
                                        Metrics.ShapeFinish.Add(mView, (bar_style.End_Shape > 0) ? 1 : 0);

                                        if ((int)Metrics.ShapeMiddle[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(bar_style.Middle_Color, mIsRGB));
                                        }
                                        else if ((int)Metrics.ShapeFinish[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(bar_style.End_Color, mIsRGB));
                                        }
                                        else if ((int)Metrics.ShapeStart[mView] > 0)
                                        {
                                            LinkColor.Add(mView, MPPColors.GetColor(bar_style.Start_Color, mIsRGB));
                                        }
                                        else
                                        {
                                            LinkColor.Add(mView, MPPColor.Black);
                                        }

                                    }
                                    if (LinkColor.Contains(mView))
                                    {
                                        // The link row is recorded only alongside a color, so
                                        // LinkRow never holds a view that LinkColor lacks.
                                        LinkRow.Add(mView, bar_style.Style_Row);
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // The rethrown exception carries only the original message with a
                            // "Link Color: " prefix; the original is not attached as the inner
                            // exception.
                            throw new System.Exception("Link Color: " + e.Message);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Produces the ID, UniqueID and Name in one bracketed, semicolon-separated text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[ID: ");
            sb.Append(this.ID);
            sb.Append("; UniqueID: ");
            sb.Append(this.UniqueID);
            sb.Append("; Name: ");
            sb.Append(this.Name);
            return sb.ToString();
        }

        /// <summary>
        /// Builds a WBS string from the next free position under the parent. A top-level task gets
        /// the file's child count plus one followed by ".0", so a file with 3 children gives "4.0".
        /// The result is the next position only while this task is not yet counted among the
        /// children.
        /// </summary>
        internal void generateWBS(Task parent)
        {
            string wbs;
            if (parent == null)
            {
                wbs = System.Convert.ToString((ParentFile.ChildTaskCount + 1)) + ".0";
            }
            else
            {
                wbs = parent.WBS;
                // The last ".0" is cut off before a child number is appended, so a parent "4.0"
                // with 2 children yields "4.3" rather than "4.0.3".
                int index = wbs.LastIndexOf(".0");
                if (index != -1)
                {
                    wbs = wbs.Substring(0, index);
                }
                wbs = wbs + "." + (parent.ChildTaskCount + 1).ToString();
            }
            m_ComputedWBS = wbs;
        }

        /// <summary>
        /// Sets OutlineNumber from this task's position among its siblings, counting only tasks
        /// whose IsNull is false. It also fills m_ComputedWBS with the same value when no WBS was
        /// computed before.
        /// </summary>
        internal void generateOutlineNumber(MPPFile file, Task parent)
        {
            // Find Outline Number
            string sOutlineNumber;
            if (parent == null)
            {
                // A root-level task with OutlineLevel 0 keeps the number "0".
                sOutlineNumber = OutlineLevel.ToString();
                if (OutlineLevel > 0)
                {
                    int sibling_position = 0;
                    {
                        Task overTask;
                        // Counts non-null tasks of the same outline level that come before this
                        // one in AllTasks. The scan stops at the matching UniqueID, so position 1
                        // means no earlier sibling. This counts across the whole file, not within
                        // one parent.
                        for (int index = 0; index < file.AllTasks.Count; index++)
                        {
                            overTask = (Task)file.AllTasks[index];
                            if (overTask.OutlineLevel == this.OutlineLevel)
                            {
                                if (overTask.UniqueID == this.UniqueID)
                                    break;
                                else
                                    if (overTask.IsNull == false)
                                    sibling_position++;
                            }
                        }
                    }
                   
                    sibling_position++;
                    sOutlineNumber = sibling_position.ToString();
                }
            }
            else
            {
                int sibling_position = 0;
                // Every non-null child already in the parent's list is counted, and one is added.
                // For example, a parent "2.1" with 2 such children gives "2.1.3".
                for (int index = 0; index < parent.ChildTasks.Count; index++)
                {
                    if (((Task)parent.ChildTasks[index]).IsNull == false)
                        sibling_position++;
                }

                sibling_position++;
                // Children of the "0" root get a plain number with no prefix.
                if (parent.OutlineNumber == "0")
                {
                    sOutlineNumber = sibling_position.ToString();
                }
                else
                {
                    sOutlineNumber = parent.OutlineNumber + "." + sibling_position.ToString();
                }
            }
            this.OutlineNumber = sOutlineNumber;
            if (string.IsNullOrEmpty(m_ComputedWBS))
            {
                m_ComputedWBS = sOutlineNumber;
            }
        }

        /// <summary>
        /// Reports the runtime type of the field's current value. A field whose value is null
        /// reports object rather than a more specific type.
        /// </summary>
        public System.Type GetTaskFieldType(int fieldid)
        {
            object result = MPPFields.GetTaskPropertyValue(fieldid, this);
            Type retVal = typeof(object);
            if (result != null)
            {
                retVal = result.GetType();
            }

            return retVal;
        }
    }
}
