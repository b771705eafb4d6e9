/*
 * Holds a Gantt view's progress line settings as public fields grouped in nested classes, with no
 * logic of its own. Each group field is created with its object, so none of them starts null,
 * though DateList.List and DateDisplay.Label do. ProgressLinesRelationTo.Value is the number that
 * ProgressLineInfo takes to choose current-plan or baseline dates and metrics.
 */
using System;
using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The progress line settings of a Gantt chart view.
    /// </summary>
    public class ProgressLines
    {
        public class AlwaysDisplayCurrent
        {
            public bool Status;
            public int Value;
        }

        public class DateList
        {
            public bool Status;
            /// <summary>
            /// Starts null, so code that reads or adds dates must check for null or create the list
            /// first.
            /// </summary>
            public List<DateTime> List;
        }

        /// <summary>
        /// Value 0 draws the lines against the current plan, any other value against the baseline.
        /// </summary>
        public class RelationTo
        {
            public int Value;
        }

        public class LinesType
        {
            public int Type;
        }

        public class LineStyle
        {
            public int LineColorCurrent;
            public int LineTypeCurrent;
            public int LinePointColorCurrent;
            public int LinePointShapeCurrent;
            public int LineColorAllOther;
            public int LineTypeAllOther;
            public int LinePointColorAllOther;
            public int LinePointShapeAllOther;
        }

        public class DateDisplay
        {
            public bool Show;
            public int Value;
            public MPPFont Label;
        }

        public AlwaysDisplayCurrent ProgressLinesAlwaysDisplayCurrent = new AlwaysDisplayCurrent();
        /// <summary>
        /// This group's class is defined in its own file, but it is created here with the other
        /// groups.
        /// </summary>
        public ProgressLinesRecurringIntervals ProgressLinesRecurringInterval = new ProgressLinesRecurringIntervals();
        public DateList ProgressLinesDateList = new DateList();
        public RelationTo ProgressLinesRelationTo = new RelationTo();
        public LinesType ProgressLinesType = new LinesType();
        public LineStyle ProgressLinesLineStyle = new LineStyle();
        public DateDisplay ProgressLinesDateDisplay = new DateDisplay();
    }
}
