/*
 * Maps numeric task and resource field ids to property names and reads or writes those properties
 * on a Task or Resource by reflection. Each getter and setter looks the id up in its own table
 * through Property, which turns the name into a PropertyInfo on the matching type.
 * GetTaskPropertyValue first answers a few task-data keys that have no table entry (notes as RTF,
 * recurrence, the hyperlink triple, the agile values) and only then falls back to the table. An id
 * with no entry gives null on a read and is passed over on a write, so callers must handle a null
 * result rather than expect an exception.
 */
using System.Collections.Generic;
using System.Reflection;

namespace ValdeTra.Mpp
{
    public partial class MPPFields
    {
        /// <summary>
        /// Header and footer placeholders for fields: "&amp;[" + HF_TASKS[i] + "]" in a view's
        /// header or footer text is saved as HF_KEYS[i] (ViewData.ReplaceKeys). Empty for now: the
        /// saved codes of the field placeholders are not known yet, so such placeholders are
        /// saved as typed.
        /// </summary>
        public static readonly string[] HF_TASKS = new string[0];
        /// <summary>
        /// HF_KEYS[i] belongs to HF_TASKS[i], so any entries added later must go into both arrays
        /// at the same index, keeping the two the same length.
        /// </summary>
        public static readonly string[] HF_KEYS = new string[0];

        /// <summary>
        /// The Task property behind each task field id (the ids of Task.MPPConst, the columns and
        /// the .mpp task data).
        /// </summary>
        internal static readonly Dictionary<int, string> TaskProperties = new Dictionary<int, string>
        {
            { 0, nameof(Task.Work) }, { 1, nameof(Task.BaselineWork) }, { 2, nameof(Task.ActualWork) },
            { 3, nameof(Task.WorkVariance) }, { 4, nameof(Task.RemainingWork) }, { 5, nameof(Task.Cost) },
            { 6, nameof(Task.BaselineCost) }, { 7, nameof(Task.ActualCost) }, { 8, nameof(Task.FixedCost) },
            { 9, nameof(Task.CostVariance) }, { 10, nameof(Task.RemainingCost) }, { 11, nameof(Task.BCWP) },
            { 12, nameof(Task.BCWS) }, { 13, nameof(Task.SV) }, { 14, nameof(Task.Name) },
            { 16, nameof(Task.WBS) }, { 17, nameof(Task.ConstraintType) }, { 18, nameof(Task.ConstraintDate) },
            { 19, nameof(Task.Critical) }, { 20, nameof(Task.LevelingDelay) }, { 21, nameof(Task.FreeSlack) },
            { 22, nameof(Task.TotalSlack) }, { 23, nameof(Task.ID) }, { 24, nameof(Task.Milestone) },
            { 25, nameof(Task.Priority) }, { 26, nameof(Task.SubprojectFile) }, { 27, nameof(Task.BaselineDuration) },
            { 28, nameof(Task.ActualDuration) }, { 29, nameof(Task.Duration) }, { 30, nameof(Task.DurationVariance) },
            { 31, nameof(Task.RemainingDuration) }, { 32, nameof(Task.PercentComplete) },
            { 33, nameof(Task.PercentWorkComplete) }, { 35, nameof(Task.Start) }, { 36, nameof(Task.Finish) },
            { 37, nameof(Task.EarlyStart) }, { 38, nameof(Task.EarlyFinish) }, { 39, nameof(Task.LateStart) },
            { 40, nameof(Task.LateFinish) }, { 41, nameof(Task.ActualStart) }, { 42, nameof(Task.ActualFinish) },
            { 43, nameof(Task.BaselineStart) }, { 44, nameof(Task.BaselineFinish) }, { 45, nameof(Task.StartVariance) },
            { 46, nameof(Task.FinishVariance) }, { 47, nameof(Task.Predecessors) }, { 48, nameof(Task.Successors) },
            { 49, nameof(Task.ResourceNames) }, { 50, nameof(Task.ResourceInitials) },
            { 51, nameof(Task.Text1) }, { 52, nameof(Task.Start1) }, { 53, nameof(Task.Finish1) },
            { 54, nameof(Task.Text2) }, { 55, nameof(Task.Start2) }, { 56, nameof(Task.Finish2) },
            { 57, nameof(Task.Text3) }, { 58, nameof(Task.Start3) }, { 59, nameof(Task.Finish3) },
            { 60, nameof(Task.Text4) }, { 61, nameof(Task.Start4) }, { 62, nameof(Task.Finish4) },
            { 63, nameof(Task.Text5) }, { 64, nameof(Task.Start5) }, { 65, nameof(Task.Finish5) },
            { 66, nameof(Task.Text6) }, { 67, nameof(Task.Text7) }, { 68, nameof(Task.Text8) },
            { 69, nameof(Task.Text9) }, { 70, nameof(Task.Text10) }, { 71, nameof(Task.Marked) },
            { 72, nameof(Task.Flag1) }, { 73, nameof(Task.Flag2) }, { 74, nameof(Task.Flag3) },
            { 75, nameof(Task.Flag4) }, { 76, nameof(Task.Flag5) }, { 77, nameof(Task.Flag6) },
            { 78, nameof(Task.Flag7) }, { 79, nameof(Task.Flag8) }, { 80, nameof(Task.Flag9) },
            { 81, nameof(Task.Flag10) }, { 82, nameof(Task.Rollup) }, { 83, nameof(Task.CV) },
            { 84, nameof(Task.Project) }, { 85, nameof(Task.OutlineLevel) }, { 86, nameof(Task.UniqueID) },
            { 87, nameof(Task.Number1) }, { 88, nameof(Task.Number2) }, { 89, nameof(Task.Number3) },
            { 90, nameof(Task.Number4) }, { 91, nameof(Task.Number5) }, { 92, nameof(Task.Summary) },
            { 93, nameof(Task.Created) }, { 94, nameof(Task.Notes) }, { 95, nameof(Task.UniqueIDPredecessors) },
            { 96, nameof(Task.UniqueIDSuccessors) }, { 97, nameof(Task.Objects) }, { 98, nameof(Task.LinkedFields) },
            { 99, nameof(Task.Resume) }, { 100, nameof(Task.Stop) }, { 102, nameof(Task.OutlineNumber) },
            { 103, nameof(Task.Duration1) }, { 104, nameof(Task.Duration2) }, { 105, nameof(Task.Duration3) },
            { 106, nameof(Task.Cost1) }, { 107, nameof(Task.Cost2) }, { 108, nameof(Task.Cost3) },
            { 109, nameof(Task.HideBar) }, { 110, nameof(Task.Confirmed) }, { 111, nameof(Task.UpdateNeeded) },
            { 112, nameof(Task.Contact) }, { 113, nameof(Task.ResourceGroup) }, { 117, nameof(Task.ACWP) },
            { 128, nameof(Task.Type) },
            { 217, nameof(Task.Hyperlink) }, { 218, nameof(Task.HyperlinkAddress) },
            { 219, nameof(Task.HyperlinkSubAddress) },
            { 258, nameof(Task.Cost4) }, { 259, nameof(Task.Cost5) }, { 260, nameof(Task.Cost6) },
            { 261, nameof(Task.Cost7) }, { 262, nameof(Task.Cost8) }, { 263, nameof(Task.Cost9) },
            { 264, nameof(Task.Cost10) }, { 265, nameof(Task.Date1) }, { 266, nameof(Task.Date2) },
            { 267, nameof(Task.Date3) }, { 268, nameof(Task.Date4) }, { 269, nameof(Task.Date5) },
            { 270, nameof(Task.Date6) }, { 271, nameof(Task.Date7) }, { 272, nameof(Task.Date8) },
            { 273, nameof(Task.Date9) }, { 274, nameof(Task.Date10) }, { 275, nameof(Task.Duration4) },
            { 276, nameof(Task.Duration5) }, { 277, nameof(Task.Duration6) }, { 278, nameof(Task.Duration7) },
            { 279, nameof(Task.Duration8) }, { 280, nameof(Task.Duration9) }, { 281, nameof(Task.Duration10) },
            { 282, nameof(Task.Start6) }, { 283, nameof(Task.Finish6) }, { 284, nameof(Task.Start7) },
            { 285, nameof(Task.Finish7) }, { 286, nameof(Task.Start8) }, { 287, nameof(Task.Finish8) },
            { 288, nameof(Task.Start9) }, { 289, nameof(Task.Finish9) }, { 290, nameof(Task.Start10) },
            { 291, nameof(Task.Finish10) }, { 292, nameof(Task.Flag11) }, { 293, nameof(Task.Flag12) },
            { 294, nameof(Task.Flag13) }, { 295, nameof(Task.Flag14) }, { 296, nameof(Task.Flag15) },
            { 297, nameof(Task.Flag16) }, { 298, nameof(Task.Flag17) }, { 299, nameof(Task.Flag18) },
            { 300, nameof(Task.Flag19) }, { 301, nameof(Task.Flag20) }, { 302, nameof(Task.Number6) },
            { 303, nameof(Task.Number7) }, { 304, nameof(Task.Number8) }, { 305, nameof(Task.Number9) },
            { 306, nameof(Task.Number10) }, { 307, nameof(Task.Number11) }, { 308, nameof(Task.Number12) },
            { 309, nameof(Task.Number13) }, { 310, nameof(Task.Number14) }, { 311, nameof(Task.Number15) },
            { 312, nameof(Task.Number16) }, { 313, nameof(Task.Number17) }, { 314, nameof(Task.Number18) },
            { 315, nameof(Task.Number19) }, { 316, nameof(Task.Number20) }, { 317, nameof(Task.Text11) },
            { 318, nameof(Task.Text12) }, { 319, nameof(Task.Text13) }, { 320, nameof(Task.Text14) },
            { 321, nameof(Task.Text15) }, { 322, nameof(Task.Text16) }, { 323, nameof(Task.Text17) },
            { 324, nameof(Task.Text18) }, { 325, nameof(Task.Text19) }, { 326, nameof(Task.Text20) },
            { 327, nameof(Task.Text21) }, { 328, nameof(Task.Text22) }, { 329, nameof(Task.Text23) },
            { 330, nameof(Task.Text24) }, { 331, nameof(Task.Text25) }, { 332, nameof(Task.Text26) },
            { 333, nameof(Task.Text27) }, { 334, nameof(Task.Text28) }, { 335, nameof(Task.Text29) },
            { 336, nameof(Task.Text30) },
            { 402, nameof(Task.TaskCalendar) }, { 403, nameof(Task.IgnoreResourceCalendar) },
            { 437, nameof(Task.Deadline) }, { 1280, nameof(Task.TaskMode) },
            { 1283, nameof(Task.ScheduledStart) }, { 1284, nameof(Task.ScheduledFinish) },
            // The start, finish and duration that a manually scheduled task shows.
            { 1285, nameof(Task.Start) }, { 1286, nameof(Task.Finish) }, { 1287, nameof(Task.Duration) },
            { 1407, nameof(Task.BoardStatus) }, { 1408, nameof(Task.Agile) }, { 1409, nameof(Task.Sprint) },
        };

        /// <summary>
        /// The Resource property behind each resource field id.
        /// </summary>
        internal static readonly Dictionary<int, string> ResourceProperties = new Dictionary<int, string>
        {
            { 0, nameof(Resource.ID) }, { 13, nameof(Resource.Work) },
            { 1, nameof(Resource.Name) }, { 2, nameof(Resource.Initials) }, { 3, nameof(Resource.Group) },
            { 5, nameof(Resource.BaseCalendar) }, { 6, nameof(Resource.StandardRate) }, { 10, nameof(Resource.Code) },
            { 7, nameof(Resource.OvertimeRate) }, { 15, nameof(Resource.BaselineWork) }, { 17, nameof(Resource.BaselineCost) },
            { 18, nameof(Resource.CostPerUse) }, { 19, nameof(Resource.AccrueAt) }, { 28, nameof(Resource.Notes) },
            { 35, nameof(Resource.EmailAddress) },
            { 299, nameof(Resource.MaterialLabel) }, { 300, nameof(Resource.Type) },
        };

        /// <summary>
        /// The value of one task field, or null for an id with no field. Besides the field ids it
        /// answers the keys of the task data that the .mpp writer asks for: 15 the notes as RTF,
        /// 203 the recurrence, 215 the three hyperlink texts and 1412-1417 and 1421 the agile values.
        /// </summary>
        public static object GetTaskPropertyValue(int fieldid, Task task)
        {
            // None of these keys has an entry in TaskProperties, so without this switch each of
            // them would fall through to the table lookup and return null.
            switch (fieldid)
            {
                // A null Notes becomes an empty MPPNote, so the writer gets a note object even for
                // a task with no notes.
                case Task.TASK_RTF_NOTES:
                    return new MPPNote(task.Notes ?? "");
                case Task.TASK_RECURRING:
                    return task.RecurringTask;
                case Task.TASK_HYPERLINK:
                    // The writer receives the three texts in this fixed order: display text,
                    // address, sub-address.
                    return new string[] { task.Hyperlink, task.HyperlinkAddress, task.HyperlinkSubAddress };
                // The agile values, keyed in Task.varFields in the order the task declares them:
                // the flag, then the board status, its ordering id and next one, then the same
                // three for the sprint; the board column and the sprint by their UniqueId.
                case 1421:
                    // The flag goes out as a short, 1 or 0, not as a bool; Agile is dereferenced,
                    // so it must be set on the task.
                    return (short)(task.Agile.Bool ? 1 : 0);
                case 1412:
                    // The board column is written by its UniqueId, which means BoardStatus must be
                    // set on the task.
                    return task.BoardStatus.UniqueId;
                case 1414:
                    // The ordering ids are returned unchanged, with no check on their range.
                    return task.BoardStatusColumnOrderingId;
                case 1416:
                    return task.NextAvailableBoardStatusColumnOrderingId;
                case 1413:
                    // As with the board status, the sprint is written by its UniqueId, so Sprint
                    // must be set on the task.
                    return task.Sprint.UniqueId;
                case 1415:
                    return task.SprintColumnOrderingId;
                case 1417:
                    return task.NextAvailableSprintColumnOrderingId;
            }
            // Every other id goes through the table. Ids 1285, 1286 and 1287 name the same
            // properties as 35, 36 and 29, so reading either id of a pair returns the same value.
            PropertyInfo p = Property(typeof(Task), TaskProperties, fieldid);
            // GetValue returns the property's own object (MPPDate, MPPDuration, string and so on),
            // boxed when the property is a value type.
            return p == null ? null : p.GetValue(task);
        }

        /// <summary>
        /// Stores value, which must be of the field's own type (MPPDate, MPPCost, string, ...);
        /// an id with no field or a field that cannot be set is passed over.
        /// </summary>
        public static void SetTaskPropertyValue(int fieldid, Task task, object value)
        {
            // The set path has no switch of its own: the task-data keys answered above (15, 203,
            // 215, 1412-1417, 1421) have no table entry, so setting them does nothing.
            PropertyInfo p = Property(typeof(Task), TaskProperties, fieldid);
            // A property without a setter is passed over without any error, so a write to a
            // computed field has no effect and gives no sign that it was dropped.
            if (p != null && p.CanWrite)
            {
                // Reflection does not convert the value: if its type is not assignable to the
                // property's type, PropertyInfo.SetValue throws an ArgumentException.
                p.SetValue(task, value);
            }
        }

        /// <summary>
        /// Resource ids have a numbering of their own: 0 here is Resource.ID, while task id 0 is
        /// Work. Only ResourceProperties is consulted and there are no special keys.
        /// </summary>
        public static object GetResourcePropertyValue(int fieldid, Resource resource)
        {
            // Unknown ids, and names that the Resource type does not have, both come back as null
            // through Property.
            PropertyInfo p = Property(typeof(Resource), ResourceProperties, fieldid);
            return p == null ? null : p.GetValue(resource);
        }

        /// <summary>
        /// This follows the same rules as SetTaskPropertyValue: the value must already have the
        /// property's type, and unknown or read-only fields are passed over.
        /// </summary>
        public static void SetResourcePropertyValue(int fieldid, Resource resource, object value)
        {
            PropertyInfo p = Property(typeof(Resource), ResourceProperties, fieldid);
            if (p != null && p.CanWrite)
            {
                p.SetValue(resource, value);
            }
        }

        /// <summary>
        /// This is shared by the four accessors above. The type argument must match the table, Task
        /// with TaskProperties or Resource with ResourceProperties, or the names resolve to nothing
        /// and give null.
        /// </summary>
        private static PropertyInfo Property(System.Type type, Dictionary<int, string> properties, int fieldid)
        {
            string name;
            // An id missing from the table stops here, before any reflection is done.
            if (!properties.TryGetValue(fieldid, out name))
            {
                return null;
            }
            // NonPublic lets internal and private instance properties resolve as well, while
            // static properties are never found. GetProperty returns null when no property has
            // that name.
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
