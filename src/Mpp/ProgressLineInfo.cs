namespace ValdeTra.Mpp
{
    /// <summary>
    /// Where a task's progress line point is taken from: the current plan (relationTo 0) or the
    /// baseline (any other value), as ProgressLines.ProgressLinesRelationTo.Value selects.
    /// </summary>
    public class ProgressLineInfo
    {
        private Task m_task;

        /// <summary>
        /// The point of the bar the progress line passes through when the task has no progress.
        /// </summary>
        public MPPPoint Middle;

        public ProgressLineInfo(Task task)
        {
            m_task = task;
        }

        public MPPDate Start(int relationTo)
        {
            return relationTo == 0 ? m_task.Start : m_task.BaselineStart;
        }

        public MPPDuration Duration(int relationTo)
        {
            return relationTo == 0 ? m_task.Duration : m_task.BaselineDuration;
        }

        public double MetricStart(int relationTo)
        {
            return relationTo == 0 ? m_task.Metrics.Start : m_task.Metrics.BaselineStart;
        }

        public double MetricFinish(int relationTo)
        {
            return relationTo == 0 ? m_task.Metrics.Finish : m_task.Metrics.BaselineFinish;
        }
    }
}
