using System;
using System.Collections.Generic;
using System.Linq;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// This class represents a single Resource in MPP file. Like Task, most values are held in the
    /// MPP field value types (MPPWork, MPPCost, MPPDate, MPPBool, MPPRate...); text values are
    /// plain strings.
    /// </summary>
    public class Resource
    {
        #region Field ids
        /// <summary>
        /// Resource field ids, as SetField and the resource columns number them.
        /// </summary>
        public const int C_NAME = 1;
        public const int C_INITIALS = 2;
        public const int C_GROUP = 3;
        public const int C_CODE = 10;
        public const int C_NOTES = 28;
        public const int C_EMAILADDRESS = 35;
        public const int C_MATERIAL_LABEL = 299;
        public const int C_TYPE = 300;
        private const int C_BASE_CALENDAR = 5;
        private const int C_STANDARD_RATE = 6;
        private const int C_BASELINE_WORK = 15;
        private const int C_BASELINE_COST = 17;
        private const int C_COST_PER_USE = 18;
        #endregion

        #region Constructors
        /// <summary>
        /// A resource of no file yet; the caller sets ParentFile (or m_file) before InitFields.
        /// </summary>
        internal Resource()
        {
            Init();
        }

        /// <summary>
        /// A resource of the file, numbered from the file's counters when the file numbers its
        /// resources itself.
        /// </summary>
        internal Resource(MPPFile file) : this(file, false)
        {
        }

        /// <summary>
        /// A merged resource (one entry of MPPFile.AllResourcesMerged) is not numbered here: the
        /// caller numbers it from MPPFile.ResourceMergeID.
        /// </summary>
        internal Resource(MPPFile file, bool merged)
        {
            m_file = file;
            Init();
            if (!merged)
            {
                if (file.AutoResourceUniqueID)
                {
                    m_UniqueID = file.ResourceUniqueID;
                }
                if (file.AutoResourceID)
                {
                    m_ID = file.ResourceID;
                }
            }
        }

        private void Init()
        {
            m_Styles = new Hashtable();
            m_Children = new List<Resource>();
            m_assignments = new ArrayList();
            m_Highlighted = new ArrayList();
            m_ParentItem = new Hashtable();
            m_TPDList = new ResourceTPDCollection(this);
        }
        #endregion

        #region Properties
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int UniqueID
        {
            get { return m_UniqueID; }
            set { m_UniqueID = value; }
        }

        /// <summary>
        /// Gets or sets the name. A null name marks a resource whose fields were never set (see
        /// SetField).
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Initials
        {
            get { return m_Initials; }
            set { m_Initials = value; }
        }

        public string Group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set { m_EmailAddress = value; }
        }

        /// <summary>
        /// Gets or sets the unit of a material resource, such as "t" or "m3".
        /// </summary>
        public string MaterialLabel
        {
            get { return m_MaterialLabel; }
            set { m_MaterialLabel = value; }
        }

        /// <summary>
        /// Gets or sets the notes as RTF.
        /// </summary>
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>
        /// Gets or sets the notes as plain text.
        /// </summary>
        public string NotesText
        {
            get
            {
                // The plain text is built from the RTF notes once and cached; setting NotesText
                // directly replaces the cache.
                if (m_notestext == null && m_Notes != null)
                {
                    m_notestext = MPPFile.RtfToText(m_Notes);
                }
                return m_notestext;
            }
            set { m_notestext = value; }
        }

        public string Hyperlink
        {
            get { return m_Hyperlink; }
            set { m_Hyperlink = value; }
        }

        public string HyperlinkAddress
        {
            get { return m_HyperlinkAddress; }
            set { m_HyperlinkAddress = value; }
        }

        public string HyperlinkSubAddress
        {
            get { return m_HyperlinkSubAddress; }
            set { m_HyperlinkSubAddress = value; }
        }

        /// <summary>
        /// Gets or sets the kind of resource: work, material or cost.
        /// </summary>
        public MPPResourceType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public MPPAccrueType AccrueAt
        {
            get { return m_AccrueAt; }
            set { m_AccrueAt = value; }
        }

        public MPPBookingType BookingType
        {
            get { return m_BookingType; }
            set { m_BookingType = value; }
        }

        public MPPWorkgroup Workgroup
        {
            get { return m_Workgroup; }
            set { m_Workgroup = value; }
        }

        public MPPRate StandardRate
        {
            get { return m_StandardRate; }
            set { m_StandardRate = value; }
        }

        public MPPRate OvertimeRate
        {
            get { return m_OvertimeRate; }
            set { m_OvertimeRate = value; }
        }

        public MPPCost CostPerUse
        {
            get { return m_CostPerUse; }
            set { m_CostPerUse = value; }
        }

        public MPPCost BaselineCost
        {
            get { return m_BaselineCost; }
            set { m_BaselineCost = value; }
        }

        public MPPWork Work
        {
            get { return m_Work; }
            set { m_Work = value; }
        }

        public MPPWork RegularWork
        {
            get { return m_RegularWork; }
            set { m_RegularWork = value; }
        }

        public MPPWork RemainingWork
        {
            get { return m_RemainingWork; }
            set { m_RemainingWork = value; }
        }

        public MPPWork BaselineWork
        {
            get { return m_BaselineWork; }
            set { m_BaselineWork = value; }
        }

        /// <summary>
        /// Gets or sets the first start of the resource's assignments (DateTime.MaxValue with
        /// none, see SetStartFinish).
        /// </summary>
        public MPPDate Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        /// <summary>
        /// Gets or sets the last finish of the resource's assignments (DateTime.MinValue with
        /// none).
        /// </summary>
        public MPPDate Finish
        {
            get { return m_Finish; }
            set { m_Finish = value; }
        }

        public MPPDate Created
        {
            get { return m_Created; }
            set { m_Created = value; }
        }

        public MPPBool Overallocated
        {
            get { return m_Overallocated; }
            set { m_Overallocated = value; }
        }

        public MPPBool Assignment
        {
            get { return m_Assignment; }
            set { m_Assignment = value; }
        }

        public MPPBool Flag1
        {
            get { return m_Flag1; }
            set { m_Flag1 = value; }
        }

        public MPPBool Flag2
        {
            get { return m_Flag2; }
            set { m_Flag2 = value; }
        }

        public MPPBool Flag3
        {
            get { return m_Flag3; }
            set { m_Flag3 = value; }
        }

        public MPPBool Flag4
        {
            get { return m_Flag4; }
            set { m_Flag4 = value; }
        }

        public MPPBool Flag5
        {
            get { return m_Flag5; }
            set { m_Flag5 = value; }
        }

        public MPPBool Flag6
        {
            get { return m_Flag6; }
            set { m_Flag6 = value; }
        }

        public MPPBool Flag7
        {
            get { return m_Flag7; }
            set { m_Flag7 = value; }
        }

        public MPPBool Flag8
        {
            get { return m_Flag8; }
            set { m_Flag8 = value; }
        }

        public MPPBool Flag9
        {
            get { return m_Flag9; }
            set { m_Flag9 = value; }
        }

        public MPPBool Flag10
        {
            get { return m_Flag10; }
            set { m_Flag10 = value; }
        }

        public MPPBool Flag11
        {
            get { return m_Flag11; }
            set { m_Flag11 = value; }
        }

        public MPPBool Flag12
        {
            get { return m_Flag12; }
            set { m_Flag12 = value; }
        }

        public MPPBool Flag13
        {
            get { return m_Flag13; }
            set { m_Flag13 = value; }
        }

        public MPPBool Flag14
        {
            get { return m_Flag14; }
            set { m_Flag14 = value; }
        }

        public MPPBool Flag15
        {
            get { return m_Flag15; }
            set { m_Flag15 = value; }
        }

        public MPPBool Flag16
        {
            get { return m_Flag16; }
            set { m_Flag16 = value; }
        }

        public MPPBool Flag17
        {
            get { return m_Flag17; }
            set { m_Flag17 = value; }
        }

        public MPPBool Flag18
        {
            get { return m_Flag18; }
            set { m_Flag18 = value; }
        }

        public MPPBool Flag19
        {
            get { return m_Flag19; }
            set { m_Flag19 = value; }
        }

        public MPPBool Flag20
        {
            get { return m_Flag20; }
            set { m_Flag20 = value; }
        }

        /// <summary>
        /// Gets or sets the resource's own calendar. It may also be a base calendar that the
        /// resource uses directly; CreateCalendar gives it a calendar of its own.
        /// </summary>
        public MPXCalendar ResourceCalendar
        {
            get { return m_ResourceCalendar; }
            set { m_ResourceCalendar = value; }
        }

        /// <summary>
        /// Gets the name of the base calendar of the resource calendar, or of the calendar itself
        /// when the resource uses a base calendar directly; null without a calendar. SetField(5)
        /// changes it.
        /// </summary>
        public string BaseCalendar
        {
            get
            {
                if (m_ResourceCalendar == null)
                {
                    return null;
                }
                return m_ResourceCalendar.IsBaseCalendar ? m_ResourceCalendar.Name : m_ResourceCalendar.BaseCalendar.Name;
            }
        }

        public MPPFile ParentFile
        {
            get { return m_file; }
            set { m_file = value; }
        }

        /// <summary>
        /// Gets the resource's assignments (ResourceAssignment items).
        /// </summary>
        public ArrayList ResourceAssignments
        {
            get { return m_assignments; }
        }

        /// <summary>
        /// Gets the resources that a merged resource stands for, one from each file that has it
        /// (see MPPFile.MergeResource). Empty for a resource of a file.
        /// </summary>
        public List<Resource> Children
        {
            get { return m_Children; }
        }

        /// <summary>
        /// Gets the time-phased periods of the resource, built from its assignments by SetTPD.
        /// </summary>
        public ResourceTPDCollection TPDList
        {
            get { return m_TPDList; }
        }

        /// <summary>
        /// Gets the group row above the resource in each view, keyed by view name.
        /// </summary>
        public Hashtable ParentItem
        {
            get { return m_ParentItem; }
        }

        /// <summary>
        /// Gets the names of the views in which the resource is highlighted.
        /// </summary>
        public ArrayList Highlighted
        {
            get { return m_Highlighted; }
        }

        /// <summary>
        /// Gets or sets the text styles (a Format per view name) applied to the resource.
        /// </summary>
        public Hashtable Styles
        {
            get { return m_Styles; }
            set { m_Styles = value; }
        }

        /// <summary>
        /// True if this is a blank (unnamed) resource row.
        /// </summary>
        public bool IsNull
        {
            get { return m_isnull; }
            set { m_isnull = value; }
        }

        /// <summary>
        /// Gets whether this resource is a group row. Group rows are marked by a negative unique
        /// ID.
        /// </summary>
        public bool IsGroup
        {
            get { return m_UniqueID < 0; }
        }

        public bool IsCreatedByAGroupStyle
        {
            get { return m_IsCreatedByAGroupStyle; }
            set { m_IsCreatedByAGroupStyle = value; }
        }

        /// <summary>
        /// Gets or sets whether this group row is collapsed.
        /// </summary>
        public bool Collapsed
        {
            get { return m_collapsed; }
            set { m_collapsed = value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// m_file is internal, so the group rows and the views of the assembly reach the owning
        /// file through it directly.
        /// </summary>
        internal MPPFile m_file;
        public Group.GroupBy GroupStyle;
        public Hashtable OldStyles;

        private int m_ID;
        private int m_UniqueID;
        private string m_Name;
        private string m_Initials;
        private string m_Group;
        private string m_Code;
        private string m_EmailAddress;
        private string m_MaterialLabel;
        private string m_Notes;
        private string m_notestext;
        private string m_Hyperlink;
        private string m_HyperlinkAddress;
        private string m_HyperlinkSubAddress;
        private MPPResourceType m_Type;
        private MPPAccrueType m_AccrueAt;
        private MPPBookingType m_BookingType;
        private MPPWorkgroup m_Workgroup;
        private MPPRate m_StandardRate;
        private MPPRate m_OvertimeRate;
        private MPPCost m_CostPerUse;
        private MPPCost m_BaselineCost;
        private MPPWork m_Work;
        private MPPWork m_RegularWork;
        private MPPWork m_RemainingWork;
        private MPPWork m_BaselineWork;
        private MPPDate m_Start;
        private MPPDate m_Finish;
        private MPPDate m_Created;
        private MPPBool m_Overallocated;
        private MPPBool m_Assignment;
        private MPPBool m_Flag1;
        private MPPBool m_Flag2;
        private MPPBool m_Flag3;
        private MPPBool m_Flag4;
        private MPPBool m_Flag5;
        private MPPBool m_Flag6;
        private MPPBool m_Flag7;
        private MPPBool m_Flag8;
        private MPPBool m_Flag9;
        private MPPBool m_Flag10;
        private MPPBool m_Flag11;
        private MPPBool m_Flag12;
        private MPPBool m_Flag13;
        private MPPBool m_Flag14;
        private MPPBool m_Flag15;
        private MPPBool m_Flag16;
        private MPPBool m_Flag17;
        private MPPBool m_Flag18;
        private MPPBool m_Flag19;
        private MPPBool m_Flag20;
        private MPXCalendar m_ResourceCalendar;
        private ArrayList m_assignments;
        private List<Resource> m_Children;
        private ResourceTPDCollection m_TPDList;
        private Hashtable m_ParentItem;
        private ArrayList m_Highlighted;
        private Hashtable m_Styles;
        private bool m_isnull;
        private bool m_IsCreatedByAGroupStyle;
        private bool m_collapsed;
        #endregion

        #region Type
        public bool IsWork()
        {
            return m_Type.ResourceType == MPPResourceTypeEnum.WORK;
        }

        public bool IsMaterial()
        {
            return m_Type.ResourceType == MPPResourceTypeEnum.MATERIAL;
        }

        public bool IsCost()
        {
            return m_Type.ResourceType == MPPResourceTypeEnum.COST;
        }
        #endregion

        #region Fields set up and cleared
        /// <summary>
        /// Gives every field its empty value: a work resource, prorated accrual, zero rates, costs
        /// and work, false flags and empty texts. The name is left as it is.
        /// </summary>
        public void InitFields()
        {
            m_Type = new MPPResourceType(m_file, MPPResourceTypeEnum.WORK);
            m_AccrueAt = new MPPAccrueType(m_file, MPPAccrueAtEnum.PRORATED);
            m_BookingType = new MPPBookingType(m_file, MPPBookingTypeEnum.COMMITTED);
            m_Workgroup = new MPPWorkgroup(m_file, MPPWorkgroupEnum.DEFAULT);
            m_StandardRate = new MPPRate(m_file, 0d);
            m_OvertimeRate = new MPPRate(m_file, 0d);
            m_CostPerUse = new MPPCost(m_file, 0L);
            m_BaselineCost = new MPPCost(m_file, 0L);
            m_Work = new MPPWork(m_file, 0L);
            m_RegularWork = new MPPWork(m_file, 0L);
            m_RemainingWork = new MPPWork(m_file, 0L);
            m_BaselineWork = new MPPWork(m_file, 0L);
            m_Overallocated = new MPPBool(m_file, false);
            m_Assignment = new MPPBool(m_file, false);
            m_Flag1 = new MPPBool(m_file, false);
            m_Flag2 = new MPPBool(m_file, false);
            m_Flag3 = new MPPBool(m_file, false);
            m_Flag4 = new MPPBool(m_file, false);
            m_Flag5 = new MPPBool(m_file, false);
            m_Flag6 = new MPPBool(m_file, false);
            m_Flag7 = new MPPBool(m_file, false);
            m_Flag8 = new MPPBool(m_file, false);
            m_Flag9 = new MPPBool(m_file, false);
            m_Flag10 = new MPPBool(m_file, false);
            m_Flag11 = new MPPBool(m_file, false);
            m_Flag12 = new MPPBool(m_file, false);
            m_Flag13 = new MPPBool(m_file, false);
            m_Flag14 = new MPPBool(m_file, false);
            m_Flag15 = new MPPBool(m_file, false);
            m_Flag16 = new MPPBool(m_file, false);
            m_Flag17 = new MPPBool(m_file, false);
            m_Flag18 = new MPPBool(m_file, false);
            m_Flag19 = new MPPBool(m_file, false);
            m_Flag20 = new MPPBool(m_file, false);
            m_Initials = string.Empty;
            m_Group = string.Empty;
            m_Code = string.Empty;
            m_EmailAddress = string.Empty;
            m_MaterialLabel = string.Empty;
            m_Hyperlink = string.Empty;
            m_HyperlinkAddress = string.Empty;
            m_HyperlinkSubAddress = string.Empty;
            m_Notes = string.Empty;
            m_notestext = string.Empty;
        }

        /// <summary>
        /// Create and initialize fields required for scheduling: work and dates from the
        /// assignments, and, when asked, a resource calendar of its own. A merged resource, which
        /// belongs to no single file, is scheduled without a calendar.
        /// </summary>
        public void Schedule(bool createCalendar)
        {
            m_isnull = false;
            SetWorkCost();
            SetStartFinish();
            if (createCalendar)
            {
                CreateCalendar();
            }
        }

        /// <summary>
        /// Gives the resource a calendar of its own, added to the file's calendars. A resource that
        /// used a base calendar directly keeps it as the base of the new calendar.
        /// </summary>
        internal void CreateCalendar()
        {
            MPXCalendar baseCalendar = (m_ResourceCalendar != null && m_ResourceCalendar.IsBaseCalendar) ? m_ResourceCalendar : null;
            m_ResourceCalendar = m_file.AddResourceCalendar(this);
            if (baseCalendar != null)
            {
                m_ResourceCalendar.BaseCalendar = baseCalendar;
            }
        }

        /// <summary>
        /// Removes the resource's assignments from their tasks and from the file, as when the
        /// resource is deleted; the work and cost of each task and its summary tasks are then
        /// worked out again. The name stays, since a merged resource is removed from
        /// AllResourcesMerged by name afterwards.
        /// </summary>
        internal void ClearFields()
        {
            foreach (ResourceAssignment a in m_assignments)
            {
                m_file.AllResourceAssignments.Remove(a);
                a.Task.ResourceAssignments.Remove(a);
                a.Task.SetWorkCost(true);
            }
            // The list is cleared after the loop, because removing items during the foreach would
            // invalidate the enumerator.
            m_assignments.Clear();
            m_TPDList.ClearAll();
        }

        internal void BaselineClear()
        {
            m_BaselineCost = new MPPCost(m_file, 0L);
            m_BaselineWork = new MPPWork(m_file, 0L);
        }

        /// <summary>
        /// Saves the current work and the cost of the assignments as the baseline.
        /// </summary>
        internal void BaselineSet()
        {
            // Null resources keep whatever baseline they had.
            if (m_isnull)
            {
                return;
            }
            decimal cost = 0;
            foreach (ResourceAssignment ra in AllAssignments())
            {
                cost += ra.Cost.Cost;
            }
            m_BaselineCost = new MPPCost(m_file, cost);
            m_BaselineWork = new MPPWork(m_file, m_Work.Work);
        }
        #endregion

        #region Assignments
        internal void addResourceAssignment(ResourceAssignment assignment)
        {
            // The file and the task both hand the assignment on, so it may come twice.
            if (!m_assignments.Contains(assignment))
            {
                m_assignments.Add(assignment);
            }
        }

        /// <summary>
        /// Takes over the assignments of a resource of the same name and type that is read from
        /// the file a second time; the other resource is then dropped by the caller.
        /// </summary>
        internal void Merge(Resource resource)
        {
            foreach (ResourceAssignment ra in resource.ResourceAssignments)
            {
                ra.m_ParentResource = this;
                ra.ResourceUniqueID = m_UniqueID;
                ra.ResourceID = m_ID;
                addResourceAssignment(ra);
            }
            resource.ResourceAssignments.Clear();
        }

        /// <summary>
        /// The resource's own assignments and, for a merged resource, those of the resources it
        /// stands for.
        /// </summary>
        private IEnumerable<ResourceAssignment> AllAssignments()
        {
            foreach (ResourceAssignment ra in m_assignments)
            {
                yield return ra;
            }
            foreach (Resource child in m_Children)
            {
                foreach (ResourceAssignment ra in child.ResourceAssignments)
                {
                    yield return ra;
                }
            }
        }

        /// <summary>
        /// Sums the work of the assignments: Work and RegularWork are the total, RemainingWork is
        /// what is not done yet.
        /// </summary>
        internal void SetWorkCost()
        {
            decimal work = 0;
            decimal actualWork = 0;
            foreach (ResourceAssignment ra in AllAssignments())
            {
                work += ra.Work.Work;
                // An assignment made without a resource has no actual work yet.
                if (ra.ActualWork != null)
                {
                    actualWork += ra.ActualWork.Work;
                }
            }
            m_Work = new MPPWork(m_file, work);
            m_RegularWork = new MPPWork(m_file, work);
            m_RemainingWork = new MPPWork(m_file, work - actualWork);
        }

        /// <summary>
        /// Start is the first start and Finish the last finish of the assignments. A resource with
        /// no assignments, no name, or not of work type gets Start at MaxValue and Finish at
        /// MinValue, as MPPFile.reprocessResourceData does.
        /// </summary>
        internal void SetStartFinish()
        {
            DateTime start = DateTime.MaxValue;
            DateTime finish = DateTime.MinValue;
            if (m_Name != null && IsWork())
            {
                foreach (ResourceAssignment ra in AllAssignments())
                {
                    if (ra.Start.Date < start)
                    {
                        start = ra.Start.Date;
                    }
                    if (ra.Finish.Date > finish)
                    {
                        finish = ra.Finish.Date;
                    }
                }
            }
            m_Start = new MPPDate(m_file, start);
            m_Finish = new MPPDate(m_file, finish);
        }

        /// <summary>
        /// Builds the resource's periods from the periods of its assignments, and marks the
        /// resource overallocated when one of them is.
        /// </summary>
        internal void SetTPD()
        {
            m_TPDList.ClearAll();
            foreach (ResourceAssignment ra in AllAssignments())
            {
                // Assignments read from a file may have no periods.
                if (ra.TPDList != null)
                {
                    foreach (TPD tpd in ra.TPDList)
                    {
                        m_TPDList.Add(tpd);
                    }
                }
            }
            m_TPDList.ProcessIntervalItems();
            m_Overallocated = new MPPBool(m_file, m_TPDList.Any(t => t.Overallocated));
        }

        /// <summary>
        /// Brings the resource up to date for display: it is overallocated when one of its
        /// periods is. A merged resource has no assignments of its own, so its work, dates and
        /// periods are first built from the assignments of the resources it stands for, in every
        /// file; the same person busy in two subprojects at once is then overallocated.
        /// </summary>
        internal void Calculate()
        {
            if (m_Children.Count > 0)
            {
                SetWorkCost();
                SetStartFinish();
                SetTPD();
            }
            else
            {
                m_Overallocated = new MPPBool(m_file, m_TPDList.Any(t => t.Overallocated));
            }
        }

        /// <summary>
        /// Works the resource's totals out again from its assignments (for a merged resource, from
        /// those of the resources it stands for): work, regular and remaining work, the first
        /// start and the last finish. With refresh the periods are built again from the
        /// assignments; either way the resource is overallocated when one of its periods is. The
        /// baseline is a saved copy (BaselineSet) and stays as it is. A group row has no
        /// assignments and keeps the totals its group gave it.
        /// </summary>
        internal void CalculateRollups(bool refresh)
        {
            if (m_IsCreatedByAGroupStyle)
            {
                return;
            }
            SetWorkCost();
            SetStartFinish();
            if (refresh)
            {
                SetTPD();
            }
            else
            {
                m_Overallocated = new MPPBool(m_file, m_TPDList.Any(t => t.Overallocated));
            }
        }

        internal void SetLocalResource()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A new resource of the file joins the file's merged resources, when the file keeps them.
        /// </summary>
        internal void SetPublicResource()
        {
            if (m_file.AllResourcesMerged != null)
            {
                m_file.MergeResource(this, true);
            }
        }

        #endregion

        #region Save operation
        /// <summary>
        /// The size of a resource's FixedMeta item (its UniqueID at 0, the offset of its record in
        /// FixedData at 4, flags at 8: 1 for a null resource) and of its FixedData record (see
        /// SetFixedFields). MPP14File.processResources reads the same layout.
        /// </summary>
        internal const int FIXED_META_SIZE = 12;
        internal const int FIXED_DATA_SIZE = 112;

        /// <summary>
        /// The Var2Data key of the three hyperlink texts, the key a task uses for them.
        /// </summary>
        internal const int RESOURCE_HYPERLINK = 0xd7;

        /// <summary>
        /// The Var2Data keys of a resource, in the order they are written: the field ids of the
        /// texts, C_NOTES for the notes as RTF and RESOURCE_HYPERLINK.
        /// </summary>
        internal static readonly int[] varFields =
        {
            C_NAME, C_INITIALS, C_GROUP, C_CODE, C_EMAILADDRESS, C_MATERIAL_LABEL, C_NOTES, RESOURCE_HYPERLINK,
        };

        /// <summary>
        /// Writes the resource into the blocks of TBkndRsc. Each block gets one more record at its
        /// end, so the resources are read back in the order they are written.
        /// </summary>
        internal void SetData()
        {
            // Each meta step is followed by its data step, in this order.
            AddResourceFixedMeta();
            AddResourceFixedData();
            AddResourceVarMeta();
            AddResourceVar2Data();
        }

        internal void AddResourceFixedMeta()
        {
            string path = "TBkndRsc";
            string name = "FixedMeta";
            byte[] oldMeta = m_file.GetDocumentEntry(1, path, name);
            // The offset is read before the header grows, so the new item points at the old end
            // of FixedData; the header counts one more item and one more record.
            int offset = MPPUtility.getInt(oldMeta, 12);
            MPPUtility.IntAdd(oldMeta, 8, 1);
            MPPUtility.IntAdd(oldMeta, 12, FIXED_DATA_SIZE);
            byte[] newMeta = new byte[FIXED_META_SIZE];
            MPPUtility.setInt(newMeta, 0, m_UniqueID);
            MPPUtility.setInt(newMeta, 4, offset);
            MPPUtility.setByte(newMeta, 8, m_isnull ? 1 : 0);
            m_file.SetDocumentEntry(1, path, name, oldMeta, newMeta);
        }

        internal void AddResourceFixedData()
        {
            string path = "TBkndRsc";
            string name = "FixedData";
            byte[] oldData = m_file.GetDocumentEntry(1, path, name);
            byte[] newData = new byte[FIXED_DATA_SIZE];
            SetFixedFields(newData);
            m_file.SetDocumentEntry(1, path, name, oldData, newData);
        }

        /// <summary>
        /// Writes the numbers and dates of the resource into its FixedData record: ints at 0 ID,
        /// 4 UniqueID, 8 type, 12 accrue at, 16 booking type, 20 workgroup, 24 the UniqueID of
        /// the resource calendar (-1 without one), 28 Flag1 to Flag20 as bits 0 to 19; doubles at
        /// 32 standard rate, 40 overtime rate, 48 cost per use, 56 baseline cost (in hundredths,
        /// as setCost writes them), 64 work, 72 regular work, 80 remaining work, 88 baseline work
        /// (MppValueRaw); timestamps at 96 start, 100 finish, 104 created; bytes at 108
        /// overallocated and 109 assignment. A value never set (null) leaves its bytes zero.
        /// </summary>
        internal void SetFixedFields(byte[] data)
        {
            MPPUtility.setInt(data, 0, m_ID);
            MPPUtility.setInt(data, 4, m_UniqueID);
            if (m_Type != null)
            {
                MPPUtility.setInt(data, 8, (int)m_Type.ResourceType);
            }
            if (m_AccrueAt != null)
            {
                MPPUtility.setInt(data, 12, (int)m_AccrueAt.AccrueAt);
            }
            if (m_BookingType != null)
            {
                MPPUtility.setInt(data, 16, (int)m_BookingType.BookingType);
            }
            if (m_Workgroup != null)
            {
                MPPUtility.setInt(data, 20, (int)m_Workgroup.Workgroup);
            }
            MPPUtility.setInt(data, 24, m_ResourceCalendar != null ? m_ResourceCalendar.UniqueID : -1);
            MPPBool[] flags =
            {
                m_Flag1, m_Flag2, m_Flag3, m_Flag4, m_Flag5, m_Flag6, m_Flag7, m_Flag8, m_Flag9, m_Flag10,
                m_Flag11, m_Flag12, m_Flag13, m_Flag14, m_Flag15, m_Flag16, m_Flag17, m_Flag18, m_Flag19, m_Flag20,
            };
            int bits = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i] != null && flags[i].Bool)
                {
                    bits |= 1 << i;
                }
            }
            MPPUtility.setInt(data, 28, bits);
            MPPCost[] costs = { m_StandardRate, m_OvertimeRate, m_CostPerUse, m_BaselineCost };
            for (int i = 0; i < costs.Length; i++)
            {
                if (costs[i] != null)
                {
                    MPPUtility.setCost(data, 32 + i * 8, costs[i]);
                }
            }
            MPPWork[] works = { m_Work, m_RegularWork, m_RemainingWork, m_BaselineWork };
            for (int i = 0; i < works.Length; i++)
            {
                if (works[i] != null)
                {
                    MPPUtility.setWork(data, 64 + i * 8, works[i]);
                }
            }
            MPPDate[] dates = { m_Start, m_Finish, m_Created };
            for (int i = 0; i < dates.Length; i++)
            {
                // No date, and the MinValue and MaxValue that stand for none, are written as NA.
                DateTime date = dates[i] == null ? DateTime.MinValue : dates[i].Date;
                MPPUtility.setDate(data, 96 + i * 4, date == DateTime.MaxValue ? DateTime.MinValue : date);
            }
            MPPUtility.setBool(data, 108, m_Overallocated != null && m_Overallocated.Bool);
            MPPUtility.setBool(data, 109, m_Assignment != null && m_Assignment.Bool);
        }

        internal void AddResourceVarMeta()
        {
            string path = "TBkndRsc";
            string name = "VarMeta";
            byte[] meta = m_file.GetDocumentEntry(1, path, name);
            foreach (int fieldId in varFields)
            {
                SetVarMetaField(fieldId, ref meta);
            }
            m_file.SetDocumentEntry(1, path, name, meta);
        }

        internal void AddResourceVar2Data()
        {
            string path = "TBkndRsc";
            string name = "Var2Data";
            byte[] current = m_file.GetDocumentEntry(1, path, name);
            // newData starts empty and grows by one key per var field that yields bytes, in the
            // order AddResourceVarMeta counts them.
            byte[] newData = new byte[0];
            foreach (int fieldId in varFields)
            {
                SetVarField(fieldId, ref newData);
            }
            m_file.SetDocumentEntry(1, path, name, current, newData);
        }

        /// <summary>
        /// The bytes of one var field: the texts as Unicode with a terminator (an empty text
        /// still writes its terminator, a null one nothing), the notes as RTF one byte a
        /// character, the hyperlink as the three keyed texts a task writes. Empty notes and
        /// hyperlinks write nothing.
        /// </summary>
        internal byte[] getData(int fieldId)
        {
            switch (fieldId)
            {
                case C_NAME:
                    return m_file.getData((object)m_Name);
                case C_INITIALS:
                    return m_file.getData((object)m_Initials);
                case C_GROUP:
                    return m_file.getData((object)m_Group);
                case C_CODE:
                    return m_file.getData((object)m_Code);
                case C_EMAILADDRESS:
                    return m_file.getData((object)m_EmailAddress);
                case C_MATERIAL_LABEL:
                    return m_file.getData((object)m_MaterialLabel);
                case C_NOTES:
                    return m_file.getData(new MPPNote(m_Notes), false);
                case RESOURCE_HYPERLINK:
                    return m_file.getData(new string[] { m_Hyperlink ?? "", m_HyperlinkAddress ?? "", m_HyperlinkSubAddress ?? "" }, false);
            }
            return new byte[0];
        }

        internal void SetVarField(int fieldId, ref byte[] data)
        {
            byte[] bytes = getData(fieldId);
            // A field that produces no bytes adds no key at all, rather than an empty one.
            if (bytes.Length == 0)
            {
                return;
            }
            addKey(ref data, bytes);
        }

        /// <summary>
        /// Appends one 12-byte entry to VarMeta (UniqueID, offset in Var2Data, field id, 0x0C40,
        /// the id resource data carries in Props) and advances the header: the count at 8 and the
        /// running Var2Data offset at 20, by the value's length plus its 4-byte length prefix.
        /// </summary>
        internal void SetVarMetaField(int fieldId, ref byte[] oldData)
        {
            byte[] data = getData(fieldId);
            if (data.Length == 0)
            {
                return;
            }
            byte[] fieldData = new byte[12];
            int offset = MPPUtility.getInt(oldData, 20);
            MPPUtility.setInt(fieldData, 0, m_UniqueID);
            MPPUtility.setInt(fieldData, 4, offset);
            MPPUtility.setShort(fieldData, 8, fieldId);
            MPPUtility.setShort(fieldData, 10, 0x0C40);
            MPPUtility.IntAdd(oldData, 8, 1);
            MPPUtility.IntAdd(oldData, 20, data.Length + 4);
            byte[] newData = new byte[oldData.Length + fieldData.Length];
            Array.Copy(oldData, newData, oldData.Length);
            Array.Copy(fieldData, 0, newData, oldData.Length, fieldData.Length);
            oldData = newData;
        }

        internal int addKey(ref byte[] data, byte[] value)
        {
            int len = value.Length + 4;
            byte[] newData = new byte[data.Length + len];
            Array.Copy(data, newData, data.Length);
            MPPUtility.setInt(newData, data.Length, value.Length);
            Array.Copy(value, 0, newData, data.Length + 4, value.Length);
            data = newData;
            return len;
        }
        #endregion

        #region Field text and editing
        /// <summary>
        /// Gives the text of a resource field, an empty string when it has no value.
        /// </summary>
        public string GetResourceFieldText(int field, int pattern, Lang lang)
        {
            object value = MPPFields.GetResourcePropertyValue(field, this);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Sets one resource field from its text form and returns true only when the change went
        /// through; false means the value was refused or the change was rolled back.
        /// </summary>
        public bool SetField(int field, string value)
        {
            if (!m_file.IsFieldCorrect(ClassType.RESOURCE, field, value))
                return false;
            bool prev = false;
            // As for a task, a null name marks a resource that has not been initialised: it gets
            // an empty name and registers no undo action.
            if (m_Name != null)
            {
                m_file.undoManager.RegisterAction(UndoRedo.ActionType.Cell, this, ClassType.RESOURCE, field);
                prev = m_file.undoManager.IsRegisteringPaused == false;
            }
            else
                m_Name = "";
            string oldfieldvalue = string.Empty;
            if (m_file.UserActivityHistory.Enable)
            {
                oldfieldvalue = GetResourceFieldText(field, m_file.OptionsViewDate.Default, m_file.Lang);
            }
            try
            {
                m_isnull = false;
                switch (field)
                {
                    case C_NAME:
                        // Only trailing CR and LF are removed, as for a task name.
                        m_Name = value == null ? null : value.TrimEnd('\r', '\n');
                        // A resource calendar is named after its resource, as
                        // MPPFile.AddResourceCalendar names it.
                        if (m_ResourceCalendar != null && !m_ResourceCalendar.IsBaseCalendar)
                        {
                            m_ResourceCalendar.Name = m_Name ?? "";
                        }
                        break;
                    case C_INITIALS:
                        m_Initials = value;
                        break;
                    case C_GROUP:
                        m_Group = value;
                        break;
                    case C_CODE:
                        m_Code = value;
                        break;
                    case C_EMAILADDRESS:
                        m_EmailAddress = value;
                        break;
                    case C_MATERIAL_LABEL:
                        m_MaterialLabel = value;
                        break;
                    case C_NOTES:
                        MPPNote note = new MPPNote(value);
                        m_Notes = note.RTFText;
                        m_notestext = note.PlainText;
                        break;
                    case C_TYPE:
                        // The text is the type's own text (Type.ToString()) or the enum name.
                        foreach (MPPResourceTypeEnum t in Enum.GetValues(typeof(MPPResourceTypeEnum)))
                        {
                            if (string.Equals(t.ToString(), value, StringComparison.OrdinalIgnoreCase) ||
                                new MPPResourceType(m_file, t).ToString() == value)
                            {
                                m_Type = new MPPResourceType(m_file, t);
                                break;
                            }
                        }
                        break;
                    case C_BASE_CALENDAR:
                        // An unknown calendar name changes nothing.
                        MPXCalendar baseCalendar = m_file.getBaseCalendar(value);
                        if (baseCalendar != null)
                        {
                            if (m_ResourceCalendar == null || m_ResourceCalendar.IsBaseCalendar)
                            {
                                CreateCalendar();
                            }
                            m_ResourceCalendar.BaseCalendar = baseCalendar;
                        }
                        break;
                    case C_STANDARD_RATE:
                        m_StandardRate = new MPPRate(m_file, value);
                        // A material resource's rate is per unit, not per time unit.
                        m_StandardRate.HasUnits = !IsMaterial();
                        break;
                    case C_COST_PER_USE:
                        m_CostPerUse = new MPPCost(m_file, value);
                        break;
                    case C_BASELINE_WORK:
                        m_BaselineWork = new MPPWork(m_file, value);
                        break;
                    case C_BASELINE_COST:
                        m_BaselineCost = new MPPCost(m_file, value);
                        break;
                    // Flag1 to Flag9 are fields 127 to 135, Flag10 is 126 and Flag11 to Flag20 are
                    // 195 to 204.
                    case 127:
                        m_Flag1 = new MPPBool(m_file, value);
                        break;
                    case 128:
                        m_Flag2 = new MPPBool(m_file, value);
                        break;
                    case 129:
                        m_Flag3 = new MPPBool(m_file, value);
                        break;
                    case 130:
                        m_Flag4 = new MPPBool(m_file, value);
                        break;
                    case 131:
                        m_Flag5 = new MPPBool(m_file, value);
                        break;
                    case 132:
                        m_Flag6 = new MPPBool(m_file, value);
                        break;
                    case 133:
                        m_Flag7 = new MPPBool(m_file, value);
                        break;
                    case 134:
                        m_Flag8 = new MPPBool(m_file, value);
                        break;
                    case 135:
                        m_Flag9 = new MPPBool(m_file, value);
                        break;
                    case 126:
                        m_Flag10 = new MPPBool(m_file, value);
                        break;
                    case 195:
                        m_Flag11 = new MPPBool(m_file, value);
                        break;
                    case 196:
                        m_Flag12 = new MPPBool(m_file, value);
                        break;
                    case 197:
                        m_Flag13 = new MPPBool(m_file, value);
                        break;
                    case 198:
                        m_Flag14 = new MPPBool(m_file, value);
                        break;
                    case 199:
                        m_Flag15 = new MPPBool(m_file, value);
                        break;
                    case 200:
                        m_Flag16 = new MPPBool(m_file, value);
                        break;
                    case 201:
                        m_Flag17 = new MPPBool(m_file, value);
                        break;
                    case 202:
                        m_Flag18 = new MPPBool(m_file, value);
                        break;
                    case 203:
                        m_Flag19 = new MPPBool(m_file, value);
                        break;
                    case 204:
                        m_Flag20 = new MPPBool(m_file, value);
                        break;
                }

                if (m_file.UserActivityHistory.Enable)
                {
                    string newfieldvalue = GetResourceFieldText(field, m_file.OptionsViewDate.Default, m_file.Lang);
                    // History is written only when the displayed text really changed.
                    if (oldfieldvalue != newfieldvalue)
                    {
                        m_file.UserActivityHistory.AddSetResourceFieldActivity(UniqueID, field, oldfieldvalue, newfieldvalue);
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                // A failure partway through is reverted by undoing the cell action registered at
                // the top. An error from Undo itself is swallowed, so the caller only sees false.
                if (prev)
                {
                    try
                    {
                        m_file.undoManager.Undo();
                    }
                    catch
                    {
                    }
                }
                return false;
            }
        }
        #endregion

        #region Text styles
        /// <summary>
        /// The style of the resource (or of one of its fields) in the view: its own style when
        /// set, otherwise the view's style for highlighted, overallocated or allocated resources
        /// (TextResourceSheet). An empty style is returned rather than null.
        /// </summary>
        public TextStyleEx GetTextStyle(ViewData view, int field = 65535)
        {
            TextStyleEx tsx = null;
            Format format = null;
            if (m_Styles.Contains(view.Name))
            {
                format = (Format)m_Styles[view.Name];
            }
            if (format != null && format.HasTextStyles)
            {
                // A style for the exact field wins; otherwise the per-resource entry under key
                // 65535 is used.
                if (format.TextStyles.ContainsKey(field))
                {
                    tsx = (TextStyleEx)format.TextStyles[field];
                }
                else if (format.TextStyles.ContainsKey(65535))
                {
                    tsx = (TextStyleEx)format.TextStyles[65535];
                }
            }
            if (tsx == null && !m_isnull)
            {
                TextStyle ts = view.TextStyles[(int)TextResourceSheet.AllocatedResources];
                if (m_Overallocated != null && m_Overallocated.Bool)
                {
                    ts = view.TextStyles[(int)TextResourceSheet.OverallocatedResources];
                }
                if (m_Highlighted.Contains(view.Name))
                {
                    ts = view.TextStyles[(int)TextResourceSheet.HighlightedResources];
                }
                if (ts != null)
                {
                    tsx = new TextStyleEx(ts);
                }
            }
            if (tsx == null)
            {
                tsx = new TextStyleEx();
            }
            return tsx;
        }

        public void SetTextStyle(ViewData view, TextStyleEx style, int field = 65535)
        {
            Format format;
            if (m_Styles.Contains(view.Name))
            {
                format = (Format)m_Styles[view.Name];
            }
            else
            {
                format = new Format();
                m_Styles.Add(view.Name, format);
            }
            format.SetTextStyle(style, field);
        }
        #endregion
    }
}
