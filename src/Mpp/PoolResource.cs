/*
 * Holds a pool entry with name, email and a selection flag, and packs and unpacks a keyed binary
 * block. KeyList places the keys of several items in one sorted uid space (uid = id + KeyStep ×
 * item index). GetData writes them as a table of 16-bit offsets and uids followed by each key's
 * bytes. SetData reads such a block back and must run SetKeys before SetItems, because the item
 * count lives in key 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace ValdeTra.Mpp {
    public class PoolResource {

        public string Name { get; set; }

        public string Email { get; set; }

        public bool Selected { get; set; }

        public PoolResource() { }

        public PoolResource(string name, string email, bool selected = true) {
            // Null or whitespace-only input becomes an empty string; other input is trimmed, so "
            // x " is stored as "x".
            this.Name = string.IsNullOrWhiteSpace(name) ? string.Empty : name.Trim();
            this.Email = string.IsNullOrWhiteSpace(email) ? string.Empty : email.Trim();
            this.Selected = selected;
        }
    }
}
namespace ValdeTra.Mpp {

public class KeyList
	{
		
		public int Length;
		public int Count;
		/// <summary>
		/// Sorted by uid, so GetData and SetItems walk the keys in ascending uid order and header
		/// key 0 comes first.
		/// </summary>
		public SortedDictionary<int,Key> Keys;
		public int ItemsCount;
		public int KeyStep;

		public byte[] data;
		public List<Key>[] Items;
		
		public KeyList(int keyStep)
		{
			KeyStep = keyStep;
			Keys = new SortedDictionary<int,Key>();
		}
		
		public void AddItem(List<Key> item)
		{
			// Each item gets its own uid band: with KeyStep 100, the third item (ItemsCount 2)
			// maps id 16 to uid 216; a repeated uid makes Add throw.
			int itemStep = KeyStep * ItemsCount;
			foreach (Key key in item)
			{
				key.uid = key.id + itemStep;
				Keys.Add(key.uid, key); 
			}
			ItemsCount++;
		}
		
		public byte[] GetData()
		{
			List<byte[]> dat = new List<byte[]>();
			int offset;
			int pos;
			
			int step = 4;
			// An earlier header is dropped so a new one holding the current ItemsCount can be
			// added; count includes that header.
			Keys.Remove(0);
			int count = Keys.Count + 1;
			
			// Layout is a 4-byte total length, a 4-byte key count, then 4 bytes per key; four keys
			// plus the header give 8 + 5 × 4 = 28, so the header's data starts at 28.
			byte[] data2 = new byte[8 + count * step];
			offset = data2.Length;
			pos = 4;
			
			MPPUtility.setInt(data2, pos, count);
			pos += 4;
			
			dat.Add(data2);
			Key header = new Key(0, offset);
			Keys.Add(header.uid, header);
			header.data = new byte[4];
			MPPUtility.setInt(header.data, 0, ItemsCount);
			
			foreach (Key key in Keys.Values)
			{
				key.offset = offset;
				
				// Offsets and uids are cut to 16 bits; Key.SetData widens a wrapped end offset
				// when reading back.
				MPPUtility.setShort(data2, pos, (short)key.offset);
				pos += 2;
				MPPUtility.setShort(data2, pos, (short)key.uid);
				pos += 2;
				
				dat.Add(key.data);
				offset += key.data.Length;
			}
			
			data = dat.SelectMany(t => t).ToArray<byte>();
			MPPUtility.setInt(data, 0, data.Length);

			return data;
		}
		
		internal bool TestGetData()
		{
			KeyList newList = new KeyList(KeyStep);
			for(int count=0;count<Items.Length;count++)
			{
				newList.AddItem(Items[count]);
			}
			
			// Needs Items and data from an earlier SetData; true when rebuilding from Items gives
			// the same bytes.
			return (System.Linq.Enumerable.SequenceEqual<byte>(data, newList.GetData()));
		}

		internal void SetData(byte[] source)
		{
			data = source;
			
			this.SetKeys();
			this.SetItems();
		}
		
		internal void SetItems()
		{
			ItemsCount = MPPUtility.getInt(Keys[0].data);
			this.Items = new List<Key>[ItemsCount];
			for (int count = 0; count < ItemsCount; count++)
			{
				Items[count] = new List<Key>();
			}
			
			int uid1=0, uid2, block=0;
			
			foreach (Key key in this.Keys.Values)
			{
				if (key.uid != 0)
				{
					// A new quotient starts the next block: with KeyStep 100, uids 8, 16, 108 give
					// blocks 0, 0, 1 and ids 8, 16, 8; blocks advance by one per change, not by
					// the quotient's value.
					uid2 = (key.uid / this.KeyStep);
					key.id = (key.uid % KeyStep);
					if (uid2 != uid1)
					{
						uid1 = uid2;
						block += 1;
					}
					Items[block].Add(key);
				}
			}
		}
		
		internal void SetKeys()
		{
			int len;
			int size;
			int uid;
			
			Key Key2 = null;
			Length = MPPUtility.getInt(data, 0);
			Count = MPPUtility.getInt(data, 4);
			size = Length;
			
			for(int count=0;count<Count;count++)
			{
				// A key's bytes end where the next key's begin, so each key is filled once the
				// next offset is read; the last key ends at the total Length.
				len = MPPUtility.getShort(data, 8 + (count * 4));
				if (Key2 != null) Key2.SetData(data, len);
				
				uid = MPPUtility.getShort(data, 10 + (count * 4)); 
				Key2 = new Key(uid, len);
				Keys.Add(uid, Key2);
			}
			Key2.SetData(data, size);
		}

		public class Key
		{
			public int offset;
			public int uid;
			public int id;
			public byte[] data;
			public int size;

			public Key() { }

			public Key(int Id, int Offset)
			{
				uid = Id;
				offset = Offset;
			}
			
			public void SetData(byte[] source, int endOffset)
			{
				// Offsets are 16-bit, so an end below the start is taken as wrapped: start 65000
				// with stored end 200 gives 65736 and size 736.
				if (endOffset < offset) endOffset += 65536;//area after Items 
				size = endOffset - offset;
				if (offset < 0 || size < 0 || size > source.Length - offset)
					throw new ArgumentOutOfRangeException("endOffset");
				data = new byte[size];
				Array.Copy(source, offset, data, 0, size); 
			}
		}
	}
}
