using System;
using System.Globalization;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A percentage (percent complete, assignment units), 50 for 50%.
    /// </summary>
    public class MPPPercent
    {
        private MPPFile m_file;
        private decimal m_percent;
        private bool m_correct = true;
        private bool m_canShow100Percent = true;
        private bool m_isFromSummary;

        public MPPPercent(MPPFile file, int percent) : this(file, (decimal)percent)
        {
        }

        public MPPPercent(MPPFile file, double percent) : this(file, (decimal)percent)
        {
        }

        public MPPPercent(MPPFile file, decimal percent)
        {
            m_file = file;
            m_percent = percent;
        }

        /// <summary>
        /// Field text such as "50%" or "50"; correct is false when it does not parse.
        /// </summary>
        public MPPPercent(MPPFile file, string text)
        {
            m_file = file;
            string s = text == null ? string.Empty : text.Trim().TrimEnd('%').Trim();
            m_correct = decimal.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out m_percent)
                || decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out m_percent);
        }

        public decimal Percent
        {
            get
            {
                return m_percent;
            }

            set
            {
                m_percent = value;
            }
        }

        /// <summary>
        /// False when the text given to the constructor did not parse.
        /// </summary>
        public bool correct
        {
            get
            {
                return m_correct;
            }
        }

        /// <summary>
        /// True when the value lies between 0 and 100.
        /// </summary>
        public bool inrange
        {
            get
            {
                return m_percent >= 0 && m_percent <= 100;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return m_percent >= 100;
            }
        }

        /// <summary>
        /// False while the task's actual duration or work does not yet match the planned one; a
        /// value that rounds up to 100 is then shown as 99.
        /// </summary>
        public bool CanShow100Percent
        {
            get
            {
                return m_canShow100Percent;
            }

            set
            {
                m_canShow100Percent = value;
            }
        }

        /// <summary>
        /// True for the percent complete of a summary task, which is rolled up from its children.
        /// </summary>
        public bool IsFromSummary
        {
            get
            {
                return m_isFromSummary;
            }

            set
            {
                m_isFromSummary = value;
            }
        }

        /// <summary>
        /// The percent itself, so that it compares with numbers (PercentComplete == 100).
        /// </summary>
        public static implicit operator decimal(MPPPercent percent)
        {
            return percent.m_percent;
        }

        /// <summary>
        /// The whole percent as shown.
        /// </summary>
        public static explicit operator int(MPPPercent percent)
        {
            return percent.Shown;
        }

        public override string ToString()
        {
            return Shown.ToString(CultureInfo.InvariantCulture) + "%";
        }

        private int Shown
        {
            get
            {
                int shown = (int)Math.Round(m_percent, MidpointRounding.AwayFromZero);
                return shown >= 100 && m_percent < 100 && !m_canShow100Percent ? 99 : shown;
            }
        }
    }
}
