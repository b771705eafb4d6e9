using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The formatting one task or resource has in one view: its own bar styles
    /// (BarStyleGanttChartEx) and text styles (TextStyleEx keyed by field, 65535 for the whole row).
    /// </summary>
    public class Format
    {
        public bool HasBarStyles;
        public bool HasTextStyles;
        public ArrayList BarStyles = new ArrayList();
        public Hashtable TextStyles = new Hashtable();

        public void SetTextStyle(TextStyleEx style, int field)
        {
            TextStyles[field] = style;
            HasTextStyles = true;
        }
    }
}
