/*
 * Holds a board column's id, title and date range. Setting Start or Finish stamps that date's
 * ParentObject with the current Task, so assign Task first for the dates to get it. Assigning a
 * null date throws in the setter.
 */
using ValdeTra.Mpp;
using ValdeTra.src.mpp;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ValdeTra.src.mpp.Agile
{
    public class BoardColumn
    {
        public int UniqueId { get; set; }
        public string Title { get; set; }
        [JsonIgnore]
        public Mpp.Task Task { get; set; }
        private MPPDate m_Start = null;
        public MPPDate Start
        {
            get { return m_Start; }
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
