namespace ValdeTra.Mpp
{
    using System;
    using System.Collections;
    using System.IO;
    using System.IO.Compression;

    using Stream = System.IO.Stream;


    /**
 * <p> This class is used to read data from the VAR2 data segment.</p>
 * 
 *<p> This class acts a store for variable length data. The lookup table linking
 * individual items within this shared store is provided by an instance of the VarMeta class</p>
 */
    public class Var2Data : MPPComponent
    {
        internal byte[] data;

        private MPPFile mfile;
        /// <summary>
        /// Keyed by block offset within the segment. Each value holds the bytes that follow the
        /// block's int length.
        /// </summary>
        internal ValdeTra.Support.Collections.SortedList m_map;

        private void InitBlock()
        {
            m_map = new ValdeTra.Support.Collections.SortedList();
        }

        private VarMeta m_meta;
        private ValdeTra.Support.Collections.SortedList getUnicodeString_ = new ValdeTra.Support.Collections.SortedList();

        /**
         * This constructor is used to read a block of variable length data.
         * 
         * @param meta VarMeta instance providing lookup information. This is
         * used to determine the offset of the data within the block.
         * 
         * @param mInputStream input data stream
         */
        public Var2Data(VarMeta meta, Stream mInputStream)
        {
            InitBlock();

            m_meta = meta;
            int metaItemCount = m_meta.ItemCount;

            byte[] byteArray;
            int startPos = 0;
            int blockSize;
            int totalBlockSize = 0;
            for (int loop = 0; loop < metaItemCount; loop++)
            {
                startPos = meta.getOffset(loop);
                // Position 0 followed by a relative seek places the stream at startPos from the
                // start, whatever was read before.
                mInputStream.Position = 0;
                mInputStream.Seek(startPos, SeekOrigin.Current);
                // An offset at end of stream produces no map entry at all, so lookups for it find
                // nothing rather than an empty block.
                if (mInputStream.Position != mInputStream.Length)
                {
                    blockSize = readInt(mInputStream);
                    // A non-positive length, or one that would push the running total of accepted
                    // blocks past the stream length, stores an empty array instead. In a 1000-byte
                    // stream, blocks of 600 and then 500 bytes keep the first and store the second
                    // as empty.
                    if (blockSize > 0 && totalBlockSize + blockSize <= mInputStream.Length)
                    {
                        totalBlockSize += blockSize;
                        byteArray = readByteArray(mInputStream, blockSize);
                    }
                    else
                    {
                        byteArray = new byte[0];
                    }

                    //To make sure we don't have duplicate offsets
                    if (!m_map.ContainsKey(startPos))
                        m_map.Add(startPos, byteArray);
                }
            }
        }

        private byte[] GetMapOffset(int offset)
        {
            return ((byte[])m_map[offset]);
        }

        /**
         * Retrieve variable length data given an offset.
         * 
         * @param offset offset of data to be retrieved
         * @return array of bytes
         */
        internal byte[] getByteArray(int offset)
        {
            byte[] result = null;
            if (offset != int.MinValue)
            {
                if (m_map.ContainsKey(offset))
                {
                    result = GetMapOffset(offset);
                }
            }
            return (result);
        }

        /**
         * Retrieve variable length data given an id.
         * 
         * @param id data identifier
         * @return array of bytes
         */
        internal byte[] getByteArray(int id, int type)
        {
            return (getByteArray(m_meta.getOffset(id, type)));
        }
        /**
         * Retrieve a Unicode string given an offset.
         * 
         * @param offset offset of data to be retrieved
         * @return string data
         */
        internal string getUnicodeString(int offset)
        {
            string result = string.Empty;

            if (offset != int.MinValue)
            {
                byte[] data = GetMapOffset(offset);

                if (data != null)
                {
                    result = MPPUtility.getUnicodeString(data);
                }
            }

            return (result);
        }

        /**
         * Retrieve a Unicode string given an offset.
         * 
         * @param offset offset of data to be retrieved
         * @return string data
         */
        internal string getUnicodeString(int offset, MPPFile file)
        {
            string result = string.Empty;

            if (offset != int.MinValue)
            {
                byte[] data = GetMapOffset(offset);

                if (data != null)
                {
                    data = (byte[])data.Clone();
                    MPPUtility.Decrypt(data);
                    result = MPPUtility.getUnicodeString(data);
                }
            }

            return (result);
        }

        /**
         * Retrieve a Unicode string given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return string data
         */
        internal string getUnicodeString2(int id, int type)
        {
            if (!getUnicodeString_.ContainsKey(type))
            { //To prevent duplicate types from starting an infinite loop  

                if (m_meta.m_table[id] == null)
                {
                    getUnicodeString_.Add(type, "");  // Blank

                }
                else if (!((ValdeTra.Support.Collections.SortedList)m_meta.m_table[id]).Contains(type))
                {
                    getUnicodeString_.Add(type, "");  //Blank                    

                }
            }

            string unicodeString = getUnicodeString(m_meta.getOffset(id, type));

            if (unicodeString == null)
                unicodeString = "";

            return (unicodeString);
        }

        /**
         * Retrieve a Unicode string given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return string data
         */
        internal string getUnicodeString(int id, int type)
        {
            return (getUnicodeString(m_meta.getOffset(id, type)));
        }

        /**
         * Retrieve a timestamp given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return timestamp
         */
        internal System.DateTime getTimestamp(int id, int type)
        {
            System.DateTime result = System.DateTime.MinValue;

            int offset = m_meta.getOffset(id, type);

            if (offset != int.MinValue)
            {
                byte[] data = GetMapOffset(offset);

                if (data != null)
                {
                    result = MPPUtility.getTimestamp(data);
                }
            }

            return (result);
        }

        /**
         * Retrieve a string given an offset.
         * 
         * @param offset offset of data to be retrieved
         * @return string data
         */
        internal string getString(int offset)
        {
            string result = null;

            if (offset != int.MinValue)
            {
                byte[] data = GetMapOffset(offset);

                if (data != null)
                {
                    result = MPPUtility.getString(data);
                }
            }

            return (result);
        }

        /**
         * Retrieve a string given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return string data
         */
        internal string getString(int id, int type)
        {
            return (getString(m_meta.getOffset(id, type)));
        }

        /**
         * Retrieve a short value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return short value
         */
        internal int getShort2(int id, int type)
        {
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue && ((byte[])m_map[offset]) != null)
            {
                return (MPPUtility.getShort(GetMapOffset(offset)));
            }
            return (0);
        }

        /**
         * Retrieve a short value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return short value
         */
        internal int getShort(int id, int type)
        {
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue && ((byte[])m_map[offset]) != null)
            {
                return (MPPUtility.getShort(GetMapOffset(offset)));
            }
            return (0);
        }

        // Helper functions for types
        internal bool m_metaContainsAnytype(ValdeTra.Support.Collections.ArrayList types)
        {
            foreach (int type in types)
            {
                if (m_meta.m_allTypes.Contains(type))
                {
                    return (true);
                }
            }
            return (false);
        }

        /**
         * Retrieve an integer value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return int value
         */
        internal int getInt2(int id, int type)
        {
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue && ((byte[])m_map[offset]) != null)
            {
                return (MPPUtility.getInt(GetMapOffset(offset)));
            }
            return (0);
        }

        /**
         * Retrieve an integer value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return int value
         */
        internal int getInt(int id, int type)
        {
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue && ((byte[])m_map[offset]) != null)
            {
                return (MPPUtility.getInt(GetMapOffset(offset)));
            }
            return (0);
        }

        /**
         * Retrieve a long value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return long value
         */
        internal long getLong(int id, int type)
        {
            long result = 0;
            int offset = m_meta.getOffset(id, type);

            if (offset != int.MinValue)
            {
                byte[] data = GetMapOffset(offset);

                if ((data != null) && (data.Length == 8))
                {
                    result = MPPUtility.getLong(data);
                }
            }

            return (result);
        }

        /**
         * Retrieve a byte array given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return byte array
         */
        internal byte[] getArray(int id, int type)
        {
            byte[] result = null;
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue)
            {
                result = GetMapOffset(offset);
            }
            return (result);
        }

        /**
     * Retrieve an array index
     * 
     * @param id offset of data to be retrieved
     * @param type offset of data to be retrieved
     * @return byte array
     */
        internal int getArrayIndex(int id, int type)
        {
            byte[] temp = null;
            int result = 0;
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue)
            {
                temp = GetMapOffset(offset);
                if (temp != null && temp.Length == 26 && temp[0] == (byte)1 && temp[1] == (byte)7)
                {
                    result = MPPUtility.getInt(temp, 2);
                }
            }
            return (result);
        }

        /**
         * Retrieve a concatenation of the byte arrays stored
         * at the location of the various types provided.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @param type2 offset of data to be retrieved
         * @return byte array
         */
        internal byte[] getArray(int id, int type, int type2)
        {
            byte[] result = null;

            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue)
            {
                result = GetMapOffset(offset);
            }

            byte[] temp = null;
            offset = m_meta.getOffset(id, type2);
            if (offset != int.MinValue)
            {
                temp = GetMapOffset(offset);
                if (temp != null)
                {
                    byte[] result2 = result == null ? new byte[0] : (byte[])result.Clone();
                    result = new byte[result2.Length + temp.Length];
                    result2.CopyTo(result, 0);
                    temp.CopyTo(result, result2.Length);
                }
            }

            return (result);
        }

        /**
     * Retrieve an array given an id and a type.
     * Utilize the lTable to lookup the ResultIndex
     * which is used to match up the actual results
     * 
     * @param id offset of data to be retrieved
     * @param type offset of data to be retrieved
     * @return byte array
     * @param LookupTable a SortedList of the actual values indexed by the Index
     */
        internal byte[] getArray(int id, int type, ValdeTra.Support.Collections.SortedList LookupTable)
        {
            byte[] result = null;
            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue)
            {
                result = GetMapOffset(offset);
                if (result != null && result.Length == 26 && result[0] == (byte)1 && result[1] == (byte)7)
                {
                    int index = MPPUtility.getInt(result, 2);
                    result = (byte[])LookupTable[index];
                }
            }
            return (result);
        }

        /**
     * Retrieve a concatenation of the byte arrays stored
     * at the location of the various types provided.
     * Utilize the lTable to lookup the ResultIndex
     * which is used to match up the actual results
     * 
     * @param id offset of data to be retrieved
     * @param type offset of data to be retrieved
     * @param type2 offset of data to be retrieved
     * @return byte array
     * 
         * @param LookupTable a SortedList of the actual values indexed by the Index
     */
        internal byte[] getArray(int id, int type, int type2, ValdeTra.Support.Collections.SortedList LookupTable)
        {
            byte[] result = null;

            int offset = m_meta.getOffset(id, type);
            if (offset != int.MinValue)
            {
                result = GetMapOffset(offset);
                if (result != null && result.Length == 26 && result[0] == (byte)1 && result[1] == (byte)7)
                {
                    int index = MPPUtility.getInt(result, 2);
                    result = (byte[])LookupTable[index];
                }
            }

            byte[] temp = null;
            offset = m_meta.getOffset(id, type2);
            if (offset != int.MinValue)
            {
                temp = GetMapOffset(offset);
                if (temp != null)
                {
                    byte[] result2 = new byte[4];
                    if (result != null)
                    {
                        result2 = (byte[])result.Clone();
                    }
                    result = new byte[result2.Length + temp.Length];
                    result2.CopyTo(result, 0);
                    temp.CopyTo(result, result2.Length);
                }
            }

            return (result);
        }

        /**
         * Retrieve a double value given an id and a type.
         * 
         * @param id offset of data to be retrieved
         * @param type offset of data to be retrieved
         * @return double value
         */
        internal double getDouble(int id, int type)
        {
            return (DoubleClass.longBitsToDouble(getLong(id, type)));
        }

        /**
         * This method is used to represent the VAR2 segment as a string, primarily
         * for debugging purposes.
         * 
         * @return string representation of data
         */
        public override string ToString()
        {
            StringWriter result = new StringWriter();

            System.Collections.Generic.IEnumerator<object> iter = (System.Collections.Generic.IEnumerator<object>)m_map.Keys.GetEnumerator();
            result.WriteLine("BEGIN Var2Data");
            while (iter.MoveNext())
            {
                int key = (int)iter.Current;
                byte[] data = GetMapOffset(key);
                result.WriteLine("   Data at offset: " + key + " size: " + data.Length);
                result.WriteLine("  " + MPPUtility.hexdump(data, true));
            }

            result.WriteLine("END Var2Data");
            result.WriteLine();

            return result.ToString();
        }

    }
}
