using System;

namespace ValdeTra.Mpp.PrimitiveDefinitions
{
    /// <summary>
    /// A date value of a task, resource, assignment or agile item. DateTime.MinValue stands for
    /// "NA" (no date). The value converts implicitly to DateTime, and the difference of two dates
    /// is a TimeSpan.
    /// </summary>
    public class MPPDate
    {
        private MPPFile m_file;
        private DateTime m_date;
        private object m_parentObject;

        public MPPDate(MPPFile file, DateTime date)
        {
            m_file = file;
            m_date = date;
        }

        /// <summary>
        /// The date itself; MinValue when not set.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return m_date;
            }

            set
            {
                m_date = value;
            }
        }

        public long Ticks
        {
            get
            {
                return m_date.Ticks;
            }
        }

        /// <summary>
        /// The object (a task for sprint and board column dates) this date belongs to.
        /// </summary>
        public object ParentObject
        {
            get
            {
                return m_parentObject;
            }

            set
            {
                m_parentObject = value;
            }
        }

        public static implicit operator DateTime(MPPDate date)
        {
            return date.m_date;
        }

        public static TimeSpan operator -(MPPDate a, MPPDate b)
        {
            return a.m_date - b.m_date;
        }

        /// <summary>
        /// "NA" for no date, else the date in the current culture, which DateTime.TryParse reads
        /// back.
        /// </summary>
        public override string ToString()
        {
            return m_date == DateTime.MinValue ? "NA" : m_date.ToString();
        }
    }
}
