using System;
using System.Collections.Generic;
using System.IO;
using ValdeTra.poifs.filesystem;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The views whose settings this code writes back (ViewData.SetData handles these screens:
        /// Gantt chart, task sheet, resource sheet, calendar, timeline), by language key.
        /// </summary>
        private static readonly string[] customViews = { "kView_Gantt_Chart", "kView_Task_Sheet", "kView_Resource_Sheet", "kView_Calendar", "kView_Timeline" };

        /// <summary>
        /// A new file: empty task, resource and calendar lists, the default records, and an undo
        /// manager that records nothing until Import gives the file its own.
        /// </summary>
        public MPPFile()
        {
            InitBlock();
            m_options = new Options();
            TasksUniqueIDs = new SortedList();
            TasksIDs = new SortedList();
            undoManager = new UndoRedo();
        }

        /// <summary>
        /// Reads a file from the stream, with no language set.
        /// </summary>
        public MPPFile(Stream stream) : this()
        {
            process(stream);
        }

        /// <summary>
        /// Reads a file from the stream, as MPPFile(Lang, bool, MPPFile) reads the template: the
        /// defaults first when asked for, then the stream, then the date pattern and the name.
        /// </summary>
        public MPPFile(Stream stream, string password, Lang lang, bool setDefaults, MPPFile global) : this()
        {
            if (setDefaults)
                SetDefaults(lang, global);

            this.Lang = lang;
            PasswordProtection = password;
            process(stream);
            DatePattern = new MPPDatePattern(lang);
            mFileName = Project = ProjectHeader.ProjectTab;
        }

        /// <summary>
        /// A file known by name whose content is read later through Reprocess (the resource pool).
        /// </summary>
        internal MPPFile(string fileName, int fileType, Lang lang, string password) : this()
        {
            mFileName = fileName;
            m_fileType = fileType;
            this.Lang = lang;
            PasswordProtection = password;
            DatePattern = new MPPDatePattern(lang);
        }

        /// <summary>
        /// The global template the file is checked against on import: the views, tables, groups,
        /// filters and calendars of the given global file (e.g. a new MPPFile(lang, true)). Import of
        /// an opened file takes its views from it, so it fails without one.
        /// </summary>
        private void SetDefaults(Lang lang, MPPFile global)
        {
            this.Lang = lang;
            Global = new GlobalXml();
            if (global != null)
                Global.Init(global);
        }

        /// <summary>
        /// Reads the .mpp stream into this file.
        /// </summary>
        internal void process(Stream stream)
        {
            // A stream that is not a compound file, or one without the project storage, is
            // refused with the invalid-file message.
            Exception error = null;
            try
            {
                fs = new POIFSFileSystem(stream);
            }
            catch (Exception e)
            {
                error = e;
            }
            if (error != null || !fs.Root.hasEntry("   114"))
            {
                throw new MPXException(Lang != null ? Lang.ValueForKeyNewLine("kException_InvalidFile") : "kException_InvalidFile", error);
            }
            new MPP14File().process(this, fs);
        }

        /// <summary>
        /// Reads the stream again into a file that was made before (the resource pool file).
        /// </summary>
        internal void Reprocess(Stream stream)
        {
            process(stream);
        }

        public UndoRedo undoManager;

        /// <summary>
        /// Shows a warning by its language key; does nothing until the caller sets it.
        /// </summary>
        public ShowWarningDelegate ShowWarning = delegate { };

        /// <summary>
        /// When not empty, AllTasks and AllResources hold only the tasks and resources of the
        /// resource with this name.
        /// </summary>
        public string FilterResourceName = "";

        /// <summary>
        /// The name of the project, without path and extension.
        /// </summary>
        public string Project;

        /// <summary>
        /// The application that made the file.
        /// </summary>
        public string ApplicationName;

        /// <summary>
        /// True when the file counts time in the US standard way: 8 hours a day, 40 a week, 20
        /// days a month.
        /// </summary>
        public bool UsesUSStandardHours
        {
            get
            {
                return DefaultSettings.DefaultHoursInDay == 8 && DefaultSettings.DefaultHoursInWeek == 40 &&
                       DefaultSettings.DefaultDaysPerMonth == 20;
            }
        }

        public AgileMethodologies AgileMethodology = AgileMethodologies.None;

        /// <summary>
        /// The earliest date of the plan; task metrics count days from it.
        /// </summary>
        public DateTime EarliestStart;

        public DateTime PageSetupTimescaleDateRangeStart;
        public DateTime PageSetupTimescaleDateRangeFinish;

        /// <summary>
        /// What the import found that a save would lose, by language key.
        /// </summary>
        public List<string> SaveWarnings = new List<string>();
        internal List<string> ImportWarnings = new List<string>();

        /// <summary>
        /// The record templates of the save template, keyed "Item_name" (for example
        /// "Task_FixedData"); callers clone them before changing them.
        /// </summary>
        internal Dictionary<string, byte[]> Items = new Dictionary<string, byte[]>();

        /// <summary>
        /// The tasks and resources copied for the next paste.
        /// </summary>
        internal List<Task> PasteTasks = new List<Task>();
        internal List<Resource> PasteResources = new List<Resource>();

        /// <summary>
        /// Tasks by UniqueID; null while no index is kept, and getTaskByUniqueID then searches.
        /// </summary>
        private SortedList allTasks;

        private ArrayList mTaskFields = new ArrayList();
        private ArrayList mResourceFields = new ArrayList();
        private SubprojectsInfo mResourcePoolColl;

        private char m_delimiter;
        private bool m_ignoreCurrencyThousandsSeparator;
        private int m_resourceAssignmentUniqueID;
        private bool isEN;

        /// <summary>
        /// The file's standard base calendar, null when the file has none set.
        /// </summary>
        internal MPXCalendar BaseStandardCalendar
        {
            get
            {
                return m_baseStandardCalendar;
            }
        }

        /// <summary>
        /// The base calendar the project header names, or null.
        /// </summary>
        public MPXCalendar GetProjectCalendar()
        {
            return getBaseCalendar(ProjectHeader.Calendar);
        }
    }
}
