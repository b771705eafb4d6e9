namespace ValdeTra.Mpp
{
    /// <summary>
    /// The first record of an MPX file: the program that made the file, the MPX version and the
    /// code page.
    /// </summary>
    internal sealed class FileCreationRecord : MPXRecord
    {
        private Record m_values = Record.EMPTY_RECORD;

        internal FileCreationRecord(MPPFile file)
        {
        }

        /// <summary>The record read from a file.</summary>
        internal Record Values
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }
    }
}
