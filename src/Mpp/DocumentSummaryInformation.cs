namespace ValdeTra.Mpp
{
    /// <summary>
    /// The "\u0005DocumentSummaryInformation" stream of an .mpp file, beside SummaryInformation:
    /// the same property set layout (a 48-byte header, then the section: size, count, pid and
    /// offset pairs, and the properties).
    /// </summary>
    internal static class DocumentSummaryInformation
    {
        /// <summary>
        /// Writes the project's document properties into the stream's data. ProjectHeader holds
        /// none of this set's properties (category, manager, company), so the data stays as the
        /// template has it.
        /// </summary>
        internal static void SetData(ref byte[] data, ProjectHeader project)
        {
        }
    }
}
