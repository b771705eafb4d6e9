using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The timescale of a Gantt chart view: up to three tiers, of which Show tells how many are
    /// shown (1: middle, 2: middle and bottom, 3: top, middle and bottom).
    /// </summary>
    public class Timescale : ICloneable
    {
        public class Tier
        {
            public UnitsTypes Units;
            public int Count;
            public int Label;

            internal Tier Copy()
            {
                return (Tier)MemberwiseClone();
            }
        }

        public Tier TopTier = new Tier();
        public Tier MiddleTier = new Tier();
        public Tier BottomTier = new Tier();
        public int Show;
        public int Size;
        public int Color;
        public string CalendarName;
        public int WeekStart;
        public int YearStart;

        public bool ShowTopTier
        {
            get { return Show == 3; }
        }

        public bool ShowMiddleTier
        {
            get { return true; }
        }

        public bool ShowBottomTier
        {
            get { return Show >= 2; }
        }

        /// <summary>
        /// The tiers are copied too, so the copy can change without touching this timescale.
        /// </summary>
        public object Clone()
        {
            Timescale result = (Timescale)MemberwiseClone();
            result.TopTier = TopTier.Copy();
            result.MiddleTier = MiddleTier.Copy();
            result.BottomTier = BottomTier.Copy();
            return result;
        }

        /// <summary>
        /// The colours stay as the file holds them, palette indexes or RGB values; MPPColors.GetColor
        /// turns either into a colour when one is drawn, so there is nothing to refresh.
        /// </summary>
        public void UpdateColors()
        {
        }
    }
}
