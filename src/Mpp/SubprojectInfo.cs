/*
 * Describes one subproject tied to a task: absolute and relative paths in long and 8.3 short form,
 * task UID, type flags and an optional cloud link. Two sets of fields coexist: the m* fields
 * filled by the five-argument SetValue, and the newer fields read and written as four keyed byte
 * blocks through SetValue, GetValue and GetKeys for use with KeyList. convert bridges them, either
 * copying the newer fields into the m* fields or rebuilding the paths from mSubprojectPath, and
 * sets newModel. Relative paths are kept with a leading backslash.
 */
using System;
using System.Linq;
using ValdeTra.Mpp;
using ValdeTra.Support.Collections;
using System.Collections.Generic;

namespace ValdeTra.Mpp {

	public class SubprojectInfo : IComparable
	{
		
		/// <summary>
		/// These are the key ids of the four blocks, and GetKeys lists the same values in hex;
		/// PATH_REL is also the byte offset of the long text inside a path block.
		/// </summary>
		internal const int ITEM_TYPE = 8;
		internal const int TASK_UID = 16;
		internal const int PATH_ABS = 32;
		internal const int PATH_REL = 56;
		
		/// <summary>
		/// Bit flags tested by IsType; zero counts as deleted.
		/// </summary>
		internal int ProjectType = 0;
		
		// normally, they should all same as top4 of 8 sets of path, if the path is short than 8 name + ext
		// the top 4 should be exactly same as each other
		internal string ShortPathAbs = null; // 8.3 Naming structure, 12 (including \) + ext chars, must transform from/to Unicode Absolute Path
		internal string ShortPathRel = null; // 8.3 Naming structure, 12 chars, remove parent path from Unicode Path
		public string LongPathRel = null;
		public string LongPathAbs = null; // this is from UTF-16 or UTF-8 Path
		public string CloudPath;
		public string CloudFileId;
		
		internal int TaskUID = 0;
		/// <summary>
		/// Once set, the newer fields are used; convert and SetLocalPath branch on it.
		/// </summary>
		internal bool newModel = false;
		public ValdeTra.Mpp.MPPFile file = null; // public so that the parent model can be saved and restored
		public ValdeTra.Mpp.MPPFile  subFile= null;
		public System.IO.Stream stream = null;
		internal bool validated = false;
		
        public string mParentProjectLocal = null;
        public string mParentProject = null;
        public string mSubprojectPath = null;
        
        private int mID = 0;
        
        public bool fileExists = false;
        public string mLocalPath = null;
        public string mRelativePath = null;
        public string mPath = null;
        private byte mType = 0;
        private int mTaskId = -1;
        private string mBrowsePath = null;

        public bool IsFromCloud {
            get {
                return !string.IsNullOrEmpty(CloudPath);
            }
        }

        /// <summary>
        /// A cloud location is preferred over the local absolute path.
        /// </summary>
        public string VisiblePath {
            get {
                if (!string.IsNullOrEmpty(this.CloudPath))
                    return this.CloudPath;
                return this.LongPathAbs;
            }
        }

        internal bool IsType(SubprojectsTypes type) {
            return 0 != (ProjectType & (int)type);
        }

        internal bool IsDeleted() {
            return ProjectType == 0;
        }

		public SubprojectInfo() { }

		public SubprojectInfo(MPPFile mppFile, string longPathAbs, int taskUID) {
			file = mppFile;
			this.newModel = true;
			this.TaskUID = taskUID;
            this.ProjectType = 1;
			this.LongPathAbs = longPathAbs;

			//8.3 Naming structure, 12 (including "\") + ext chars 
			this.ShortPathAbs = ConvertToShort(this.LongPathAbs);  // from Unicode Long To Short
			this.LongPathRel = ConvertToRel(this.LongPathAbs, file.ProjectPath);
			if (!this.LongPathRel.StartsWith("\\"))
				this.LongPathRel = "\\" + this.LongPathRel;

			this.ShortPathRel = ConvertToShort(this.LongPathRel);
			if (!this.ShortPathRel.StartsWith("\\"))
				this.ShortPathRel = "\\" + this.ShortPathRel;

			// Registers in the parent's table by task UID; ID is the table size after adding, so
			// the first subproject gets 1.
			file.SubProjectsInfo.Add(taskUID, this);
			ID = file.SubProjectsInfo.Count;
			// With newModel set, convert copies the newer fields into the m* fields.
			this.convert(file);
		}

		public void SetLocalPath(string path, MPPFile master=null, bool usePath = false) {
			// With a master file, only a record not yet converted adopts it; one already converted
			// returns without touching its paths.
			if (master != null) {
				if (!this.newModel) {
					this.file = master; // remember the file again
					this.newModel = true;
				}
				else return;
			}

			this.LongPathAbs = path;

			//8.3 Naming structure, 12 (including "\") + ext chars 
			this.ShortPathAbs = ConvertToShort(this.LongPathAbs);  // from Unicode Long To Short
			// usePath takes the parent's Path instead of its ProjectPath as the base of the
			// relative path.
			this.LongPathRel = ConvertToRel(this.LongPathAbs, usePath ? file.Path : file.ProjectPath);
			if (!this.LongPathRel.StartsWith("\\"))
				this.LongPathRel = "\\" + this.LongPathRel;

			this.ShortPathRel = ConvertToShort(this.LongPathRel);
			if (!this.ShortPathRel.StartsWith("\\"))
				this.ShortPathRel = "\\" + this.ShortPathRel;

			this.convert(file);
		}

		public void SetLink(ValdeTra.Mpp.Task task) {
			SetLink(task.HyperlinkHref);
		}

		public void SetLink(string link) {
			this.CloudPath = link;
			// The id is what follows the last slash, so "a/b/c1" gives "c1"; a link without a
			// slash gives an empty id.
			this.CloudFileId = (link.Contains("/")) ? link.Substring(link.LastIndexOf("/") + 1) : string.Empty;
		}

		public void convert(MPPFile _file) {
			this.file = _file;
			if (this.newModel) {
				// Only missing relative forms are filled; with an empty base, ConvertToRel keeps
				// the whole absolute path.
				if (this.LongPathRel == null)
					this.LongPathRel = this.ConvertToRel(this.LongPathAbs, "");

				if (this.ShortPathRel == null)
					this.ShortPathRel = this.ConvertToShort(this.LongPathRel);

				if (!this.LongPathRel.StartsWith("\\"))
					this.LongPathRel = "\\" + this.LongPathRel;

				if (!this.ShortPathRel.StartsWith("\\"))
					this.ShortPathRel = "\\" + this.ShortPathRel;

                // The m* fields mirror the newer ones so TaskUniqueId, SubProjectPath and
                // CompareTo see the same values.
                this.mType = (byte)this.ProjectType;
                this.mTaskId = this.TaskUID;
                this.mSubprojectPath = this.LongPathAbs;
                this.mLocalPath = this.LongPathAbs;
                this.mParentProject = this.file.Path;
                this.mParentProjectLocal = this.file.ProjectPath;
			}
			else {
				// Otherwise all four paths are rebuilt from mSubprojectPath, treating null as
				// empty.
				this.newModel = true;
				if (this.mSubprojectPath == null)
					this.mSubprojectPath = "";

				this.LongPathAbs = this.mSubprojectPath;

				//8.3 Naming structure, 12 (including "\") + ext chars 
				this.ShortPathAbs = ConvertToShort(this.LongPathAbs);  // from Unicode Long To Short
				this.LongPathRel = ConvertToRel(this.LongPathAbs, file.ProjectPath);
				this.ShortPathRel = ConvertToShort(this.LongPathRel);

				if (!this.LongPathRel.StartsWith("\\"))
					this.LongPathRel = "\\" + this.LongPathRel;

				if (!this.ShortPathRel.StartsWith("\\"))
					this.ShortPathRel = "\\" + this.ShortPathRel;
			}
		}

		private string ConvertToRel(string path, string local) {
			if (path.Length < 4) return path;
			if (path.StartsWith(@"\\")) return path;
			string rel = "";
			// The base is cut to its folder with trailing backslash: base "C:\P\M.mpp" gives
			// "C:\P\", so "C:\P\S\A.mpp" becomes "S\A.mpp", while "D:\X\A.mpp" becomes "A.mpp".
			if (local.Contains(@"\"))
				local = local.Substring(0, local.LastIndexOf(@"\") + 1);
			if (path.StartsWith(local))
				rel = path.Substring(local.Length);
			else
				rel = path.Substring(path.LastIndexOf(@"\") + 1);
			return rel;
		}

		private string ConvertToShort(string path) {
			if (path.Length < 4) return path;
			string res = "";
			try {
				string Slash = @"\";        //92
				// The last four characters are taken as the extension and put back unchanged; a
				// UNC start becomes "C:", a single leading backslash is dropped and a drive letter
				// is kept.
				string Ext = path.Substring(path.Length - 4);
				path = path.Substring(0, path.Length - 4);
				if (path.StartsWith(@"\\")) {    //network
					res = "C:";
					path = path.Substring(2);
				}
				else if (path.StartsWith(@"\")) { //local
					res = "";
					path = path.Substring(1);
				}
				else if (path.Substring(1, 1) == @":") {    //Disk
					res = path.Substring(0, 2);
					path = path.Substring(3);
				}
				// Each segment is shortened, so "C:\Program Files\Sub.mpp" gives
				// "C:\PROGRA~1\Sub.mpp".
				string[] array = path.Split(Slash.ToCharArray());
				for (int count = 0; count < array.Length; count++) {
					res += Slash;
					res += this.ConvertTo8(array[count]);
				}
				res += Ext;
			}
			catch {
				// On any exception the result is the path as trimmed so far, without its
				// extension.
				res = path;
			}
			return res;
		}

		private string ConvertTo8(string longString) {
			string fileString, prefixString;
			fileString = longString;
			//  If there is one or more spaces within the first six characters of the 
			//  long filename (not counting leading spaces), then the short filename 
			//  is made of the first six non-space characters in uppercase, plus the 
			//  sequence "~1". 
			if (longString.Contains(" ")) {
				prefixString = longString.Replace(" ", "");
				prefixString = prefixString.ToUpper();    //In uppercase.
				if (prefixString.Length < 6)
					prefixString += "70AA";
				fileString = prefixString.Substring(0, 6) + "~1";
			}
			else if (longString.Length > 8)
			{
				// A segment with no spaces and over eight characters keeps its first six,
				// uppercased, plus "~1"; shorter ones pass with their case kept.
				fileString = longString.ToUpper().Substring(0, 6) + "~1";
			}
			return fileString;
		}

		internal void SetValue(int type, byte[] data) {
			switch (type) {
				case ITEM_TYPE:
					// The type byte sits at 0x10, where GetValue writes it.
					ProjectType = data[0x10];
					newModel = true;
					break;
				case TASK_UID:
					this.TaskUID = MPPUtility.getInt(data);
					break;
				case PATH_ABS:
					GetPath(data, out ShortPathAbs, out LongPathAbs);
					break;
				case PATH_REL:
					GetPath(data, out ShortPathRel, out LongPathRel);
					break;
			}
		}

		private void GetPath(byte[] data, out string shortPath, out string longPath) {
			// The int at 18 is the short path length including its terminator; the long-path
			// fields that follow shift by it, as in GetPathData.
			int pos = MPPUtility.getInt(data, 18);
			shortPath = MPPUtility.getString(data, 22); //mLocalPath;
			// A zero long-path size means no Unicode form was stored, so the short path is used
			// for both.
			if (MPPUtility.getInt(data, 46 + pos) > 0) {
				int len = MPPUtility.getInt(data, 50 + pos);
				longPath = MPPUtility.getUnicodeString(data, PATH_REL + pos, len);
			}
			else longPath = shortPath;
		}

		internal byte[] GetValue(int type) {
			byte[] data = new byte[0];
			switch (type) {
				case ITEM_TYPE:
					data = new byte[20];
					// TASK_UID is 16, the byte SetValue reads back as the type.
					data[TASK_UID] = (byte)(ProjectType);
					data[18] = 0x01;//is relative
					break;
				case TASK_UID:
					data = new byte[8];
					MPPUtility.setInt(data, 0, TaskUID);
					break;
				case PATH_ABS:
					data = this.GetPathData(ShortPathAbs, LongPathAbs);
					break;
				case PATH_REL:
					data = this.GetPathData(ShortPathRel, LongPathRel, true);
					break;
			}
			return data;
		}

		private byte[] GetPathData(string shortPath, string longPath, bool rel = false) {
			// Two 8-character paths give shortLen 9 and len 16 (two bytes per char), an 81-byte
			// block with the long text at 56 + 9 = 65; lenExt adds the 4-byte length and the
			// 2-byte field before the text.
			int shortLen = shortPath.Length + 1;
			int len = longPath.Length * 2;
			int lenExt = len + 6;
			byte[] data = new byte[PATH_REL + shortLen + len];
			MPPUtility.setInt(data, 0, 0x00000303);
			MPPUtility.setInt(data, 8, 0xC0);
			MPPUtility.setByte(data, 15, 0x46);
			if (rel) MPPUtility.setByte(data, 16, 0x01);
			MPPUtility.setInt(data, 18, shortLen);
			MPPUtility.setString(data, 22, shortPath);
			MPPUtility.setInt(data, 22 + shortLen, -559022081);
			MPPUtility.setInt(data, 46 + shortLen, lenExt);
			MPPUtility.setInt(data, 50 + shortLen, len);
			MPPUtility.setShort(data, 54 + shortLen, 0x03);
			MPPUtility.setUnicodeString(data, PATH_REL + shortLen, longPath, len);
			
			return data;
		}
		
		internal List<KeyList.Key> GetKeys() {
			List<KeyList.Key> keys = new List<KeyList.Key>();
			List<int> ids = new List<int>();
			
			ids.Add(0x08);
			ids.Add(0x10);
			ids.Add(0x20);
			ids.Add(0x38);
			
			KeyList.Key key;
			
			foreach (int id in ids)
			{
				key = new KeyList.Key();
				key.id = id;
				// uid is left unset; KeyList.AddItem derives it from id and the item's position.
				key.data = GetValue(key.id);
				keys.Add(key);
			}
			return keys;
		}
		
		internal bool TestGetKeys(List<KeyList.Key> item)
		{
			bool res = true;
			// Every key must equal its regenerated bytes; an empty list gives true.
			foreach (KeyList.Key key in item) {
				res &= CompareArray(key.data, GetValue(key.id));
			}
			return res;
		}
		
		internal bool CompareArray(byte[] source, byte[] dest)
		{
			if (source.Length != dest.Length)
				return false;
			for(int count=0;count<source.Length; count++)
			{
				if (source[count] != dest[count])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Fills the m* fields from a record at offset. Type 1 must come before type 4, since a
		/// zero mType skips reading the path, and type 3 takes the task id only when bit 8 of mType
		/// is set.
		/// </summary>
		internal void SetValue(int type, int offset, byte[] data, string ParentProject, string ParentProjectLocal) {
			switch (type) {
				case 0x0001:
					mType = data[offset + 0x10];
					break;
				case 0x0002:
					mTaskId = MPPUtility.getInt(data, offset);
					break;
				case 0x0003:
					if (((this.Type) & 8) != 0)
						mTaskId = MPPUtility.getInt(data, offset);
					break;
				case 0x0004:
					if (mType == 0) break;
					try {
						mParentProject = ParentProject;
						mParentProjectLocal = ParentProjectLocal;
						this.mSubprojectPath = MPPUtility.getString(data, offset + 0x16);
						// A "~" marks an 8.3 short path; the Unicode long path lies past it, after
						// a 4-byte item length, a 4-byte byte count and two more bytes.
						if (this.mSubprojectPath.IndexOf("~") >= 0) {
							int pos = offset + 0x16 + this.mSubprojectPath.Length + 0x19;
							int itemLen = MPPUtility.getInt(data, pos);
							pos += 4;
							int len = MPPUtility.getInt(data, pos);
							pos += 6;
							if (len < 0 || pos < 0 || len > data.Length - pos)
								throw new ArgumentOutOfRangeException("len");
							byte[] raw = new byte[len];
							MPPUtility.getByteArray(data, pos, len, raw, 0);
							this.mSubprojectPath = MPPUtility.getMyUnicodeString(raw, 0);
						}
					}
					catch {
						this.mSubprojectPath = "";
						this.mLocalPath = "";
						this.fileExists = false;
					}
					break;
			}
		}

		public int TaskUniqueId {
			// Returns mTaskId, which equals TaskUID only after convert runs with newModel already
			// set.
			get {return mTaskId;}
			set {mTaskId = value;}
		}
		
		public bool Exists {
			get {return fileExists;}
			set {fileExists = value;}
		}
		
		internal byte Type {
			get {return mType;}
			set {mType = value;}
		}
		
		public string SubProjectPath {
			get {return mSubprojectPath;}
			set {mSubprojectPath = value;}
		}
		
		public string SubProjectRelativePath {
			get {return mRelativePath;}
			set {mRelativePath = value;}
		}
		
		public string SubProjectLocalPath {
			get {return mLocalPath;}
			set {mLocalPath = value;}
		}
		
		public int ID {
			get {return mID;}
			set {mID = value;}
		}
		
		public string BrowsePath {
			get {return mSubprojectPath;}
		}
		#region IComparable Members

		public int CompareTo(object obj)
		{
			// Orders by task unique id through subtraction; obj must be a SubprojectInfo or the
			// cast throws.
			return this.TaskUniqueId - ((SubprojectInfo)obj).TaskUniqueId;
		}
		#endregion
	}
}
