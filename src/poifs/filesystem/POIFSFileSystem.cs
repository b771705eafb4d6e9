namespace ValdeTra.poifs.filesystem
{
    using System;
    using System.IO;
    using ValdeTra.hpsf;
    using OpenMcdf;

    /// <summary>
    /// A compound file (OLE2) held in memory as a tree of DirectoryNode and DocumentNode. Reading and writing the
    /// file format is handed on to OpenMcdf.
    /// </summary>
    public class POIFSFileSystem
    {
        private DirectoryNode m_root;

        /// <summary>
        /// An empty file system with only the root directory.
        /// </summary>
        public POIFSFileSystem()
        {
            m_root = new DirectoryNode("Root Entry", null);
        }

        /// <summary>
        /// Reads every directory and document of the compound file in the stream.
        /// </summary>
        public POIFSFileSystem(Stream stream) : this()
        {
            using (RootStorage storage = RootStorage.Open(stream, StorageModeFlags.LeaveOpen))
            {
                m_root.StorageClsid = new ClassID(storage.CLSID);
                ReadStorage(storage, m_root);
            }
        }

        public DirectoryNode Root
        {
            get
            {
                return m_root;
            }
        }

        /// <summary>
        /// Writes the whole file system to the stream as a compound file.
        /// </summary>
        public void writeFilesystem(Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                using (RootStorage storage = RootStorage.Create(buffer, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
                {
                    WriteStorage(m_root, storage);
                }
                buffer.WriteTo(stream);
            }
        }

        private static void ReadStorage(Storage storage, DirectoryNode directory)
        {
            foreach (EntryInfo info in storage.EnumerateEntries())
            {
                if (info.Type == EntryType.Storage)
                {
                    Storage child = storage.OpenStorage(info.Name);
                    DirectoryNode node = (DirectoryNode)directory.createDirectory(info.Name);
                    node.StorageClsid = new ClassID(child.CLSID);
                    ReadStorage(child, node);
                }
                else
                {
                    using (CfbStream data = storage.OpenStream(info.Name))
                    {
                        directory.createDocument(info.Name, data);
                    }
                }
            }
        }

        private static void WriteStorage(DirectoryNode directory, Storage storage)
        {
            if (directory.StorageClsid != null)
                storage.CLSID = directory.StorageClsid.Value;
            System.Collections.Generic.IEnumerator<object> entries = directory.Entries;
            while (entries.MoveNext())
            {
                if (entries.Current is DirectoryNode)
                {
                    DirectoryNode child = (DirectoryNode)entries.Current;
                    WriteStorage(child, storage.CreateStorage(child.Name));
                }
                else
                {
                    DocumentNode document = (DocumentNode)entries.Current;
                    using (CfbStream data = storage.CreateStream(document.Name))
                    {
                        data.Write(document.Document.Data, 0, document.Size);
                    }
                }
            }
        }
    }
}
