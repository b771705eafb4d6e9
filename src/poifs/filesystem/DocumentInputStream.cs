namespace ValdeTra.poifs.filesystem
{
    using System.IO;

    /// <summary>
    /// A read-only stream over the bytes of a document.
    /// </summary>
    public class DocumentInputStream : MemoryStream
    {
        public DocumentInputStream(DocumentEntry document) : base(((DocumentNode)document).Document.Data, false)
        {
        }
    }
}
