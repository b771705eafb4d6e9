namespace ValdeTra.Mpp
{
    /// <summary>
    /// The layout settings of a Team Planner view.
    /// </summary>
    public class TPLayout
    {
        public int Textlines;
        public int BarHeightTeamPlanner;
        public int Rollup;
        public bool HideUnscheduled;
    }
}
