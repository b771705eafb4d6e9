using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// One period of time-phased data: from Start to Finish the work runs at Peak units (1.0 is
    /// one full-time resource). An assignment's period belongs to its assignment; the periods
    /// that ResourceTPDCollection.ProcessIntervalItems builds belong to the resource alone.
    /// </summary>
    public class TPD
    {
        private DateTime m_Start;
        private DateTime m_Finish;
        private int m_Duration;
        private double m_Peak;
        private bool m_IsDataPast;
        private bool m_IsFinishCalculated;
        private bool m_Overallocated;
        private MPXCalendar m_Calendar;
        private ResourceAssignment m_ParentAssignment;
        private Resource m_ParentResource;

        /// <summary>
        /// A period without dates yet; the caller sets Start and Finish. The work and the two
        /// further numbers are not kept: no caller reads them back.
        /// </summary>
        /// <param name="_duration">working minutes of the period</param>
        /// <param name="_work">minutes of work</param>
        /// <param name="_peak">units, 1.0 for one full-time resource</param>
        /// <param name="_isPast">true when the period holds actual (past) work</param>
        internal TPD(int _duration, long _work, int _a, int _b, double _peak, bool _isPast, MPXCalendar _cal, ResourceAssignment _ra, Resource _res)
        {
            m_Duration = _duration;
            m_Peak = _peak;
            m_IsDataPast = _isPast;
            m_Calendar = _cal;
            m_ParentAssignment = _ra;
            m_ParentResource = _res;
        }

        /// <summary>
        /// A period from _start to _finish. The finish is given, so it counts as calculated.
        /// </summary>
        internal TPD(int _duration, long _work, int _a, MPPDate _start, MPPDate _finish, int _b, double _peak, bool _isPast, MPXCalendar _cal, ResourceAssignment _ra, Resource _res)
            : this(_duration, _work, _a, _b, _peak, _isPast, _cal, _ra, _res)
        {
            m_Start = _start.Date;
            m_Finish = _finish.Date;
            m_IsFinishCalculated = true;
        }

        public DateTime Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        public DateTime Finish
        {
            get { return m_Finish; }
            set { m_Finish = value; }
        }

        public double Peak
        {
            get { return m_Peak; }
        }

        public bool IsDataPast
        {
            get { return m_IsDataPast; }
            set { m_IsDataPast = value; }
        }

        public bool IsFinishCalculated
        {
            get { return m_IsFinishCalculated; }
            set { m_IsFinishCalculated = value; }
        }

        public bool Overallocated
        {
            get { return m_Overallocated; }
            set { m_Overallocated = value; }
        }

        /// <summary>
        /// Working minutes of the period, laid on Calendar from Start to find the finish.
        /// </summary>
        internal int Duration
        {
            get { return m_Duration; }
        }

        internal MPXCalendar Calendar
        {
            get { return m_Calendar; }
        }

        /// <summary>
        /// The assignment the period belongs to, null for a resource's own period.
        /// </summary>
        internal ResourceAssignment ParentAssignment
        {
            get { return m_ParentAssignment; }
        }

        /// <summary>
        /// True when the period asks more of a work resource than it has: above the 100 units
        /// every resource is available at (ResourceAvailability). Material and cost resources
        /// are never overallocated.
        /// </summary>
        internal bool CalculateOverallocation()
        {
            if (m_ParentResource != null && !m_ParentResource.IsWork())
            {
                return false;
            }
            return Math.Round(m_Peak * 100, 6) > new ResourceAvailability().Units;
        }
    }
}
