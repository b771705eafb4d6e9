/*
 * Keeps a project's sprints in a SortedDictionary keyed by each sprint's Index, so the indexer,
 * iteration and ElementAt all follow Index order. GetByUniqueId and ManageSprints fill the list on
 * demand: an empty or reset list gets a placeholder with Index 0 and UniqueId 1, ManageSprints
 * adds three two-week defaults when one sprint is present, then appends more until the last sprint
 * reaches a reference date. SetData serializes the list into four byte streams under the
 * TBkndSprint directory of the parent file. Writers treat the sprint with UniqueId 1 as having no
 * dates.
 */
namespace ValdeTra.src.mpp.Agile {

    /**
     * This class represents the sprints in a project file.
     */
    using System;
    using System.Linq;
    using ValdeTra.Mpp;

    public sealed class Sprints{
        public readonly MPPFile ParentFile;

        /// <summary>
        /// Each key must equal its sprint's Index; Remove re-keys by sprint.Index and SetData walks
        /// values in key order.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<int, Sprint> sprints = new System.Collections.Generic.SortedDictionary<int, Sprint>();

        public int Count { get { return sprints.Count; } }
        /// <summary>
        /// Looks up by Index key, not by position; a missing key throws KeyNotFoundException,
        /// whereas GetByUniqueId returns null.
        /// </summary>
        public Sprint this[int sprintIndex]
        {
            get {
               return this.sprints[sprintIndex];
            }
        }

        /// <summary>
        /// Starts empty; the placeholder and default sprints are added only later, by GetByUniqueId
        /// or ManageSprints.
        /// </summary>
        internal Sprints(MPPFile parentFile){
            this.ParentFile = parentFile;
            this.Clear();

        }

        /// <summary>
        /// Removing an absent key still shifts every sprint above it down by one, while UniqueId
        /// values are left unchanged.
        /// </summary>
        public void Remove(int index){
            sprints.Remove(index);
            // Index is the sprint's position in the list, so the sprints after it move up one.
            foreach(Sprint sprint in sprints.Values.Where(x => x.Index > index).ToList()){
                sprints.Remove(sprint.Index);
                sprint.Index--;
                sprints.Add(sprint.Index, sprint);
            }
        }

        public void Clear(){
          sprints.Clear();
        }

        /// <summary>
        /// Duration value given to every generated sprint; the placeholder uses zero instead.
        /// </summary>
        private const int DefaultDuration = 201600;

        /// <summary>
        /// Adds keys 1, 2 and 3 with UniqueIds 2, 3 and 4, each spanning fourteen calendar days
        /// from the default start time on its first day to the default end time on its last, the
        /// next starting the following day. Example: a project starting on day 1 gives days 1–14,
        /// 15–28 and 29–42. Keys 1 to 3 must be free, or Add throws.
        /// </summary>
        private void AddDefaultSprints(System.Collections.Generic.SortedDictionary<int, Sprint> sprintsList){
            // Create a set of three default sprints
            System.TimeSpan defaultStartTime = new TimeSpan(ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Hour,ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Minute,0);
            // Both default times keep only hour and minute; seconds become zero.
            System.TimeSpan defaultEndTime = new TimeSpan(ParentFile.DateTimeSettings.DefaultEndTimeAsDate.Hour,ParentFile.DateTimeSettings.DefaultEndTimeAsDate.Minute,0);
            System.TimeSpan twoWeeks = new System.TimeSpan(13,0,0,0); //one less day, we will be adding that back in
            System.TimeSpan oneDay = new System.TimeSpan(1,0,0,0);
            // Only the date part of the project start is used, so its time of day is replaced by
            // the default start time.
            System.DateTime start = ParentFile.ProjectHeader.StartDate.Date + defaultStartTime;
            System.DateTime finish = start.Date + twoWeeks + defaultEndTime;
            sprintsList.Add(1, new Sprint(1, 2,string.Format(ParentFile.Lang.HPVDictionary["kAgileSprint"].ToString(), 1), new MPPDate(this.ParentFile, start), new MPPDate(this.ParentFile, finish), new MPPDuration(this.ParentFile, DefaultDuration, FIXED_META_ITEM_SIZE)));
            start = finish.Date + oneDay + defaultStartTime;
            finish = start.Date + twoWeeks + defaultEndTime;
            sprintsList.Add(2,new Sprint(2, 3, string.Format(ParentFile.Lang.HPVDictionary["kAgileSprint"].ToString(), 2), new MPPDate(this.ParentFile, start), new MPPDate(this.ParentFile, finish), new MPPDuration(this.ParentFile, DefaultDuration, FIXED_META_ITEM_SIZE)));
            start = finish.Date + oneDay + defaultStartTime;
            finish = start.Date + twoWeeks + defaultEndTime;
            sprintsList.Add(3,new Sprint(3, 4, string.Format(ParentFile.Lang.HPVDictionary["kAgileSprint"].ToString(), 3), new MPPDate(this.ParentFile, start), new MPPDate(this.ParentFile, finish), new MPPDuration(this.ParentFile, DefaultDuration, FIXED_META_ITEM_SIZE)));
        }

        /// <summary>
        /// Discards every sprint and leaves one placeholder: Index 0, UniqueId 1, the localized
        /// no-sprint title, DateTime.MinValue dates and a zero duration.
        /// </summary>
        private void AddNoSprint()
        {
            Clear();
            Add(new Sprint(0, 1, this.ParentFile.Lang.HPVDictionary["kAgileNoSprint"].ToString(), new MPPDate(this.ParentFile, DateTime.MinValue), new MPPDate(this.ParentFile, DateTime.MinValue), new MPPDuration(this.ParentFile, 0,0)));
        }

        /// <summary>
        /// Index must be unused; SortedDictionary.Add throws ArgumentException on a duplicate key.
        /// </summary>
        public void Add(Sprint sprint){
            this.sprints.Add(sprint.Index,sprint);
        }

        /// <summary>
        /// Has side effects: when the list is empty or the parent file is flagged new or dashboard,
        /// it clears both flags and replaces all sprints with the placeholder, so the first lookup
        /// on such a file resets the list.
        /// </summary>
        public Sprint GetByUniqueId(int sprintUid){
            if(sprints.Count == 0 || ParentFile.IsNewFile || ParentFile.IsDashboardFile){
                ParentFile.IsNewFile = false;
                ParentFile.IsDashboardFile = false;
                AddNoSprint();
            }
            // Id 0 is not matched against UniqueId; it returns the sprint with the lowest Index,
            // which after a reset is the placeholder whose UniqueId is 1.
            if(sprintUid == 0){ //if no sprint
                return sprints.FirstOrDefault().Value;
            }else{
                // Linear search over all sprints; null when no UniqueId matches.
                foreach(Sprint x in sprints.Values){
                    if(x.UniqueId == sprintUid){
                        return x;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Diagnostic text: a count line, then one indented line per sprint in Index order.
        /// </summary>
        public override System.String ToString() {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder();

            buffer.AppendLine(string.Format("Sprints - {0} sprint(s)", Count));

            foreach (Sprint sprint in sprints.Values) {
                buffer.AppendLine(string.Format("    Index: {0}, Id: {1}, Title: {2}, Guid: {3}, Start: {4}, Finish: {5}, Duratin: {6}",
                                                sprint.Index, sprint.UniqueId, sprint.Title, sprint.Guid.ToString(), sprint.Start, sprint.Finish, sprint.Duration));
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Returns a new dictionary keyed by each original's Index and holding Sprint.Clone
        /// results, so adding or removing entries in it leaves this list unchanged.
        /// </summary>
        public System.Collections.Generic.SortedDictionary<int, Sprint> CloneSprints(){
            System.Collections.Generic.SortedDictionary<int, Sprint> ret = new System.Collections.Generic.SortedDictionary<int, Sprint>();
            foreach(Sprint sprint in sprints.Values){
                Sprint clonedSprint = sprint.Clone();
                ret.Add(sprint.Index,clonedSprint);
            }
            return ret;
        }

        /// <summary>
        /// Appends two-week sprints until the last one reaches the reference date, and returns true
        /// only if sprints were appended.
        /// </summary>
        public bool ManageSprints(bool useParameters = false, DateTime date = default(DateTime)){
            bool wasModified = false;
            DateTime referenceDate;
            // With useParameters true and no date, the reference is DateTime.MinValue, so no
            // finish can precede it and nothing is appended.
            if(useParameters){
              referenceDate = date;
            }else{
              referenceDate = ParentFile.ProjectHeader.AgileCustomDate;
            }
            // Alias of the field, so every addition below changes this collection itself.
            var sprints = this.sprints;
            // An empty list starts again from the placeholder, as GetByUniqueId does.
            if(sprints.Count == 0){
                AddNoSprint();
            }
            // Runs after the empty case too, so an empty list ends with the placeholder plus three
            // defaults; neither step sets wasModified.
            if(sprints.Count == 1){
                AddDefaultSprints(sprints);
            }

            // Compares calendar dates only, taking the sprint with the highest Index as the last
            // one.
            if(sprints.ElementAt(sprints.Count - 1).Value.Finish.Date.Date < referenceDate.Date){
                wasModified = true;
                // The day gap is rounded up to weeks, then weeks up to two-week sprints. Example:
                // last finish day 42 and reference day 62 give 20 days, 3 weeks, 2 sprints
                // covering days 43–56 and 57–70; a 14-day gap gives 1 sprint ending on the
                // reference day.
                int howManySprints = (int)Math.Ceiling((int)Math.Ceiling((referenceDate.Date - sprints.ElementAt(sprints.Count - 1).Value.Finish.Date.Date).TotalDays / 7.0) / 2.0);

                System.TimeSpan defaultStartTime = new TimeSpan(ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Hour,ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Minute,0);
                System.TimeSpan defaultEndTime = new TimeSpan(ParentFile.DateTimeSettings.DefaultEndTimeAsDate.Hour,ParentFile.DateTimeSettings.DefaultEndTimeAsDate.Minute,0);
                System.TimeSpan twoWeeks = new System.TimeSpan(13,0,0,0); //one less day, we will be adding that back in
                System.TimeSpan oneDay = new System.TimeSpan(1,0,0,0);
                System.DateTime start = sprints.ElementAt(sprints.Count - 1).Value.Finish.Date.Date + oneDay + defaultStartTime;
                System.DateTime finish = start.Date + twoWeeks + defaultEndTime;
                // Index and UniqueId continue one past those of the sprint with the highest Index.
                int index = sprints.ElementAt(sprints.Count - 1).Value.Index + 1;
                int uid = sprints.ElementAt(sprints.Count - 1).Value.UniqueId + 1;
                // Each pass titles the sprint with its index, then moves start to the day after
                // the finish just used.
                for(int x = 0; x < howManySprints; x++){
                    sprints.Add(index, new Sprint(index, uid, string.Format(this.ParentFile.Lang.HPVDictionary["kAgileSprint"].ToString(), index), new MPPDate(this.ParentFile, start), new MPPDate(this.ParentFile, finish), new MPPDuration(this.ParentFile, DefaultDuration, FIXED_META_ITEM_SIZE)));
                    index++;
                    uid++;
                    start = finish.Date + oneDay + defaultStartTime;
                    finish = start.Date + twoWeeks + defaultEndTime;
                }
            }
            return wasModified;
        }

        /// <summary>
        /// Byte sizes of the stream records and headers; the setup and item methods below repeat
        /// these numbers as literals, so both must change together.
        /// </summary>
        private const int FIXED_META_ITEM_SIZE = 10;

        private const int FIXED_META_HEADER_SIZE = 16;

        private const int FIXED_DATA_ITEM_SIZE = 38;

        private const int VAR_META_ITEM_SIZE = 12;

        private const int VAR_META_HEADER_SIZE = 24;

        /// <summary>
        /// Var2Data is built first because the VarMeta header records its length. Sprint i in Index
        /// order fills slot i of the three fixed-width tables and a variable-length Var2Data entry
        /// at the running offset, which the VarMeta slot also records.
        /// </summary>
        internal void SetData(){
            byte[] fixedMeta = SprintFixedMetaSetup();
            byte[] fixedData = SprintFixedDataSetup();
            byte[] var2Data = SprintVar2DataSetup();
            byte[] varMeta = SprintVarMetaSetup(var2Data.Length);

            int offset = 0;
            for(int i = 0; i < Count; i++){
                // The i-th sprint in index order; each keeps its own Index in its record.
                Sprint sprint = this.sprints.Values.ElementAt(i);
                AddSprintFixedMetaItem(sprint, fixedMeta, i);
                AddSprintFixedDataItem(sprint, fixedData, i);
                AddSprintrVarMetaItem(sprint, varMeta, i, offset);
                AddSprintVar2DataItem(sprint, var2Data, offset);

                // Skips a 4-byte length plus two bytes per title character and one extra
                // character. Example: an 8-character title advances the offset by 4 + 18 = 22,
                // matching what SprintVar2DataSetup reserves.
                offset += 4 + ((sprint.Title.Length + 1) * 2);
            }
            var directory = "TBkndSprint";
            ParentFile.SetDocumentEntry(1,directory,"FixedMeta", fixedMeta);
            ParentFile.SetDocumentEntry(1,directory,"FixedData",fixedData);
            ParentFile.SetDocumentEntry(1,directory,"VarMeta",varMeta);
            ParentFile.SetDocumentEntry(1,directory,"Var2Data",var2Data);
        }

        /// <summary>
        /// Allocates a 16-byte header plus 10 bytes per sprint; the header holds the marker bytes,
        /// the value 4, the sprint count and the FixedData size, Count × 38.
        /// </summary>
        internal byte[] SprintFixedMetaSetup(){
            byte[] fixedMeta = new byte[16 + (10 * Count)];
            //File header
            byte[] unknown = new byte[]{(byte)(0xBA) , (byte)(0xAD ) , (byte)(0xDF ) , (byte)(0xFA )};
            MPPUtility.SetBytes(fixedMeta, 0, unknown, 0, 4);
            MPPUtility.setInt(fixedMeta, 4, 4);
            MPPUtility.setInt(fixedMeta, 8, Count);
            MPPUtility.setInt(fixedMeta, 12, Count * 38);

            return fixedMeta;
           }

        /// <summary>
        /// Slot at 16 + index × 10 gets 1 at +2, this sprint's FixedData offset at +4 and a flag
        /// word at +8 that differs for UniqueId 1. Example: index 2 lands at byte 36 and points to
        /// FixedData byte 76.
        /// </summary>
        internal void AddSprintFixedMetaItem(Sprint sprint, byte[] data, int index){
            MPPUtility.setShort(data, (16 + (index * 10)) + 2, 1);
            MPPUtility.setInt(data, (16 + (index * 10)) + 4, (index * 38));
            //Common bytes
            MPPUtility.setShort(data, (16 + (index * 10)) + 8, sprint.UniqueId == 1 ? (short)0x237 : (short)0x3B7);

        }

        /// <summary>
        /// Zero-filled, one 38-byte record per sprint; bytes the item writer skips stay zero.
        /// </summary>
        internal byte[] SprintFixedDataSetup(){
            return new byte[38 * Count];
        }

        /// <summary>
        /// Record at index × 38: Index at +0, UniqueId at +4, the 16 Guid bytes at +8 through +23,
        /// start and finish at +24 and +28, duration units at +32 and duration at +34.
        /// </summary>
        internal void AddSprintFixedDataItem(Sprint sprint, byte[] data, int index){
            MPPUtility.setInt(data, (index * 38), sprint.Index);
            MPPUtility.setInt(data, (index * 38) + 4, sprint.UniqueId);

            MPPUtility.SetBytes(data,(index * 38) + 8,sprint.Guid.ToByteArray(),0,16);

            // Only the UniqueId 1 sprint takes this branch, so the placeholder's MinValue dates
            // never reach setDate.
            if(sprint.UniqueId == 1){
                byte[] unknown = new byte[]{(byte)(0xFF), (byte)(0xFF), (byte)(0xFF), (byte)(0xFF)};
                //Report startdate as unknown
                MPPUtility.SetBytes(data, (index * 38) + 24, unknown, 0, 4);
                //Report finishdate as unknown
                MPPUtility.SetBytes(data, (index * 38) + 28, unknown, 0, 4);
            }else{
                //Report startdate
                MPPUtility.setDate(data, (index * 38) + 24, sprint.Start.Date);
                //Report finishdate
                MPPUtility.setDate(data, (index * 38) + 28, sprint.Finish.Date);
            }

            //Report duration units
            MPPUtility.setShort(data, (index * 38) + 32, sprint.UniqueId == 1 ? (short)0x0000 : (short)sprint.Duration.TypeAsInt);
            //Report length
            MPPUtility.setDuration(data, (index * 38) + 34, sprint.Duration);
            //remaining 2 bytes are blank
        }

        /// <summary>
        /// Allocates a 24-byte header plus 12 bytes per sprint; the header stores the marker bytes,
        /// the count at +8 and the Var2Data size at +20, other fields zero.
        /// </summary>
        internal byte[] SprintVarMetaSetup(int var2dataSize){
            byte[] varMeta = new byte[24 + (12 * Count)];
            //File header
            byte[] unknown = new byte[]{(byte)(0xBA), (byte)(0xAD), (byte)(0xDF), (byte)(0xFA)};
            MPPUtility.SetBytes(varMeta, 0, unknown, 0, 4);
            MPPUtility.setInt(varMeta, 4, 0);
            MPPUtility.setInt(varMeta, 8, Count);
            MPPUtility.setInt(varMeta, 12, 0);
            MPPUtility.setInt(varMeta, 16, 0);
            MPPUtility.setInt(varMeta, 20, var2dataSize);

            return varMeta;
        }

        /// <summary>
        /// Slot at 24 + index × 12 maps UniqueId to the byte offset of its Var2Data entry, followed
        /// by the same fixed value for every sprint.
        /// </summary>
        internal void AddSprintrVarMetaItem(Sprint sprint, byte[] data, int index, int dataOffset){
            MPPUtility.setInt(data, (24 + (index * 12)), sprint.UniqueId);
            MPPUtility.setInt(data, (24 + (index * 12) + 4), dataOffset);
            MPPUtility.setInt(data, (24 + (index * 12) + 8), 1044381699);
        }

        /// <summary>
        /// Size is 4 length bytes per sprint plus (title length + 1) × 2 text bytes. Example:
        /// titles of 8 and 10 characters give 8 + 18 + 22 = 48 bytes.
        /// </summary>
        internal byte[] SprintVar2DataSetup(){
            int byteTotal = 0;
            for(int i = 0; i < Count; i++){
                    byteTotal += ((this.sprints.Values.ElementAt(i).Title.Length + 1) * 2);
            }
            return new byte[(4 * Count) + byteTotal];
        }

        /// <summary>
        /// The length prefix counts one character beyond the title; the text follows at dataOffset
        /// + 4.
        /// </summary>
        internal void AddSprintVar2DataItem(Sprint sprint, byte[] data, int dataOffset){
            MPPUtility.setInt(data, dataOffset, (sprint.Title.Length + 1) * 2);
            MPPUtility.setUnicode(data, dataOffset + 4, sprint.Title);
        }
    }
}
