namespace ValdeTra.Mpp
{
    using System;
    using System.IO;

    /// <summary>
    /// The FixedData block of a directory: one record per item, either all of one size or placed
    /// by the offsets that the directory's FixedMeta items give.
    /// </summary>
    public class FixedData : MPPComponent
    {
        private byte[][] m_items;

        /// <summary>
        /// Reads records of itemSize bytes one after another from the stream's position; a
        /// shorter tail is dropped.
        /// </summary>
        public FixedData(int itemSize, Stream stream)
        {
            int count = (int)((stream.Length - stream.Position) / itemSize);
            m_items = new byte[count][];
            for (int loop = 0; loop < count; loop++)
            {
                m_items[loop] = readByteArray(stream, itemSize);
            }
        }

        /// <summary>
        /// Reads one record per FixedMeta item. A record starts at the offset held at offset 4 of
        /// its item and runs to the next item's offset, or to the end of the stream for the last
        /// one (or when the next offset does not lie after it). An offset outside the stream gives
        /// an empty record.
        /// </summary>
        public FixedData(FixedMeta meta, Stream stream)
        {
            byte[] buffer = readByteArray(stream, (int)(stream.Length - stream.Position));
            int count = meta.ItemCount;
            m_items = new byte[count][];
            for (int loop = 0; loop < count; loop++)
            {
                int start = MPPUtility.getInt(meta.getByteArrayValue(loop), 4);
                if (start < 0 || start > buffer.Length)
                {
                    m_items[loop] = new byte[0];
                    continue;
                }
                int end = buffer.Length;
                if (loop + 1 < count)
                {
                    int next = MPPUtility.getInt(meta.getByteArrayValue(loop + 1), 4);
                    if (next > start && next < end)
                    {
                        end = next;
                    }
                }
                m_items[loop] = new byte[end - start];
                Array.Copy(buffer, start, m_items[loop], 0, end - start);
            }
        }

        /// <summary>The number of records read.</summary>
        public int ItemCount
        {
            get
            {
                return m_items.Length;
            }
        }

        /// <summary>The bytes of one record, or null when index is out of range.</summary>
        public byte[] getByteArrayValue(int index)
        {
            return (index >= 0 && index < m_items.Length) ? m_items[index] : null;
        }
    }
}
