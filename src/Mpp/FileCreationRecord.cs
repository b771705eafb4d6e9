namespace ValdeTra.Mpp
{
    /// <summary>
    /// The first record of an MPX file: the program that made the file, the MPX version and the
    /// code page, separated by the file's delimiter.
    /// </summary>
    internal sealed class FileCreationRecord : MPXRecord
    {
        private readonly MPPFile m_file;
        private Record m_values = Record.EMPTY_RECORD;

        internal FileCreationRecord(MPPFile file)
        {
            m_file = file;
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

        /// <summary>With "," as the delimiter: "MPX,Microsoft Project for Windows,4.0,ANSI" and a line break.</summary>
        public override string ToString()
        {
            char d = m_file.Delimiter;
            return "MPX" + d + "Microsoft Project for Windows" + d + "4.0" + d + "ANSI" + "\r\n";
        }
    }
}
