/*
 * Holds one storage of an in-memory compound file as a list of child entries in the order they
 * were added; POIFSFileSystem fills this list when it reads a file and walks it when it writes
 * one. Each child keeps this node as its parent, so the parent's list is what rename and delete
 * check against. DocumentNode.delete reaches that list through Remove. A new document's bytes are
 * copied in at once, so the source stream is not needed afterwards.
 */
namespace ValdeTra.poifs.filesystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ValdeTra.hpsf;

    /// <summary>
    /// A directory (storage) of a POIFSFileSystem: its entries in the order they were added.
    /// </summary>
    public class DirectoryNode : DirectoryEntry
    {
        private String m_name;
        private DirectoryNode m_parent;
        /// <summary>
        /// The order of this list is the order in which entries are enumerated and written out.
        /// </summary>
        private List<Entry> m_entries = new List<Entry>();

        internal DirectoryNode(String name, DirectoryNode parent)
        {
            m_name = name;
            m_parent = parent;
        }

        public String Name
        {
            get
            {
                return m_name;
            }
        }

        public bool DirectoryEntry
        {
            get
            {
                return true;
            }
        }

        public bool DocumentEntry
        {
            get
            {
                return false;
            }
        }

        public DirectoryEntry Parent
        {
            get
            {
                return m_parent;
            }
        }

        public IEnumerator<object> Entries
        {
            get
            {
                // The enumerator runs over a copy, so a caller may add or remove entries while
                // walking it.
                return new List<object>(m_entries).GetEnumerator();
            }
        }

        public bool Empty
        {
            get
            {
                return m_entries.Count == 0;
            }
        }

        public int EntryCount
        {
            get
            {
                return m_entries.Count;
            }
        }

        public ClassID StorageClsid { get; set; }

        public bool hasEntry(String name)
        {
            // Names are compared with ordinal, case-sensitive equality, the same way getEntry
            // compares them.
            return m_entries.Exists(e => e.Name == name);
        }

        /// <summary>
        /// The named entry; a missing one gives FileNotFoundException.
        /// </summary>
        public Entry getEntry(String name)
        {
            Entry entry = m_entries.Find(e => e.Name == name);
            if (entry == null)
                throw new FileNotFoundException("no such entry: \"" + name + "\"");
            return entry;
        }

        /// <summary>
        /// Adds a document with the rest of the stream as its data; a document of the same name is replaced.
        /// </summary>
        public DocumentEntry createDocument(String name, Stream stream)
        {
            DocumentNode node = new DocumentNode(new POIFSDocument(name, stream), this);
            // The node is built first, which reads the stream. Then every entry of that name,
            // directory or document, is removed, and the new node is appended, so a replaced
            // document moves to the end of the order.
            m_entries.RemoveAll(e => e.Name == name);
            m_entries.Add(node);
            return node;
        }

        /// <summary>
        /// Adds a document of the given size whose bytes the writer puts into the event's stream.
        /// </summary>
        public DocumentEntry createDocument(String name, int size, POIFSWriterListener writer)
        {
            MemoryStream stream = new MemoryStream();
            writer.processPOIFSWriterEvent(new POIFSWriterEvent(stream, name, size));
            // This fixes the length at size whatever the writer put in: with size 8, 10 written
            // bytes are cut to 8, and 5 written bytes are padded with 3 zero bytes.
            stream.SetLength(size);
            // The stream is rewound because the document takes its data only from the stream's
            // current position on.
            stream.Position = 0;
            return createDocument(name, stream);
        }

        public DirectoryEntry createDirectory(String name)
        {
            DirectoryNode node = new DirectoryNode(name, this);
            m_entries.Add(node);
            return node;
        }

        public bool delete()
        {
            // Only an empty directory that has a parent can be removed, so the root and any
            // directory with entries give false.
            return m_entries.Count == 0 && m_parent != null && m_parent.m_entries.Remove(this);
        }

        public bool renameTo(String newName)
        {
            // The parent's list holds this directory too, so renaming to the current name also
            // gives false.
            if (m_parent == null || m_parent.hasEntry(newName))
                return false;
            m_name = newName;
            return true;
        }

        internal bool Remove(Entry entry)
        {
            return m_entries.Remove(entry);
        }
    }
}
