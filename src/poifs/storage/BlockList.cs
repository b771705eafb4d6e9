namespace ValdeTra.poifs.storage {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;
	
    /**
     * Interface for lists of blocks, which are worked on together.
     * Normally, these lists are stored in the POIFS BAT.
     */

    internal interface BlockList
    {

        /**
         * The BlockAllocationTableReader (s?)
         */

        BlockAllocationTableReader BAT
        {
            // Write-only: assigns the allocation table the list uses to locate blocks.
            set;
        }

        /**
         * Zaps the specified block, by overwriting it with
         *  0s
         */

        void zap(int index);

        /**
         * Remove the specified block from the block list.
         *
         * @param index of block to be removed
         * @return the block that was removed, so that the caller can deal
         *         with its contents
         */

        ListManagedBlock remove(int index);

        /**
         * Fetch the block at the specified offset, which is assumed
         *  to be stored at the specified block within the file.
         * Normally a list will only have one block apiece, but some
         *  (eg Properties) may end up with more.
         * So that we can keep track of the last block to read,
         *  blocks are returned as list managed fetch, not on their own
         */

        ListManagedBlock[] fetchBlocks(int startBlock);
    }

}
