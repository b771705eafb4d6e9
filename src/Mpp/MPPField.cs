using System;
using System.Globalization;
using System.Linq;
using ValdeTra.support.SharedMPPFieldTypes;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The check a typed field value passes before a task or resource takes it.
    /// </summary>
    internal static class MPPField
    {
        /// <summary>
        /// A task value must read as the kind of value its field holds: a duration ("2d", "3ed",
        /// "4h", "2d?"), a date (the view's date format or any date text; an empty value or "NA"
        /// clears the date), a percent from 0 to 100, a whole number, or predecessor text whose
        /// every link names a task ("1FS+1d;2"). The manual task fields (1285 start, 1286 finish,
        /// 1287 duration, see Task.SwitchManual) keep any text as typed, and the other fields take
        /// any value; so do resource fields.
        /// </summary>
        internal static bool CheckValue(MPPFile file, ClassType classType, int fieldType, string value)
        {
            if (classType != ClassType.TASK || (fieldType >= 1285 && fieldType <= 1287))
            {
                return true;
            }
            switch (GetFieldType.Task(fieldType))
            {
                case MPPFieldType.MPPDuration:
                    return new MPPDuration(file, value).correct;
                case MPPFieldType.MPPDate:
                    return IsDate(file, value);
                case MPPFieldType.MPPPercent:
                    MPPPercent percent = new MPPPercent(file, value);
                    return percent.correct && percent.inrange;
                case MPPFieldType.INT:
                    int number;
                    return int.TryParse(value, out number);
                case MPPFieldType.MPPRelationList:
                    // Each link that does not read or names no task is left out of the list.
                    int links = (value ?? "").Split(new char[] { file.Delimiter, ',', ';' }).Count(item => item.Trim().Length > 0);
                    return new MPPRelationList(file, value).Count == links;
            }
            return true;
        }

        /// <summary>
        /// The date forms Task.ParseDate reads, and the empty value or "NA" that clears a date.
        /// </summary>
        private static bool IsDate(MPPFile file, string value)
        {
            DateTime date;
            if (value == null)
            {
                return false;
            }
            if (value == String.Empty || value.ToUpper() == "NA" || DateTime.TryParse(value, out date))
            {
                return true;
            }
            return file.OptionsViewDate != null &&
                DateTime.TryParseExact(value, file.OptionsViewDate.Patterns[file.OptionsViewDate.Default].ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
        }
    }
}
