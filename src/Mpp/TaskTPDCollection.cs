namespace ValdeTra.Mpp
{
    /// <summary>
    /// The time-phased data periods of one task.
    /// </summary>
    public class TaskTPDCollection : TPDCollection
    {
        private Task m_ParentTask;

        internal Task ParentTask
        {
            get { return m_ParentTask; }
        }

        internal TaskTPDCollection(Task _task)
        {
            m_ParentTask = _task;
        }
    }
}
