using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The settings of a recurring task as the Recurring Task dialog holds them: its name,
    /// calendar, range and duration, and the selected radio button and combo box indexes of
    /// each recurrence box. MPPFile.getData(RecurringTask) writes them, field by field, into
    /// the task's recurring data.
    /// </summary>
    public class RecurringTask
    {
        public string Name { get; set; }
        public string CalendarName { get; set; }

        /// <summary>
        /// Range of recurrence
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }
        public int NumberOfOccurrences { get; set; }
        /// <summary>
        /// Whether the range ends after NumberOfOccurrences or at FinishDate
        /// </summary>
        public int LengthRadioIndex { get; set; }

        /// <summary>
        /// Duration of each occurrence, and its units as the number text the file stores
        /// </summary>
        public int Duration { get; set; }
        public string DurationType { get; set; }

        /// <summary>
        /// Daily, weekly, monthly or yearly: which recurrence box is selected
        /// </summary>
        public int RecurranceType { get; set; }

        public int DailyBoxRadioIndex { get; set; }
        public int DailyBoxComboIndex { get; set; }

        public int WeeklyBoxComboIndex { get; set; }
        /// <summary>
        /// Seven digit characters, '1' for each selected day of the week and '0' otherwise
        /// </summary>
        public string WeeklyBoxDayOfWeekIndex { get; set; }

        public int MonthlyBoxRadioIndex { get; set; }
        public int MonthlyBoxDayIndex { get; set; }
        public int MonthlyBoxTopRadioFrequencyComboIndex { get; set; }
        public int MonthlyBoxFirstLastComboIndex { get; set; }
        public int MonthlyBoxDayComboIndex { get; set; }
        public int MonthlyBoxBottomRadioFrequencyComboIndex { get; set; }

        public int YearlyBoxRadioIndex { get; set; }
        public DateTime YearlyBoxDate { get; set; }
        public int YearlyBoxFirstLastComboIndex { get; set; }
        public int YearlyBoxDayComboIndex { get; set; }
        public int YearlyBoxMonthComboIndex { get; set; }
    }
}
