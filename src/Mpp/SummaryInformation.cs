/*
 * Reads and rewrites a block of string properties that follows a 48-byte prefix. After the prefix
 * comes a section: a size int, a count int, a table of (id, offset) pairs, then the values. Each
 * value has a 4-byte word, a 4-byte length and its bytes. The constructor parses ids 2 to 7 into
 * string fields. SetData rewrites ids 2 to 6 from a ProjectHeader through replaceKey, which moves
 * bytes and keeps the id-to-offset map in step with them. UpdateMapData then writes that map back
 * into the table.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
	
 sealed class SummaryInformation : MPPComponent {
        /// <summary>
        /// Property ids looked up in the table. The constructor matches the same numbers as
        /// literals, and also reads 0x7, which has no constant here.
        /// </summary>
        private const int TITLE = 0x2;
        private const int COMMENTS = 0x6;
        private const int AUTHOR = 0x4;
        private const int KEYWORDS = 0x5;
        private const int SUBJECT = 0x3;
        private string m_initialName;
        private string m_subject;
        private string m_author;
        private string m_keywords;
        private string m_comments;
        private string m_template;

        /// <summary>
        /// Replaces data with a copy whose five properties hold the project's values. The first 48
        /// bytes are kept unchanged. Everything after them is edited as one section, so every
        /// offset in map counts from the section's start, not from the start of data.
        /// </summary>
        internal static void SetData(ref byte[] data, ProjectHeader project) {
            int skip = 48;
            int pid, offset;

            SortedList map = new SortedList();
            byte[] newData = new byte[data.Length - skip];
            Array.Copy(data, skip, newData, 0, newData.Length);
            int size = MPPUtility.getInt(newData);
            int count = MPPUtility.getInt(newData, 4);
            for (int i = 0; i < count; i++) {
                pid = MPPUtility.getInt(newData, i * 8 + 8);
                offset = MPPUtility.getInt(newData, i * 8 + 12);
                // When an id appears twice in the table, only its first offset is kept.
                if (!map.Contains(pid)) map.Add(pid, offset);
            }

            // Each call may resize newData and shift later values; it updates map, so the next
            // call finds values at their moved offsets.
            replaceKey(map, ref newData, AUTHOR, project.Author);
            replaceKey(map, ref newData, COMMENTS, project.Comments);
            replaceKey(map, ref newData, TITLE, project.ProjectTab);
            replaceKey(map, ref newData, SUBJECT, project.Subject);
            replaceKey(map, ref newData, KEYWORDS, project.Keywords);

            // Puts the untouched 48-byte prefix back in front of the edited section.
            byte[] newData2 = new byte[skip + newData.Length];
            Array.Copy(data, newData2, skip);
            Array.Copy(newData, 0, newData2, skip, newData.Length);
            data = newData2;
        }
 
        /// <summary>
        /// Encodes value and puts it under key, either over the existing value or as a new value
        /// appended at the end. It then rewrites the table from map.
        /// </summary>
        private static void replaceKey(SortedList map, ref byte[] data, int key, string value)
        {
            if (map.ContainsKey(key)) {
                int offset = (int)map[key];
                // The length field sits 4 bytes after the entry's offset; the value bytes start 8
                // bytes after it.
                int oldLen = MPPUtility.getInt(data, offset + 4);
                
                byte[] r = getDataFromString(value, false, true, 4);
                int newLen = r.Length;
                
                // An old length of 8 with "Bob" gives a new length of 4 and extLen -4, so
                // everything after the value moves 4 bytes toward the start. "Anna" gives 8 and
                // extLen 0.
                int extLen = newLen - oldLen;
                byte[] newData = new byte[data.Length + extLen];
                
                // The copied prefix includes the 4-byte word before the length, so that word is
                // kept as it was.
                Array.Copy(data, newData, offset + 8);
                MPPUtility.setInt(newData, offset + 4, newLen);
                Array.Copy(r, 0, newData, offset + 8, r.Length);
                // Copies the tail that followed the old value to just after the new bytes.
                Array.Copy(data, offset + 8 + oldLen, newData, offset + 8 + r.Length, data.Length - offset - 8 - oldLen);
                
                data = newData;
                
                // Position 0 holds the section size read in SetData; it changes by the same amount
                // as the value.
                MPPUtility.IntAdd(data, 0, extLen);
                
                // Enumerates a copy so that writing new offsets into map does not disturb the
                // loop.
                SortedList tMap = new SortedList(map);
                
                foreach (KeyValuePair<object, object> entry in tMap)
                {
                    int offset2 = (int)entry.Value;
                    // Only values stored after the replaced one move. The replaced value keeps its
                    // own offset.
                    if (offset2 > offset) {
                        offset2 += extLen;
                        map[entry.Key] = offset2;
                    }
                }

            } else {
            
            	// The key is absent: a new value is appended at the section's end, with the word
            	// 30 and then the length.
            	int len = data.Length;
            	byte[] r = getDataFromString(value, false, true, 4);
            	byte[] newData = new byte[data.Length + 8 + r.Length];
                int newLen = r.Length;
                
				Array.Copy(data, newData, len);
				MPPUtility.setInt(newData, len, 30);
				MPPUtility.setInt(newData, len + 4, newLen);
				Array.Copy(r, 0, newData, len + 8, r.Length);

                // The section size grows by the 8 header bytes plus the padded value.
                MPPUtility.IntAdd(newData, 0, newData.Length - data.Length);
                
				data = newData;
				// All offsets, the new one included, rise by 8 because UpdateMapData will insert
				// one more 8-byte table entry ahead of every value.
				map.Add(key, len);
                SortedList tMap = new SortedList(map);
                
                foreach (KeyValuePair<object, object> entry in tMap)
                {
                    int offset = (int)entry.Value;
                    map[entry.Key] = offset + 8;
                }
            }
            // Runs in both branches. After an in-place replacement the count is unchanged, so
            // extLen there is 0 and only the pairs are rewritten.
            UpdateMapData(ref data, map);
        }

        /// <summary>
        /// Resizes the table to map.Count entries and rewrites it. The offsets in map must already
        /// account for the resize.
        /// </summary>
        internal static void UpdateMapData(ref byte[] data, SortedList map) {
            int oldCount = MPPUtility.getInt(data, 4);
            int newCount = map.Count;
            
            // Old count 5 and new count 6 give extLen 8. The bytes from 48 onward move to 56, and
            // the table fills 8 to 56.
            int extLen = (newCount - oldCount) * 8;
            int pos = 8 + oldCount * 8;
            
            byte[] newData = new byte[data.Length + extLen];
            
            // Only the size and count are copied; the old table area is left blank because the
            // loop below writes it.
            Array.Copy(data, newData, 8);
            Array.Copy(data, pos, newData, pos + extLen, data.Length - pos);
            
            data = newData;
            MPPUtility.IntAdd(data, 0, extLen);
            MPPUtility.setInt(data, 4, newCount);
            
            pos = 8;
            // Pairs are written in map's enumeration order.
            foreach (KeyValuePair<object, object> entry in map)
            {
                MPPUtility.setInt(data, pos, (int)entry.Key);
                MPPUtility.setInt(data, pos + 4, (int)entry.Value);
                pos += 8;
            }
        }

        /// <summary>
        /// Encodes value as 1 or 2 bytes per character, adds an optional terminator, and pads the
        /// result to a multiple of align. A null value is treated as empty.
        /// </summary>
        internal static byte[] getDataFromString(string value, Boolean isUnicode, Boolean isNullTerminated, int align)
        {
            if (value == null) {
                value = string.Empty;
            }
            int dataIncrement = isUnicode ? 2 : 1;
            
            int blockLen = value.Length * dataIncrement + (isNullTerminated ? dataIncrement : 0);
            // "Anna" with a terminator gives 5 bytes, rounded up to 8 for align 4; "Bob" gives 4,
            // which stays 4.
            blockLen = ((blockLen % align) != 0 ? ((blockLen / align) + 1) * align : blockLen);
            
            byte[] result = new byte[blockLen];
            
            for (int i = 0; i < value.Length; i++)
            {
            	// In 2-byte mode only the low byte of each slot is set, and the high byte stays
            	// zero.
            	int a = value[i];

                // One byte a character: a character beyond Latin-1 is written as '?'.
                result[i * dataIncrement] = (byte)(a > 0xFF ? '?' : a);
            }
            // The terminator and padding are the zero bytes left from allocation.
            return result;
        }

        internal string InitialName {
        	get {return m_initialName; }
        }

        internal string Subject {
        	get {return m_subject; }
        }

        internal string Author {
        	get {return m_author; }
        }

        internal string Keywords {
        	get {return m_keywords; }
        }

        internal string Comments {
        	get {return m_comments; }
        }

        internal string Template {
        	get {return m_template; }
        }
        private string m_lastSavedBy = "";
		internal string LastSavedBy {
        	get {return m_lastSavedBy; }
        }
        
        private string m_revisionNumber = "";
		internal string RevisionNumber {
        	get {return m_revisionNumber; }
        }
        private string m_type = "";
		internal string Type {
        	get {return m_type; }
        }

        /// <summary>
        /// Throws unless the 8-byte value header plus len bytes fit between offset and the end of
        /// data.
        /// </summary>
        private static void checkBlock(byte[] data, int offset, int len) {
            if (offset < 0 || len < 0 || len > data.Length - offset - 8)
                throw new ArgumentOutOfRangeException("len");
        }

        /// <summary>
        /// Parses the section after the stream's first 48 bytes and loads ids 2 to 7 into string
        /// fields. Ids that are missing leave their field null.
        /// </summary>
        internal SummaryInformation(Stream mInputStream) {
        	
			int skip = 48;
            int pid, offset, len;
            
            SortedList map = new SortedList();
            byte[] inputData = new byte[mInputStream.Length - skip];
            mInputStream.Seek(skip, SeekOrigin.Begin);
            mInputStream.Read(inputData, 0, inputData.Length);
            int count = MPPUtility.getInt(inputData, 4);
            for (int i = 0; i < count; i++) {
                pid = MPPUtility.getInt(inputData, i * 8 + 8);
                offset = MPPUtility.getInt(inputData, i * 8 + 12);
                if (!map.Contains(pid)) map.Add(pid, offset);

            }

            // Id 2 fills the initial name, while SetData writes project.ProjectTab under the same
            // id.
            if (map.Contains(0x2))
            {
                offset = (int)map[0x2];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                // The extra zero byte follows the value even when the stored bytes have no
                // terminator.
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len);
                m_initialName = MPPUtility.getString(raw);
            }
            
            if (map.Contains(0x3))
            {
                offset = (int)map[0x3];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len); //In pid = 3, the length the data might be only 1. Need to check the format of field with PT_UNICODE1252 and one character.
                m_subject = MPPUtility.getString(raw);
            }
            
            if (map.Contains(0x4))
            {
                offset = (int)map[0x4];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len);
                m_author = MPPUtility.getString(raw);
            }
            
            if (map.Contains(0x5))
            {
                offset = (int)map[0x5];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len);
                m_keywords = MPPUtility.getString(raw);
            }

            if (map.Contains(0x6))
            {
                offset = (int)map[0x6];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len);
                m_comments = MPPUtility.getString(raw);
            }
            
            // Id 7 is only read here and SetData never writes it.
            if (map.Contains(0x7))
            {
                offset = (int)map[0x7];
                len = MPPUtility.getInt(inputData, offset + 4);
                checkBlock(inputData, offset, len);
                byte[] raw = new byte[len + 1];
                raw[len] = 0;
                Array.Copy(inputData, offset + 8, raw, 0, len);
                m_template = MPPUtility.getString(raw);
            }
		}
    } // class SummaryInformation
}
