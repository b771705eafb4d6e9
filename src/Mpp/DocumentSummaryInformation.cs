using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The "\u0005DocumentSummaryInformation" stream of an .mpp file, beside SummaryInformation.
    /// </summary>
    internal static class DocumentSummaryInformation
    {
        /// <summary>
        /// Writes the project's document properties into the stream's data.
        /// </summary>
        internal static void SetData(ref byte[] data, ProjectHeader project)
        {
            throw new NotImplementedException("DocumentSummaryInformation.SetData: the .mpp writer");
        }
    }
}
