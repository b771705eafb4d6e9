namespace ValdeTra.Mpp
{
    /**
     * This structure stores Gridlines.
     * To set a particular Gridlines' attribute you should use the ShowOnPrintPreview, ShowOnScreen, ShowOnPrintOut,
     * InnerLines, Color, Style, Weight.
     * To get a particular Gridlines' attribute you should use the ShowOnPrintPreviewAttr, ShowOnScreenAttr, ShowOnPrintOutAttr,
     * InnerLinesAttr, ColorAttr, StyleAttr, WeightAttr.
     */
    public struct Gridlines
    {

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Gantt Chart Rows.
         */
        public GridlinesDetails GanttRows;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Bar Rows.
         */
        public GridlinesDetails BarRows;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Timescale's middle tier Columns.
         */
        public GridlinesDetails MiddleTierColumn;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Timescale's bottom tier Columns.
         */
        public GridlinesDetails BottomTierColumn;

        /**
         * Gets and sets value which indicates whether gridlines should be shown for the current date.
         */
        public GridlinesDetails CurrentDate;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Sheet's Columns.
         */
        public GridlinesDetails SheetRows;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Rows's Columns.
         */
        public GridlinesDetails SheetColumns;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each title vertical line.
         */
        public GridlinesDetails TitleVertical;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each timetable title horizontal line.
         */
        public GridlinesDetails TitleHorizontal;

        /**
         * Gets and sets value which indicates whether gridlines should be shown for page breaks.
         */
        public GridlinesDetails PageBreaks;

        /**
         * Gets and sets value which indicates whether gridlines should be shown for project start.
         */
        public GridlinesDetails ProjectStart;

        /**
         * Gets and sets value which indicates whether gridlines should be shown for project finish.
         */
        public GridlinesDetails ProjectFinish;

        /**
         * Gets and sets value which indicates whether gridlines should be shown for status date.
         */
        public GridlinesDetails StatusDate;

        /**
         * Gets and sets value which indicates whether gridlines should be shown on each Timescale's top tier Columns.
         */
        public GridlinesDetails TopTierColumn;

        /**
         * gets and sets value which indicates whether gridlines color desabled for all gridlines
         */
        public bool ColorRGB;
    }
}
