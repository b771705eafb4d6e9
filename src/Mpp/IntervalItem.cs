using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// One end of an interval: the date where it starts or finishes and the peak it carries.
    /// Sweeps sort the items with IntervalItemComparer and add the peak at a Start item and take
    /// it off again at the matching Finish item.
    /// </summary>
    internal class IntervalItem
    {
        protected DateTime m_DateValue;
        protected double m_PeakValue;
        protected IntervalItemTypes m_Type;

        /// <summary>
        /// For subclasses that fill the fields themselves.
        /// </summary>
        protected IntervalItem()
        {
        }

        internal IntervalItem(DateTime _date, double _peak, IntervalItemTypes _type)
        {
            m_DateValue = _date;
            m_PeakValue = _peak;
            m_Type = _type;
        }

        internal DateTime DateValue
        {
            get { return m_DateValue; }
        }

        internal double PeakValue
        {
            get { return m_PeakValue; }
        }

        internal IntervalItemTypes Type
        {
            get { return m_Type; }
        }
    }
}
