using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The built-in titles of the task and resource fields, indexed by field id (null where the
    /// id names no field). The KEYS tables hold the language keys of these titles.
    /// </summary>
    public class ColumnTitles
    {
        public List<string> TASK_COLUMNS = new List<string>();
        public List<string> RESOURCE_COLUMNS = new List<string>();

        private static string[] s_taskKeys;
        private static string[] s_resourceKeys;

        /// <summary>
        /// The titles of the keys, null where there is no field: the key's words
        /// ("RESOURCE_NAMES" is "Resource Names"); the language files hold no field titles.
        /// </summary>
        public ColumnTitles()
        {
            TASK_COLUMNS = TASK_COLUMNS_KEYS.Select(Title).ToList();
            RESOURCE_COLUMNS = RESOURCE_COLUMNS_KEYS.Select(Title).ToList();
        }

        private static string Title(string key)
        {
            if (key == null)
            {
                return null;
            }
            return string.Join(" ", key.Split('_').Select(w => w.Length <= 2 || w == "BCWP" || w == "BCWS" || w == "ACWP" || w == "WBS" ? w : w.Substring(0, 1) + w.Substring(1).ToLower()));
        }

        /// <summary>
        /// The language key of each task field title, indexed by field id.
        /// </summary>
        public static string[] TASK_COLUMNS_KEYS
        {
            get { return s_taskKeys ?? (s_taskKeys = Keys(MPPFields.TaskProperties)); }
        }

        /// <summary>
        /// The language key of each resource field title, indexed by field id.
        /// </summary>
        public static string[] RESOURCE_COLUMNS_KEYS
        {
            get { return s_resourceKeys ?? (s_resourceKeys = Keys(MPPFields.ResourceProperties)); }
        }

        /// <summary>
        /// The key of a field is its property name in capitals, words joined by "_"
        /// (PercentComplete is PERCENT_COMPLETE, UniqueID is UNIQUE_ID).
        /// </summary>
        private static string[] Keys(Dictionary<int, string> properties)
        {
            string[] keys = new string[properties.Keys.Max() + 1];
            foreach (KeyValuePair<int, string> property in properties)
            {
                keys[property.Key] = Regex.Replace(property.Value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", "_").ToUpper();
            }
            return keys;
        }
    }
}
