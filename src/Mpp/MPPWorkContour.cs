using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// An assignment's work contour (flat, back loaded, ..., contoured).
    /// </summary>
    public class MPPWorkContour
    {
        /// <summary>
        /// The flat contour, the default of every assignment. The value cannot change, so all
        /// assignments may share it.
        /// </summary>
        public static readonly MPPWorkContour Flat = new MPPWorkContour(null, MPPWorkContourEnum.FLAT);

        private MPPFile m_file;
        private MPPWorkContourEnum m_value;

        public MPPWorkContour(MPPFile file, MPPWorkContourEnum value)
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
