namespace ValdeTra.poifs.filesystem
{
    using System;
    using System.IO;

    /// <summary>
    /// Handed to a POIFSWriterListener: the stream into which it writes the named document, and the document's size.
    /// </summary>
    public class POIFSWriterEvent
    {
        internal POIFSWriterEvent(Stream stream, String name, int limit)
        {
            Stream = stream;
            Name = name;
            Limit = limit;
        }

        public Stream Stream { get; private set; }

        public String Name { get; private set; }

        public int Limit { get; private set; }
    }
}
