namespace ValdeTra.poifs.storage {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;


    /**
     * Interface for Blocks managed by BlockList
     * Normally block lists are stored in the FAT, but some eg
     *  Properties can have multiple blocks
     */

    internal interface ListManagedBlock
    {
        /**
         * Get the data from the block
         */

        byte[] Data
        {
            // The raw bytes of the block.
            get;
        }
    }

}
