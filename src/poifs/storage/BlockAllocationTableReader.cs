namespace ValdeTra.poifs.storage
{
    /// <summary>
    /// The block allocation table of a compound file, given to a BlockList. The blocks themselves are read and
    /// written by OpenMcdf, so this holds no table of its own.
    /// </summary>
    internal class BlockAllocationTableReader
    {
    }
}
