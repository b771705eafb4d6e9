/*
 * Holds the built-in titles of task and resource fields in lists whose index is the field id. Two
 * static key tables are built once from sparse id-to-key maps by ToArray, which leaves null at
 * every id with no field. The internal constructor looks each key up in the given Lang through
 * Titles. Titles also writes each name into the file's ColumnTitle tables, so those tables gain an
 * entry for every known field. Column.getTitle falls back to these lists by field id when a column
 * has neither its own title nor a custom one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The built-in titles of the task and resource fields, indexed by field id, in the file's
    /// language. The KEYS tables hold the language keys of these titles.
    /// </summary>
    public class ColumnTitles
    {
        /// <summary>
        /// Empty until the internal constructor replaces it; after the parameterless constructor it
        /// stays empty, so indexing it by any field id throws.
        /// </summary>
        public List<string> TASK_COLUMNS = new List<string>();
        public List<string> RESOURCE_COLUMNS = new List<string>();

        /// <summary>
        /// Built once, when the type is first used. The highest id, 1409, sets the length to 1410,
        /// and ids between listed ones, such as 15, 34 or 101, hold null. Adding an entry with an
        /// id already listed makes the initializer's Add throw, so the type would fail to
        /// initialise.
        /// </summary>
        private static readonly string[] s_taskKeys = ToArray(new Dictionary<int, string>
        {
            { 0, "kTaskField_Work" }, { 1, "kTaskField_BaselineWork" }, { 2, "kTaskField_ActualWork" },
            { 3, "kTaskField_WorkVariance" }, { 4, "kTaskField_RemainingWork" }, { 5, "kTaskField_Cost" },
            { 6, "kTaskField_BaselineCost" }, { 7, "kTaskField_ActualCost" }, { 8, "kTaskField_FixedCost" },
            { 9, "kTaskField_CostVariance" }, { 10, "kTaskField_RemainingCost" }, { 11, "kTaskField_BCWP" },
            { 12, "kTaskField_BCWS" }, { 13, "kTaskField_SV" }, { 14, "kTaskField_Name" },
            { 16, "kTaskField_WBS" }, { 17, "kTaskField_ConstraintType" }, { 18, "kTaskField_ConstraintDate" },
            { 19, "kTaskField_Critical" }, { 20, "kTaskField_LevelingDelay" }, { 21, "kTaskField_FreeSlack" },
            { 22, "kTaskField_TotalSlack" }, { 23, "kTaskField_ID" }, { 24, "kTaskField_Milestone" },
            { 25, "kTaskField_Priority" }, { 26, "kTaskField_SubprojectFile" },
            { 27, "kTaskField_BaselineDuration" }, { 28, "kTaskField_ActualDuration" },
            { 29, "kTaskField_Duration" }, { 30, "kTaskField_DurationVariance" },
            { 31, "kTaskField_RemainingDuration" }, { 32, "kTaskField_PercentComplete" },
            { 33, "kTaskField_PercentWorkComplete" }, { 35, "kTaskField_Start" }, { 36, "kTaskField_Finish" },
            { 37, "kTaskField_EarlyStart" }, { 38, "kTaskField_EarlyFinish" }, { 39, "kTaskField_LateStart" },
            { 40, "kTaskField_LateFinish" }, { 41, "kTaskField_ActualStart" },
            { 42, "kTaskField_ActualFinish" }, { 43, "kTaskField_BaselineStart" },
            { 44, "kTaskField_BaselineFinish" }, { 45, "kTaskField_StartVariance" },
            { 46, "kTaskField_FinishVariance" }, { 47, "kTaskField_Predecessors" },
            { 48, "kTaskField_Successors" }, { 49, "kTaskField_ResourceNames" },
            { 50, "kTaskField_ResourceInitials" }, { 51, "kTaskField_Text1" }, { 52, "kTaskField_Start1" },
            { 53, "kTaskField_Finish1" }, { 54, "kTaskField_Text2" }, { 55, "kTaskField_Start2" },
            { 56, "kTaskField_Finish2" }, { 57, "kTaskField_Text3" }, { 58, "kTaskField_Start3" },
            { 59, "kTaskField_Finish3" }, { 60, "kTaskField_Text4" }, { 61, "kTaskField_Start4" },
            { 62, "kTaskField_Finish4" }, { 63, "kTaskField_Text5" }, { 64, "kTaskField_Start5" },
            { 65, "kTaskField_Finish5" }, { 66, "kTaskField_Text6" }, { 67, "kTaskField_Text7" },
            { 68, "kTaskField_Text8" }, { 69, "kTaskField_Text9" }, { 70, "kTaskField_Text10" },
            { 71, "kTaskField_Marked" }, { 72, "kTaskField_Flag1" }, { 73, "kTaskField_Flag2" },
            { 74, "kTaskField_Flag3" }, { 75, "kTaskField_Flag4" }, { 76, "kTaskField_Flag5" },
            { 77, "kTaskField_Flag6" }, { 78, "kTaskField_Flag7" }, { 79, "kTaskField_Flag8" },
            { 80, "kTaskField_Flag9" }, { 81, "kTaskField_Flag10" }, { 82, "kTaskField_Rollup" },
            { 83, "kTaskField_CV" }, { 84, "kTaskField_Project" }, { 85, "kTaskField_OutlineLevel" },
            { 86, "kTaskField_UniqueID" }, { 87, "kTaskField_Number1" }, { 88, "kTaskField_Number2" },
            { 89, "kTaskField_Number3" }, { 90, "kTaskField_Number4" }, { 91, "kTaskField_Number5" },
            { 92, "kTaskField_Summary" }, { 93, "kTaskField_Created" }, { 94, "kTaskField_Notes" },
            { 95, "kTaskField_UniqueIDPredecessors" }, { 96, "kTaskField_UniqueIDSuccessors" },
            { 97, "kTaskField_Objects" }, { 98, "kTaskField_LinkedFields" }, { 99, "kTaskField_Resume" },
            { 100, "kTaskField_Stop" }, { 102, "kTaskField_OutlineNumber" }, { 103, "kTaskField_Duration1" },
            { 104, "kTaskField_Duration2" }, { 105, "kTaskField_Duration3" }, { 106, "kTaskField_Cost1" },
            { 107, "kTaskField_Cost2" }, { 108, "kTaskField_Cost3" }, { 109, "kTaskField_HideBar" },
            { 110, "kTaskField_Confirmed" }, { 111, "kTaskField_UpdateNeeded" }, { 112, "kTaskField_Contact" },
            { 113, "kTaskField_ResourceGroup" }, { 117, "kTaskField_ACWP" }, { 128, "kTaskField_Type" },
            { 205, "kTaskField_Indicators" }, { 217, "kTaskField_Hyperlink" },
            { 218, "kTaskField_HyperlinkAddress" }, { 219, "kTaskField_HyperlinkSubAddress" },
            { 258, "kTaskField_Cost4" }, { 259, "kTaskField_Cost5" }, { 260, "kTaskField_Cost6" },
            { 261, "kTaskField_Cost7" }, { 262, "kTaskField_Cost8" }, { 263, "kTaskField_Cost9" },
            { 264, "kTaskField_Cost10" }, { 265, "kTaskField_Date1" }, { 266, "kTaskField_Date2" },
            { 267, "kTaskField_Date3" }, { 268, "kTaskField_Date4" }, { 269, "kTaskField_Date5" },
            { 270, "kTaskField_Date6" }, { 271, "kTaskField_Date7" }, { 272, "kTaskField_Date8" },
            { 273, "kTaskField_Date9" }, { 274, "kTaskField_Date10" }, { 275, "kTaskField_Duration4" },
            { 276, "kTaskField_Duration5" }, { 277, "kTaskField_Duration6" }, { 278, "kTaskField_Duration7" },
            { 279, "kTaskField_Duration8" }, { 280, "kTaskField_Duration9" }, { 281, "kTaskField_Duration10" },
            { 282, "kTaskField_Start6" }, { 283, "kTaskField_Finish6" }, { 284, "kTaskField_Start7" },
            { 285, "kTaskField_Finish7" }, { 286, "kTaskField_Start8" }, { 287, "kTaskField_Finish8" },
            { 288, "kTaskField_Start9" }, { 289, "kTaskField_Finish9" }, { 290, "kTaskField_Start10" },
            { 291, "kTaskField_Finish10" }, { 292, "kTaskField_Flag11" }, { 293, "kTaskField_Flag12" },
            { 294, "kTaskField_Flag13" }, { 295, "kTaskField_Flag14" }, { 296, "kTaskField_Flag15" },
            { 297, "kTaskField_Flag16" }, { 298, "kTaskField_Flag17" }, { 299, "kTaskField_Flag18" },
            { 300, "kTaskField_Flag19" }, { 301, "kTaskField_Flag20" }, { 302, "kTaskField_Number6" },
            { 303, "kTaskField_Number7" }, { 304, "kTaskField_Number8" }, { 305, "kTaskField_Number9" },
            { 306, "kTaskField_Number10" }, { 307, "kTaskField_Number11" }, { 308, "kTaskField_Number12" },
            { 309, "kTaskField_Number13" }, { 310, "kTaskField_Number14" }, { 311, "kTaskField_Number15" },
            { 312, "kTaskField_Number16" }, { 313, "kTaskField_Number17" }, { 314, "kTaskField_Number18" },
            { 315, "kTaskField_Number19" }, { 316, "kTaskField_Number20" }, { 317, "kTaskField_Text11" },
            { 318, "kTaskField_Text12" }, { 319, "kTaskField_Text13" }, { 320, "kTaskField_Text14" },
            { 321, "kTaskField_Text15" }, { 322, "kTaskField_Text16" }, { 323, "kTaskField_Text17" },
            { 324, "kTaskField_Text18" }, { 325, "kTaskField_Text19" }, { 326, "kTaskField_Text20" },
            { 327, "kTaskField_Text21" }, { 328, "kTaskField_Text22" }, { 329, "kTaskField_Text23" },
            { 330, "kTaskField_Text24" }, { 331, "kTaskField_Text25" }, { 332, "kTaskField_Text26" },
            { 333, "kTaskField_Text27" }, { 334, "kTaskField_Text28" }, { 335, "kTaskField_Text29" },
            { 336, "kTaskField_Text30" }, { 402, "kTaskField_TaskCalendar" },
            { 403, "kTaskField_IgnoreResourceCalendar" }, { 437, "kTaskField_Deadline" },
            { 1280, "kTaskField_TaskMode" }, { 1283, "kTaskField_ScheduledStart" },
            { 1284, "kTaskField_ScheduledFinish" }, { 1407, "kTaskField_BoardStatus" },
            { 1408, "kTaskField_Agile" }, { 1409, "kTaskField_Sprint" }
        });

        /// <summary>
        /// The highest id, 300, gives 301 entries; most of them are null, such as 8, 9, 16 and 20
        /// through 27.
        /// </summary>
        private static readonly string[] s_resourceKeys = ToArray(new Dictionary<int, string>
        {
            { 0, "kResourceField_ID" }, { 1, "kResourceField_Name" }, { 2, "kResourceField_Initials" },
            { 3, "kResourceField_Group" }, { 4, "kResourceField_MaxUnits" },
            { 5, "kResourceField_BaseCalendar" }, { 6, "kResourceField_StandardRate" },
            { 7, "kResourceField_OvertimeRate" }, { 10, "kResourceField_Code" },
            { 11, "kResourceField_ActualCost" }, { 12, "kResourceField_Cost" }, { 13, "kResourceField_Work" },
            { 14, "kResourceField_ActualWork" }, { 15, "kResourceField_BaselineWork" },
            { 17, "kResourceField_BaselineCost" }, { 18, "kResourceField_CostPerUse" },
            { 19, "kResourceField_AccrueAt" }, { 28, "kResourceField_Notes" },
            { 205, "kResourceField_Indicators" }, { 299, "kResourceField_MaterialLabel" },
            { 300, "kResourceField_Type" }
        });

        /// <summary>
        /// Leaves both lists empty and touches no title table.
        /// </summary>
        public ColumnTitles()
        {
        }

        /// <summary>
        /// The titles in the language given; an id with no field has a null title. Each field's
        /// entry in the file's title tables (taskTitles, resourceTitles) gets this name; a custom
        /// name already there stays.
        /// </summary>
        internal ColumnTitles(Lang lang, SortedDictionary<int, ColumnTitle> taskTitles, SortedDictionary<int, ColumnTitle> resourceTitles)
        {
            // Each call fills only the title table passed with it, using the matching key array.
            TASK_COLUMNS = Titles(lang, s_taskKeys, taskTitles);
            RESOURCE_COLUMNS = Titles(lang, s_resourceKeys, resourceTitles);
        }

        /// <summary>
        /// The language key of each task field title, indexed by field id.
        /// </summary>
        public static string[] TASK_COLUMNS_KEYS
        {
            // Returns the same static array on every call, not a copy, so a change made through it
            // is seen by every ColumnTitles built afterwards.
            get { return s_taskKeys; }
        }

        /// <summary>
        /// The language key of each resource field title, indexed by field id.
        /// </summary>
        public static string[] RESOURCE_COLUMNS_KEYS
        {
            // This is the array RESOURCE_COLUMNS is built from, so a key and a title at the same
            // index always name the same field.
            get { return s_resourceKeys; }
        }

        /// <summary>
        /// Returns a list exactly as long as keys, where position id holds the looked-up title or
        /// null; Column.getTitle relies on this match of index and id.
        /// </summary>
        private static List<string> Titles(Lang lang, string[] keys, SortedDictionary<int, ColumnTitle> titles)
        {
            List<string> list = new List<string>();
            // Exactly one Add per id keeps list[id] pointing at the value just added, which the
            // assignment further down reads back.
            for (int id = 0; id < keys.Length; id++)
            {
                list.Add(keys[id] == null ? null : lang.ValueForKey(keys[id]));
                // Ids without a key create no ColumnTitle, so the title table only gains entries
                // for real fields; for example, id 14 gets the value for kTaskField_Name, while id
                // 15 adds nothing.
                if (keys[id] != null)
                {
                    if (!titles.ContainsKey(id))
                    {
                        // A new entry has HasCustom false, so its DisplayName is the Name set
                        // next.
                        titles[id] = new ColumnTitle();
                    }
                    // Only Name is overwritten; CustomName and HasCustom keep what the table
                    // already held, so a renamed field still displays its custom name while its
                    // base name follows the language loaded last.
                    titles[id].Name = list[id];
                }
            }
            return list;
        }

        /// <summary>
        /// Turns a sparse id-to-key map into a dense array indexed by id, with null in every gap.
        /// </summary>
        private static string[] ToArray(Dictionary<int, string> keys)
        {
            // Max throws on an empty map, and a negative key would throw on the store below, so
            // each map passed needs at least one entry and only ids of zero or more.
            string[] array = new string[keys.Keys.Max() + 1];
            foreach (KeyValuePair<int, string> key in keys)
            {
                // The order in which the dictionary yields its pairs does not matter, since each
                // value goes straight to its own index.
                array[key.Key] = key.Value;
            }
            return array;
        }
    }
}
