namespace ValdeTra.Mpp
{
    /// <summary>
    /// The layout settings of a Gantt chart view.
    /// </summary>
    public class GanttLayout
    {
        public LinkTypeEnum LinkType;
        public int DateFormatType;

        /// <summary>
        /// Bar height in points, one of ViewData.BarHeightList.
        /// </summary>
        public int BarHeight;
        public bool AllwaysRollup;
        public bool HideRollup;
        public bool RoundBars;
        public bool ShowSplit;
        public bool ShowDrawings;
    }
}
