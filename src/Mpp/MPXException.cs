namespace ValdeTra.Mpp
{
    using System;

    /// <summary>
    /// Thrown when a file or a value breaks the rules of the project data: an unknown record, too
    /// many entries, a file that cannot be read or saved.
    /// </summary>
    public class MPXException : Exception
    {
        public MPXException(string message) : base(message)
        {
        }

        public MPXException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
