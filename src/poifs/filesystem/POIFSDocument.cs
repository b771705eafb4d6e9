namespace ValdeTra.poifs.filesystem
{
    using System;
    using System.IO;

    /// <summary>
    /// The bytes of one document of a POIFSFileSystem.
    /// </summary>
    public class POIFSDocument
    {
        private byte[] m_data;

        internal POIFSDocument(String name, Stream stream)
        {
            SetData(name, stream);
        }

        public String Name { get; internal set; }

        public int Size
        {
            get
            {
                return m_data.Length;
            }
        }

        internal byte[] Data
        {
            get
            {
                return m_data;
            }
        }

        /// <summary>
        /// Copies the document's bytes into the buffer from the offset in the document on, as many as the buffer holds.
        /// </summary>
        public void read(byte[] buffer, int offset)
        {
            Array.Copy(m_data, offset, buffer, 0, Math.Min(buffer.Length, m_data.Length - offset));
        }

        /// <summary>
        /// Names the document and takes the rest of the stream, from its current position, as its data.
        /// </summary>
        public void SetData(String name, Stream stream)
        {
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            Name = name;
            m_data = data.ToArray();
        }
    }
}
