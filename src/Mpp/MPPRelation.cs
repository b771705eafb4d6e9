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
        /// Writes the link record into the file being saved (the .mpp writer).
        /// </summary>
        internal void SetData()
        {
            throw new NotImplementedException();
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
