using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The bar style one task has in a Gantt chart view, replacing the view's style with the same
    /// Bar_Type.
    /// </summary>
    public class BarStyleGanttChartEx
    {
        public int Bar_Type;
        public int Start_Shape;
        public int Start_Type;
        public int Start_Color;
        public int Middle_Shape;
        public int Middle_Pattern;
        public int Middle_Color;
        public int End_Shape;
        public int End_Type;
        public int End_Color;

        /// <summary>
        /// Fields shown as bar text; 65535 for none.
        /// </summary>
        public int Bar_Left;
        public int Bar_Right;
        public int Bar_Top;
        public int Bar_Bottom;
        public int Bar_Inside;

        /// <summary>
        /// The colours stay as the file holds them, palette indexes or RGB values; MPPColors.GetColor
        /// turns either into a colour when one is drawn, so there is nothing to refresh.
        /// </summary>
        public void UpdateColors()
        {
        }
    }
}
