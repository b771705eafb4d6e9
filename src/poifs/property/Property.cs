namespace ValdeTra.poifs.property
{
    /// <summary>
    /// A directory entry's property, linked to its siblings. The compound file's property table itself is read and
    /// written by OpenMcdf.
    /// </summary>
    internal class Property : Child
    {
        public Child NextChild { get; set; }

        public Child PreviousChild { get; set; }
    }
}
