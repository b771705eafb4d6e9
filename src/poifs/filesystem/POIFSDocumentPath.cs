namespace ValdeTra.poifs.filesystem
{
    using System;

    /// <summary>
    /// The path of a document: the names of the directories from the root down.
    /// </summary>
    public class POIFSDocumentPath
    {
        private String[] m_components;

        public POIFSDocumentPath(String[] components)
        {
            m_components = components;
        }

        public override String ToString()
        {
            return String.Join("\\", m_components);
        }
    }
}
