namespace ValdeTra.poifs.filesystem {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;

    /**
     * This is an internal interface for dealing with documents and
     *  their management of Block Allocation Tables
     */

    internal interface BATManaged
    {
        /**
         * Sets the starting block
         */

        int StartBlock
        {
            // Write-only: the starting block is assigned by whoever lays out the allocation table.
            set;
        }

        /**
         * Gets the count of blocks
         */

        int countBlocks();
    }


}
