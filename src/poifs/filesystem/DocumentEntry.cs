namespace ValdeTra.poifs.filesystem {
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;


    /**
     * This is the DocumentEntry interface, which gives a client access to
     * Document instances in a POIFS filesystem.
     */

    public interface DocumentEntry : Entry
    {
        /**
         * Get the size of the document
         *
         * @return size in bytes
         */

        int Size {
            // Document size in bytes.
            get;
        }
    }

}
