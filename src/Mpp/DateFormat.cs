namespace ValdeTra.Mpp
{
    /// <summary>
    /// One of the date formats the file can show dates in. ToString gives it as a .NET
    /// custom date and time format string.
    /// </summary>
    public class DateFormat
    {
        private string m_Format;

        public DateFormat(string format)
        {
            m_Format = format;
        }

        public override string ToString()
        {
            return m_Format;
        }
    }
}
