namespace ValdeTra.Mpp
{
    /// <summary>
    /// Stored as a byte, using values 0 to 2.
    /// </summary>
    public enum LinkTypeEnum : byte
    {

        /// <summary>
        /// No links.
        /// </summary>
        NONE = 0,

        /// <summary>
        /// Either link {2}, {10}.
        /// </summary>
        SIMPLE = 1,

        /// <summary>
        /// Complex link.
        /// </summary>
        COMPLEX = 2

    }
}
