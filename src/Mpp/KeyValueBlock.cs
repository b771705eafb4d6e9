/*
 * Parses a binary block into a fixed header and a map of keyed entries, lets derived classes read
 * and replace entry values, and writes the result back out. GetOldData has to run first because it
 * creates the map and the header the other methods use. SetKey keeps each entry's size and the
 * header's data size in step, and SetNewData serializes from those values. Test compares the
 * rebuilt bytes with the bytes originally parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.Mpp
{
	public class KeyValueBlock
	{
		internal class Key
		{
			internal int size;
			internal int id;
			internal int type;
			internal byte[] value;
		}
		internal class Header
		{
			internal int id;
			internal int data_size;
			internal int length;
			internal int keys_count;
		}

		private Dictionary<int , Key> map;
		internal Header header;
		internal byte[] old_data;
		internal byte[] new_data;

		protected void GetOldData(byte[] data)
		{
			map = new Dictionary<int, Key>();
			old_data = data;
			header = new Header();
			
			header.data_size = MPPUtility.getInt(data,0);			
			header.id = MPPUtility.getInt(data,12);			
			header.keys_count =  MPPUtility.getInt(data,16);
			// The header takes 20 bytes. The data size is at offset 0, the id at 12 and the key
			// count at 16, so entries start at offset 20.
			header.length = 12 + 4 * 2;
			int index = header.length;
			while(index < data.Length - 12) //last block has no key
			{
				Key key = new Key();
				key.size = MPPUtility.getInt(data,index);
				key.id = MPPUtility.getInt(data,index + 4);
				key.type= MPPUtility.getInt(data,index + 8);
				int block_size = key.size;
				// Values are padded to an even length and follow a 12-byte entry header. For
				// example, size 5 stores 6 value bytes in an 18-byte entry.
				if(block_size % 2 == 1) block_size++;
				block_size += 4 * 3;
				// An entry that would run past the end of the data stops parsing; it and anything
				// after it are dropped.
				if(index + block_size > data.Length) break;
				key.value = new byte[block_size - 4 * 3];
				Array.Copy(data, index + 4 * 3, key.value, 0, key.value.Length);
				index += block_size;
				// When an id appears twice, the first entry is kept. The later duplicate is
				// skipped, but the index still moves past it.
				if(!map.ContainsKey(key.id)) map.Add(key.id, key);
			}
		}
		protected void SetNewData()
		{
			int index = 0;
			new_data = new byte[header.data_size + 4]; //+ 4 for the file to have the correct length
			MPPUtility.setInt(new_data,index,header.data_size);
			index+=4;
			// The words at offsets 4 and 8 are rebuilt from data_size; GetOldData never reads
			// them.
			MPPUtility.setInt(new_data,index,header.data_size - 4);
			index+=4;
			MPPUtility.setInt(new_data,index,header.data_size - 4);
			index+=4;
			MPPUtility.setInt(new_data,index,header.id);
			index+=4;
			MPPUtility.setInt(new_data,index,header.keys_count);
			index+=4;
			foreach(Key key in map.Values)
			{
				MPPUtility.setInt(new_data,index,key.size);
				index+=4;
				MPPUtility.setInt(new_data,index,key.id);
				index+=4;
				MPPUtility.setInt(new_data,index,key.type);
				index+=4;
				Array.Copy(key.value, 0, new_data, index, key.value.Length);
				index += key.value.Length;
			}
		}

		protected void SetKey(int id, byte[] new_value)
		{
			Key key = map[id];
			// The size change is applied to both the entry and the header. Example: replacing a
			// 6-byte value with 10 bytes adds 4 to each. An id missing from the map throws from
			// the dictionary lookup.
			Int32 diff = new_value.Length - key.value.Length;
			key.size+=diff;
			key.value = new_value;
			header.data_size+=diff;
		}

		protected byte[] GetKey(int id)
		{
			return  map[id].value;
		}

		internal Boolean Test()
		{
			return old_data.Length == new_data.Length && new_data.SequenceEqual(old_data);
		}
	}
}
