namespace ValdeTra.Mpp
{
    using System;
    using System.IO;

    /**
     * This class is used to read a lookup table for variable length data.
     * 
     * It works on the VAR2 segment, with the data being utilised by an instance
     * of the Var2Data class.
     */
    public class VarMeta : MPPComponent
    {
        private int m_unknown1;
        private int m_itemCount;
        private int m_unknown2;
        private int m_unknown3;
        private int m_dataSize;
        private int[] m_offsets;
        internal ValdeTra.Support.Collections.SortedList m_table;

        private void InitBlock()
        {
            m_table = new ValdeTra.Support.Collections.SortedList();
        }

        /// <summary>
        /// Compared with the first int of the stream. Identity keeps the cast to int at run time,
        /// so the long above int.MaxValue wraps to a negative int rather than failing to compile.
        /// </summary>
        private static int MAGIC = (int)(MPPSupportClass.Identity(4208963002L));

        /**
         * Get the item count.
         * 
         * @return item count
         */
        public virtual int ItemCount
        {
            get
            {
                return (m_itemCount);
            }

        }

        /**
         * Retrieves the data size.
         * 
         * @return data size
         */
        internal virtual int DataSize
        {
            get
            {
                return (m_dataSize);
            }

        }
        /// <summary>
        /// Every unique id in the table, in the table's key order. An id appears once even when it
        /// has several types.
        /// </summary>
        internal virtual int[] UniqueIdentifiers
        {
            get
            {
                int[] result = new int[m_table.Count];

                System.Collections.Generic.IEnumerator<object> iter = (System.Collections.Generic.IEnumerator<object>)m_table.Keys.GetEnumerator();
                int index = 0;
                while (iter.MoveNext())
                {
                    result[index] = (int)iter.Current;
                    index++;
                }
                return result;

            }

        }

        internal ValdeTra.Support.Collections.ArrayList m_allTypes = new ValdeTra.Support.Collections.ArrayList();
        /**
         * Constructor.
         * 
         * @param stream input data stream
         * @throws IOException on file read errors
         */

        internal VarMeta(Stream mInputStream)
        {
            Init(mInputStream, 8);
        }

        public VarMeta(Stream mInputStream, int m_itemSize)
        {
            Init(mInputStream, m_itemSize);
        }

        internal VarMeta(Stream mInputStream, int m_itemSize, MPPFile file)
        {
            Init(mInputStream, m_itemSize);
        }

        /**
         * Internal helper method to perform the actual salient work of this class.
         * 
         * @param mInputStream input data stream
         * @param m_itemSize size of each table item
         */
        internal void Init(Stream mInputStream, int m_itemSize)
        {
            InitBlock();

            if (readInt(mInputStream) != MAGIC)
            {
                throw new IOException("Bad magic number");
            }

            m_unknown1 = readInt(mInputStream);
            m_itemCount = readInt(mInputStream);
            m_unknown2 = readInt(mInputStream);
            m_unknown3 = readInt(mInputStream);
            m_dataSize = readInt(mInputStream);

            int uniqueId = 0;
            int type;
            int offset;
            ValdeTra.Support.Collections.SortedList typeMap;
            // Only 12 selects the wide layout; every other item size is read as 8-byte entries.
            int entrySize = (m_itemSize == 12) ? 12 : 8;
            long remaining = mInputStream.Length - mInputStream.Position;
            // Caps the entry count at what the remaining bytes can hold, rounding down: 20 bytes
            // left with 8-byte entries gives 20 / 8 = 2. A negative header count gives an
            // empty table.
            long readableItems = (remaining > 0) ? remaining / entrySize : 0;
            m_offsets = new int[(int)Math.Max(0L, Math.Min((long)m_itemCount, readableItems))];
            for (int loop = 0; loop < m_offsets.Length; loop++)
            {
                if (m_itemSize == 12)
                {
                    // Wide layout: an int id, an int offset, a short type, and a short that is
                    // skipped.
                    uniqueId = readInt(mInputStream);
                    offset = readInt(mInputStream);
                    type = readShort(mInputStream);
                    readShort(mInputStream);
                }
                else
                {
                    // Narrow layout: a three-byte id built from a short plus a byte shifted left
                    // 16 bits, so 5 and 1 give 65541, then a one-byte type and an int offset.
                    uniqueId = readShort(mInputStream);
                    uniqueId += readByte(mInputStream) << 16;
                    type = readByte(mInputStream);
                    offset = readInt(mInputStream);
                }

                typeMap = (ValdeTra.Support.Collections.SortedList)m_table[uniqueId];
                if (typeMap == null)
                {
                    typeMap = new ValdeTra.Support.Collections.SortedList();
                    if (!m_table.ContainsKey(uniqueId))
                        m_table.Add(uniqueId, typeMap);
                }

                // For a repeated id and type the first offset wins, while m_offsets below still
                // records every entry in file order.
                if (!typeMap.ContainsKey(type))
                {
                    typeMap.Add((type), (offset));
                    if (!m_allTypes.Contains(type))
                    {
                        m_allTypes.Add(type);
                    }
                }

                m_offsets[loop] = offset;

                //We've reached EOF. This happens for some files...
                if (mInputStream.Position == mInputStream.Length)
                    break;                
            }
        }

        /**
         * Get the offset of a data block.
         * 
         * @param id id of required data
         * @param type type of required data
         * @return data offset
         */
        internal int getOffset(int id, int type)
        {
            int result = int.MinValue;
            ValdeTra.Support.Collections.SortedList typeMap = (ValdeTra.Support.Collections.SortedList)m_table[id];
            if (typeMap != null)
            {
                if (typeMap.ContainsKey(type))
                {
                    result = (int)typeMap[type];
                }
            }
            return (result);
        }

        /**
         * Accessor method to retrieve the offset of a data block
         * at a given position in the offset table.
         * 
         * @param index position in the table
         * @return data offset
         */
        public int getOffset(int index)
        {
            int result = -1;

            if ((index < m_offsets.Length) && (index >= 0))
            {
                result = m_offsets[index];
            }
            else if ((index < m_itemCount) && (index >= 0))
            {
                result = 0;
            }

            return (result);
        }

        /**
         * This method is used to represent the VarMeta segment as a string, primarily
         * for debugging purposes.
         * 
         * @return string representation of data
         */
        public override string ToString()
        {
            StringWriter result = new StringWriter();
            result.WriteLine("BEGIN: VarMeta");
            result.WriteLine("   Item count: " + m_itemCount);
            result.WriteLine("   Data size: " + m_dataSize);

            System.Collections.Generic.IEnumerator<object> iter = (System.Collections.Generic.IEnumerator<object>)m_table.Keys.GetEnumerator();
            while (iter.MoveNext())
            {
                int key = (int)iter.Current;
                result.WriteLine("   Entries for Unique ID: " + key);

                ValdeTra.Support.Collections.SortedList typeMap = (ValdeTra.Support.Collections.SortedList)m_table[key];
                System.Collections.Generic.IEnumerator<object> subiter = (System.Collections.Generic.IEnumerator<object>)typeMap.Keys.GetEnumerator();
                while (subiter.MoveNext())
                {
                    int subkey = (int)subiter.Current;
                    int offset = (int)typeMap[subkey];
                    result.WriteLine("      Type=" + subkey + " Offset=" + offset);
                }
            }

            result.WriteLine("END: VarMeta");
            result.WriteLine();

            return result.ToString();
        }
    }
}
