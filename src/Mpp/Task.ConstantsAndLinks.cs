using System;

namespace ValdeTra.Mpp
{
    public partial class Task
    {
        /// <summary>
        /// Task field ids as SetField takes them. They are the numbers of the task fields in an
        /// .mpp file (14 name, 29 duration, 35 start, ...), the ones the columns, the undo history
        /// and MPPFile.EditTaskFields use.
        /// </summary>
        internal enum MPPConst
        {
            TASK_WORK = 0,
            TASK_BASELINE_WORK = 1,
            TASK_COST = 5,
            TASK_BASELINE_COST = 6,
            TASK_FIXED_COST = 8,
            TASK_NAME = 14,
            TASK_WBS = 16,
            TASK_CONSTRAINT_TYPE = 17,
            TASK_CONSTRAINT_DATE = 18,
            TASK_MILESTONE = 24,
            TASK_PRIORITY = 25,
            TASK_BASELINE_DURATION = 27,
            TASK_DURATION = 29,
            TASK_PERCENT_COMPLETE = 32,
            TASK_START = 35,
            TASK_FINISH = 36,
            TASK_BASELINE_START = 43,
            TASK_BASELINE_FINISH = 44,
            TASK_PREDECESSORS = 47,
            TASK_RESOURCE_NAMES = 49,
            TASK_TEXT1 = 51,
            TASK_START1 = 52,
            TASK_FINISH1 = 53,
            TASK_TEXT2 = 54,
            TASK_START2 = 55,
            TASK_FINISH2 = 56,
            TASK_TEXT3 = 57,
            TASK_START3 = 58,
            TASK_FINISH3 = 59,
            TASK_TEXT4 = 60,
            TASK_START4 = 61,
            TASK_FINISH4 = 62,
            TASK_TEXT5 = 63,
            TASK_START5 = 64,
            TASK_FINISH5 = 65,
            TASK_TEXT6 = 66,
            TASK_TEXT7 = 67,
            TASK_TEXT8 = 68,
            TASK_TEXT9 = 69,
            TASK_TEXT10 = 70,
            TASK_FLAG1 = 72,
            TASK_FLAG2 = 73,
            TASK_FLAG3 = 74,
            TASK_FLAG4 = 75,
            TASK_FLAG5 = 76,
            TASK_FLAG6 = 77,
            TASK_FLAG7 = 78,
            TASK_FLAG8 = 79,
            TASK_FLAG9 = 80,
            TASK_FLAG10 = 81,
            TASK_ROLLUP = 82,
            TASK_OUTLINE_LEVEL = 85,
            TASK_NUMBER1 = 87,
            TASK_NUMBER2 = 88,
            TASK_NUMBER3 = 89,
            TASK_NUMBER4 = 90,
            TASK_NUMBER5 = 91,
            TASK_NOTES = 94,
            /// <summary>Resume: the end of a split, set after TASK_SPLITS.</summary>
            TASK_RESUME = 99,
            /// <summary>Stop: the start of a split.</summary>
            TASK_SPLITS = 100,
            TASK_DURATION1 = 103,
            TASK_DURATION2 = 104,
            TASK_DURATION3 = 105,
            TASK_COST1 = 106,
            TASK_COST2 = 107,
            TASK_COST3 = 108,
            TASK_HIDEBAR = 109,
            TASK_SEQUENCE = 112,
            TASK_TYPE = 128,
            TASK_HYPERLINK = 217,
            TASK_HYPERLINK_ADDRESS = 218,
            TASK_HYPERLINK_SUBADDRESS = 219,
            TASK_COST4 = 258,
            TASK_COST5 = 259,
            TASK_COST6 = 260,
            TASK_COST7 = 261,
            TASK_COST8 = 262,
            TASK_COST9 = 263,
            TASK_COST10 = 264,
            TASK_DATE1 = 265,
            TASK_DATE2 = 266,
            TASK_DATE3 = 267,
            TASK_DATE4 = 268,
            TASK_DATE5 = 269,
            TASK_DATE6 = 270,
            TASK_DATE7 = 271,
            TASK_DATE8 = 272,
            TASK_DATE9 = 273,
            TASK_DATE10 = 274,
            TASK_DURATION4 = 275,
            TASK_DURATION5 = 276,
            TASK_DURATION6 = 277,
            TASK_DURATION7 = 278,
            TASK_DURATION8 = 279,
            TASK_DURATION9 = 280,
            TASK_DURATION10 = 281,
            TASK_START6 = 282,
            TASK_FINISH6 = 283,
            TASK_START7 = 284,
            TASK_FINISH7 = 285,
            TASK_START8 = 286,
            TASK_FINISH8 = 287,
            TASK_START9 = 288,
            TASK_FINISH9 = 289,
            TASK_START10 = 290,
            TASK_FINISH10 = 291,
            TASK_FLAG11 = 292,
            TASK_FLAG12 = 293,
            TASK_FLAG13 = 294,
            TASK_FLAG14 = 295,
            TASK_FLAG15 = 296,
            TASK_FLAG16 = 297,
            TASK_FLAG17 = 298,
            TASK_FLAG18 = 299,
            TASK_FLAG19 = 300,
            TASK_FLAG20 = 301,
            TASK_NUMBER6 = 302,
            TASK_NUMBER7 = 303,
            TASK_NUMBER8 = 304,
            TASK_NUMBER9 = 305,
            TASK_NUMBER10 = 306,
            TASK_NUMBER11 = 307,
            TASK_NUMBER12 = 308,
            TASK_NUMBER13 = 309,
            TASK_NUMBER14 = 310,
            TASK_NUMBER15 = 311,
            TASK_NUMBER16 = 312,
            TASK_NUMBER17 = 313,
            TASK_NUMBER18 = 314,
            TASK_NUMBER19 = 315,
            TASK_NUMBER20 = 316,
            TASK_TEXT11 = 317,
            TASK_TEXT12 = 318,
            TASK_TEXT13 = 319,
            TASK_TEXT14 = 320,
            TASK_TEXT15 = 321,
            TASK_TEXT16 = 322,
            TASK_TEXT17 = 323,
            TASK_TEXT18 = 324,
            TASK_TEXT19 = 325,
            TASK_TEXT20 = 326,
            TASK_TEXT21 = 327,
            TASK_TEXT22 = 328,
            TASK_TEXT23 = 329,
            TASK_TEXT24 = 330,
            TASK_TEXT25 = 331,
            TASK_TEXT26 = 332,
            TASK_TEXT27 = 333,
            TASK_TEXT28 = 334,
            TASK_TEXT29 = 335,
            TASK_TEXT30 = 336,
            TASK_CALENDAR = 402,
            TASK_IGNORE_RESOURCE_CALENDAR = 403,
            TASK_DEADLINE = 437,
            TASK_MODE = 1280,
            /// <summary>The bar's start, dragged in the chart (the scheduled start).</summary>
            TASK_START_SLACK = 1283,
            /// <summary>The bar's finish, dragged in the chart (the scheduled finish).</summary>
            TASK_END_SLACK = 1284,
            TASK_BOARD_STATUS = 1407,
            TASK_AGILE = 1408,
            TASK_SPRINT = 1409,
        }

        public const int ColumnName = (int)MPPConst.TASK_NAME;
        public const int ColumnStart = (int)MPPConst.TASK_START;
        public const int ColumnFinish = (int)MPPConst.TASK_FINISH;
        public const int ColumnPercentageComplete = (int)MPPConst.TASK_PERCENT_COMPLETE;
        public const int ColumnResourceNames = (int)MPPConst.TASK_RESOURCE_NAMES;
        public const int ColumnOutlineLevel = (int)MPPConst.TASK_OUTLINE_LEVEL;
        public const int ColumnNumber1 = (int)MPPConst.TASK_NUMBER1;
        public const int ColumnNotes = (int)MPPConst.TASK_NOTES;

        /// <summary>
        /// The constraint types under the names the manual-task code uses; the same values as
        /// ConstraintTypeEnum, so they can be compared with ConstraintType.Type.
        /// </summary>
        internal static class Features
        {
            internal static class Constants
            {
                internal static class MPPConstants
                {
                    internal static class ConstraintTypeEnum
                    {
                        internal const Mpp.ConstraintTypeEnum MUST_START_ON = Mpp.ConstraintTypeEnum.MUST_START_ON;
                        internal const Mpp.ConstraintTypeEnum MUST_FINISH_ON = Mpp.ConstraintTypeEnum.MUST_FINISH_ON;
                        internal const Mpp.ConstraintTypeEnum START_NO_EARLIER_THAN = Mpp.ConstraintTypeEnum.START_NO_EARLIER_THAN;
                        internal const Mpp.ConstraintTypeEnum START_NO_LATER_THAN = Mpp.ConstraintTypeEnum.START_NO_LATER_THAN;
                        internal const Mpp.ConstraintTypeEnum FINISH_NO_EARLIER_THAN = Mpp.ConstraintTypeEnum.FINISH_NO_EARLIER_THAN;
                        internal const Mpp.ConstraintTypeEnum FINISH_NO_LATER_THAN = Mpp.ConstraintTypeEnum.FINISH_NO_LATER_THAN;
                    }
                }
            }
        }

        internal static class Constants
        {
            /// <summary>
            /// Timescale tier units, numbered as in the file (0 minutes, 1 hours, 2 days, ...).
            /// </summary>
            internal static class TimescaleUnits
            {
                internal const int DAYS = (int)TimeUnitsEnum.DAYS;
            }
        }

        /// <summary>
        /// A manually scheduled task with progress keeps its dates when the project moves.
        /// </summary>
        internal bool IsFixed
        {
            get { return m_PercentComplete.Percent > 0; }
        }

        internal void addChildTask(Task child)
        {
            m_children.Add(child);
            child.m_parent = this;
        }

        internal void clearChildTasks()
        {
            m_children.Clear();
        }

        /// <summary>
        /// Adds a Finish-to-Start link with no lag from task to this one and returns it; the
        /// caller adds the mirror link to task.
        /// </summary>
        internal MPPRelation addPredecessor(Task task, MPPFile file)
        {
            MPPRelation rel = new MPPRelation(file);
            rel.ParentTask = this;
            rel.RelTask = task;
            m_Predecessors.add(rel);
            return rel;
        }

        /// <summary>
        /// Adds a Finish-to-Start link with no lag from this task to task and returns it; the
        /// caller adds the mirror link to task.
        /// </summary>
        internal MPPRelation addSuccessor(Task task, MPPFile file)
        {
            MPPRelation rel = new MPPRelation(file);
            rel.ParentTask = this;
            rel.RelTask = task;
            m_Successors.add(rel);
            return rel;
        }

        /// <summary>
        /// Adds an assignment with no resource to this task and to the file's list. The caller
        /// gives it its unique ID.
        /// </summary>
        internal ResourceAssignment addResourceAssignment()
        {
            ResourceAssignment ra = new ResourceAssignment(m_parentfile, this);
            m_assignments.Add(ra);
            m_parentfile.AllResourceAssignments.Add(ra);
            return ra;
        }

        /// <summary>
        /// Adds an assignment of resource to this task and to the file's list, with the next
        /// assignment unique ID. The caller adds it to the resource.
        /// </summary>
        internal ResourceAssignment addResourceAssignment(Resource resource)
        {
            ResourceAssignment ra = new ResourceAssignment(this, resource);
            ra.AssignmentUniqueID = m_parentfile.ResourceAssignmentUniqueID;
            m_assignments.Add(ra);
            m_parentfile.AllResourceAssignments.Add(ra);
            return ra;
        }

        /// <summary>
        /// The text of one field as a column shows it: dates in the file's date pattern number
        /// datePattern ("NA" when empty), other values as their own text, "" when the field has
        /// no value.
        /// </summary>
        public string GetTaskFieldText(int field, int datePattern, Lang lang)
        {
            object value = MPPFields.GetTaskPropertyValue(field, this);
            if (value == null)
            {
                return String.Empty;
            }
            if (value is MPPDate)
            {
                DateTime date = ((MPPDate)value).Date;
                if (date == DateTime.MinValue)
                {
                    return "NA";
                }
                return date.ToString(((DateFormat)m_parentfile.OptionsViewDate.Patterns[datePattern]).ToString());
            }
            return value.ToString();
        }

        /// <summary>
        /// A shallow copy: the copy shares the field objects of this task.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
