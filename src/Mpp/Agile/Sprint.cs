using ValdeTra.Mpp;
using Newtonsoft.Json;

namespace ValdeTra.src.mpp.Agile
{
    public class Sprint
    {
        /// <summary>
        /// A sprint with a new Guid. Task is not set, so the dates get no parent task.
        /// </summary>
        public Sprint(int index, int uniqueId, string title, MPPDate start, MPPDate finish, MPPDuration duration)
        {
            Index = index;
            UniqueId = uniqueId;
            Title = title;
            Start = start;
            Finish = finish;
            Duration = duration;
            Guid = System.Guid.NewGuid();
        }

        /// <summary>
        /// Position of the sprint in the file's sprint list; 0 is the "no sprint" placeholder
        /// </summary>
        public int Index { get; set; }
        public int UniqueId { get; set; }
        public System.Guid Guid { get; set; }
        public string Title { get; set; }
        public MPPDuration Duration { get; set; }

        /// <summary>
        /// A copy with the same values; the dates and the duration are shared, not copied.
        /// </summary>
        public Sprint Clone()
        {
            return (Sprint)MemberwiseClone();
        }

        [JsonIgnore]
        public Task Task { get; set; }
        private MPPDate m_Start = null;
        public MPPDate Start
        {
            get { return m_Start; }
            // Set Task before Start or Finish, because each date takes the current Task as its
            // parent when assigned; a null date throws here.
            set
            {
                m_Start = value;
                m_Start.ParentObject = Task;
            }
        }
        private MPPDate m_Finish = null;
        public MPPDate Finish
        {
            get { return m_Finish; }
            set
            {
                m_Finish = value;
                m_Finish.ParentObject = Task;
            }
        }
    }
}
