using System;
using System.Globalization;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The date format option of the View options: the list of date formats the file can
    /// show dates in, in the order the file numbers them, and the one in use.
    /// </summary>
    public class OptionsViewDate
    {
        /// <summary>
        /// The formats by number, as .NET format strings. 18 and 19 (week number formats,
        /// "Mon W5/1") have no .NET equivalent and show the day instead.
        /// </summary>
        private static readonly string[] s_Formats = new string[]
        {
            "M/d/yy h:mm tt", "M/d/yy", "MMMM d, yyyy h:mm tt", "MMMM d, yyyy", "MMM d h:mm tt",
            "MMM d ''yy", "MMMM d", "MMM d", "ddd M/d/yy h:mm tt", "ddd M/d/yy", "ddd MMM d, ''yy",
            "ddd h:mm tt", "M/d", "d", "h:mm tt", "ddd MMM d", "ddd M/d", "ddd d", "ddd M/d",
            "ddd M/d/yy h:mm tt", "M/d/yyyy"
        };

        public OptionsViewDate()
        {
            Patterns = new ArrayList();
            foreach (string format in s_Formats)
            {
                Patterns.Add(new DateFormat(format));
            }
            DateTemplate = new DateTime(2002, 1, 28, 12, 33, 0);
        }

        /// <summary>
        /// The DateFormat values, indexed by format number
        /// </summary>
        public ArrayList Patterns { get; }

        /// <summary>
        /// Number of the format in use
        /// </summary>
        public int Default { get; set; }

        /// <summary>
        /// The sample date the formats are shown with
        /// </summary>
        public DateTime DateTemplate { get; set; }

        /// <summary>
        /// The date written in format number pattern, in the file's application culture.
        /// </summary>
        public string GetDate(DateTime date, int pattern, MPPFile file)
        {
            return date.ToString(Patterns[pattern].ToString(), file.Lang.ApplicationCulture);
        }
    }
}
