namespace ValdeTra.Mpp
{
    using System;

    /**
         * Holds storage used to read the entire time phased data structure.
         */
    class TimePhasedData
    {
        internal System.DateTime startDate;
        internal System.DateTime endDate;
        internal double Minutes;
        internal int Type;
        internal int Unit;
        internal double Peak;

        //Constructor for our API
        internal TimePhasedData(int type, double peak, double minutes, System.DateTime start, System.DateTime end)
        {
            this.startDate = start;
            this.endDate = end;
            this.Minutes = minutes;
            this.Type = type;
            this.Unit = 2;
            this.Peak = peak;
        }
    }
}
