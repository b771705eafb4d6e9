namespace ValdeTra.poifs.common
{
    /// <summary>
    /// Sizes are in bytes. The FAT markers are negative ints whose unsigned forms are shown beside
    /// them, so a real block index is always zero or positive.
    /// </summary>
    internal struct POIFSConstants_Fields
    {
        /// <summary>
        /// block size == big block size
        /// </summary>

        internal static readonly int BIG_BLOCK_SIZE = 512;

        /// <summary>
        /// end of chain marker
        /// </summary>

        internal static readonly int END_OF_CHAIN = -2; // 0xFFFFFFFE

        /// <summary>
        /// size in bytes of a property entry
        /// </summary>

        internal static readonly int PROPERTY_SIZE = 128;

        /// <summary>
        /// marks an unused block in the FAT
        /// </summary>

        internal static readonly int UNUSED_BLOCK = -1; // 0xFFFFFFFF

        /// <summary>
        /// marks an end block in the FAT
        /// </summary>

        internal static readonly int END_BLOCK = -3; // 0xFFFFFFFD
    }
}
