using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's CEdl data: the default view and filter, as read by
    /// MPP14File.process_214_CEdl.
    /// </summary>
    internal class Edl
    {
        private MPPFile m_ParentFile;

        /// <summary>
        /// The keys of the Var2Data block, as process_214_CEdl reads them: the visible items
        /// and the default view name.
        /// </summary>
        private const int VISIBLE_ITEMS_KEY = 641728565;
        private const int VIEW_NAME_KEY = 641728536;

        /// <summary>
        /// FixedData holds one record of this size; its byte 128 is the default filter's ID.
        /// </summary>
        private const int FIXED_DATA_SIZE = 132;

        internal Edl(MPPFile file)
        {
            m_ParentFile = file;
        }

        /// <summary>
        /// Writes the CEdl data to "   214/CEdl": FixedMeta (a 16-byte header and one 10-byte
        /// item), FixedData (one record with the filter ID at 128), VarMeta (a 24-byte header and
        /// one 12-byte entry, unique id 1, type 1) and Var2Data (one block: its length, 16 bytes
        /// of zeros, then keys of length, key, type and a value padded to an even length).
        /// </summary>
        internal void SetData()
        {
            var magic = new byte[] { 0xBA, 0xAD, 0xDF, 0xFA };

            byte[] fixedMeta = new byte[26];
            MPPUtility.SetBytes(fixedMeta, 0, magic, 0, 4);
            MPPUtility.setInt(fixedMeta, 4, 4);
            MPPUtility.setInt(fixedMeta, 8, 1);
            MPPUtility.setInt(fixedMeta, 12, FIXED_DATA_SIZE);
            MPPUtility.setShort(fixedMeta, 18, 1);

            byte[] fixedData = new byte[FIXED_DATA_SIZE];
            foreach (Filter filter in m_ParentFile.Filters)
            {
                if (filter.Name == m_ParentFile.DefaultFilterName && filter.ID > 0 && filter.ID < 256)
                {
                    MPPUtility.setByte(fixedData, 128, filter.ID);
                    break;
                }
            }

            // The reader takes the length of the visible items key as 12 bytes more than the
            // items (the key header), so the value carries 12 bytes of padding after them.
            ArrayList items = m_ParentFile.DefaultVisibleItems;
            byte[] visible = new byte[0];
            if (items != null && items.Count > 0)
            {
                visible = new byte[items.Count * 4 + 12];
                for (int i = 0; i < items.Count; i++)
                {
                    MPPUtility.setInt(visible, i * 4, (int)items[i]);
                }
            }
            byte[] name = m_ParentFile.getData(m_ParentFile.DefaultViewName ?? "", true);

            int blockSize = 16 + 12 + name.Length + (visible.Length > 0 ? 12 + visible.Length : 0);
            byte[] var2Data = new byte[4 + blockSize];
            MPPUtility.setInt(var2Data, 0, blockSize);
            int pos = 4 + 16;
            if (visible.Length > 0)
            {
                MPPUtility.setInt(var2Data, pos, visible.Length);
                MPPUtility.setInt(var2Data, pos + 4, VISIBLE_ITEMS_KEY);
                MPPUtility.SetBytes(var2Data, pos + 12, visible, 0, visible.Length);
                pos += 12 + visible.Length;
            }
            MPPUtility.setInt(var2Data, pos, name.Length);
            MPPUtility.setInt(var2Data, pos + 4, VIEW_NAME_KEY);
            MPPUtility.SetBytes(var2Data, pos + 12, name, 0, name.Length);

            byte[] varMeta = new byte[36];
            MPPUtility.SetBytes(varMeta, 0, magic, 0, 4);
            MPPUtility.setInt(varMeta, 8, 1);
            MPPUtility.setInt(varMeta, 20, var2Data.Length);
            MPPUtility.setInt(varMeta, 24, 1);
            MPPUtility.setInt(varMeta, 28, 0);
            MPPUtility.setShort(varMeta, 32, 1);

            m_ParentFile.SetDocumentEntry(2, "CEdl", "FixedMeta", fixedMeta);
            m_ParentFile.SetDocumentEntry(2, "CEdl", "FixedData", fixedData);
            m_ParentFile.SetDocumentEntry(2, "CEdl", "VarMeta", varMeta);
            m_ParentFile.SetDocumentEntry(2, "CEdl", "Var2Data", var2Data);
        }
    }
}
