using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// One link between two tasks. The same link is held twice: as a predecessor on the later task
    /// (ParentTask) pointing at the earlier one (RelTask), and as a successor on the earlier task
    /// pointing back. Duration is the lag; a negative lag is a lead.
    /// </summary>
    public class MPPRelation
    {
        private MPPFile m_file;
        private Task m_parentTask;
        private Task m_relTask;
        private RelationEnum m_type = RelationEnum.FINISH_START;
        private MPPDuration m_duration;
        private int m_uniqueID;

        /// <summary>
        /// A new link is Finish-to-Start with no lag.
        /// </summary>
        public MPPRelation(MPPFile file)
        {
            m_file = file;
            m_duration = new MPPDuration(file, Decimal.Zero, TimeUnitsEnum.DAYS);
        }

        public MPPFile ParentFile
        {
            get { return m_file; }
            set { m_file = value; }
        }

        /// <summary>
        /// The task whose list holds this relation.
        /// </summary>
        public Task ParentTask
        {
            get { return m_parentTask; }
            set { m_parentTask = value; }
        }

        /// <summary>
        /// The task at the other end of the link.
        /// </summary>
        public Task RelTask
        {
            get { return m_relTask; }
            set { m_relTask = value; }
        }

        public RelationEnum Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// The lag.
        /// </summary>
        public MPPDuration Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        /// <summary>
        /// The number of the link in the saved file; MPPFile.GetAllRelations numbers the links in
        /// task order.
        /// </summary>
        public int UniqueID
        {
            get { return m_uniqueID; }
            set { m_uniqueID = value; }
        }

        /// <summary>
        /// Drops the link from both tasks: this predecessor entry on ParentTask and its mirror
        /// among the successors of RelTask.
        /// </summary>
        internal void Remove()
        {
            m_parentTask.RemoveRelation(this);
        }

        /// <summary>
        /// Writes the link record into the file being saved (the .mpp writer), in the storage
        /// "   214/TBkndCons": a FixedMeta item whose int at offset 4 is the record's offset in
        /// FixedData (the header's count at 8 and data size at 12 grow with it), and a FixedData
        /// record: UniqueID, the UniqueIDs of the predecessor (RelTask) and of the successor
        /// (ParentTask), the type as a short, the lag as tenths of a minute and its unit code.
        /// </summary>
        internal void SetData()
        {
            string path = MPP14File.RELATION_DIRECTORY;
            byte[] oldMeta = m_file.GetDocumentEntry(2, path, "FixedMeta");
            int offset = MPPUtility.getInt(oldMeta, 12);
            MPPUtility.IntAdd(oldMeta, 8, 1);
            MPPUtility.IntAdd(oldMeta, 12, MPP14File.RELATION_FIXED_DATA_SIZE);
            byte[] meta = new byte[MPP14File.RELATION_FIXED_META_SIZE];
            MPPUtility.setInt(meta, 4, offset);
            m_file.SetDocumentEntry(2, path, "FixedMeta", oldMeta, meta);

            byte[] data = new byte[MPP14File.RELATION_FIXED_DATA_SIZE];
            MPPUtility.setInt(data, 0, m_uniqueID);
            MPPUtility.setInt(data, 4, m_relTask.UniqueID);
            MPPUtility.setInt(data, 8, m_parentTask.UniqueID);
            MPPUtility.setShort(data, 12, (int)m_type);
            MPPUtility.setDuration(data, 14, m_duration);
            MPPUtility.setUnits(data, 18, m_duration);
            m_file.SetDocumentEntry(2, path, "FixedData", m_file.GetDocumentEntry(2, path, "FixedData"), data);
        }

        /// <summary>
        /// The two-letter code of the link type, as typed in the Predecessors column.
        /// </summary>
        internal static string TypeText(RelationEnum type)
        {
            switch (type)
            {
                case RelationEnum.FINISH_FINISH:
                    return "FF";
                case RelationEnum.START_FINISH:
                    return "SF";
                case RelationEnum.START_START:
                    return "SS";
                default:
                    return "FS";
            }
        }
    }
}
