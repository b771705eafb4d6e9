namespace ValdeTra.poifs.storage {
    using System.IO;
    using ValdeTra.Support;
    using ValdeTra.Support.Collections;

    /**
     *  This interface defines the contract for accepting writing of the various
     *  block types.
     */

    public interface BlockWritable
    {

        /**
         * Write the storage's block(s); will be invoked before writeHeader()
         *
         * @param stream the OutputStream to which the stored data should be
         *               written
         *
         * @exception IOException on problem writing to the specified
         *            stream
         */

        void writeBlocks(Stream stream);
    }

}
