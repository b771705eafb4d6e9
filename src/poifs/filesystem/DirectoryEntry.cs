namespace ValdeTra.poifs.filesystem {
    using System;
    using System.Collections;

    using ValdeTra.Support;
    using ValdeTra.Support.Collections;

    using ValdeTra.poifs.property;
    using ValdeTra.hpsf;

    /**
     * This interface defines the methods peculiar to implementations
     * of Entry that are DirectoryEntry objects.
     */

    public interface DirectoryEntry : Entry
    {
        /**
         * Get an iterator over the Entry instances contained in this
         * directory. Each element of the iterator is an Entry
         *
         * @return iterator of Entry instances
         */

        System.Collections.Generic.IEnumerator<object> Entries
        {
            // Enumerates the child entries; each element is an Entry.
            get;
        }

        /**
         * is the required Entry present?
         *
         * @param name the name of the desired Entry
         * @return true if the named entry is in the collection, else
         *              false
         */

        bool hasEntry(String name);

        /**
         * get the named Entry
         *
         * @param name the name of the desired Entry
         * @return the named Entry
         * @exception FileNotFoundException if the named entry is not
         *            in the collection
         */

        Entry getEntry(String name);

        /**
         * Is this DirectoryEntry empty?
         *
         * @return true if it is empty, else false
         */

        bool Empty
        {
            // True when the directory has no entries.
            get;
        }

        /**
         * get the number of Entry objects in this DirectoryEntry.
         *
         * @return the number of directory entries in this DirectoryEntry
         */

        int EntryCount { get; }

        /**
         * Create a DocumentEntry in this DirectoryEntry
         *
         * @param name the new document's name
         * @param stream the new document's data
         * @exception IOException on error creating the new entry
         */

        DocumentEntry createDocument(String name, System.IO.Stream stream);

        /**
         * Create a DirectoryEntry in this DirectoryEntry
         *
         * @param name the new directory's name
         * @return the new DirectoryEntry
         * @exception IOException if the creation of the directory entry failed.
         */

        DirectoryEntry createDirectory(String name);

        /**
         * Create a DocumentEntry in this DirectoryEntry.
         *
         * @param name the new document's name
         * @param size the new document's size in bytes
         * @param writer the writer of the new document
         * @return the new DocumentEntry
         * @exception IOException if the creation of the document entry failed.
         */

        DocumentEntry createDocument(String name, int size,
            POIFSWriterListener writer);

        /**
         * Set the storage CLSID.
         *
         * @param clsidStorage A CLSID.  Any CLSID defined for OLE structured
         *                     storages is valid.  If you don't know what it is
         *                     better not change it because it is mostly not
         *                     used.
         */
        ClassID StorageClsid
        {
            // The storage CLSID; any CLSID valid for OLE structured storage is accepted.
            get ;
            set ;
        }
    }
}
