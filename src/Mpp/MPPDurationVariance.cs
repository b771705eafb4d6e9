using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The start or finish variance of a task: the working time on the project calendar from the
    /// baseline date to the current date (negative when the task is early), in the file's default
    /// duration units. Zero while either date is not set.
    /// </summary>
    public class MPPDurationVariance
    {
        private MPPDuration m_variance;

        public MPPDurationVariance(MPPFile file, MPPDate current, MPPDate baseline)
        {
            if (current == null || baseline == null || current.Date == DateTime.MinValue || baseline.Date == DateTime.MinValue)
            {
                m_variance = new MPPDuration(file, TimeSpan.Zero);
            }
            else
            {
                m_variance = new MPPDuration(file, baseline.Date, current.Date, file.GetProjectCalendar(), -1);
            }
        }

        public static MPPDuration operator -(MPPDurationVariance a, MPPDurationVariance b)
        {
            return a.m_variance - b.m_variance;
        }

        public override string ToString()
        {
            return m_variance.ToString();
        }
    }
}
