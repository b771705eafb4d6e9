using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The time-phased data periods of one resource assignment. The resource's
    /// ResourceTPDCollection is built from these (Resource.SetTPD).
    /// </summary>
    public class AssignmentTPDCollection : TPDCollection
    {
        private ResourceAssignment m_ParentAssignment;

        internal ResourceAssignment ParentAssignment
        {
            get { return m_ParentAssignment; }
        }

        internal AssignmentTPDCollection(ResourceAssignment _ra)
        {
            m_ParentAssignment = _ra;
        }

        /// <summary>
        /// Adds the periods of a TPD. An assignment's work is spread evenly at its peak units from
        /// its start to its finish, so the TPD is one period and is added as it is.
        /// </summary>
        internal void addIntervals(TPD _tpd)
        {
            Add(_tpd);
        }

        /// <summary>
        /// Works out the finish of every period that does not have one yet: its working minutes
        /// are laid on its calendar from its start. A period without a calendar keeps its finish.
        /// </summary>
        internal void CalculateTPDFinishDates()
        {
            foreach (TPD tpd in this)
            {
                if (!tpd.IsFinishCalculated && tpd.Calendar != null)
                {
                    tpd.Finish = tpd.Calendar.getDate(tpd.Start, TimeSpan.FromMinutes(tpd.Duration));
                    tpd.IsFinishCalculated = true;
                }
            }
        }
    }
}
