using System;
using System.Globalization;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A work value. MppValueRaw is the value as the .mpp file stores it (minutes × 1000, so
    /// 480000 is 8 hours); MppValue is the same length in tenths of a minute, the scale of
    /// MPPDuration.MppValue; Work is the length in the units of Type (the file's default work
    /// units unless given). For a material resource the work is a quantity stored like hours
    /// (3 kg is stored as 3 hours) and shown with ResourceMaterialLabel.
    /// </summary>
    public class MPPWork
    {
        private MPPFile m_file;
        private double m_value;
        private decimal m_work;
        private TimeUnitsEnum m_type;
        private string m_materialLabel = string.Empty;

        /// <summary>
        /// A stored (raw) value, minutes × 1000.
        /// </summary>
        public MPPWork(MPPFile file, double mppValueRaw)
        {
            m_file = file;
            m_type = DefaultUnits(file);
            SetMPPValue(mppValueRaw / 100);
        }

        /// <summary>
        /// A stored (raw) value of an assignment to <paramref name="resource"/>; for a material
        /// resource the value is a quantity labelled with its material label.
        /// </summary>
        public MPPWork(MPPFile file, double mppValueRaw, Resource resource) : this(file, mppValueRaw)
        {
            if (resource != null && resource.IsMaterial())
            {
                ResourceMaterialLabel = resource.MaterialLabel;
            }
        }

        /// <summary>
        /// A stored (raw) value, minutes × 1000.
        /// </summary>
        public MPPWork(MPPFile file, long mppValueRaw) : this(file, (double)mppValueRaw)
        {
        }

        /// <summary>
        /// A length in the file's default work units, e.g. 8 for 8 hours.
        /// </summary>
        public MPPWork(MPPFile file, decimal work)
        {
            m_file = file;
            m_type = DefaultUnits(file);
            SetWork(work);
        }

        public MPPWork(MPPFile file, TimeSpan span)
        {
            m_file = file;
            m_type = DefaultUnits(file);
            SetMPPValue(span.TotalMinutes * 10);
        }

        /// <summary>
        /// Field text such as "8h", "2 days" or "16" (in the file's default work units); text that
        /// does not parse gives zero work.
        /// </summary>
        public MPPWork(MPPFile file, string text)
        {
            m_file = file;
            m_type = DefaultUnits(file);
            decimal value;
            TimeUnitsEnum type;
            bool estimated;
            if (MPPDuration.TryParse(text, m_type, false, out value, out type, out estimated) && type != TimeUnitsEnum.PERCENT)
            {
                m_type = type;
                SetWork(value);
            }
        }

        public MPPWork(MPPFile file, MPPWork work)
        {
            m_file = file;
            m_value = work.m_value;
            m_work = work.m_work;
            m_type = work.m_type;
            m_materialLabel = work.m_materialLabel;
        }

        /// <summary>
        /// Both forms at once, as SWork keeps them: MppValue (tenths of a minute) and Work in the
        /// units <paramref name="type"/>.
        /// </summary>
        public MPPWork(MPPFile file, double mppValue, decimal work, TimeUnitsEnum type)
        {
            m_file = file;
            m_value = mppValue;
            m_work = work;
            m_type = type;
        }

        /// <summary>
        /// The length in the units of Type, e.g. 8 for "8 hrs".
        /// </summary>
        public decimal Work
        {
            get
            {
                return m_work;
            }
        }

        public TimeUnitsEnum Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// The length in tenths of a minute.
        /// </summary>
        public double MppValue
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// The length as the .mpp file stores it, minutes × 1000.
        /// </summary>
        public double MppValueRaw
        {
            get
            {
                return m_value * 100;
            }
        }

        /// <summary>
        /// The material label ("kg", "t", ...) of a material resource's work, else empty.
        /// </summary>
        public string ResourceMaterialLabel
        {
            get
            {
                return m_materialLabel;
            }

            set
            {
                m_materialLabel = value;
                if (!string.IsNullOrEmpty(value))
                {
                    m_type = TimeUnitsEnum.HOURS;
                    SetMPPValue(m_value);
                }
            }
        }

        public TimeSpan Span()
        {
            return TimeSpan.FromMinutes(m_value / 10);
        }

        /// <summary>
        /// After the file's default work units change: shows the same length in them. Material
        /// quantities keep their units.
        /// </summary>
        public void UpdateUnits()
        {
            if (string.IsNullOrEmpty(m_materialLabel))
            {
                m_type = DefaultUnits(m_file);
                SetMPPValue(m_value);
            }
        }

        public static MPPWork operator +(MPPWork a, MPPWork b)
        {
            return a.WithMPPValue(a.m_value + b.m_value);
        }

        public static MPPWork operator -(MPPWork a, MPPWork b)
        {
            return a.WithMPPValue(a.m_value - b.m_value);
        }

        /// <summary>
        /// Text such as "8 hrs" or "2.5 days", or for a material "3 kg".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(m_materialLabel))
            {
                return Math.Round(m_work, 2).ToString("0.##", CultureInfo.InvariantCulture) + " " + m_materialLabel;
            }
            return MPPDuration.Format(m_work, m_type, false);
        }

        /// <summary>
        /// A copy with the same units and label and another length.
        /// </summary>
        private MPPWork WithMPPValue(double value)
        {
            MPPWork result = new MPPWork(m_file, this);
            result.SetMPPValue(value);
            return result;
        }

        private void SetMPPValue(double value)
        {
            m_value = value;
            m_work = (decimal)Math.Round(value / 10 / MPPDuration.MinutesPerUnit(m_file, m_type), 4);
        }

        private void SetWork(decimal work)
        {
            m_work = work;
            m_value = (double)work * MPPDuration.MinutesPerUnit(m_file, m_type) * 10;
        }

        private static TimeUnitsEnum DefaultUnits(MPPFile file)
        {
            return file != null && file.Options != null ? (TimeUnitsEnum)file.Options.Schedule.WorkTypeUnits : TimeUnitsEnum.HOURS;
        }
    }
}
