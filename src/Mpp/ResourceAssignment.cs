/*
 * Models one assignment of a task to an optional resource, with its dates, work, cost, units and
 * notes, and serialises it into the TBkndAssn records of the project file. The constructors link
 * the task, the file and the resource, and the Resource getter looks the resource up by unique id
 * on demand. Rescheduling runs as a chain. SetCalendar picks a calendar, SetUnits and SetPeak fix
 * the peak units, SetWork derives work and rebuilds time-phased data, and SetCost derives cost and
 * its progress. SetData then refreshes the private state flags through SetValues and appends fixed
 * and variable records, each built on a clone of a template from the file's Items. Tooltip,
 * style-check, split and drawing helpers read the same fields.
 */
using System;
using System.Text;
using ValdeTra.Support.Collections;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.Mpp
{

    /// <summary>
    /// Represents a Task resource assignment.
    /// </summary>
    public class ResourceAssignment
    {
        internal const double DEFAULT_UNITS = 100.0;
        /// <summary>
        /// Set from the task's Stop date by the public constructor, copied by the copy constructor,
        /// and replaced by the task's Resume date in SetValues, falling back to Start there. It is
        /// written at fixed offsets 60 and 104 and decides the late wording in SetTooltipText.
        /// </summary>
        public System.DateTime resumeDate;
        public System.DateTime stopDate;

        public byte[] dataPast;
        public byte[] dataRemaining;

        /// <summary>
        /// Peak units as a fraction, so 1 means 100%. It is set by SetUnits, SetPeak, SetValues
        /// and, for material resources, by SetWork. It scales the work in SetWork, the time-phased
        /// data and the remaining and past binary blocks.
        /// </summary>
        public decimal AssignmentPeakUnits;
        /// <summary>
        /// Written only by SetCost and read by SetCostProgress, so SetCost must run before cost
        /// progress means anything.
        /// </summary>
        public decimal CostPerUseCalculated { get; private set; }
        public decimal StdRateCalculated { get; private set; }

        /// <summary>
        /// Created by every constructor except the one taking file, task and resource, which leaves
        /// it null. CreateTPD clears it and refills it with one time-phased block.
        /// </summary>
        public AssignmentTPDCollection TPDList = null;

        public int Row;

        /// <summary>
        /// ResourceAssignment constructor
        /// </summary>
        internal ResourceAssignment(MPPFile mFile, Task mTask, Resource mRes)
        {
            // Sets only the links and containers. ResourceUniqueID keeps its default of 0, so
            // Resource resolves through that id when no resource object is given. This is the only
            // constructor that creates ParentItem.
            m_Highlighted = new ValdeTra.Support.Collections.ArrayList();
            m_ParentResource = mRes;
            m_task = mTask;
            m_file = mFile;
            AssignmentUniqueID = -1;
            ParentItem = new ValdeTra.Support.Collections.Hashtable();
        }

        /// <summary>
        /// Builds an assignment with no resource. ResourceUniqueID is -1, so the Resource getter
        /// asks the file for id -1 and, for a null result, keeps the assignment unassigned.
        /// </summary>
        internal ResourceAssignment(MPPFile file, Task task) {
            m_Highlighted = new ValdeTra.Support.Collections.ArrayList();
            m_ParentResource = null;
            m_task = task;
            m_file = file;
            m_ResourceUniqueID = -1;
            AssignmentUniqueID = -1;
            TPDList = new AssignmentTPDCollection(this);
        }

        /// <summary>
        /// Copies the task's Start and Finish into new date objects and its actual work raw value
        /// into a new work value, so they are not shared with the task. mRes must be non-null
        /// because its UniqueID is read.
        /// </summary>
        public ResourceAssignment(Task mTask, Resource mRes)
        {
            m_Highlighted = new ValdeTra.Support.Collections.ArrayList();
            m_ParentResource = mRes;
            m_task = mTask;
            m_file = mTask.ParentFile;
            m_ResourceUniqueID = mRes.UniqueID;
            AssignmentUniqueID = -1;
            TPDList = new AssignmentTPDCollection(this);
            Start = new MPPDate(m_file, m_task.Start);
            Finish = new MPPDate(m_file, m_task.Finish);
            ActualWork = new MPPWork(m_file, m_task.ActualWork.MppValueRaw);
            resumeDate = m_task.Stop.Date;
        }

        /// <summary>
        /// Takes the resource, file and resource id from the source assignment but the task from
        /// the argument. AssignmentUniqueID is reset to -1, so the copy needs its own id before
        /// SetData writes it.
        /// </summary>
        public ResourceAssignment(Task mTask, ResourceAssignment ra)
        {
            m_Highlighted = new ValdeTra.Support.Collections.ArrayList();
            m_ParentResource = ra.m_ParentResource;
            m_task = mTask;
            m_file = ra.m_file;
            m_ResourceUniqueID = ra.m_ResourceUniqueID;
            AssignmentUniqueID = -1;
            // Gets its own TPD collection rather than sharing the source's, so changes made
            // through one assignment do not affect the other.
            TPDList = new AssignmentTPDCollection(this);
            Start = new MPPDate(m_file, ra.Start);
            Finish = new MPPDate(m_file, ra.Finish);
            // Without this check a source with no actual work would be dereferenced. In that case
            // ActualWork stays null on the copy.
            if(ra.m_ActualWork != null)
                ActualWork = new MPPWork(m_file, ra.ActualWork.MppValueRaw);
            resumeDate = ra.resumeDate;
            // Runs last because the tooltip reads Start, Finish and resumeDate, which are set just
            // above.
            SetTooltipText();
        }

        #region Properties

        /// <summary>
        /// Gets and sets the AssignmentID element
        /// </summary>
        /// <returns>AssignmentID value</returns>
        public virtual int AssignmentUniqueID
        {
            get
            {
                return m_AssignmentUniqueID;
            }

            set
            {
                m_AssignmentUniqueID = value;
            }
        }

        /// <summary>
        /// Gets and sets the ResourceUniqueID property
        /// </summary>
        /// <returns>int ResourceUniqueID</returns>
        public virtual int ResourceUniqueID
        {
            get
            {
                return m_ResourceUniqueID;
            }

            set
            {
                m_ResourceUniqueID = value;
            }
        }

        /// <summary>
        /// Gets and sets the ResourceID property
        /// </summary>
        /// <returns>int ResourceID</returns>
        public virtual int ResourceID
        {
            get
            {
                return m_ResourceID;
            }

            set
            {
                m_ResourceID = value;
            }
        }

        /// <summary>
        /// Gets the name of the Resource associated with this assignment
        /// </summary>
        /// <returns>Name of the Resource associated with this assignment</returns>
        public virtual string ResourceName
        {
            get
            {
                // This is required when an assignment is unassigned
                if (this.Resource == null)
                {
                    return "";
                }

                return this.Resource.Name;
            }
            // Writes through to the shared Resource object, so every assignment of that resource
            // sees the new name. With no resource the call throws a NullReferenceException.
            set
            {
                this.Resource.Name = value;
            }
        }

		/// <summary>
		/// Gets the name of the Task associated with this assignment
		/// </summary>
		/// <returns>Name of the Task associated with this assignment</returns>
		public virtual string TaskName
		{
			get
			{
				// This is required when an assignment is unassigned
				if (this.Task == null)
				{
					return "";
				}

				return this.Task.Name;
			}
		}

        /// <summary>
        /// Gets and sets the units element
        /// Holds the resource units that are assigned to this task.
        /// </summary>
        /// <returns>resource units</returns>
        public virtual MPPPercent Units
        {
            get
            {
                return m_Units;
            }

            set
            {
                m_Units = value;
            }
        }

        /// <summary>
        /// Gets and sets the Work element
        /// </summary>
        /// <returns>work element</returns>
        public virtual MPPWork Work
        {
            get
            {
                return m_Work;
            }
            set
            {
                m_Work = value;
            }
        }

        /// <summary>
        /// Gets and sets the PlannedWork element
        /// </summary>
        internal virtual MPPWork PlannedWork
        {
            get
            {
                return m_PlannedWork;
            }
            set
            {
                m_PlannedWork = value;
            }
        }

        /// <summary>
        /// Gets and sets the RemainingWork element
        /// </summary>
        public virtual MPPWork RemainingWork
        {
            get
            {
                return m_RemainingWork;
            }

            set
            {
                m_RemainingWork = value;
            }
        }

        /// <summary>
        /// Gets and sets the ActualWork element
        /// </summary>
        /// <returns>ActualWork element</returns>
        public virtual MPPWork ActualWork
        {
            get
            {
                return m_ActualWork;
            }

            set
            {
                m_ActualWork = value;
            }
        }

        /// <summary>
        /// Gets and sets the BaselineWork element
        /// </summary>
        /// <returns>BaselineWork element</returns>
        public virtual MPPWork BaselineWork
        {
            get
            {
                return m_BaselineWork;
            }

            set
            {
                m_BaselineWork = value;
            }
        }

        /// <summary>
        /// Gets and sets the OvertimeWork element
        /// </summary>
        /// <returns>OvertimeWork element</returns>
        public virtual MPPWork OvertimeWork
        {
            get
            {
                return m_OvertimeWork;
            }

            set
            {
                m_OvertimeWork = value;
            }
        }

        /// <summary>
        /// Gets and sets the Cost element
        /// </summary>
        /// <returns>Cost element</returns>
        public virtual MPPCost Cost
        {
            get
            {
                return m_Cost;
            }

            set
            {
                m_Cost = value;
            }
        }

        /// <summary>
        /// Gets and sets the Created element
        /// </summary>
        /// <returns>Created element</returns>
        public virtual MPPDate Created
        {
            get
            {
                return m_Created;
            }

            set
            {
                m_Created = value;
            }
        }

        /// <summary>
        /// Gets and sets the LinkedFields element
        /// </summary>
        /// <returns>LinkedFields element</returns>
        public virtual MPPBool LinkedFields
        {
            get
            {
                return m_LinkedFields;
            }

            set
            {
                m_LinkedFields = value;
            }
        }

        /// <summary>
        /// Gets and sets the PlannedCost element
        /// </summary>
        internal virtual MPPCost PlannedCost
        {
            get
            {
                return m_PlannedCost;
            }

            set
            {
                m_PlannedCost = value;
            }
        }

        /// <summary>
        /// Gets and sets the RemainingCost element
        /// </summary>
        public virtual MPPCost RemainingCost
        {
            get
            {
                return m_RemainingCost;
            }

            set
            {
                m_RemainingCost = value;
            }
        }

        /// <summary>
        /// Gets and sets the ActualCost element
        /// </summary>
        public virtual MPPCost ActualCost
        {
            get
            {
                return m_ActualCost;
            }

            set
            {
                m_ActualCost = value;
            }
        }

        /// <summary>
        /// Gets and sets the BaselineCost element
        /// </summary>
        public virtual MPPCost BaselineCost
        {
            get
            {
                return m_BaselineCost;
            }

            set
            {
                m_BaselineCost = value;
            }
        }

        /// <summary>
        /// Gets and sets the Start element
        /// </summary>
        /// <returns>Start element</returns>
        public virtual MPPDate Start
        {
            get
            {
                return m_Start;
            }

            set
            {
                m_Start = value;
            }
        }

        /// <summary>
        /// Gets and sets the BaselineStart element
        /// </summary>
        /// <returns>BaselineStart element</returns>
        public virtual MPPDate BaselineStart
        {
            get
            {
                return m_BaselineStart;
            }

            set
            {
                m_BaselineStart = value;
            }
        }

        /// <summary>
        /// Gets and sets the ActualStart element
        /// </summary>
        /// <returns>ActualStart element</returns>
        public virtual MPPDate ActualStart
        {
            get
            {
                return m_ActualStart;
            }

            set
            {
                m_ActualStart = value;
            }
        }

        /// <summary>
        /// Gets and sets the Finish element
        /// </summary>
        /// <returns>Finish element</returns>
        public virtual MPPDate Finish
        {
            get
            {
                return m_Finish;
            }

            set
            {
                m_Finish = value;
            }
        }

        /// <summary>
        /// Gets and sets the ActualFinish element
        /// </summary>
        /// <returns>ActualFinish element</returns>
        public virtual MPPDate ActualFinish
        {
            get
            {
                return m_ActualFinish;
            }

            set
            {
                m_ActualFinish = value;
            }
        }

        /// <summary>
        /// Gets and sets the BaselineFinish element
        /// </summary>
        /// <returns>BaselineFinish element</returns>
        public virtual MPPDate BaselineFinish
        {
            get
            {
                return m_BaselineFinish;
            }

            set
            {
                m_BaselineFinish = value;
            }
        }

        /// <summary>
        /// Gets and sets the Delay element
        /// </summary>
        /// <returns>Delay element</returns>
        public virtual MPPDuration Delay
        {
            get
            {
                return m_Delay;
            }

            set
            {
                m_Delay = value;
            }
        }

        /// <summary>
        /// Represents the Task to which this assignment belongs.
        /// </summary>
        /// <returns>Task parent of this resource assignment</returns>
        public virtual Task Task
        {
            get {
                return m_task;
            }
        }

        /// <summary>
        /// Represents the Resource to which this assignment belongs.
        /// </summary>
        /// <returns>Resource parent of this resource assignment</returns>
        public virtual Resource Resource
        {
            // Caches the lookup in m_ParentResource. While the file returns null for the id, every
            // access repeats the lookup.
            get {
                if (m_ParentResource == null)
                    m_ParentResource =
                        m_file.getResourceByUniqueID(ResourceUniqueID);
                return m_ParentResource;
            }
        }

        /// <summary>
        /// Reads and writes the task's own UniqueID, so setting it renumbers the task for all its
        /// assignments. Equals compares this value.
        /// </summary>
        public int TaskUniqueId
        {
            get { return m_task.UniqueID; }
            set { m_task.UniqueID = value; }
        }
        /// <summary>
        /// Gets the workgroup attributes for this resource assignment
        /// </summary>
        /// <returns>workgroup attributes for this assignment</returns>
        internal virtual ResourceAssignmentWorkgroupFields WorkgroupAssignment
        {
            get
            {
                return m_workgroup;
            }
        }

        /// <summary>
        /// Get and sets the Note of this element.
        /// </summary>
        /// <returns>Note for this elemement</returns>
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        /// <summary>
        /// Gets and sets the Note of this element as text.
        /// </summary>
        /// <returns>Note for this elemement as text</returns>
        public virtual string NotesText
        {
            // The RTF text of Notes is converted once and kept in m_notestext. Once that field is
            // non-null it is returned as it is, until NotesText is assigned again.
            get
            {
                if (m_notestext == null && m_Notes != null)
                {
                    m_notestext = MPPFile.RtfToText(m_Notes);
                }

                return m_notestext;
            }
            set { m_notestext = value; }
        }

        /// <summary>
        /// Gets and sets the calendar for this element
        /// </summary>
        /// <returns>Calendar of this element</returns>
        public virtual MPXCalendar Calendar
        {
            get { return m_Calendar; }
            set { m_Calendar = value; }
        }

        public virtual MPPFile ParentFile
        {
            get { return m_file; }
            set { m_file = value; }

        }

        public virtual bool IsUnscheduled
        {
            get
            {
                if (this.Task == null)
                {
                    return false;
                }
                return this.Task.IsUnscheduled;
            }
        }
        /// <summary>
        /// Set by SetValues(true) and read by the record builders: AddAssignmentFixedMeta,
        /// GetValue, GetRemainingData and GetPastData. They therefore describe the state as of the
        /// last SetData call.
        /// </summary>
        private bool hasProgress = false, hasResource = false, hasCompleted = false, hasCost = false;

        #endregion

        #region Privates

        private Task m_task;

        private MPPFile m_file;

        public Resource m_ParentResource = null;

        private ResourceAssignmentWorkgroupFields m_workgroup;

        private int m_AssignmentUniqueID;

        private int m_ResourceUniqueID;

        private int m_ResourceID;

        private MPPPercent m_Units;

        private MPPWork m_Work;

        private MPPWork m_PlannedWork;

        private MPPWork m_ActualWork;

        private MPPWork m_RemainingWork;

        private MPPWork m_BaselineWork;

        private MPPWork m_OvertimeWork;

        private MPPCost m_Cost;

        private MPPDate m_Created;

        private MPPBool m_LinkedFields;

        private MPPCost m_PlannedCost;

        private MPPCost m_ActualCost;

        private MPPCost m_RemainingCost;

        private MPPCost m_BaselineCost;
        private MPPDate m_Start;

        private MPPDate m_ActualStart;


        private MPPDate m_BaselineStart;

        private MPPDate m_Finish;

        private MPPDate m_ActualFinish;

        private MPPDate m_BaselineFinish;

        private string m_Notes;

        public string m_notestext = null;

        private MPPDuration m_Delay;

        private MPXCalendar m_Calendar;

        #endregion
        /// <summary>
        /// Method is used to get the type of the property to which the requested resource
        /// field relates.  This type is returned as a System.Type.
        /// 
        /// </summary>
        /// <param name="fieldid">The field to get type information for.</param>
        /// <returns>The type of the field.</returns>
        public System.Type GetAssignmentFieldType(int fieldid, ClassType classType)
        {
            // Reports the runtime type of the current value, so a field whose value is null yields
            // System.Object whatever the field holds when it is set.
            Object temp = MPPFields.GetAssignmentPropertyValue(fieldid, this, classType);
            System.Type retval = typeof(System.Object);
            if (temp != null)
            {
                retval = temp.GetType();
            }
            return retval;
        }


        /// <summary>
        /// Method is used to get the property value of the specified field.
        /// The return object is of the type determined by the getAssignmentFieldType
        /// method.
        /// </summary>
        /// <param name="fieldid">property id to get value for</param>
        /// <param name="resAssignment">Resource Assignment that the property should be extracted from</param>
        /// <param name="classType">Related class type</param>
        /// <param name="mPattern">*</param>
        /// <param name="mLang">Language/locale desired</param>
        /// <returns></returns>
        public string GetAssignmentFieldText(int fieldid, ResourceAssignment resAssignment, ClassType classType, int mPattern, Lang mLang)
        {
            // Returns the value's ToString text. The result is an empty string both when the value
            // is null and when ToString returns null.
            string retval = "";

            Object tempobj = MPPFields.GetAssignmentPropertyValue(fieldid, this, classType);
            if (tempobj != null)
            {
                retval = tempobj.ToString();
            }
            if (retval == null)
                retval = "";
            return retval;
        }

        internal ValdeTra.Support.Collections.ArrayList Highlighted { get { return m_Highlighted; } }
        internal ValdeTra.Support.Collections.SortedList TimePhasedAssignments = new ValdeTra.Support.Collections.SortedList();
        internal ValdeTra.Support.Collections.SortedList TimePhasedAssignmentsIntervals = new ValdeTra.Support.Collections.SortedList();
        private ValdeTra.Support.Collections.ArrayList m_Highlighted;
        public MPPPoint DrawOffset = new MPPPoint(0, 0);

        /// <summary>
        /// Gets a new workgroup assignment attached to this
        /// resource assignment.
        /// </summary>
        /// <returns>a new workgroup assignment</returns>
        /// <exception cref="MPXException">on attempt to creata a new workgroup assignment while one already exists</exception>
        internal ResourceAssignmentWorkgroupFields addWorkgroupAssignment()
        {
            // An assignment holds at most one workgroup record. A second call throws an
            // MPXException whose message comes from the file's language table.
            if (m_workgroup != null)
            {
                throw new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum"));
            }

            m_workgroup = new ResourceAssignmentWorkgroupFields(m_file);

            return m_workgroup;
        }

        /// <summary>
        /// Gets a new workgroup assignment attached to this
        /// resource assignment.
        /// </summary>
        /// <param name="record">record to parse to generate this workgroup assignment</param>
        /// <returns>a new workgroup assignment</returns>
        /// <exception cref="MPXException">on attempt to creata a new workgroup assignment while one already exists</exception>
        internal ResourceAssignmentWorkgroupFields addWorkgroupAssignment(Record record)
        {
            if (m_workgroup != null)
            {
                throw new MPXException(ParentFile.Lang.ValueForKeyNewLine("kException_Maximum"));
            }

            m_workgroup = new ResourceAssignmentWorkgroupFields(m_file, record);
            return m_workgroup;
        }

        /// <summary>
        /// Gets the duration of the time-phased intervals that fall within the given timespan.
        /// </summary>
        internal MPXDuration DurationOverTimespan(System.DateTime start, System.DateTime finish)
        {
            // Convenience overload that discards the intersection count and the text output.
            int IntervalsThatIntersected;
            string text = "";
            return DurationOverTimespan(start, finish, out IntervalsThatIntersected, ref text);
        }
        /// <summary>
        /// Sums, over each time-phased interval, the part of its minutes that lies inside the
        /// window, in proportion to the overlapped share. An interval of 240 minutes running from
        /// 08:00 to 12:00, seen through a window from 10:00 to 18:00, overlaps 2 of its 4 hours and
        /// adds 120 minutes.
        /// </summary>
        internal MPXDuration DurationOverTimespan(System.DateTime tsstart, System.DateTime tsfinish, out int IntervalsThatIntersected, ref string text)
        {
            IntervalsThatIntersected = 0;

            MPXDuration d = new MPXDuration(0, 0);// TimeUnit.Minutes);

            foreach (TimePhasedData tpd in TimePhasedAssignmentsIntervals.Values)
            {
                DateTime Istart = new DateTime(Math.Max(tpd.startDate.Ticks, tsstart.Ticks));

                DateTime Ifinish = new DateTime(Math.Min(tpd.endDate.Ticks, tsfinish.Ticks));

                TimeSpan ts = Ifinish - Istart;

                // Skips intervals that miss the window or touch it for one second or less. A
                // zero-length interval never reaches the division below.
                if (Istart.Ticks < Ifinish.Ticks && ts.TotalSeconds > 1)
                {
                    TimeSpan tsTPD = tpd.endDate - tpd.startDate;
                    // Math.Min caps the share at the whole interval, so no interval contributes
                    // more than its own minutes.
                    d = d + new MPXDuration(tpd.Minutes * Math.Min(1, (double)ts.Ticks / (double)tsTPD.Ticks), TimeUnit.Minutes);
                    IntervalsThatIntersected += 1;
                }
            }
            return d;
        }

        public void SetTooltipText()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Uses the project's status date, or today when the header leaves it unset, as the
                // reference for lateness.
                System.DateTime StatusDate = ParentFile.ProjectHeader.DateStatus != DateTime.MinValue ? ParentFile.ProjectHeader.DateStatus : DateTime.Today;
                // The task counts as on time when the assignment starts on or after the status
                // date, when it has resumed at or after its finish, or when a resume date is set
                // on or after the status date. Otherwise the first line reads as late.
                if ((Start.Date >= StatusDate) ||
                    (resumeDate >= Finish.Date) ||
                    (resumeDate != System.DateTime.MinValue && resumeDate >= StatusDate))
                    sb.Append(Task.Name);
                else
                    sb.Append("'" + Task.Name + "' is late");
                sb.Append("\n\n");
                // A null TaskMode counts as auto scheduled, the same as TM.Automatic.
                sb.Append("Task Mode: " + (Task.TaskMode == null ? "Auto Scheduled" : Task.TaskMode.TaskMode == TM.Automatic ? "Auto Scheduled" : "Manually Scheduled") + "\n");
                sb.Append("Start: " + Start.ToString() + "\n");
                sb.Append("Finish: " + Finish.ToString() + "\n");
                sb.Append("Duration: " + Task.Duration + "\n\n");
                sb.Append("% Complete: " + Task.PercentComplete + "\n");
                sb.Append("Work: " + Task.Work + "\n");
                sb.Append("Remaining Work: " + Task.RemainingWork + "\n\n");
                // Ancestor names are prefixed one at a time. A task "Pour" under "Foundation"
                // under "Build" gives "Build > Foundation > Pour".
                string TaskPath = Task.Name;
                for (Task t = Task.ParentTask; t != null; t = t.ParentTask)
                    TaskPath = TaskPath.Insert(0, t.Name + " > ");
                sb.Append("Constraint Type: " + Task.ConstraintType + "\n");
                sb.Append("Task Path: " + (TaskPath));
            }
            catch
            {
            }
            // Any exception above ends the text early, and whatever was appended so far still
            // becomes TooltipText.
            TooltipText = sb.ToString();
        }
        public string TooltipText = "";
        public ValdeTra.Support.Collections.Hashtable Styles = new ValdeTra.Support.Collections.Hashtable();
        #region Comparers
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            // The text is the assignment unique id, followed by the workgroup's text when a
            // workgroup exists.
            buf.Append(m_AssignmentUniqueID);

            if (m_workgroup != null)
            {
                buf.Append(m_workgroup.ToString());
            }

            return buf.ToString();
        }

        /// <summary>
        /// Two assignments are equal when their ResourceID and task unique id match, whatever their
        /// AssignmentUniqueID.
        /// </summary>
        public override bool Equals(object o) {
            if (o == null)
                return false;

            ResourceAssignment Second = o as ResourceAssignment;

            if (Second == null) 
                return false;

            // Returns true if the incoming object has the same resourceID and taskUniqueId values as this object 
            return this.ResourceID == Second.ResourceID && this.TaskUniqueId == Second.TaskUniqueId;
        }
        #endregion Comparers
        #region StyleSet

        /// <summary>
        /// Checks the Style Method to see if the Style applies to the specific assignment
        /// </summary>
        /// <param name="mType">Method Type used to check if the Style applies (defined in Style method)</param>
        /// <returns>True if the specified Style Method passes otherwise false</returns>
        public bool CheckStyleTeamPlanner(long mType)
        {
            // Starts from true and clears it only for the listed codes. Code 3 is always false.
            // Code 2 is false with zero actual work and needs ActualWork to be non-null. Code 4 is
            // false when the task has an external flag and it is false. Code 6 is false for auto
            // or missing mode, and code 7 for a non-auto mode. Code 5 is false when the task
            // starts, or has a set stop date, on or after the status date. Other codes return
            // true.
            bool result = true;

            System.DateTime StatusDate = ParentFile.ProjectHeader.DateStatus != System.DateTime.MinValue ? ParentFile.ProjectHeader.DateStatus : System.DateTime.Today;

            if (mType == 3)
            {
                result = false;
            }
            else if (mType == 2)
            {
                if (this.ActualWork.Work == 0)
                {
                    result = false;
                }
            }
            else if (mType == 4)
            {
                if (this.Task.ExternalTask != null)
                {
                    if (this.Task.ExternalTask.Bool == false)
                    {
                        result = false;
                    }
                }
            }
            else if (mType == 6)
            {
                if (this.Task.TaskMode == null || this.Task.TaskMode.TaskMode == TM.Automatic)
                {
                    result = false;
                }
            }
            else if (mType == 7)
            {
                if (this.Task.TaskMode != null && this.Task.TaskMode.TaskMode != TM.Automatic)
                {
                    result = false;
                }
            }
            else if (mType == 5)
            {
                if (Task.Start != null && Task.Stop != null)
                {
                    if (Task.Start.Date >= StatusDate || (Task.Stop.Date != System.DateTime.MinValue && Task.Stop.Date >= StatusDate))
                    {
                        result = false;
                    }
                }
            }

            return result;
        }
        #endregion StyleSet
        #region TimeScale

        /// <summary>
        /// Uses the ViewData as a base to calculate the drawing locations for the Task using the time scale 
        /// variables of the ViewData instance.
        /// </summary>
        private bool SetDrawStartFinish(out double mStart, out double mFinish, System.DateTime StartDate, System.DateTime FinishDate, float mStep, ViewData mView)
        {
            // Both outputs start as NaN, so a false return means at least one position could not
            // be computed.
            mStart = double.NaN;

            mFinish = double.NaN;
            System.DateTime earliestStart = ParentFile.EarliestStart.Date;
            // For bottom tiers at or beyond Hours, a start before the default start hour, or
            // exactly at the default start time, snaps back to midnight. A finish at or after the
            // default end hour extends to the next midnight, so bars cover whole days.
            if (mView.Timescale.BottomTier.Units >= UnitsTypes.Hours)
            {
                if (StartDate.Hour < ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Hour || (StartDate.Hour == ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Hour && StartDate.Minute == ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Minute && StartDate.Second == ParentFile.DateTimeSettings.DefaultStartTimeAsDate.Second))
                    StartDate = StartDate.Date;
                if (FinishDate.Hour >= ParentFile.DateTimeSettings.DefaultEndTimeAsDate.Hour)
                    FinishDate = FinishDate.Date.AddDays(1);
            }
            // Positions are days since the project's earliest start times mStep. A start 2 days
            // and a finish 4 days after it, with mStep 20, give 40 and 80. The finish is then
            // trimmed to 79 because 80 is greater than 41.
            mStart = (StartDate - earliestStart).TotalDays;
            mFinish = (FinishDate - earliestStart).TotalDays;
            if (!double.IsNaN(mStart))
                mStart = mStart * mStep;
            if (!double.IsNaN(mFinish))
            {
                mFinish = (mFinish) * mStep;
                if (mFinish > mStart + 1)
                    mFinish = mFinish - 1;
            }
            return !(double.IsNaN(mStart) || double.IsNaN(mFinish));
        }
        #endregion
        /// <summary>
        /// Draw starting position of assignment, calculated by GUI component
        /// </summary>
        public int DrawStart = 0;
        /// <summary>
        /// Draw ending position of assignment, calculated by GUI component
        /// </summary>
        public int DrawFinish = 0;
        /// <summary>
        /// Drawing height of assignment, calculated by GUI component
        /// </summary>
        public int DrawHeight = 0;
        /// <summary>
        /// Work Contour of assignment, calculated by GUI component
        /// </summary>
        public MPPWorkContour WorkContour = MPPWorkContour.Flat;
        /// <summary>
        /// Holds any user defined values, for the GUI to use
        /// </summary>
        public ValdeTra.Support.Collections.Hashtable ParentItem;
        /// <summary>
        /// A date range used for gaps in an assignment. combine intersects two ranges using the
        /// later start and the earlier finish, and a result with no overlap is not valid.
        /// </summary>
        internal class Split {
            internal System.DateTime StartDate;
            internal System.DateTime FinishDate;

            internal bool valid { get { return FinishDate > StartDate; } }

            internal Split combine(Split split) {
                return new Split() { 
                    StartDate = new DateTime(Math.Max(StartDate.Ticks, split.StartDate.Ticks)),
                    FinishDate = new DateTime(Math.Min(FinishDate.Ticks, split.FinishDate.Ticks))
                };            
            }
        }
        /// <summary>
        /// Filled by addSplit, setStartSplit and setFinishSplit, and searched by containsSplit and
        /// combineSplit.
        /// </summary>
        internal System.Collections.Generic.List<Split> Splits = new System.Collections.Generic.List<Split>();

        internal void addSplit(System.DateTime start, System.DateTime finish) {
            Split split = new Split();

            split.StartDate = start;
            split.FinishDate = finish;
            this.Splits.Add(split);
        }

        internal bool containsSplit(Split split) {
            // Matches by equal dates, not by reference, so an equal range built separately is
            // found.
            return Splits.Any(s => (s.StartDate == split.StartDate && s.FinishDate == split.FinishDate));
        }

        /// <summary>
        /// First tries the part of the split that falls after this assignment's finish. When that
        /// is empty, it returns the intersection with the first stored split that overlaps. With a
        /// finish on day 5, a split of days 3–4 and a stored split of days 2–6, the result is days
        /// 3–4. When nothing overlaps, the result is invalid.
        /// </summary>
        internal Split combineSplit(Split split) {
            Split combined = new Split();

            combined.StartDate = new DateTime(Math.Max(this.Finish.Date.Ticks, split.StartDate.Ticks));
            combined.FinishDate = split.FinishDate;
            if (!combined.valid) {
                foreach (Split s in Splits) {
                    combined = s.combine(split);
                    if (combined.valid) break;
                }
            }
            return combined;
        }

        internal void setStartSplit() {
            // Records the gap between the task's start and a later assignment start, but only when
            // the calendar counts working time in it. Calendar must already be set by SetCalendar.
            if (this.Task.Start.Date < this.Start.Date && this.Calendar.getTimeSpan(this.Task.Start.Date, this.Start.Date) != TimeSpan.Zero) {
                Split split = new Split();
                split.StartDate = this.Task.Start.Date;
                split.FinishDate = this.Start.Date;
                this.Splits.Add(split);
            }
        }
        internal void setFinishSplit() {
            // Only fixed-units tasks get a trailing gap between an early assignment finish and the
            // task finish.
            if (!Task.IsFixedUnits) return;
            if (this.Finish.Date < this.Task.Finish.Date && this.Calendar.getTimeSpan(this.Finish.Date, this.Task.Finish.Date) != TimeSpan.Zero) {
                Split split = new Split();
                split.StartDate = this.Finish.Date;
                split.FinishDate = this.Task.Finish.Date;
                this.Splits.Add(split);
            }
        }

        #region Rescheduling
        internal void Schedule() { }
        #region Removal
        internal bool Remove() {
            // Detaches the assignment from the file, the task and, when one resolves, the resource
            // lists. It returns true in every case.
            this.ParentFile.AllResourceAssignments.Remove(this);

            this.Task.ResourceAssignments.Remove(this);

            if (this.Resource != null)
                this.Resource.ResourceAssignments.Remove(this);
            return true;
        }
#endregion
        #region Schedule
        internal void SetWork() {
            System.TimeSpan span;

            // Manual tasks take their own duration. Other tasks use the calendar's working time
            // between the assignment dates, with the task's splits passed in, so Calendar must be
            // set first.
            if (this.Task.IsManual)
                span = this.Task.Duration.Span();
            else
                span = this.Calendar.getDuration(m_Start, m_Finish, Task.m_splits);

            MPPWork duration = new MPPWork(m_file, span);
            // A work resource gets duration work times peak units, so 16 at peak 0.5 gives 8. A
            // material resource takes its quantity from Units, so 500% gives 5. Other resources,
            // such as cost, get 0, and an unassigned assignment copies the task's work.
            decimal work = this.Resource != null ? this.Resource.IsWork() ? duration.Work * this.AssignmentPeakUnits : this.Resource.IsMaterial() ? Units.Percent/100 : 0 : Task.Work.Work;
            // A material quantity is kept as hours and shown in the resource's material label.
            m_Work = isMaterial ? new MPPWork(m_file, TimeSpan.FromHours((double)work)) { ResourceMaterialLabel = Resource.MaterialLabel } : new MPPWork(m_file, work);
            // A material quantity is spread over the span, so 5 units over 10 hours gives a peak
            // of 0.5. A zero span keeps the quantity itself as the peak.
            if (isMaterial) {
                if (span.TotalHours != 0)
                    AssignmentPeakUnits = work / (decimal)span.TotalHours;
                else
                    AssignmentPeakUnits = work;
            }
            // Must follow the assignment of m_Work, since both progress and the time-phased data
            // read it.
            SetWorkProgress();
            CreateTPD(span);
        }

        internal void SetWorkProgress() {
            // Splits work by the task's percent complete. A work of 40 at 25% gives 10 actual and
            // 30 remaining.
            m_ActualWork = new MPPWork(m_file, m_Work.Work * this.Task.PercentComplete.Percent / 100);

            m_RemainingWork = new MPPWork(m_file, m_Work.Work - m_ActualWork.Work);
        }
        internal void SetCost() {
            decimal cost = 0;

            TimeSpan span = m_Work.Span();
            if (this.Resource != null) {
                // The per-use cost scales with units only for work resources. A per-use cost of 20
                // at 50% gives 10.
                this.CostPerUseCalculated = this.Resource.CostPerUse.Cost * (this.Resource.IsWork() ? Units.Percent / 100 : 1);
                // A cost resource keeps the cost already in m_Cost, which SetUnits sets, so m_Cost
                // must be non-null. Otherwise cost is work hours times standard rate, so 8 hours
                // at 50 gives 400, and the total becomes 410.
                this.StdRateCalculated = this.Resource.IsCost() ? m_Cost.Cost : (decimal)span.TotalHours * this.Resource.StandardRate.Cost;

                cost = this.CostPerUseCalculated + this.StdRateCalculated;
            }
            m_Cost = new MPPCost(m_file, cost);

            SetCostProgress();
        }
        internal void SetCostProgress() {
            // A cost-resource assignment on a task that also has any non-cost assignment,
            // unassigned ones included, is treated as 0% complete. Each item in
            // Task.ResourceAssignments must be a ResourceAssignment for the cast.
            bool AssignmentsWithNoCost = isCost && Task.ResourceAssignments.Any(ra => !((ResourceAssignment)ra).isCost);
            decimal PercentComplete = !AssignmentsWithNoCost ? this.Task.PercentComplete.Percent : 0;
            decimal actualStdRateCalc = StdRateCalculated * PercentComplete / 100;
            // Once there is any progress the whole per-use cost counts as actual. A cost of 410 at
            // 25% gives 10 + 100 = 110 actual and 300 remaining.
            m_ActualCost = new MPPCost(m_file, PercentComplete > 0 ? CostPerUseCalculated + actualStdRateCalc : 0);
            m_RemainingCost = new MPPCost(m_file, m_Cost.Cost - m_ActualCost.Cost);
        }
        internal void SetProgress() {
            // Recomputes both progress figures from the existing work and cost, for use after
            // percent complete changes.
            SetWorkProgress();
            SetCostProgress();
        }
        internal void SetUnits()
        {
            SetUnits(Units.Percent / 100);
        }
        /// <summary>
        /// The value is a fraction. For work, material or unassigned assignments, 0.5 gives Units
        /// of 50% and a peak of 0.5. For a cost resource the value is taken as the cost amount
        /// instead, and units and peak are zeroed.
        /// </summary>
        internal void SetUnits(decimal value) {
            if (isWork) {
                m_Units = new MPPPercent(m_file, value * 100.0m);
                AssignmentPeakUnits = value;
            } else if (isCost) {
                m_Units = new MPPPercent(m_file, 0);
                AssignmentPeakUnits = 0;
                m_Cost = new MPPCost(m_file, value);
            } else {
                m_Units = new MPPPercent(m_file, value * 100.0m);
                AssignmentPeakUnits = value;
            }
        }
        internal void SetPeak() {
            // Only work resources change their peak. Summary tasks and tasks with no fixed type
            // take the peak straight from Units.
            if (isWork) {
                //if recalculating parent task
                if (this.Task.IsSummary) {
                    AssignmentPeakUnits = m_Units.Percent / 100.0m;
                } else if (this.Task.IsFixedWork) {
                    // For fixed-work tasks the peak is scaled by the assignment's calendar time
                    // over the time up to the task's recomputed finish. 8 hours against 16 halves
                    // the peak, a zero ratio falls back to Units, and a zero denominator gives 0.
                    TimeSpan unassignedTS = Calendar.getDuration(m_Start, m_Finish, Task.m_splits);
                    TimeSpan assignedTS = Calendar.getDuration(m_Start, Task.getFinish(false), Task.m_splits);
                    if (assignedTS.Ticks > 0) {
                        decimal ratio = (decimal)unassignedTS.Ticks / assignedTS.Ticks;
                        AssignmentPeakUnits = ratio > 0 ? ((AssignmentPeakUnits * ratio)) : m_Units.Percent / 100.0m;
                    }
                    else {
                        AssignmentPeakUnits = 0.0m;
                    }

                } else if (this.Task.IsFixedDuration) {
                    // For fixed-duration tasks the peak resets to Units only when the recomputed
                    // finish runs past the stored finish. Otherwise it is left unchanged.
                    if (this.Task.getFinish(false) > this.Task.Finish.Date) {
                        AssignmentPeakUnits = this.m_Units.Percent / 100.0m;  
                    }
                } else
                    AssignmentPeakUnits = this.m_Units.Percent / 100.0m;
            }
        }
        internal void CreateTPD(MPPDuration duration) {
            // Cost resources get no time-phased data. For others, one block spanning Start to
            // Finish, with work in minutes (8 becomes 480) and the peak units, replaces whatever
            // TPDList held.
            if (this.Resource != null && this.Resource.IsCost()) return;
            TPD TPD = new TPD((int)duration.Span().TotalMinutes, (int)(this.Work.Work * 60), 0, this.Start, this.Finish, 0, (double)this.AssignmentPeakUnits, false, this.Calendar, this, this.Resource);
            this.TPDList.Clear();

            this.TPDList.addIntervals(TPD);
        }
        internal void CreateTPD(TimeSpan span) {
            // Same as the overload above, but takes a TimeSpan and passes the work minutes as a
            // long.
            if (this.Resource != null && this.Resource.IsCost()) return;
            TPD TPD = new TPD((int)span.TotalMinutes, (long)(this.Work.Work * 60), 0, this.Start, this.Finish, 0, (double)this.AssignmentPeakUnits, false, this.Calendar, this, this.Resource);
            this.TPDList.Clear();

            this.TPDList.addIntervals(TPD);
        }
        internal void SetCalendar() {
#region Method 1
            // An unassigned assignment uses the task calendar, or else the project calendar. With
            // a resource, a task calendar is combined with the resource calendar, or else the
            // resource calendar is used, or else the project calendar. This must run before
            // SetWork, SetPeak, the split methods and getRemainingWork.
            if (this.Resource == null)
                this.Calendar = this.Task.TaskCalendar != null ? this.Task.TaskCalendar : this.ParentFile.GetProjectCalendar();
            else
                this.Calendar = this.Task.TaskCalendar != null ? new MPXCalendar(this.Task.TaskCalendar, this.Resource.ResourceCalendar) : this.Resource.ResourceCalendar != null ? this.Resource.ResourceCalendar : this.ParentFile.GetProjectCalendar();
#endregion
        }
        internal double getRemainingWork(System.DateTime start) {
            // Scales the calendar's remaining working time from start by the peak, so 16 at 0.5
            // gives 8.
            return Calendar.getRemainingWork(start) * (double)AssignmentPeakUnits;
        }
        #endregion
        #endregion Rescheduling
        #region References
        private bool hasSplit { get {return this.Task.hasSplit; } }
        /// <summary>
        /// These type checks are false when no resource resolves, and each call goes through the
        /// Resource getter.
        /// </summary>
        private bool isCost { get { return this.Resource == null ? false : this.Resource.IsCost(); } }
        private bool isMaterial { get { return this.Resource == null ? false : this.Resource.IsMaterial(); } }
        internal bool isWork { get { return this.Resource == null ? false : this.Resource.IsWork(); } }
        internal bool isAssigned { get { return this.Resource != null; } }
        internal bool canSplit { get { return this.Task.canSplit; } }
        /// <summary>
        /// Determines if the task is between 0% and 100% complete and has a duration
        /// </summary>
        internal bool inProgress { get { return this.Task.PercentComplete.Percent > 0 && this.Task.PercentComplete.Percent < 100 && this.Task.Duration.Duration > 0; } }
        #endregion

        protected void SetValues(bool set) {
            if (set) {
                // Progress and dates are refreshed from the task before anything is written, so
                // the records reflect the task's current state.
                this.Task.RefreshProgress();
                resumeDate = Task.Resume.Date;

                m_Created = new MPPDate(m_file, this.Task.Created.Date);

                // Unassigned and cost-resource assignments follow the task. Dates are copied into
                // the existing m_Start and m_Finish objects, which must be non-null, work equals
                // the task duration, and the peak is 1.
                if (this.Resource == null || this.isCost) {
                    m_Start.Date = this.Task.Start.Date;
                    m_Finish.Date = this.Task.Finish.Date;

                    TimeSpan span = Task.GetDuration().Span();
                    m_Work = new MPPWork(m_file, span);
                    AssignmentPeakUnits = 1;
                }

                if (resumeDate == System.DateTime.MinValue)
                    resumeDate = m_Start.Date;

                SetProgress();

                // These flags select the layouts and state bytes that AddAssignmentFixedMeta and
                // the remaining and past blocks write.
                hasProgress = m_ActualWork.Work > 0 || m_task.PercentComplete.Percent > 0;
                hasResource = this.Resource != null;
                hasCompleted = m_RemainingWork.Work == 0 && m_task.PercentComplete.Percent==100;
                // Cost resources never report progress or completion. Units are replaced by a
                // fixed 0.06 percent, the peak is derived from it, and work and remaining work
                // become the raw work times that peak.
                if (isCost) {
                    hasCost = this.m_Cost.Cost != 0;
                    hasProgress = false;
                    hasCompleted = false;
                    m_Units = new MPPPercent(m_file, 0.06);
                    AssignmentPeakUnits = m_Units.Percent / 100;
                    double tempWork = m_Work.MppValueRaw * (double)AssignmentPeakUnits;
                    m_Work = new MPPWork(m_file, tempWork, this.Resource);
                    m_RemainingWork = new MPPWork(m_file, tempWork, this.Resource);
                }
            } else {
                // After the records are written, an unassigned assignment's work goes back to 0,
                // so values in memory can differ from the values saved.
                if (this.Resource == null)
                    m_Work = new MPPWork(m_file, 0);
            }
        }
        internal void SetData() {
            // SetValues(true) must come first so the flags and values read by each record are
            // current. Within each block, meta comes before data. VarMeta and Var2Data walk the
            // same fields in the same order, so their keys line up.
            this.SetValues(true);
            AddAssignmentFixedMeta();
            AddAssignmentFixedData();
            AddAssignmentFixed2Meta();
            AddAssignmentFixed2Data();
            AddAssignmentVarMeta();
            AddAssignmentVar2Data();
            this.SetValues(false);
        }
        
        internal void AddAssignmentFixedData() {
            string container = "TBkndAssn";
            string item = "FixedData";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);

            // The template is cloned so the shared copy in Items is never modified. Each
            // SetFixedField call then writes one value at its offset.
            byte[] data = (byte[])ParentFile.Items["Assignment_" + item].Clone();
            SetFixedField(0, data); //Kind of hokey, but it uses the unique id to save some data, so we need it set first
            SetFixedField(4, data);
            SetFixedField(8, data);
            SetFixedField(52, data);//Start date
            SetFixedField(56, data);//Finish date
            SetFixedField(60, data);//Resume Date
            SetFixedField(104, data);//Original Resume Date

            SetFixedField(20, data);//remaining work
            SetFixedField(36, data);//work
            SetFixedField(28, data);//progress work
            SetFixedField(44, data);//var2 work
            SetFixedField(12, data);//units
            SetFixedField(68, data);//var2 cost
            SetFixedField(76, data);//progress cost

            ParentFile.SetDocumentEntry(1, container, item, existingdata, data);
        }

        internal void AddAssignmentFixedMeta() {
            string container = "TBkndAssn";
            string item = "FixedMeta";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);
            // The running value at offset 12 becomes this record's identifier before it advances
            // by 110, and the counter at offset 8 counts one more record.
            int identifier = MPPUtility.getInt(existingdata, 12);
            MPPUtility.IntAdd(existingdata, 8, 1); //file
            MPPUtility.IntAdd(existingdata, 12, 110); //assign
            
            byte[] data = (byte[])ParentFile.Items["Assignment_" + item].Clone();

            // These bytes pick one of three states: no progress, in progress, or completed.
            MPPUtility.setByte(data, 2, hasProgress ? hasCompleted ? (byte)3 : (byte)4 : (byte)2);
            MPPUtility.setInt(data, 4, identifier);

            MPPUtility.setByte(data, 10, hasProgress ? hasCompleted ? (byte)0x3B : (byte)0x2B : (byte)0x23);

            MPPUtility.setShort(data, 13, hasResource? (byte)0x81 : (byte)1);
            MPPUtility.setShort(data, 14, hasProgress ? hasCompleted ? (byte)6 : (byte)0xe : (byte)0x2);
            // Task splits add the 0x4 bit to the byte written at offset 10.
            if (hasSplit) {
                MPPUtility.setFlag(data, 10, 0x4);
            }

            MPPUtility.setByte(data, 32, hasResource ? (byte)0 : (byte)64); // shows when a task is readonly, but not if resources can be added, base readonly = 16, resource readonly = 48, completed + readonly = 64, completed res = 0
            
            ParentFile.SetDocumentEntry(1, container, item, existingdata, data);
        }

        internal void AddAssignmentFixed2Data() {
            string container = "TBkndAssn";
            string item = "Fixed2Data";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);

            // The template is appended unchanged, apart from the cloning.
            byte[] data = (byte[])ParentFile.Items["Assignment_" + item].Clone();

            ParentFile.SetDocumentEntry(1, container, item, existingdata, data);
        }

        internal void AddAssignmentFixed2Meta() {
            string container = "TBkndAssn";
            string item = "Fixed2Meta";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);
            // Same pattern as the fixed meta: the identifier is the running value at offset 12,
            // which then advances by 48.
            int identifier = MPPUtility.getInt(existingdata, 12);
            MPPUtility.IntAdd(existingdata, 8, 1); //file
            MPPUtility.IntAdd(existingdata, 12, 48); //assign

            byte[] data = (byte[])ParentFile.Items["Assignment_" + item].Clone();
            MPPUtility.setInt(data, 4, identifier);

            ParentFile.SetDocumentEntry(1, container, item, existingdata, data);
        }

        internal void AddAssignmentVarMeta() {
            string container = "TBkndAssn";
            string item = "VarMeta";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);

            // Each field with data adds one 12-byte entry. Fields whose value is empty add
            // nothing.
            SetVarMetaField(ASSIGNMENT_DATA_REMAINING, ref existingdata);
            SetVarMetaField(ASSIGNMENT_DATA_PAST, ref existingdata);
            SetVarMetaField(ASSIGNMENT_DATA_CREATED, ref existingdata);
            SetVarMetaField(ASSIGNMENT_COMPLETED, ref existingdata);

            ParentFile.SetDocumentEntry(1, container, item, existingdata);
        }

        internal void AddAssignmentVar2Data() {
            string container = "TBkndAssn";
            string item = "Var2Data";
            byte[] existingdata = ParentFile.GetDocumentEntry(1, container, item);

            // Starts empty and gains a length-prefixed chunk for each field that has data, in the
            // same order as AddAssignmentVarMeta.
            byte[] data = new byte[0];

            SetVarField(ASSIGNMENT_DATA_REMAINING, ref data);
            SetVarField(ASSIGNMENT_DATA_PAST, ref data);
            SetVarField(ASSIGNMENT_DATA_CREATED, ref data);
            SetVarField(ASSIGNMENT_COMPLETED, ref data);

            ParentFile.SetDocumentEntry(1, container, item, existingdata, data);
        }

        internal void SetFixedField(int fieldId, byte[] data) {
            // fieldId is also the byte offset written. Ids not listed leave data unchanged.
            switch (fieldId) {
                case 0:
                    // The unique id is stored less 1048576, the same form SetVarMetaField uses.
                    MPPUtility.setInt(data, 0, m_AssignmentUniqueID - 1048576);
                    break;
                case 4:
                    MPPUtility.setInt(data, 4, this.Task.UniqueID);
                    break;
                case 8:
                    // With no resource, -65535 is written in place of a resource id.
                    int d = this.Resource == null ? -65535 : this.Resource.UniqueID;
                    MPPUtility.setInt(data, 8, d);
                    break;

                case 52:
                    MPPUtility.setDate(data, 52, m_Start.Date);
                    break;
                case 56:
                    MPPUtility.setDate(data, 56, m_Finish.Date);
                    break;
                case 104:
                    MPPUtility.setDate(data, 104, resumeDate);
                    break;
                case 60:
                    MPPUtility.setDate(data, 60, resumeDate);
                    break;

                case 20:
                    MPPUtility.setWork(data, 20, m_Work); //remaining work
                    break;
                case 36:
                    MPPUtility.setWork(data, 36, m_Work); //work
                    break;
                case 28:
                    MPPUtility.setWork(data, 28, m_ActualWork); //progress work
                    break;
                case 44:
                    MPPUtility.setWork(data, 44, m_RemainingWork); //var2 work
                    break;

                case 12:
                    MPPUtility.setUnits(data, 12, m_Units);
                    break;
                case 68:
                    MPPUtility.setCost(data, 68, m_Cost);
                    break;
                case 76:
                    MPPUtility.setCost(data, 76, m_ActualCost);
                    break;
            }
        }

        internal void SetVarField(int fieldId, ref byte[] data) {
            byte[] val = GetValue(fieldId); //only gets data if that data is available
            // An empty value means the field is absent, so nothing is appended.
            if (val.Length == 0) {
                return;
            }
            addKey(ref data, val);
        }

        const int ASSIGNMENT_DATA_CREATED = 634;
        internal void SetVarMetaField(int fieldId, ref byte[] oldData) {
            byte[] val = GetValue(fieldId);
            if (val.Length == 0) {
                return;
            }
            byte[] data = new byte[12];
            // The running key at offset 20 becomes this entry's key. It then advances by the value
            // length plus the 4-byte prefix that addKey writes, so a key of 1000 and a 72-byte
            // value lead to 1076 for the next field. The count at offset 8 goes up by one.
            int vardatatablekey = MPPUtility.getInt(oldData, 20);
            MPPUtility.setInt(data, 0, m_AssignmentUniqueID - 1048576);
            MPPUtility.setInt(data, 4, vardatatablekey);
            MPPUtility.setShort(data, 10, 0x0F40);
            MPPUtility.IntAdd(oldData, 8, 1);
            MPPUtility.IntAdd(oldData, 20, val.Length + 0x4);
            MPPUtility.setShort(data, 0x08, (short)fieldId);

            // The 12-byte entry is appended by reallocating, and the caller's array is replaced
            // through ref.
            byte[] newData = new byte[oldData.Length + data.Length];
            System.Array.Copy(oldData, newData, oldData.Length);
            System.Array.Copy(data, 0, newData, oldData.Length, data.Length);
            oldData = newData;
        }

        const int ASSIGNMENT_DATA_REMAINING = 49;
        const int ASSIGNMENT_DATA_PAST = 50;
        const int ASSIGNMENT_COMPLETED = 667;

        internal int addKey(ref byte[] data, byte[] value) {
            // Appends a 4-byte length and then the value, and returns the bytes added. Ten
            // existing bytes plus a 72-byte value give 86 bytes, with the value at 14, and a
            // return of 76.
            int len = value.Length + 4;
            byte[] newData = new byte[data.Length + len];
            System.Array.Copy(data, newData, data.Length);
            MPPUtility.setInt(newData, data.Length, value.Length);
            System.Array.Copy(value, 0, newData, data.Length + 0x4, value.Length);
            data = newData;
            return len;
        }


        internal byte[] GetValue(int field) {
            // An empty result marks the field as absent. Past data needs progress, completed data
            // needs a fixed-duration task with a resource, and the created value is a 4-byte
            // timestamp.
            byte[] data = new byte[0] { };
            switch (field) {
                case ASSIGNMENT_DATA_REMAINING:
                    data = GetRemainingData();
                    break;
                case ASSIGNMENT_DATA_PAST:
                    if (hasProgress) {
                        data = GetPastData();
                    }
                    break;
                case ASSIGNMENT_DATA_CREATED:
                    data = new byte[sizeof(int)];
                    MPPUtility.setTimestamp(data, 0, this.m_Created.Date);
                    break;
                case ASSIGNMENT_COMPLETED:
                    if (this.Task.IsFixedDuration && this.Resource != null) {
                        data = GetCompletedData();
                    }
                    break;
            }
            return data;
        }
        internal byte[] GetRemainingData() {
            int cnt = this.Task.m_splits.Count;
            // The size is 72 plus 56 per split when the task has splits. Otherwise it is 44 for
            // in-progress work and 72 for none or completed. With one split, three 28-byte runs
            // from offset 44 end at 128, matching 72 + 56.
            int size = (hasSplit ? 72 + cnt * 56 : (!hasProgress || hasCompleted ? 72 : 44));
            byte[] data = new byte[size];
            
            double work = 0;
            double units = 1.0;
            int duration = 0;

            MPPUtility.setShort(data, 0x2, 0x20);
            MPPUtility.setShort(data, 0x4, 0x2C);
            // Each split writes a run at peak units up to the split, then a zero-unit run to its
            // end. prevduration jumps to the split end, so the gap adds no work. At peak 1, with
            // 960 minutes of work and a split from minute 480 to 960, the runs end at 480, 960 and
            // 1440, with work 480, 480 and 960.
            if (hasSplit) {
                int offset = 44;
                int sz = 28;
                short field = (short)(2 * cnt + 1);
                int prevduration = 0;
                double splitSpan = 0;
                foreach (Task.Split split in Task.m_splits) {
                    duration = (int)split.fromStart.TotalMinutes;
                    units = (double)AssignmentPeakUnits;
                    work += (duration - prevduration) * units;
                    SetTPU(data, offset, duration, work, units);
                    offset += sz;
                    duration = (int)split.toFinish.TotalMinutes;
                    units = 0;
                    SetTPU(data, offset, duration, work, units);
                    offset += sz;
                    prevduration = duration;
                    splitSpan += split.Span().TotalMinutes;
                }
                duration = (int)(m_Work.Span().TotalMinutes/(double)AssignmentPeakUnits + splitSpan);
                units = (double)AssignmentPeakUnits;
                work += (duration - prevduration) * units;
                SetTPU(data, offset, duration, work, units);
                
                // The entry count is 2n+1 runs: two per split plus the final one.
                MPPUtility.setShort(data, 0x0, field);
                // The totals are scaled by the same factors SetTPU uses before being written at
                // offsets 8, 16 and 24.
                duration *= 80;
                work *= 1000;
                units *= 160000;


            } else if (hasCompleted) {
                // A completed assignment leaves work and duration at 0. The layout differs only
                // for fixed-duration tasks that have a resource.
                units = 0.0;
                if (!this.Task.IsFixedDuration || this.Resource == null) {
                    MPPUtility.setShort(data, 0x40, 4);
                } else {
                    MPPUtility.setShort(data, 0x45, 150);
                    double d1 = 1;
                    d1 *= 160000;
                    double d2 = 6;
                    d2 *= 80000;
                    int i5 = 72;
                    MPPUtility.setDouble(data, 52, d1);
                    MPPUtility.setDouble(data, 44, d2);
                    MPPUtility.setInt(data, 0x3c, i5);
                }

                MPPUtility.setInt(data, 0x20, 1);

            } else {
                // Duration is derived from remaining raw work over peak units. A raw value of
                // 480000 at peak 0.5 gives 76800, and the units give 80000. A zero peak gives
                // duration 0.
                duration = AssignmentPeakUnits != 0 ? (int)(this.m_RemainingWork.MppValueRaw / (double)AssignmentPeakUnits / 1000 * 80) : 0;
                units = (double)AssignmentPeakUnits * 160000;
                work = this.m_RemainingWork.MppValueRaw;
                if (isMaterial) {
                    // Material resources derive units from remaining minutes over the task's
                    // duration minutes instead of from the peak.
                    units = this.m_RemainingWork.Span().TotalMinutes / this.Task.Duration.Span().TotalMinutes;
                    duration = (int)(work / units / 1000 * 80);
                    units *= 160000;
                }
                MPPUtility.setInt(data, 0x20, 1);
                // The -1 is written only in the 72-byte layout, since the in-progress layout is 44
                // bytes long.
                if (size > 48)
                    MPPUtility.setInt(data, 0x30, -1);
            }
            MPPUtility.setDouble(data, 0x8, units);
            MPPUtility.setDouble(data, 0x10, work);
            MPPUtility.setInt(data, 0x18, duration);
            return data;
        }
        private void SetTPU(byte[] data, int index, int duration, double work, double units) {
            // Writes one run at index: work at index, units at index + 8, duration at index + 24,
            // each scaled by its factor.
            duration *= 80;
            work *= 1000;
            units *= 160000;
            MPPUtility.setDouble(data, index + 8, units);
            MPPUtility.setDouble(data, index, work);
            MPPUtility.setInt(data, index + 24, duration);
        }
        internal byte[] GetPastData() {
            byte[] data = new byte[56];

            double units = 1.0;

            MPPUtility.setShort(data, 0, 1);
            MPPUtility.setShort(data, 2, 24);
            MPPUtility.setShort(data, 4, 36);
            // With splits, only the units, set to 10000, are written at offsets 8 and 44.
            if (this.hasSplit) {
                units *= 10000;
            } else {
                // Duration is derived from actual raw work the same way as in the remaining block.
                // Work is written at offsets 16 and 36, and duration at 24 and 52.
                int duration = AssignmentPeakUnits != 0 ? (int)(this.m_ActualWork.MppValueRaw / (double)AssignmentPeakUnits / 1000 * 80) : 0;
                units = this.hasProgress ? (double)AssignmentPeakUnits : 0;
                MPPUtility.setDouble(data, 16, this.m_ActualWork.MppValueRaw);
                MPPUtility.setInt(data, 24, duration);
                MPPUtility.setDouble(data, 36, this.m_ActualWork.MppValueRaw);
                MPPUtility.setInt(data, 52, duration);

                // The value at offset 28 depends on completed versus in-progress state, and it is
                // skipped for fixed-duration tasks that have a resource.
                int field24 = hasCompleted ? 300 : hasProgress ? 600 : 0;
                if (!this.Task.IsFixedDuration || this.Resource == null) {
                    MPPUtility.setInt(data, 28, field24);
                }
                units *= 10000.0;
            }
            MPPUtility.setDouble(data, 8, units);
            MPPUtility.setDouble(data, 44, units);
            return data;
        }
        internal byte[] GetCompletedData() {
            // The completed block is 16 zero bytes.
            byte[] data = new byte[16];

            return data;
        }
    }
}
