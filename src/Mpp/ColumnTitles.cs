using System;
using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The built-in titles of the task and resource fields, indexed by field id, in the file's
    /// language. The KEYS tables hold the language keys of these titles.
    /// </summary>
    public class ColumnTitles
    {
        public List<string> TASK_COLUMNS = new List<string>();
        public List<string> RESOURCE_COLUMNS = new List<string>();

        /// <summary>
        /// The language key of each task field title, indexed by field id.
        /// </summary>
        public static string[] TASK_COLUMNS_KEYS
        {
            get { throw new NotImplementedException("ColumnTitles.TASK_COLUMNS_KEYS"); }
        }

        /// <summary>
        /// The language key of each resource field title, indexed by field id.
        /// </summary>
        public static string[] RESOURCE_COLUMNS_KEYS
        {
            get { throw new NotImplementedException("ColumnTitles.RESOURCE_COLUMNS_KEYS"); }
        }
    }
}
