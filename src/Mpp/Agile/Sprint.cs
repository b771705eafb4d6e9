using ValdeTra.Mpp;
using Newtonsoft.Json;

namespace ValdeTra.src.mpp.Agile
{
    public class Sprint
    {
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
