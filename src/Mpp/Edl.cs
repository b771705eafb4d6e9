using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's CEdl data: the default view and filter, as read by
    /// MPP14File.process_214_CEdl.
    /// </summary>
    internal class Edl
    {
        private MPPFile m_ParentFile;

        internal Edl(MPPFile file)
        {
            m_ParentFile = file;
        }

        /// <summary>
        /// Writes the CEdl data to the file.
        /// </summary>
        internal void SetData()
        {
            // The .mpp writer of the CEdl data belongs to a later issue.
            throw new NotImplementedException();
        }
    }
}
