/*
 * Loads a language file of XML key/value strings into a per-instance lookup and resolves localized
 * names of views, tables and groups. LoadLangFile parses the stream, reads the language name,
 * short name and culture name, and copies every Key element into HPVDictionary, which ValueForKey
 * and its variants then read. The static PrefetchDisplayNames must run before the name-resolution
 * methods can find anything: it loads one file per supported language and records, for each
 * English view, group and table name, its translation in every language. The lookups then map a
 * name in any language back to its English name, and from there to the resource key that an
 * instance translates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Globalization; 
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
    public class Lang 
    {
        public string Language;
        public string ShortLanguage;
        internal string CultureName;
        /// <summary>
        /// Source read by the parameterless-stream path; LoadLangFile(Stream) sets it before
        /// parsing, and a failed load sets it back to null.
        /// </summary>
        public Stream XMLStream;
        internal bool LangFileLoaded;
        /// <summary>
        /// Resource key to translated text, rebuilt from scratch on each successful load and
        /// emptied on a failed one.
        /// </summary>
        public SortedList HPVDictionary;
        /// <summary>
        /// Passed through by LoadLangFile(Stream) to the overload that does the parsing.
        /// </summary>
        internal WhatToRead m_WhatToRead;
        public CultureInfo ApplicationCulture, CurrentCulture, FileCulture;
        public int FileCultureID;


        XDocument mXMLFile;

        /// <summary>
        /// Each array here and in the two dictionaries below holds one slot per entry of languages,
        /// in the same order, so index 3 is always the English text.
        /// </summary>
        static readonly Dictionary<string, string[]> InternationalizedViewNames = new Dictionary<string, string[]>();
        static readonly Dictionary<string, string[]> InternationalizedTableNames = new Dictionary<string, string[]>();
        static readonly Dictionary<string, string[]> InternationalizedGroupNames = new Dictionary<string, string[]>();

        /// <summary>
        /// English view name to the resource key that holds its translation; PrefetchDisplayNames
        /// walks the keys to size the name arrays and the pairs to fill them.
        /// </summary>
        static Dictionary<string, string> InternationalizedViewMap = new Dictionary<string, string>() {
            { "Gantt Chart", "kView_Gantt_Chart" },
            { "Timeline", "kView_Timeline" },
            { "Resource Sheet", "kView_Resource_Sheet" },
            { "Backlog Board", "kView_Backlog_Board" },
            { "Backlog Sheet", "kView_Backlog_Sheet" },
            { "Bar Rollup", "kView_Bar_Rollup" },
            { "Calendar", "kView_Calendar" },
            { "Current Sprint Board", "kView_Current_Sprint_Board" },
            { "Current Sprint Sheet", "kView_Current_Sprint_Sheet" },
            { "Descriptive Network Diagram", "kView_Descriptive_Network_Diagram" },
            { "Detail Gantt", "kView_Detail_Gantt" },
            { "Leveling Gantt", "kView_Leveling_Gantt" },
            { "Milestone Date Rollup", "kView_Milestone_Date_Rollup" },
            { "Milestone Rollup", "kView_Milestone_Rollup" },
            { "Multiple Baselines Gantt", "kView_Multiple_Baselines_Gantt" },
            { "Network Diagram", "kView_Network_Diagram" },
            { "Resource Allocation", "kView_Resource_Allocation" },
            { "Resource Form", "kView_Resource_Form" },
            { "Resource Graph", "kView_Resource_Graph" },
            { "Resource Name Form", "kView_Resource_Name_Form" },
            { "Resource Usage", "kView_Resource_Usage" },
            { "Sprint Board", "kView_Sprint_Board" },
            { "Sprint Planning Board", "kView_Sprint_Planning_Board" },
            { "Sprint Planning Sheet", "kView_Sprint_Planning_Sheet" },
            { "TaskBoard", "kView_Task_Board" },
            { "Agile Tasks", "kView_Agile_Tasks" },
            { "Task Details Form", "kView_Task_Details_Form" },
            { "Task Entry", "kView_Task_Entry" },
            { "Task Form", "kView_Task_Form" },
            { "Task Name Form", "kView_Task_Name_Form" },
            { "Task Sheet", "kView_Task_Sheet" },
            { "Task Usage", "kView_Task_Usage" },
            { "Team Planner", "kView_Team_Planner" },
            { "Tracking Gantt", "kView_Tracking_Gantt" },
        };

        /// <summary>
        /// Two English names, the complete/incomplete task and resource groups, share one resource
        /// key, so both get the same translations.
        /// </summary>
        static Dictionary<string, string> InternationalizedGroupMap = new Dictionary<string, string>() {
            { "No Task Group", "kGroup_NoTask" },
            { "No Resource Group", "kGroup_NoResource" },
            { "Active v. Inactive", "kGroup_ActiveInactive" },
            { "Scheduled v. Pinned", "kGroup_ScheduledPinned" },
            { "Board Status", "kGroup_BoardStatus" },
            { "Complete and Incomplete Tasks", "kGroup_CompleteIncomplete" },
            { "Constraint Type", "kGroup_ConstraintType" },
            { "Critical", "kGroup_Critical" },
            { "Duration", "kGroup_Duration" },
            { "Duration then Priority", "kGroup_DurationPriority" },
            { "Milestones", "kGroup_Milestones" },
            { "Priority", "kGroup_Priority" },
            { "Priority Keeping Outline Structure", "kGroup_PriorityOutline" },
            { "Resource", "kGroup_Resource" },
            { "Sprint", "kGroup_Sprint" },
            { "Status", "kGroup_Status" },
            { "Assigments Keeping Outline Structure", "kGroup_AssigmentsOutline" },
            { "Complete and Incomplete Resources", "kGroup_CompleteIncomplete" },
            { "Resource Group", "kGroup_ResourceGroup" },
            { "Resource Type", "kGroup_ResourceType" },
            { "Standard Rate", "kGroup_StandardRate" },
            { "Work vs. Material Resources", "kGroup_WorkMaterial" },
        };

        static Dictionary<string, string> InternationalizedTableMap = new Dictionary<string, string>() { 
            { "Entry", "kTable_Entry" },
            { "Backlog", "kTable_Backlog" },
            { "Baseline", "kTable_Baseline" },
            { "Constraint Dates", "kTable_Constraint_Dates" },
            { "Cost", "kTable_Cost" },
            { "Current Sprint", "kTable_Current_Sprint" },
            { "Delay", "kTable_Delay" },
            { "Earned Value", "kTable_Earned_Value" },
            { "Earned Value Cost Indicator", "kTable_Earned_Value_Cost_Indicator" },
            { "Earned Value Schedule Indicator", "kTable_Earned_Value_Schedule_Indicator" },
            { "Export", "kTable_Export" },
            { "Hyperlink", "kTable_Hyperlink" },
            { "Rollup Table", "kTable_Rollup_Table" },
            { "Schedule", "kTable_Schedule" },
            { "Sprint Planning", "kTable_Sprint_Planning" },
            { "Summary", "kTable_Summary" },
            { "Agile Tasks", "kTable_Agile_Tasks" },
            { "Tracking", "kTable_Tracking" },
            { "Usage", "kTable_Usage" },
            { "Variance", "kTable_Variance" },
            { "Work", "kTable_Work" },
            { "Entry - Material Resources", "kTable_Entry_Material_Resources" },
            { "Entry - Work Resources", "kTable_Entry_Work_Resources" },
        };

        /// <summary>
        /// Defaults describe English so an instance is usable for its name fields before any file
        /// is loaded; the cultures stay null until a load succeeds.
        /// </summary>
        public Lang() {
            XMLStream = null;
            LangFileLoaded = false;
            Language = "English";
            ShortLanguage = "En";
            CultureName = "en-US";
            HPVDictionary = new SortedList();
            mXMLFile = new XDocument();
        }

        public enum WhatToRead {
            TEXT = 0,
            XML = 1
        }

        public void LoadLangFile(Stream stream){
            XMLStream = stream;
            LoadLangFile(m_WhatToRead);
        }

        /// <summary>
        /// Any failure, such as a missing LangName, SLangName or CultureName element (First throws)
        /// or an unknown culture name, resets the loaded state and is rethrown as a plain Exception
        /// whose message carries a prefix.
        /// </summary>
        public void LoadLangFile(WhatToRead _whattoread) {
            try {
                mXMLFile = XDocument.Load(XMLStream);
                // Set before the remaining reads, so it is only left true if everything after it
                // also succeeds; the catch puts it back to false.
                LangFileLoaded = true;
                Language = GetValue(mXMLFile, "LangName");
                ShortLanguage = GetValue(mXMLFile, "SLangName");
                CultureName = GetValue(mXMLFile, "CultureName");
                ApplicationCulture = new CultureInfo(CultureName);
                CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
                FileCulture = ApplicationCulture;   // Default to ApplicationCulture
                HPVDictionary = new SortedList();
                foreach(XElement element in mXMLFile.Descendants("Key")) {
                    // The key comes from the element's first attribute, whatever its name, and the
                    // text is the element's content.
                    string key = element.FirstAttribute.Value;
                    string value = element.Value;
                    HPVDictionary.Add(key, value);
                }
            }
            catch(Exception e) {
                XMLStream = null;
                LangFileLoaded = false;
                Language = "English";
                ShortLanguage = "En";
                HPVDictionary = new SortedList();
                mXMLFile = new XDocument();
                throw new Exception("Lang.LoadLangFile: " + e.Message);
            }
        }

        private string GetValue(XDocument xdoc, string name) {
            return xdoc.Descendants(XName.Get(name)).First().Value;
        }

        /// <summary>
        /// When the lookup yields null, a readable placeholder naming the key is returned instead
        /// of null, so callers always get a string.
        /// </summary>
        public string ValueForKey(string key) {
            string result = (string)HPVDictionary[key];
            if(result == null) {
                return "Lang.ValueForKey: no such key in xml (" + key + ")";
            }
            return result;
        }

        /// <summary>
        /// Turns the two-character sequence backslash-n stored in the file into a real line break,
        /// e.g. "Line1\nLine2" becomes two lines; a missing key gives the same placeholder as
        /// ValueForKey.
        /// </summary>
        public string ValueForKeyNewLine(string key) {
            string result = (string)HPVDictionary[key];
            if(result == null) {
                return "Lang.ValueForKey: no such key in xml (" + key + ")";
            }
            return result.Replace("\\n", "\n");
        }

        /// <summary>
        /// Escapes text for a quoted JavaScript string: It's becomes It\'s, double quotes gain a
        /// backslash, and both line feed and carriage return become \n.
        /// </summary>
        public string ValueForKeyJS(string key) {
            return (ValueForKey(key).Replace("'", "\\'").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\n"));
        }

        /// <summary>
        /// Order matters: it fixes the column index used in every name array, and index 3 is
        /// English.
        /// </summary>
        static readonly string[] languages = new string[] { "Chinese", "Czech", "Dutch", "English", "French", "German", "Italian", "Japanese", "Romanian", "Russian", "Spanish", "Swedish" };

        /// <summary>
        /// Forwards to the overload below; the Lang argument takes no part.
        /// </summary>
        public static void PrefetchDisplayNames(Lang lang, string languagePathFormat, Func<string, Stream> openStream) {
            PrefetchDisplayNames(languagePathFormat, openStream);
        }

        /// <summary>
        /// languagePathFormat gets the language name as {0}, e.g. "Lang/{0}.xml" gives
        /// "Lang/French.xml" for index 4. Every call replaces all name arrays first, so a repeated
        /// call starts clean.
        /// </summary>
        public static void PrefetchDisplayNames(string languagePathFormat, Func<string, Stream> openStream) {
            foreach(var internationalizedViewName in InternationalizedViewMap.Keys) {
                InternationalizedViewNames[internationalizedViewName] = new string[languages.Length];
            }
            foreach(var internationalizedGroupName in InternationalizedGroupMap.Keys) {
                InternationalizedGroupNames[internationalizedGroupName] = new string[languages.Length];
            }
            foreach(var internationalizedTableMap in InternationalizedTableMap.Keys) {
                InternationalizedTableNames[internationalizedTableMap] = new string[languages.Length];
            }

            for(var data = 0; data < languages.Length; ++data) {
                // Each stream is disposed after reading; if any file fails to open or load, the
                // exception propagates and the slots for that language and later ones stay null.
                using(var stream = openStream.Invoke(string.Format(languagePathFormat, languages[data]))) {
                    var lang = new Lang();
                    lang.LoadLangFile(stream);

                    foreach(var internationalizedViewMap in InternationalizedViewMap) {
                        // A key absent from that language file stores the ValueForKey placeholder
                        // text rather than null.
                        InternationalizedViewNames[internationalizedViewMap.Key][data] = lang.ValueForKey(internationalizedViewMap.Value);
                    }
                    foreach(var internationalizedGroupMap in InternationalizedGroupMap) {
                        InternationalizedGroupNames[internationalizedGroupMap.Key][data] = lang.ValueForKey(internationalizedGroupMap.Value);
                    }
                    foreach(var internationalizedTableMap in InternationalizedTableMap) {
                        InternationalizedTableNames[internationalizedTableMap.Key][data] = lang.ValueForKey(internationalizedTableMap.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the English name (the dictionary key) of the first entry whose translations
        /// contain name exactly, e.g. a French table name yields "Entry"; returns empty for null or
        /// empty input, no match, or before any prefetch.
        /// </summary>
        private static string GetMapKey(string name, Dictionary<string, string[]> internationalizedNames) {
            string mapKey = string.Empty;

            if(string.IsNullOrEmpty(name)) {
                return mapKey;
            }

            foreach(var internationalizedName in internationalizedNames) {
                if(internationalizedName.Value.Contains(name)) {
                    mapKey = internationalizedName.Key;
                    break;
                }
            }

            return mapKey;
        }

        /// <summary>
        /// An unmatched name gives an empty map key, which none of the maps contain, so the result
        /// is empty too.
        /// </summary>
        private static string GetLangKey(string name, Dictionary<string, string[]> internationalizedNames, Dictionary<string, string> internationalizedMap) {
            string langKey = string.Empty;

            var mapKey = GetMapKey(name, internationalizedNames);
            if(internationalizedMap.ContainsKey(mapKey)) {
                langKey = internationalizedMap[mapKey];
            }

            return langKey;
        }

        public static string GetViewEnglishName(string viewName) {
            return GetMapKey(viewName, InternationalizedViewNames);
        }

        /// <summary>
        /// Prefers the view's stored English name and only searches translations of its Name when
        /// that is empty. A known name returns the text from the English file (index 3); anything
        /// else falls back to the fixed default.
        /// </summary>
        public static string GetDefaultViewName(ViewData view) {
            string displayName = "Gantt chart";
            var mapKey = string.IsNullOrEmpty(view.EnglishName) ? GetViewEnglishName(view.Name) : view.EnglishName;
            if(InternationalizedViewMap.ContainsKey(mapKey)) {
                displayName = InternationalizedViewNames[mapKey][3];
            }

            return displayName;
        }

        public static string GetTableEnglishName(string tableName) {
            return GetMapKey(tableName, InternationalizedTableNames);
        }

        public static string GetGroupEnglishName(string groupName) {
            return GetMapKey(groupName, InternationalizedGroupNames);
        }

        /// <summary>
        /// Translates a view name given in any prefetched language into this instance's language,
        /// or returns empty when no translation is found.
        /// </summary>
        public string GetViewDisplayName(string viewName) {
            string displayName = string.Empty;

            var langKey = GetLangKey(viewName, InternationalizedViewNames, InternationalizedViewMap);
            if(HPVDictionary.ContainsKey(langKey)) {
                displayName = (string)HPVDictionary[langKey];
            }

            return displayName;
        }

        /// <summary>
        /// Same English-name resolution as views, but when no translation is found or it is empty,
        /// the table's own Name is returned; a null table gives empty.
        /// </summary>
        public string GetTableDisplayName(Table table) {
            string displayName = string.Empty;

            if(table != null) {
                var mapKey = string.IsNullOrEmpty(table.EnglishName) ? GetTableEnglishName(table.Name) : table.EnglishName;
                if(InternationalizedTableMap.ContainsKey(mapKey)) {
                    // The lookup may yield null for a key missing from this file; the check below
                    // then falls back to the table name.
                    displayName = (string)HPVDictionary[InternationalizedTableMap[mapKey]];
                }
                if(string.IsNullOrEmpty(displayName)) {
                    displayName = table.Name;
                }
            }

            return displayName;
        }

        /// <summary>
        /// With an English name set, returns its text from the English file only if the name is
        /// known, otherwise keeps "Entry"; without one, returns the table's Name unchanged, which
        /// may itself be null or empty.
        /// </summary>
        static public string GetDefaultTableName(Table table) {
            string displayName = "Entry";

            if(table == null) {
                return displayName;
            }

            if(!string.IsNullOrEmpty(table.EnglishName)) {
                if(InternationalizedTableMap.ContainsKey(table.EnglishName)) {
                    displayName = InternationalizedTableNames[table.EnglishName][3];
                }
            }
            else {
                displayName = table.Name;
            }

            return displayName;
        }
    }
}
