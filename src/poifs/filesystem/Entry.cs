namespace ValdeTra.poifs.filesystem {
    using System;

    /**
     * This interface provides access to documents and directories within
     * an Holer filesystem.
     */
    public interface Entry
    {
        /**
         * Get this entry's name
         *
         * @return name
         */

        String Name {
            // The entry's name, which renameTo can change.
            get;
        }

        /**
         * Is this a DirectoryEntry?
         *
         * @return true if the Entry is a DirectoryEntry, else false
         */

        bool DirectoryEntry
        {
            // Exactly one of DirectoryEntry and DocumentEntry describes the entry's kind.
            get;
        }

        /**
         * Is this a DocumentEntry?
         *
         * @return true if the Entry is a DocumentEntry, else false
         */

        bool DocumentEntry
        {
            get;
        }

        /**
         * Get this Entry's parent (the DirectoryEntry that owns
         * this Entry). All Entry objects, except the root
         * Entry, has a parent.
         *
         * @return this Entry's parent, or null if this Entry is
         *         the root of the Holer filesystem
         */

        DirectoryEntry Parent { get; }

        /**
         * Delete this Entry
         *
         * @return true if the Entry was successfully deleted, else
         *         false
         */

        bool delete();

        /**
         * Change the name of this Entry
         *
         * @param name the new name for this Entry
         *
         * @return true if the entry was successfully renamed, else
         *         false
         */

        bool renameTo(String newName);
    }
}
