using System;
using System.Collections.Generic;
using System.Linq;
using ValdeTra.Mpp;

namespace ValdeTra.src.schedule
{
    /// <summary>
    /// Percent complete typed on a summary task.
    /// </summary>
    public static class PercentCalculatorForSummaryTasks
    {
        /// <summary>
        /// Spreads percent over the tasks (the summary's non-summary descendants) in order of
        /// start: the done share of their summed duration fills the earliest tasks first, so with
        /// two tasks of equal length 50 percent completes the first and leaves the second at 0.
        /// Tasks of no duration count as done once the progress reaches them.
        /// </summary>
        public static void SetPercent(MPPFile file, MPPPercent percent, List<Task> tasks)
        {
            decimal total = tasks.Sum(t => (decimal)t.Duration.MppValue);
            decimal rest = total * percent.Percent / 100;
            foreach (Task t in tasks.OrderBy(t => t.Start.Date))
            {
                decimal duration = (decimal)t.Duration.MppValue;
                decimal share;
                if (total == 0)
                {
                    share = percent.Percent;
                }
                else if (duration == 0)
                {
                    share = (rest > 0 || percent.Percent == 100) ? 100 : 0;
                }
                else
                {
                    share = Math.Min(100, Math.Round(rest * 100 / duration));
                    rest -= duration * share / 100;
                }
                t.SetPercent(new MPPPercent(file, share));
            }
        }
    }
}
