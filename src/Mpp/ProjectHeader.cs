using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Project-level properties of the file: its name and summary information, the project
    /// dates and calendar, and how the project summary and summary tasks show. The .mpp
    /// writer (MPPFile.SetProps114, SummaryInformation.SetData) stores them in the file.
    /// </summary>
    public sealed class ProjectHeader : MPXRecord
    {
        private MPPFile m_ParentFile;
        private DateTime m_AgileCustomDate;

        public ProjectHeader(MPPFile file)
        {
            m_ParentFile = file;
            Calendar = MPXCalendar.DEFAULT_BASE_CALENDAR_NAME;
            ShowSummaryTasks = true;
            FiscalYear = 1;
        }

        /// <summary>
        /// Project name (the Title of the summary information and the project summary task)
        /// </summary>
        public string ProjectTab { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// Name of the project calendar
        /// </summary>
        public string Calendar { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }

        /// <summary>
        /// Start and finish as saved in the file; when set they replace StartDate and FinishDate
        /// once the file is read
        /// </summary>
        public DateTime SavedStartDate { get; set; }
        public DateTime SavedFinishDate { get; set; }

        /// <summary>
        /// Status date chosen by the user (Project Information); DateTime.MinValue means none,
        /// and nothing is written
        /// </summary>
        public DateTime StatusDate { get; set; }

        /// <summary>
        /// Date up to which progress is reckoned; DateTime.MinValue means today
        /// </summary>
        public DateTime DateStatus { get; set; }

        public DateTime DateCreated { get; set; }
        public DateTime DateLastUpdated { get; set; }

        /// <summary>
        /// First day of the week, 0 = Sunday to 6 = Saturday
        /// </summary>
        public int WeekStartDay { get; set; }

        /// <summary>
        /// Month in which the fiscal year starts, 1 = January
        /// </summary>
        public int FiscalYear { get; set; }

        public bool ShowProjectSummaryTask { get; set; }
        public bool ShowSummaryTasks { get; set; }

        /// <summary>
        /// True when the agile finish date is one the user set; otherwise it follows the
        /// project finish
        /// </summary>
        public bool IsAgileFinishDateCustom { get; set; }

        /// <summary>
        /// The date up to which sprints are made: the custom agile finish date when
        /// IsAgileFinishDateCustom is set, otherwise FinishDate
        /// </summary>
        public DateTime AgileCustomDate
        {
            get => IsAgileFinishDateCustom ? m_AgileCustomDate : FinishDate;
            set => m_AgileCustomDate = value;
        }

        /// <summary>
        /// Takes the values of an MPX project header record.
        /// </summary>
        internal void update(Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
