namespace ValdeTra.support.CopyPasteCutDelete
{
    /// <summary>
    /// Date patterns (indexes into MPPFile.OptionsViewDate.Patterns) that copied text uses.
    /// </summary>
    internal static class HPVTaskViewType
    {
        /// <summary>
        /// Dates in figures only, such as 1/28/02.
        /// </summary>
        internal const int Numbers = 1;
    }
}
