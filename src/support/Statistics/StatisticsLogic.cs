/*
 * Collects usage statistics about an opened MPP file and its environment into a StatisticsModel
 * whose File, Platform and PP365 parts are filled by separate setters. The parameterless
 * constructor creates every sub-model, while the file constructor creates only MSP, so File and
 * Platform must then come from setFile() or setPlatform before their setters run. Some setters
 * swallow the resulting null reference; others throw. setProject reads the project summary task,
 * every task and resource, and the Gantt Chart view. ScheduleSend and Resend form a one-shot flag
 * a caller can poll.
 */
using System;
using System.Linq;

namespace ValdeTra.support.Statistics {
    public class StatisticsLogic {
        public VelvarioStatisticsModel_PCL.StatisticsModel statisticData;
        private ValdeTra.Mpp.MPPFile file;
        /// <summary>
        /// Set by ScheduleSend, cleared by Resend and by setFile(mFile).
        /// </summary>
        private bool toBeSent;

        /// <summary>
        /// These strings are written to File.ErrorName; setProject also uses ERROR_NONE as
        /// ResourceTypes when no resource type was found.
        /// </summary>
        private const string ERROR_NONE = "NONE";
        private const string ERROR_OPEN = "OPEN";
        private const string ERROR_IMPORT = "IMPORT";
        private const string ERROR_DISPLAY = "DISPLAY";

        #region customization defaults
        /// <summary>
        /// setProject sets a Custom...Used flag only when a count exceeds its threshold, e.g. 4
        /// base calendars against 3 sets CustomCalendarsUsed, while exactly 3 does not.
        /// </summary>
        private const int COUNT_DEFAULT_BASE_CALENDARS = 3;
        private const int COUNT_DEFAULT_FILTERS = 72;
        private const int COUNT_DEFAULT_TABLES = 27;
        private const int COUNT_DEFAULT_VIEWS = 25;
        private const int COUNT_DEFAULT_SUBPROJECTS = 0;
        #endregion

        /// <summary>
        /// Only MSP is created, so File, Platform and PP365 stay null until setFile(), setPlatform
        /// or setProject creates them.
        /// </summary>
        public StatisticsLogic(ValdeTra.Mpp.MPPFile mFile)
        {
            file = mFile;
            this.statisticData = new VelvarioStatisticsModel_PCL.StatisticsModel();
            statisticData.MSP = new VelvarioStatisticsModel_PCL.ProjectStatisticsModel();
        }

        /// <summary>
        /// Creates every sub-model so all setters can run, and records the open source as
        /// "Computer".
        /// </summary>
        public StatisticsLogic()
        {
            this.statisticData = new VelvarioStatisticsModel_PCL.StatisticsModel();
            statisticData.File = new VelvarioStatisticsModel_PCL.FileDataModel();
            statisticData.Platform = new VelvarioStatisticsModel_PCL.PlatformStatisticsModel();
            statisticData.PP365 = new VelvarioStatisticsModel_PCL.ProjectStatisticsModel();
            statisticData.MSP = new VelvarioStatisticsModel_PCL.ProjectStatisticsModel();
            this.setOpenFrom("Computer");
        }

        /// <summary>
        /// The empty catch covers a null Platform, turning the call into a no-op instead of an
        /// exception.
        /// </summary>
        public void setOpenFrom(string from) {
            try
            {
                this.statisticData.Platform.OpenFrom = from;
            }
            catch
            { }
        }

        /// <summary>
        /// Requires File to exist; the three public error setters call it inside try, so a null
        /// File leaves them as no-ops.
        /// </summary>
        private void setOpenError()
        {
            this.statisticData.File.OpenError = true;
        }

        /// <summary>
        /// Marks the file as failed with the OPEN reason; setErrorImport and setErrorDisplay differ
        /// only in the reason string they store.
        /// </summary>
        public void setErrorOpen() {
            try
            {
                this.setOpenError();
                this.statisticData.File.ErrorName = ERROR_OPEN;
            }
            catch { }
        }

        public void setErrorImport() {
            try
            {
                this.setOpenError();
                this.statisticData.File.ErrorName = ERROR_IMPORT;
            }
            catch { }
        }

        public void setErrorDisplay() {
            try
            {
                this.setOpenError();
                this.statisticData.File.ErrorName = ERROR_DISPLAY;
            }
            catch { }
        }

        /// <summary>
        /// A null key is stored as an empty string; other nulls are kept. Unlike setOpenFrom, this
        /// and the next two setters throw if Platform is null.
        /// </summary>
        public void setLicense(string dates, string email, string key, string mode, string name, string token, string type)
        {
            if(key == null) {
                key = string.Empty ; 
            }
            this.statisticData.Platform.LicenseDates = dates;
            this.statisticData.Platform.LicenseEmail = email;
            this.statisticData.Platform.LicenseKey = key;
            this.statisticData.Platform.LicenseMode = mode;
            this.statisticData.Platform.LicenseName = name;
            this.statisticData.Platform.LicenseToken = token;
            this.statisticData.Platform.LicenseType = type;
        }

        public void setProduct(string name, string version) {
            this.statisticData.Platform.ProductName = name;
            this.statisticData.Platform.ProductVersion = version;
        }

        public void setClient(string browser, string os, string ip) {
            this.statisticData.Platform.Browser = browser;
            this.statisticData.Platform.OperatingSystem = os;
            this.statisticData.Platform.UserIP = ip;
        }

        public void ScheduleSend()
        {
            this.toBeSent = true;
        }

        /// <summary>
        /// Returns whether a send was scheduled and clears the flag, so after one ScheduleSend only
        /// the first Resend returns true.
        /// </summary>
        public bool Resend() {
            bool back = this.toBeSent;
            this.toBeSent = false;
            return back;
        }


        #region setters

        /// <summary>
        /// Fills the existing File model in place, so it must not be null, and clears any pending
        /// send. For a null file it writes failure defaults but leaves Protected, OpenDuration and
        /// FormatVersion as they were.
        /// </summary>
        public void setFile(ValdeTra.Mpp.MPPFile mFile)
        {
            this.file = mFile;
            this.toBeSent = false;
            VelvarioStatisticsModel_PCL.FileDataModel statFile = this.statisticData.File;

            if (this.file != null) {
                // A null FileData becomes an empty array, so Data is not left null.
                statFile.Data = this.file.FileData != null ? this.file.FileData.ToArray() : new byte[0];
                statFile.Protected = this.file.Protected;
                statFile.OpenError = !this.file.OpenNoErrors;
                statFile.ErrorName = this.file.OpenNoErrors ? ERROR_NONE : ERROR_OPEN;
                statFile.ProjectName = this.file.ProjectHeader.ProjectTab;
                statFile.OpenDuration = this.file.OpenDuration.TotalSeconds;
                statFile.OpenError = !this.file.OpenNoErrors;
                statFile.CreatedWith = this.file.ApplicationName;
                statFile.FormatVersion = this.file.FormatVersion;
                statFile.DefaultLanguageID = this.file.CultureID;
                statFile.StandardUSHours = this.file.UsesUSStandardHours;
            } else {
                statFile.CreatedWith = "";
                statFile.Data = new byte[0];
                statFile.DefaultLanguageID = 1033;
                statFile.ProjectName = "";
                statFile.OpenError = true;
                statFile.ErrorName = ERROR_OPEN;
                statFile.StandardUSHours = true;
            }

            
        }

        /// <summary>
        /// Unlike setFile(mFile), this replaces File with a new model and needs this.file to be
        /// non-null. It sets neither ErrorName nor StandardUSHours, so those keep the new model's
        /// defaults.
        /// </summary>
        public void setFile() {
            var file = new VelvarioStatisticsModel_PCL.FileDataModel();
            this.statisticData.File = file;


            file.Data = this.file.FileData!=null? this.file.FileData.ToArray() : new byte[0];
            file.Protected = this.file.Protected;
            file.OpenError = !this.file.OpenNoErrors;
            file.ProjectName = this.file.ProjectHeader.ProjectTab;
            file.OpenDuration = this.file.OpenDuration.TotalSeconds;
            file.OpenError = !this.file.OpenNoErrors;
            file.CreatedWith = this.file.ApplicationName;
            file.FormatVersion = this.file.FormatVersion;
            file.DefaultLanguageID = this.file.CultureID;
        }

        public void setDateFormat() {
            try
            {
                // Clearing first means a failure inside GetDate leaves an empty format rather than
                // an earlier one; the catch writes the same empty value.
                this.statisticData.Platform.DateFormat = "";
                this.statisticData.Platform.DateFormat = this.file.OptionsViewDate.GetDate(file.OptionsViewDate.DateTemplate, file.OptionsViewDate.Default, file);
            }
            catch (Exception)
            {
                this.statisticData.Platform.DateFormat = string.Empty;
            }

        }

        /// <summary>
        /// Replaces Platform with a new model of fixed values, discarding whatever setOpenFrom,
        /// setLicense, setProduct or setClient stored earlier, so call it before those.
        /// </summary>
        public void setPlatform()
        {
            var platform = new VelvarioStatisticsModel_PCL.PlatformStatisticsModel();
            this.statisticData.Platform = platform;

            platform.Browser = "Edge"; ;
            platform.OpenFrom = "computer";
            platform.OperatingSystem = "Windows";
            platform.ProductName = "PVS";
            platform.ProductVersion = "2017";
            platform.LicenseDates = "";
            platform.LicenseEmail = "";
            platform.LicenseKey = "";
            platform.LicenseMode = "";
            platform.LicenseName = "";
            platform.LicenseToken = "";
            platform.LicenseType = "";
            platform.UserIP = "127.0.0.1";
            platform.DateFormat = "mm/dd/yy";
        }

        #region private aux
        /// <summary>
        /// Minutes to hours rounded to two places: 90 gives 1.5 and 100 gives 1.67.
        /// </summary>
        private double getHours(double min) {
            return Math.Round(min / 60, 2);
        }

        /// <summary>
        /// Minutes are rounded to whole minutes, then divided by 480 (24*60/3) and rounded to three
        /// places: 2400 gives 5 and 1000 gives 2.083.
        /// </summary>
        private double getDays(double min) {
            return Math.Round(Math.Round(min) / (24*60/3), 3);
        }

        #endregion

        /// <summary>
        /// Builds a new PP365 model from the file. Everything runs inside one try: any exception,
        /// such as a failed CustomField cast, sets IsValid false. Fields assigned before the
        /// exception keep their values, and the block at the end resets the dates to now and the
        /// strings to empty.
        /// </summary>
        public void setProject() {
            var project = new VelvarioStatisticsModel_PCL.ProjectStatisticsModel();
            this.statisticData.PP365 = project;

            if (this.file != null) {
                try {
                    // The task with unique ID 0 is preferred, with ProjectTask as fallback; its
                    // baseline, cost, work, duration and dates are taken as the project totals.
                    var task = this.file.getTaskByUniqueID(0) != null ? file.getTaskByUniqueID(0) : file.ProjectTask;
                    //flags
                    project.CustomCalendarsUsed = file.BaseCalendars.Count>ValdeTra.support.Statistics.StatisticsLogic.COUNT_DEFAULT_BASE_CALENDARS;
                    // True if any task or resource custom field has IsSet; a value that is not a
                    // CustomField makes the cast throw and invalidates the whole project.
                    project.CustomFieldsUsed = file.Task_Custom_Fields.Values.Cast<object>().Any(x=>((ValdeTra.Mpp.CustomField)x).IsSet == true ) || file.Resource_Custom_Fields.Values.Cast<object>().Any(x=>((ValdeTra.Mpp.CustomField)x).IsSet == true);
                    project.CustomFiltersUsed = file.Filters.Count > COUNT_DEFAULT_FILTERS;
                    project.CustomTablesUsed = file.Tables.Count > COUNT_DEFAULT_TABLES;
                    project.CustomViewsUsed = file.Views.Values.Any(v => v.IsCustom);
                    // Baselines count as used unless the baseline start ticks, work, duration and
                    // cost are all zero.
                    project.BaselinesUsed = !(task.BaselineStart.Ticks == 0 && task.BaselineWork.Work == 0 && task.BaselineDuration.Duration == 0 && task.BaselineCost.Cost == 0);
                    //end flags

                    project.CreationDateForMpp = this.file.ProjectHeader.DateCreated;
                    project.Currency = this.file.CurrencySettings.getCurrencyName();
                    // WeekStartDay is cast to System.DayOfWeek, so 0 gives "Sunday" and 1 gives
                    // "Monday".
                    project.DayOfWeekStart = ((DayOfWeek)this.file.ProjectHeader.WeekStartDay).ToString();
                    project.DaysPerMonth = this.file.DefaultSettings.DefaultDaysPerMonth;
                    // Enum names pass through Norm, e.g. "FIXED_UNITS" becomes "FixedUnits".
                    project.DefaultScheduleMode = Norm(this.file.DefaultSettings.DefaultTaskMode.ToString());
                    project.DefaultTaskType = Norm(this.file.DefaultSettings.DefaultTaskType.ToString());
                    project.DefaultView = this.file.DefaultViewName;
                    project.DurationType = Norm(this.file.Options.Schedule.DurationTypeUnits.ToString());
                    project.GroupByUsed = this.file.UsesGroupByFeature;
                    project.HoursPerDay = this.file.DefaultSettings.DefaultHoursInDay;
                    project.HoursPerWeek = this.file.DefaultSettings.DefaultHoursInWeek;
                    project.NumberOfResources = this.file.AllResources.Count;
                    project.NumberOfTasks = this.file.AllTasks.Count;
                    project.OvertimeUsed = !(task.OvertimeWork.Work == 0);
                    // Duration goes through getDays and work through getHours; for example, 2400
                    // minutes of work gives 40 hours.
                    project.ProjectDuration = getDays(task.Duration.Span().TotalMinutes);
                    project.ProjectFinish = task.Finish.Date;
                    project.ProjectStart = task.Start.Date;
                    project.ResourcePoolUsed = file.HasResourcePool;
                    project.SubprojectsUsed = file.SubProjectsInfo.Count>0;
                    project.TotalProjectCost = (double)task.Cost.Cost;
                    project.TotalWorkHours = getHours(task.Work.Span().TotalMinutes);
                    #region tasks
                    // One pass over all tasks: OutlineLevels keeps the deepest level, and
                    // CriticalPathTasks counts critical tasks that are not summaries. The feature
                    // flags turn true on the first task showing the feature and are not reset
                    // later in the loop; a constraint only counts when its integer type is not 0.
                    foreach (ValdeTra.Mpp.Task t in this.file.AllTasks) { 
                        //OutlineLevels
                        if (t.OutlineLevel > project.OutlineLevels) {
                            project.OutlineLevels = t.OutlineLevel;
                        }
                        //CriticalPathTasks
                        if (t.Critical != null && t.Critical.Bool) {
                            if (t.Summary == null || !t.Summary.Bool) {
                                project.CriticalPathTasks = project.CriticalPathTasks + 1;
                            }
                        }
                        //RecurringTasksUsed
                        if (t.Recurring != null && t.Recurring.Bool) {
                            project.RecurringTasksUsed = true;
                        }
                        //MilestonesUsed
                        if (t.Milestone != null && t.Milestone.Bool) {
                            project.MilestonesUsed = true;
                        }
                        //LinkedTasksUsed
                        if (t.Predecessors != null) {
                            // Successors is read only when Predecessors is non-null; a link in
                            // either direction sets the flag.
                            if (t.Predecessors.Count != 0 || t.Successors.Count != 0) {
                                project.LinkedTasksUsed = true;
                            }
                        }
                        //SplitsUsed
                        if (t.hasSplit) {
                            project.SplitTasksUsed = true;
                        }
                        //ConstraintsUsed
                        if (t.ConstraintType != null && (int)t.ConstraintType.Type != 0) {
                            project.TaskConstraintsUsed = true;
                        }
                        //NotesUsed
                        if (!String.IsNullOrEmpty(t.NotesText)) {
                            project.TaskNotesUsed = true;
                        }
                    }
                    #endregion

                    #region resource
                    // A resource type other than MATERIAL or COST counts as work.
                    // OverallocatedResources counts resources whose Overallocated flag is set.
                    foreach (ValdeTra.Mpp.Resource r in this.file.AllResources) {
                        //ResourceTypes
                        if (r.Type.ResourceType == Mpp.MPPResourceTypeEnum.MATERIAL) {
                            project.MaterialResourceType = true;
                        } else if (r.Type.ResourceType == Mpp.MPPResourceTypeEnum.COST) {
                            project.CostResourceType = true;
                        } else { //WORK
                            project.WorkResourceType = true;
                        }
                        //OverallocatedResources
                        if (r.Overallocated.Bool) {
                            project.OverallocatedResources++;
                        }
                    }                    
                    // ResourceTypes is built in the fixed order WORK, MATERIAL, COST, each
                    // followed by a space, e.g. "WORK COST ", whatever order the resources came
                    // in. With no resources it becomes "NONE".
                    if (project.WorkResourceType) {
                        project.ResourceTypes = project.ResourceTypes + "WORK ";
                    }

                    if (project.MaterialResourceType)
                    {
                        project.ResourceTypes = project.ResourceTypes + "MATERIAL ";
                    }

                    if (project.CostResourceType)
                    {
                        project.ResourceTypes = project.ResourceTypes + "COST ";
                    }

                    if (String.IsNullOrEmpty(project.ResourceTypes))
                    {
                        project.ResourceTypes = ERROR_NONE;
                    }
                    #endregion

                    //DefaultColumns
                    String ganttChartString = this.file.Lang.ValueForKey("kView_Gantt_Chart");
                    // The view is looked up by the literal name "Gantt Chart" first, then by the
                    // name the file's Lang table gives for kView_Gantt_Chart. If neither exists,
                    // DefaultColumns stays empty and the tier flags are not set.
                    ValdeTra.Mpp.ViewData ganttChart = (this.file.Views.ContainsKey("Gantt Chart")) ? this.file.Views["Gantt Chart"] :
                                                (this.file.Views.ContainsKey(ganttChartString)) ? this.file.Views[ganttChartString] : null;
                    project.DefaultColumns = "";
                    if (ganttChart!=null && ganttChart.Table != null) {
                        foreach (ValdeTra.Mpp.Column column in ganttChart.Table.Columns)
                        {
                            // Each column's FieldType is mapped through TASK_COLUMNS_KEYS and
                            // Norm, giving a space-separated list that ends in a space; a failed
                            // lookup throws and marks the project invalid.
                            project.DefaultColumns = project.DefaultColumns + (Norm(ValdeTra.Mpp.ColumnTitles.TASK_COLUMNS_KEYS[column.FieldType])) + " ";
                        }
                    }

                    //Timescale
                    if (ganttChart != null && ganttChart.Timescale != null)
                    {
                        project.ShowBottomTier = ganttChart.Timescale.ShowBottomTier;
                        project.ShowMiddleTier = ganttChart.Timescale.ShowMiddleTier;
                        project.ShowTopTier = ganttChart.Timescale.ShowTopTier;
                    }

                    // Reached only when nothing above threw.
                    project.IsValid = true;
                } catch (Exception) {
                    project.IsValid = false;
                }
            }

            // When file is null the try never runs, so this fallback depends on IsValid's default
            // comparing equal to false.
            if (project.IsValid==false) {
                project.CreationDateForMpp = DateTime.Now;
                project.ProjectFinish = DateTime.Now;
                project.ProjectStart = DateTime.Now;
                project.Currency = "";
                project.DefaultTaskType = "";
                project.DefaultScheduleMode = "";
                project.DefaultView = "";
                project.DefaultColumns = "";
                project.DayOfWeekStart = "";
                project.DurationType = "";
                project.ResourceTypes = "";
            }

        }

        #endregion

        /// <summary>
        /// Turns an enum-style name into PascalCase: underscores become spaces, the text is
        /// lowercased, the first letter of each word is raised, a trailing " Id" becomes " ID", and
        /// spaces are removed. For example, "TASK_ID" becomes "task id", then "Task Id", then "Task
        /// ID", then "TaskID".
        /// </summary>
        private string Norm(string text) {
            text = text.Replace("_", " ").ToLower();
            text = System.Text.RegularExpressions.Regex.Replace(text, @"(^\w)|(\s\w)", m => m.Value.ToUpper());
            // Once the text ends with " Id", Replace changes every " Id" in it, not only the last
            // one.
            if (text.EndsWith(" Id")) {
                text = text.Replace(" Id", " ID"); 
            }

            return text.Replace(" ", "");
        }
    }
}
