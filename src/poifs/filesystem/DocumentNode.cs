/*
 * Wraps one POIFSDocument as an entry of a DirectoryNode. It takes its name and size from that
 * document, and it checks delete and rename against the parent's entry list.
 */
namespace ValdeTra.poifs.filesystem
{
    using System;

    /// <summary>
    /// A document (stream) of a POIFSFileSystem, holding its POIFSDocument.
    /// </summary>
    public class DocumentNode : DocumentEntry
    {
        private POIFSDocument m_document;
        private DirectoryNode m_parent;

        internal DocumentNode(POIFSDocument document, DirectoryNode parent)
        {
            m_document = document;
            m_parent = parent;
        }

        public POIFSDocument Document
        {
            get
            {
                return m_document;
            }
        }

        public String Name
        {
            get
            {
                return m_document.Name;
            }
        }

        public int Size
        {
            get
            {
                return m_document.Size;
            }
        }

        public bool DirectoryEntry
        {
            get
            {
                return false;
            }
        }

        public bool DocumentEntry
        {
            get
            {
                return true;
            }
        }

        public DirectoryEntry Parent
        {
            get
            {
                return m_parent;
            }
        }

        public bool delete()
        {
            // This gives false when the parent no longer lists this node, for example after a
            // same-named document replaced it.
            return m_parent.Remove(this);
        }

        public bool renameTo(String newName)
        {
            // Any entry of that name in the parent blocks the rename, this document itself
            // included, so renaming to the current name gives false.
            if (m_parent.hasEntry(newName))
                return false;
            m_document.Name = newName;
            return true;
        }
    }
}
