using System;

namespace ValdeTra.Mpp.PrimitiveDefinitions
{
    /// <summary>
    /// A yes/no value of a task, resource or assignment. It converts implicitly to bool.
    /// </summary>
    public class MPPBool
    {
        private MPPFile m_file;
        private bool m_value;

        public MPPBool(MPPFile file) : this(file, false)
        {
        }

        public MPPBool(MPPFile file, bool value)
        {
            m_file = file;
            m_value = value;
        }

        /// <summary>
        /// Field text as typed or pasted: "Yes", "True" or "1" (any case) is true, anything else
        /// false.
        /// </summary>
        public MPPBool(MPPFile file, string value)
        {
            m_file = file;
            string s = value == null ? string.Empty : value.Trim();
            m_value = s.Equals("Yes", StringComparison.OrdinalIgnoreCase)
                || s.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                || s == "1";
        }

        public bool Bool
        {
            get
            {
                return m_value;
            }

            set
            {
                m_value = value;
            }
        }

        public static implicit operator bool(MPPBool value)
        {
            return value.m_value;
        }

        public override string ToString()
        {
            return m_value ? "Yes" : "No";
        }
    }
}
