using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The earned value method of a task: percent complete or physical percent complete.
    /// </summary>
    public class MPPEarnedValueMethod
    {
        private MPPFile m_file;
        private MPPEarnedValueMethodEnum m_value;

        public MPPEarnedValueMethod(MPPFile file, MPPEarnedValueMethodEnum value)
        {
            m_file = file;
            m_value = value;
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
