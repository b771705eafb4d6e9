using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A length in given units, as the calendar computes with it (MPXCalendar.IncrUnits). It has
    /// no file, so days, weeks and months convert with 8 hours per day, 40 per week and 20 days
    /// per month.
    /// </summary>
    public class MPXDuration
    {
        private double m_duration;
        private TimeUnitsEnum m_units;

        public MPXDuration(double duration, TimeUnitsEnum units)
        {
            m_duration = duration;
            m_units = units;
        }

        public double Duration
        {
            get
            {
                return m_duration;
            }
        }

        /// <summary>
        /// The same length in other units, e.g. 960 minutes as 2 days.
        /// </summary>
        public MPXDuration convertUnits(TimeUnitsEnum units)
        {
            if (units == m_units)
            {
                return this;
            }
            return new MPXDuration(m_duration * MPPDuration.MinutesPerUnit(null, m_units) / MPPDuration.MinutesPerUnit(null, units), units);
        }

        /// <summary>
        /// The sum in the units of <paramref name="a"/>.
        /// </summary>
        public static MPXDuration operator +(MPXDuration a, MPXDuration b)
        {
            return new MPXDuration(a.m_duration + b.convertUnits(a.m_units).m_duration, a.m_units);
        }

        public static explicit operator TimeSpan(MPXDuration duration)
        {
            return TimeSpan.FromMinutes(duration.convertUnits(TimeUnitsEnum.MINUTES).m_duration);
        }
    }
}
