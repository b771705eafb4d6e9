namespace ValdeTra.Mpp
{
    using System;
    using System.IO;

    /// <summary>
    /// The FixedMeta block of a directory: a 16-byte header (the magic number 0xFADFADBA, an
    /// unknown int, the item count and the size of the FixedData block), then one item of a fixed
    /// size per record. The int at offset 4 of an item is the record's offset in FixedData; the
    /// byte at offset 8 holds its flags.
    /// </summary>
    public class FixedMeta : MPPComponent
    {
        private static readonly int MAGIC = unchecked((int)0xFADFADBA);

        private byte[][] m_items;

        /// <summary>Reads as many items as the header counts, or as the stream holds if fewer.</summary>
        public FixedMeta(Stream stream, int itemSize) : this(stream, itemSize, false)
        {
        }

        /// <summary>
        /// With countFromStream true, the header's item count is ignored and every whole item the
        /// stream holds is read.
        /// </summary>
        public FixedMeta(Stream stream, int itemSize, bool countFromStream)
        {
            if (readInt(stream) != MAGIC)
            {
                throw new IOException("Bad magic number");
            }
            readInt(stream);
            int itemCount = readInt(stream);
            readInt(stream);

            long available = (stream.Length - stream.Position) / itemSize;
            long count = countFromStream ? available : Math.Max(0, Math.Min(itemCount, available));
            m_items = new byte[count][];
            for (int loop = 0; loop < count; loop++)
            {
                m_items[loop] = readByteArray(stream, itemSize);
            }
        }

        /// <summary>The number of items read.</summary>
        public int ItemCount
        {
            get
            {
                return m_items.Length;
            }
        }

        /// <summary>The bytes of one item, or null when index is out of range.</summary>
        public byte[] getByteArrayValue(int index)
        {
            return (index >= 0 && index < m_items.Length) ? m_items[index] : null;
        }
    }
}
