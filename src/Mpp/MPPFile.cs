/*
 * Holds a project plan in memory: tasks, resources, assignments, calendars, views, settings and
 * editor state, plus the factory and lookup methods that build and query them. InitBlock creates
 * the collections and the fixed MPX settings records, and the add and lookup methods rely on those
 * collections existing. Imported MPX records enter through add, which either updates one of the
 * single-instance settings records or appends a new record to m_records; write later emits
 * m_records in that order. Tasks and resources are shared lists read through AllTasks and
 * AllResources, which return filtered copies while FilterResourceName is set. ID properties hand
 * out numbers by pre-incrementing private counters.
 */
using ValdeTra.Support.Collections;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.IO.Compression;
using ValdeTra.poifs.filesystem;
using ValdeTra.support;
using ValdeTra.support.CopyPasteCutDelete;
using ValdeTra.support.UserActivity;
using ValdeTra.Support;
using Newtonsoft.Json.Linq;
using ValdeTra.src.mpp.Agile;
using ValdeTra.src.schedule.PDM;

namespace ValdeTra.Mpp
{
	public partial class MPPFile
	{
		public SortedList ExternalLinkedTasks;
		public int CultureID;
		public Task ProjectTask;
		public MPPFile RootParentFile;
		public bool IsFrom2008;
		public bool IsFrom2010;
		public bool IsFrom2013;
		public bool IsFrom2016;
		public bool IsFrom2017;
		public bool IgnoreUnits;
		
		internal const int NumberOfViews = 9;
		
		public int ManualPositioning;
		public GlobalXml Global98;
		public GlobalXml Global;
		
		/// <summary>
		/// Resets the plan to an empty state. InitBlockMPX must run before configure: configure
		/// adds the settings records to m_records, and before InitBlockMPX both m_records and those
		/// records are still null, so the other order would throw. Column_Titles is built here with
		/// no language; setting Lang later replaces it.
		/// </summary>
		private void  InitBlock()
		{
            InitBlockMPX();
            configure();
            IsTPDFinishDateCalculated = false;
            DefaultVisibleItems = null;
            DefaultViewName = "";
            DefaultFilterName = "";
            SubProjects = new SortedList();
            SubProjectsInfo = new SubprojectsInfo();
            m_preserveNoteFormatting = false;
            PasswordProtection = "";
            WriteReservationPassword = "";
            SearchSubfolders = false;
            m_views = new Dictionary<string, ViewData>();
			m_tables = new ArrayList();
			m_filters = new ArrayList();
			m_reports = new SortedList();
			m_groups = new ArrayList();
            Task_Custom_Fields = new SortedList();
            Resource_Custom_Fields = new SortedList();
            Task_Enterprise_Extra_Fields = new SortedList();
            Resource_Enterprise_Extra_Fields = new SortedList();
			ColumnsTask = new SortedDictionary<int, ColumnTitle>();
			ColumnsResource = new SortedDictionary<int, ColumnTitle>();
			Column_Titles = new ColumnTitles();
			WBS_Code = new WBSCode();
			Outline_Code = new OutlineCode();
			ManualPositioning = 0;
            TaskUpdateEditableTaskFields = new HashSet<int>();
            UserActivityHistory = new UserActivityHistory(this);
            
            BoardColumns = new BoardColumns(this);
            Sprints = new Sprints(this);
        }
        public BoardColumns BoardColumns { get; private set; }
        public Sprints Sprints { get; set; }

        private ViewData mActiveViewData;
        public bool IsNewFile { get; set; }

        public ViewData ActiveViewData
        {
            get
            {
                return mActiveViewData;
            }

            set
            {
                // The comparison is by reference. Assigning the same view object keeps the undo
                // history, while switching to a different view clears pending undo actions when an
                // undoManager exists.
                if (value != mActiveViewData) //hubo un cambio
                {
                    if (undoManager != null)
                        undoManager.ResetActions();

                }

                mActiveViewData = value;

            }
        }
		
		/// <summary>this is the previous ActiveViewData, needed for ViewTimeline and ViewSchedule (with '$SCRIPT$ = SELECT_VIEW')
		/// </summary>
		public ViewData ActiveViewDataPrev;
		
		public MPPDatePattern DatePattern;
		
		public bool FromDB;
		
		/// <summary>raised/lowered when user changes the plan (also when using undo/redo) 
		/// </summary>
		public bool Edited;

		public bool ImportIsRunning;
		
		internal bool HadAgile;
		
		public MPXTaskSplits TaskSplits;
		internal MPXTaskSplits BaselineTaskSplits;
		
		internal bool ProjectSummaryRemoved;
		
		internal int ResourceMergeID;
		public SortedDictionary<string, Resource> AllResourcesMerged;
		public OptionsViewDate OptionsViewDate;
		
		internal const string EOL = "\r\n";
		
		/// <summary>
		/// Each counter holds the last number issued. It starts at 0, so the first read of the
		/// matching property returns 1.
		/// </summary>
		private int m_taskUniqueID;
		private int m_calendarUniqueID;
		internal int m_taskID;
		private int m_resourceUniqueID;
		internal int m_resourceID;
		
		
		internal SortedList MPPFonts;
		
		/// <summary>
		/// Records in the order write emits them. The five settings records added by configure come
		/// first, and records appended by add follow.
		/// </summary>
		private ArrayList m_records = null;
		public SortedList AssignmentsByAssignID;
		public SortedList TasksUniqueIDs; //aimed at finding the Tasks sourrounding the deleted Tasks
		private Options m_options;
		public SortedList TasksIDs;
		private ArrayList m_allResources = null;
		private ArrayList m_allTasks = null;
		private ArrayList m_childTasks = null;
		private ArrayList m_allResourceAssignments = null;
		private ArrayList m_baseCalendars = null;
		private ArrayList m_calendars = null;
		private DateTimeFormatInfo m_dateFormat;
		private DateTimeFormatInfo m_timeFormat;
		private NumberFormatInfo m_currencyFormat;
		private FileCreationRecord m_fileCreationRecord = null;
		private CurrencySettings m_currencySettings = null;
		private DefaultSettings m_defaultSettings = null;
		private DateTimeSettings m_dateTimeSettings = null;
		private ProjectHeader m_projectHeader = null;

		/// <summary>
		/// Most recently created objects. Records that follow them in the input attach to these, as
		/// case 76 in add does with m_lastResourceAssignment.
		/// </summary>
		private Task m_lastTask = null;
		private Resource m_lastResource = null;
		private MPXCalendar m_lastResourceCalendar = null;
		private ResourceAssignment m_lastResourceAssignment = null;
		private MPXCalendar m_lastBaseCalendar = null;

		private bool m_resourceTableDefinition;
		private bool m_taskTableDefinition;
		private int m_projectNames;
		private int m_ddeOleClientLinks;

		private bool m_autoWBS;
		private bool m_autoOutlineLevel;
		private bool m_autoOutlineNumber;
		private bool m_autoTaskUniqueID;
		private bool m_autoCalendarUniqueID;
		private bool m_autoTaskID;
		private bool m_autoResourceUniqueID;
		private bool m_autoResourceID;

		private bool m_ignoreTextModel;

		private const int MAX_BASE_CALENDARS = 8000;
		private const int MAX_PROJECT_NAMES = 500;
		private const int MAX_DDE_OLE = 500;
		private const int MAX_RESOURCES = 9999;
		
		public bool IsTPDFinishDateCalculated;

        public ArrayList DefaultVisibleItems;
		public string DefaultViewName;
        public string DefaultViewBottomName;
		public string DefaultFilterName;
		public bool AutoFilterActive;

		public string Path;
		
		public PageSetupTimescaleType PageSetupTimescaleType;
		public bool WindowSplit;
		public bool IsGlobal;
		
		internal SortedList SubProjects;
		internal readonly bool IsSubProject;
		public SubprojectsInfo SubProjectsInfo;
        public bool IsDashboardFile;
        public bool IsDashboardProject;
        public bool DashboardQuickProcessing;
        public ArrayList DashboardProjects;
        public ArrayList DashboardColumns;
		
		
		public bool IsXML;
		
        public SortedList Task_Custom_Fields;
		public SortedList Resource_Custom_Fields;
        public SortedList Task_Enterprise_Extra_Fields;
		public SortedList Resource_Enterprise_Extra_Fields;
        public UserActivityHistory UserActivityHistory;
        public HashSet<int> TaskUpdateEditableTaskFields;
        
		public WBSCode WBS_Code;
		
		private bool m_preserveNoteFormatting;
        private int m_fileType;
		
		
		public string mFileName;

		
		public string PasswordProtection;
		internal string WriteReservationPassword;

        public bool SearchSubfolders;
		
		private Dictionary<string, ViewData> m_views;
		private ArrayList m_tables;
		private ArrayList m_filters;
		private SortedList m_reports;
		private ArrayList m_groups;
		
		public ColumnTitles Column_Titles;
		
		
		private bool TaskSorted;
		private bool ResourceSorted;
		public SortedDictionary<int, ColumnTitle> ColumnsTask;
		public SortedDictionary<int, ColumnTitle> ColumnsResource;
		
		public ColumnTitle[] ColumnsTaskTitle; //used when printing only (avoids usage of non-thread safe Dictionary.GetValues())
		public ColumnTitle[] ColumnsResourceTitle; //used when printing only (avoids usage of non-thread safe Dictionary.GetValues())
		
		private List<SubprojectInfo> m_ExternalTasks;
		
		private Lang _Lang;
		private bool mHasResourcePool = false;
		private ResourcePoolInfo mResourcePool = null;
		private bool mIsResourcePool = false;
		private bool mRU_MergeResources = false;


		private Task focusedTask = null;
		
		public OutlineCode Outline_Code;
		public bool UsesGroupByFeature;
		public int FormatVersion;
		public string ApplicationBuild;
		internal POIFSFileSystem fs;
		public TimeSpan OpenDuration;
		public bool OpenNoErrors;
		public bool Protected;
		public MemoryStream FileData;
		public string FileName;
		
		private void InitBlockMPX()
		{
			// Every list is replaced rather than cleared, so references to the old lists held
			// elsewhere keep their old contents.
			m_records = new ArrayList();
			m_allResources = new ArrayList();
			m_allTasks = new ArrayList();
			AssignmentsByAssignID = new SortedList();
			m_childTasks = new ArrayList();
			m_allResourceAssignments = new ArrayList();
			m_baseCalendars = new ArrayList();
			m_calendars = new ArrayList();
			m_dateFormat = Number.DATE_FORMAT;
			m_timeFormat = Number.DATE_FORMAT;
			m_currencyFormat = Number.CURRENCY_FORMAT;
			m_fileCreationRecord = new FileCreationRecord(this);
			m_currencySettings = new CurrencySettings(this);
			m_defaultSettings = new DefaultSettings(this);
			m_dateTimeSettings = new DateTimeSettings(this);
			m_projectHeader = new ProjectHeader(this);
			TaskSplits = new MPXTaskSplits();
			BaselineTaskSplits = new MPXTaskSplits();
			MPPFonts = new SortedList();
		}
		
		public void RemoveProjectSummary()
		{
			// The flag makes this a one-time operation. A second call does nothing even if a task
			// with UniqueID 0 was added back.
			if (!this.ProjectHeader.ShowProjectSummaryTask && !ProjectSummaryRemoved)
			{
				// The project summary is the task with UniqueID 0. If no such task exists,
				// ArrayList.Remove(null) finds nothing and the list is unchanged.
				AllTasks.Remove(getTaskByUniqueID(0));
				ProjectSummaryRemoved = true;
			}
		}
		
		internal virtual char Delimiter
		{
			get
			{
				return m_delimiter;
			}
			set
			{
				m_delimiter = value;
			}
		}
		
		internal virtual ArrayList ChildTasks
		{
			get
			{
				return m_childTasks;
			}
		}
		
		/// <summary>returns all Tasks (whole TASK table + TASKs from all subprojects)
		/// </summary>
		public virtual ArrayList AllTasks
		{
			get
			{
				// With no filter, callers get the live list itself, so adding to or removing from
				// it changes the plan.
				if (FilterResourceName == string.Empty)
					return this.m_allTasks;
				
				// With a filter, a new list is built on each read, so changes to it do not reach
				// m_allTasks. retVal collects matching tasks. retValTempAlreadyAdded holds summary
				// tasks that might be ancestors of matches, keyed by UniqueID, so two such
				// summaries sharing a UniqueID make SortedList.Add throw.
				ArrayList retVal = new ArrayList();
				SortedList retValTempAlreadyAdded = new SortedList();
				ArrayList relatedParents = new ArrayList();

				//find the Tasks that have resource = FilterResourceName
				foreach(Task T in this.m_allTasks)
				{
					// Unloaded subproject tasks are kept regardless of resource, since their own
					// tasks cannot be checked.
					if ((T.ResourceNames.ContainsExactly(FilterResourceName)) || ((T.IsSubproject) && (!T.IsSubprojectLoaded)))
						retVal.Add(T);
					else
					{
						//here we can have Summary tasks but finding them now is impossible, because we may not know the sub-Tasks yet, so we put them in a temporary SortedList
						if (T.Summary.Bool)
							retValTempAlreadyAdded.Add(T.UniqueID, T);
					}
				}
				
				//then we find the parents of these Tasks and add them all
				//remember: we can have subsub-tasks, so we need to loop 
				foreach(Task T in retVal)
				{
					relatedParents.Add(T);
					
					Task parent = T.ParentTask;
					int DepthLevel = 1;
					// The walk goes up to the root. Example: for S1 > S2 > T where only T matches,
					// relatedParents is [T]. S2 is then inserted at 1-1=0, giving [S2, T], and S1
					// at 2-2=0, giving [S1, S2, T].
					while(parent != null)
					{
						//look for exactly, not only the ChildID, because the same ChildID can be found in different Tasks if looking only for the corresponding ChildID 
						//(the ChildID doesn't need to be the same as the parent ID)
						if (retValTempAlreadyAdded.Contains(parent.UniqueID))
						{
							//Add it now to where it should be in the TaskList
							relatedParents.Insert(relatedParents.Count - DepthLevel, parent);
                            DepthLevel++;
							
							// Removing the ancestor means a later sibling match does not insert
							// the same summary again. The sibling is appended after the earlier
							// match.
							retValTempAlreadyAdded.Remove(parent.UniqueID);
						}
						
						parent = parent.ParentTask;
					}
				}
				
				// Each match appears preceded by its summary ancestors not already placed. Summary
				// tasks with no matching descendant, and non-matching non-summary tasks, are left
				// out.
				return relatedParents;
			}
		}
		
		
		internal virtual bool AutoWBS
		{
			get
			{
				return m_autoWBS;
			}
			set
			{
				m_autoWBS = value;
			}
			
		}
		
		internal virtual bool AutoOutlineLevel
		{
			get
			{
				return m_autoOutlineLevel;
			}
			set
			{
				m_autoOutlineLevel = value;
			}
			
		}
		
		internal virtual bool AutoOutlineNumber
		{
			get
			{
				return m_autoOutlineNumber;
			}
			set
			{
				m_autoOutlineNumber = value;
			}
			
		}
		
		internal virtual bool AutoTaskUniqueID
		{
			get
			{
				return m_autoTaskUniqueID;
			}
			set
			{
				m_autoTaskUniqueID = value;
			}
			
		}
		
		internal virtual bool AutoCalendarUniqueID
		{
			get
			{
				return m_autoCalendarUniqueID;
			}
			set
			{
				m_autoCalendarUniqueID = value;
			}
		}
		
		internal virtual bool AutoTaskID
		{
			get
			{
				return m_autoTaskID;
			}
			set
			{
				m_autoTaskID = value;
			}
			
		}
		
		/// <summary>gets next unique TaskUniqueID, starting from 1
		/// </summary>
		internal virtual int TaskUniqueID
		{
			get
			{
				// Every read consumes a number, so reading this property only to inspect it skips
				// an ID. The same holds for the other counter properties below.
				return ++m_taskUniqueID;
			}
		}
		
		/// <summary>gets next unique CalendarUniqueID, starting from 1
		/// </summary>
		internal virtual int CalendarUniqueID
		{
			get
			{
				return ++m_calendarUniqueID;
			}
		}
		
		/// <summary>gets next unique TaskID, starting from 1
		/// </summary>
		internal virtual int TaskID
		{
			get
			{
				return ++m_taskID;
			}
		}
		
		internal virtual bool AutoResourceUniqueID
		{
			get
			{
				return m_autoResourceUniqueID;
			}
			set
			{
				m_autoResourceUniqueID = value;
			}
			
		}
		
		internal virtual bool AutoResourceID
		{
			get
			{
				return m_autoResourceID;
			}
			set
			{
				m_autoResourceID = value;
			}
			
		}
		

		internal virtual bool IgnoreTextModel
		{
			get
			{
				return m_ignoreTextModel;
			}
			set
			{
				m_ignoreTextModel = value;
			}
			
		}
		/// <summary>gets next unique ResourceUniqueID, starting from 1
		/// </summary>
		internal virtual int ResourceUniqueID
		{
			get
			{
				return ++m_resourceUniqueID;
			}
		}
		/// <summary>gets next unique ResourceAssignmentUniqueID, starting from 1
		/// </summary>
		internal virtual int ResourceAssignmentUniqueID
		{
			get
			{
				return ++m_resourceAssignmentUniqueID;
			}
		}
		
		/// <summary>gets next unique ResourceID, starting from 1
		/// </summary>
		internal virtual int ResourceID
		{
			get
			{
				return ++m_resourceID;
			}
		}
		
		
		
		internal virtual FileCreationRecord FileCreationRecord
		{
			get
			{
				return m_fileCreationRecord;
			}
		}
		
		public virtual CurrencySettings CurrencySettings
		{
			get
			{
				return m_currencySettings;
			}
		}
		
		public virtual DefaultSettings DefaultSettings
		{
			get
			{
				return m_defaultSettings;
			}
		}
		
		public virtual DateTimeSettings DateTimeSettings
		{
			get
			{
				return m_dateTimeSettings;
			}
		}
		
		public virtual ArrayList BaseCalendars
		{
			get
			{
				return m_baseCalendars;
			}
			set
			{
				m_baseCalendars = value;
			}
		}
		
		public virtual ArrayList Calendars
		{
			get
			{
				return m_calendars;
			}
			set
			{
				m_calendars = value;
			}
		}
		
		public virtual ProjectHeader ProjectHeader
		{
			get
			{
				return m_projectHeader;
			}
		}
		
		public virtual ArrayList AllResources
		{
			get
			{
                // Same pattern as AllTasks: the live list when unfiltered, otherwise a new list of
                // resources whose Name equals the filter exactly (case-sensitive).
                if (FilterResourceName == string.Empty)
                    return m_allResources;

                ArrayList subArry = new ArrayList();
                foreach (Resource resource in this.m_allResources)
                {
                    if (resource.Name == FilterResourceName)
                        subArry.Add(resource);
                }
                return subArry;
            }
			set
			{
				m_allResources = value;
			}
		}
		
		public virtual ArrayList AllResourceAssignments
		{
			get
			{
				return m_allResourceAssignments;
			}
		}
		
		internal virtual DateTimeFormatInfo TimeFormat
		{
			get
			{
				return m_timeFormat;
			}
			set
			{
				m_timeFormat = value;
			}
		}
		
		public virtual DateTimeFormatInfo DateFormat
		{
			get
			{
				return m_dateFormat;
			}
			set
			{
				m_dateFormat = value; 
			}
		}
		
		public NumberFormatInfo CurrencyFormat
		{
			get
			{
				return m_currencyFormat;
			}
			set
			{
				m_currencyFormat = value; 
			}
		}
		
		internal virtual bool IgnoreCurrencyThousandsSeparator
		{
			get
			{
				return m_ignoreCurrencyThousandsSeparator;
			}
			set
			{
				m_ignoreCurrencyThousandsSeparator = value;
			}
		}
		
		internal virtual int ChildTaskCount
		{
			get
			{
				return m_childTasks.Count;
			}
		}
		
		public virtual Options Options
		{
			get
			{
				return m_options;
			}
			set
			{
				m_options = value;
			}
		}
		
		/// <summary>
		/// Fixes the first five entries of m_records, and with them the start of the output of
		/// write.
		/// </summary>
		private void  configure()
		{
			m_records.Add(m_fileCreationRecord);
			m_records.Add(m_currencySettings);
			m_records.Add(m_defaultSettings);
			m_records.Add(m_dateTimeSettings);
			m_records.Add(m_projectHeader);
		}
		
		private MPXRecord  add(int recordNumber)
		{
			// Record.EMPTY_RECORD gives the created record no field values. The number is turned
			// into text only to reuse the string overload.
			return add(recordNumber.ToString(), Record.EMPTY_RECORD);
		}
		
		private MPXRecord  add(string recordNumber, Record record)
		{
			MPXRecord mpxRecord = null;
			
			// A non-numeric record number makes Int32.Parse throw FormatException before any case
			// is tried.
			switch (Int32.Parse(recordNumber))
			{
						case 0:
							//Comments
							//take care of Task, Resource and Project comments
							mpxRecord = new Comments(this, record);
							m_records.Add(mpxRecord);
							
							break;
						
						
						// Cases 10, 11, 12 and 45 update the single instance already placed in
						// m_records by configure instead of appending. A repeated record
						// overwrites the earlier values, and the output position stays fixed.
						case 10:
							//CurrencySettings: allowed zero or one time
							m_currencySettings.update(record);
							mpxRecord = m_currencySettings;
							
							break;
						
						
						case 11:
							//DefaultSettings: obligatory, allowed zero or one time
							m_defaultSettings.update(record);
							mpxRecord = m_defaultSettings;
							
							break;
						
						
						case 12:
							//DateTimeSettings: allowed zero or one time
							m_dateTimeSettings.update(record);
							mpxRecord = m_dateTimeSettings;
							
							break;
						
						
						case 45:
							//ProjectHeader: obligatory, allowed zero or one time
							m_projectHeader.update(record);
							mpxRecord = m_projectHeader;
							
							break;
						
						
						case 76:
							//WORKGROUPASSIGNMENTS: "optional" record. If present, it should be following a RESOURCEASSIGNMENTS record
							if (m_lastResourceAssignment != null)
							{
								mpxRecord = m_lastResourceAssignment.addWorkgroupAssignment(record);
							}							
							
							break;
						
						
						case 80:
							//PROJECTNAMES: "optional" record, allowed zero or 500 (in MPX version 8.0) times
							//(In Version 4.0, optional record)
							
							if (m_projectNames < 500)
							{
								mpxRecord = new ProjectNames(this, record);
								m_records.Add(mpxRecord);
								m_projectNames++;
							}
							
							break;
						
						
						case 81:
							//DDEOLECLIENTLINKS: "optional" record, allowed zero or 500 (in MPX version 8.0) times
							//(In Version 4.0, optional record)
							
							if (m_ddeOleClientLinks < 500)
							{
								mpxRecord = new DdeOleClientLinks(this, record);
								m_records.Add(mpxRecord);
								m_ddeOleClientLinks++;
							}
							
							break;



						case 999:
							//FILECREATIONRECORD: "optional" record, allowed zero of one time
							mpxRecord = FileCreationRecord;
							((FileCreationRecord) mpxRecord).Values = record;
							
							break;
						
						default: 
							// The message comes from Lang, so an unknown record number with no
							// Lang set fails with a null reference instead of this exception.
							throw new MPXException(this.Lang.ValueForKeyNewLine("kException_InvalidRecord"));
						
					}
			
			return mpxRecord;
		}
		
		
		
		
		internal virtual Comments addComments()
		{
			return (Comments) add(0);
		}
		
		
		internal Task addTask(Task _ParentTask)
		{
			// Only appends to m_allTasks. IDs, UniqueID, outline data and the TasksIDs map are not
			// touched, so callers must fill them in, as AddTaskAtEnd does.
			Task task = new Task(this, _ParentTask);
			m_allTasks.Add(task);
			return task;
		}


        public Task addTask()
        {
            return addTask(null);
        }

        public Task AddTaskAtEnd()
        {
            Task t = addTask();
            // Consumes the next UniqueID and ID from the counters, so the task never reuses a
            // number already handed out.
            t.UniqueID = TaskUniqueID;
            t.ID = TaskID;
            t.Created = new MPPDate(this, System.DateTime.Now);
            // Parents the task under the UniqueID 0 summary at outline level 1. After
            // RemoveProjectSummary that lookup can return null.
            t.ParentTask = this.getTaskByUniqueID(0);
            t.OutlineLevel = 1;
            t.VisibleID = t.ID;
            t.OutlineLevelOriginal = t.OutlineLevel;
            t.Name = "<New Task>";
            // Fields are initialised before Schedule runs, so scheduling sees complete defaults.
            t.InitFields();
            t.Schedule();

            return t;
        }
		
		
		public virtual MPXCalendar addResourceCalendar(int m_BaseCalendarUniqueID)
		{
            // Resource calendars are not added to m_calendars or m_baseCalendars here. They are
            // only remembered as the last resource calendar.
            MPXCalendar c = new MPXCalendar(this, m_BaseCalendarUniqueID);
            m_lastResourceCalendar = c;
			
			return c;
			
		}
		
		public virtual MPXCalendar addBaseCalendar()
		{
            MPXCalendar calendar = new MPXCalendar(this, -1);
            m_lastBaseCalendar = calendar;
            m_baseCalendars.Add(calendar);
            // Every base calendar created here gets ID 1. UniqueID is whatever the MPXCalendar
            // constructor assigns.
            calendar.ID = 1;
			
			return calendar;
		}
		
		internal virtual MPXCalendar addDefaultBaseCalendar()
		{
            MPXCalendar calendar = new MPXCalendar(this, -1);
            m_lastBaseCalendar = calendar;
            m_baseCalendars.Add(calendar);
            calendar.Name = "Standard";
            calendar.ID = 1;
            // Same as addBaseCalendar, but named "Standard" and given the standard working time by
            // SetStandard.
            calendar.SetStandard();
			
			return calendar;
		}
		
		protected internal virtual MPXCalendar addDefaultResourceCalendar(int m_BaseCalendarUniqueID)
		{
            MPXCalendar c = new MPXCalendar(this, m_BaseCalendarUniqueID);
            m_lastResourceCalendar = c;
			
			return c;
		}
		
		public virtual Resource addResource()
		{
			m_lastResource = new Resource(this);
			m_allResources.Add(m_lastResource);
			return m_lastResource;
		}
		
		internal virtual void addResourceAssignment(ResourceAssignment assignment)
		{
			// The assignment always gets a fresh number from the counter, replacing any
			// AssignmentUniqueID it already had.
			assignment.AssignmentUniqueID = ResourceAssignmentUniqueID;
			m_allResourceAssignments.Add(assignment);
			// Assignments with no resource are kept in the plan list but not registered on any
			// resource.
			if (assignment.Resource != null)
			{
				assignment.Resource.addResourceAssignment(assignment);
			}
		}
		
		internal virtual ProjectNames addProjectNames()
		{
			return (ProjectNames) add(80);
		}
		
		internal virtual DdeOleClientLinks addDdeOleClientLinks()
		{
			return (DdeOleClientLinks) add(81);
		}
		
		public virtual MPXCalendar getBaseCalendar(string calendarName)
		{
			MPXCalendar calendar = null;
			MPXCalendar retVal = null;
			string name;
			foreach (MPXCalendar tempLoopVar_calendar in m_baseCalendars)
			{
				calendar = tempLoopVar_calendar;
				name = calendar.Name;
				// The match ignores case through ToUpper and calendars with a null name are
				// skipped. The loop does not stop at a hit, so the last matching calendar wins. A
				// null calendarName throws NullReferenceException on the first named calendar.
				if (name != null && name.ToUpper().Equals(calendarName.ToUpper()))
				{
					retVal = calendar;
				}
				calendar = null;
			}
			return retVal;
		}
		
		/// <summary>works with BaseCalendars  (BASE)
		/// </summary>
		
		public MPXCalendar getBaseCalendarByUniqueID(int calendarID)
		{
			MPXCalendar retVal = null;
			MPXCalendar calendar = null;
			// First match wins. Resetting calendar to null at the end of each pass makes the
			// result null when nothing matches or the list is empty.
			foreach (MPXCalendar tempLoopVar_calendar in m_baseCalendars)
			{
				calendar = tempLoopVar_calendar;
				if (calendar.UniqueID == calendarID)
					break;
				calendar = null;
			}
			
			retVal = calendar;
			
			return retVal;
		}
		
		public MPXCalendar getCalendarByUniqueID(int calendarID)
		{
			MPXCalendar retVal = null;
			MPXCalendar calendar = null;
			// Same search as getBaseCalendarByUniqueID, but over m_calendars.
			foreach (MPXCalendar tempLoopVar_calendar in m_calendars)
			{
				calendar = tempLoopVar_calendar;
				if (calendar.UniqueID == calendarID)
					break;
				calendar = null;
			}
			
			retVal = calendar;
			
			return retVal;
		}
		
		internal string getBaseCalendarNameByUniqueID(int calendarID)
		{
			MPXCalendar calendar = null;
			foreach (MPXCalendar tempLoopVar_calendar in m_baseCalendars)
			{
				calendar = tempLoopVar_calendar;
				if (calendar.UniqueID == calendarID)
					break;
				calendar = null;
			}
			
			// There is no not-found branch. When calendarID matches no base calendar, calendar is
			// null and this line throws, so callers must pass an existing ID.
			return calendar.Name;
		}
		
		/// <summary> writes this mpx object into a stream
		/// 
		/// </summary>
		/// <param name="w">stream object to write this to.
		/// </param>
		/// <throws>  IOException, I/O exception that may be encountered </throws>
		internal virtual void  write(StreamWriter w)
		{
			foreach (object tempLoopVar_record in m_records)
			{
                // Each record renders itself through ToString. The writer is flushed but left open
                // for the caller to close.
                w.Write(tempLoopVar_record.ToString());
			}
			w.Flush();
		}
		
		
		
		public virtual Task getTaskByID(int id)
		{
			Task retVal = null;

            // Uses the TasksIDs map rather than scanning, so it only sees tasks registered there.
            // The type check returns null for entries that are not Task objects. TasksIDs must be
            // set before the call.
            if ((TasksIDs.ContainsKey(id)) && (TasksIDs[id] is Task))
                retVal = (Task)TasksIDs[id];

            return retVal;
        }
		
		public virtual Task getTaskByUniqueID(int id)
		{
			// With no cache, this is a linear scan of AllTasks, and null if nothing matches.
			if (allTasks == null)
			{
				foreach (Task task in AllTasks)
				{
                    if ((task != null) && (task.UniqueID == id))
						return task;
				}
				
				return null;
			}
			else
			{
				// The cache is rebuilt only when its size differs from AllTasks. A task swapped
				// for another with the same count goes unnoticed. While a resource filter is
				// active, the cache follows the filtered list.
				if (allTasks.Count != AllTasks.Count)
				{
					allTasks.Clear();
					foreach (Task task in AllTasks)
					{
						allTasks.Add(task.UniqueID, task);
					}
				}
				
				return (Task) allTasks[id];
			}
		}
		
		
		/// <summary>
		/// Queries the Task object by ID (field)
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public Task GetTaskById(int ID)
		{
			Task retVal = null;
			
			// Scans AllTasks by the ID field and takes the first hit. Unlike getTaskByID, this
			// finds tasks that are missing from TasksIDs, but it is honours any active resource
			// filter.
			foreach (Task task in AllTasks)
            {
                if (task.ID == ID)
                {
                    retVal = task;
                    break;
                }
            }
			
			return retVal;
		}
		
		
		/// <summary>get a Resource from its name
		/// "Return the Resource object that matches the given name"
		/// 
		/// Case sensitive!
		/// 
		/// </summary>
		/// <param name="name">name of resource to fetch.
		/// </param>
		public virtual Resource getResourceByName(string name)
        {
            Resource retVal = null;
            // Searches the unfiltered m_allResources, so it ignores FilterResourceName, unlike
            // AllResources. The first exact match wins.
            foreach (Resource resource in m_allResources)
            {
                if (resource.Name == name)
                {
                    retVal = resource;
                    break;
                }
            }

            return retVal;
        }
		
		/// <summary>get a Resource from its ID
		/// 
		/// </summary>
		/// <param name="id">ID of resource to fetch.
		/// </param>
		internal virtual Resource getResourceByID(int id)
        {
            Resource retVal = null;

            // First resource whose ID matches, or null. The unfiltered list is searched.
            foreach (Resource resource in m_allResources)
            {
                if (resource.ID == id)
                {
                    retVal = resource;
                    break;
                }
            }

            return retVal;
        }
		
		/// <summary>get a Resource from its UniqueID
		/// 
		/// </summary>
		/// <param name="id">UniqueID of resource to fetch.
		/// </param>
		public virtual Resource getResourceByUniqueID(int id)
        {
            Resource retVal = null;
            foreach (Resource resource in m_allResources)
            {
                if (resource.UniqueID == id)
                {
                    retVal = resource;
                    break;
                }
            }
            return retVal;
        }
		
		
		public virtual ResourceAssignment getAssignmentByUniqueID(int id)
        {
            ResourceAssignment retVal = null;
            // First assignment whose AssignmentUniqueID matches, or null.
            foreach (ResourceAssignment resource in m_allResourceAssignments)
            {
                if (resource.AssignmentUniqueID == id)
                {
                    retVal = resource;
                    break;
                }
            }
            return retVal;
        }
		
		public static Task[] ToArrayOfTasks(ArrayList al)
        {
            // ArrayList.ToArray throws InvalidCastException if any element is not a Task.
            return (Task[])al.ToArray(typeof(Task));
        }
		
		public ArrayList TaskFields
		{
			get
			{
				// Sorted once by name on first read. Fields added afterwards stay in insertion
				// order unless TaskSorted is reset. ResourceFields follows the same rule.
				if (!TaskSorted)
				{
					mTaskFields.Sort(new NamesComparer());
					TaskSorted = true;
				}
				return mTaskFields;
			}
		}
		
		public ArrayList ResourceFields
		{
			get
			{
				if (!ResourceSorted)
				{
					mResourceFields.Sort(new NamesComparer());
					ResourceSorted = true;
				}
				return mResourceFields;
			}
		}
		
		public Lang Lang
		{
			get
			{
				return _Lang;
			}
			set
			{
				// A null language is stored but leaves the previous Column_Titles in place.
				_Lang = value;
				// The built-in field titles follow the language.
				if (value != null)
					Column_Titles = new ColumnTitles(value, ColumnsTask, ColumnsResource);
			}
		}
		
		public virtual ArrayList Tables
		{
			get
			{
				return m_tables;
			}
			set
			{
				m_tables = value;
			}
		}
		
		public virtual ArrayList Filters
		{
			get
			{
				return m_filters;
			}
			set
			{
				m_filters = value;
			}
		}
		
		public virtual SortedList Reports
		{
			get
			{
				return m_reports;
			}
			set
			{
				m_reports = value;
			}
		}
		
		public virtual ArrayList Groups
		{
			get
			{
				return m_groups;
			}
			set
			{
				m_groups = value;
			}
		}
		
		
		internal string KeyForSubProjects
		{
			get
			{
				try
				{
					// Builds one digit per subproject task in AllTasks order: 1 if loaded, 0 if
					// not. Example: subprojects A (loaded) then B (not loaded) give "KFSP10". A
					// null TasksUniqueIDs gives "KFSPNULL".
					string retVal = "KFSP";
					if (TasksUniqueIDs != null)
					{
						foreach (object item in AllTasks)
						{
							if (!(item is Task))
							{
								// A non-Task entry marks the key and stops the scan, so later
								// subprojects are not encoded.
								retVal += "NotTasks!";
								break;
							}
							
							Task task = (Task) item;
							
							if (task.IsSubproject)
							{
								retVal += (task.IsSubprojectLoaded) ? "1" : "0";
							}
						}
					}
					else
					{
						retVal += "NULL";
					}
					
					return retVal;
				}
				catch (Exception e)
				{
					// Any failure is rethrown as a plain Exception carrying only the original
					// message with this prefix. The original exception type and stack are not
					// kept.
					throw new Exception("MPPFile.KeyForSubProjects: " + e.Message);
				}
			}
		}
		
		public string ProjectPath
		{
			get
			{
				return this.mFileName;
			}
		}
		
		internal virtual bool PreserveNoteFormatting
		{
			get
			{
				return m_preserveNoteFormatting;
			}
			set
			{
				m_preserveNoteFormatting = value;
			}
		}
		
		internal virtual int FileType
		{
			get
			{
				return m_fileType;
			}
		}
		
		public virtual Dictionary<string, ViewData> Views
		{
			get
			{
				return m_views;
			}
			set
			{
				m_views = value;
			}
		}

        internal List<SubprojectInfo> ExternalTasks
        {
            get
            {
                // Created on first access, so callers always get a list and never null.
                if (m_ExternalTasks == null)
                {
                    m_ExternalTasks = new List<SubprojectInfo>();
                }
                return m_ExternalTasks;
            }
        }

		public bool HasResourcePool
		{
			get
			{
				return mHasResourcePool;
			}
			set
			{
				mHasResourcePool = value;
			}
		}

		public ResourcePoolInfo ResourcePool
		{
			get
			{
				return mResourcePool;
			}
			set
			{
				mResourcePool = value;
			}
		}

		internal SubprojectsInfo ResourcePoolColl
		{
			get
			{
				return mResourcePoolColl;
			}
			set
			{
				mResourcePoolColl = value;
			}
		}

		internal bool IsResourcePool
		{
			get
			{
				return mIsResourcePool;
			}
			set
			{
				mIsResourcePool = value;
			}
		}

		internal bool MergeResources
		{
			get
			{
				return mRU_MergeResources;
			}
			set
			{
				mRU_MergeResources = value;
			}
		}


		public Task FocusedTask
		{
			get
			{
				return focusedTask;
			}
			set
			{
				focusedTask = value;
			}
		}

		#region OTHERS. CONTROL VARIABLES
		private int nSP_DelayCurrent;
		public Task ParentTask;
		internal int uidDelay;

		internal MPXCalendar m_baseStandardCalendar; //util in MPPUtility.prepareTimesheet()

		public ClipboardData clipboardData;

		/// <summary>without Undo/Redo alerts=null
		/// </summary>
		public UserAlert alert = null;

        public SortedDictionary<string, ViewData> subViews;
		public bool IsFromHPP;
		internal bool IsFromXMain;

		


		/// <summary>
		/// Static, so the value is shared by every MPPFile instance in the process. _MergeResources
		/// below is per instance.
		/// </summary>
		public static bool MasterMergeResources = false;
		public bool _MergeResources = false;

        public TasksGraph PredecessorsTasksGraph = null;
        public TasksGraph SuccessorsTasksGraph = null;

		internal MPPFile formatFile; //use View format from Project file if any

		internal ViewData defaultView;

		internal bool refresh; //repaint view
		#endregion
    }
}
