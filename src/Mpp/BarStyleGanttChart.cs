using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A bar style of a Gantt chart view: the start, middle and end shapes, the fields the bar
    /// runs between, the task kinds it applies to, and the fields shown as bar text.
    /// </summary>
    public class BarStyleGanttChart
    {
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
        public int Bar_Type;

        public string Style_Name;

        /// <summary>
        /// Bit sets of the task kinds the style is shown for and hidden for.
        /// </summary>
        public long Style_ShowForTasks;
        public long Style_HideForTasks;

        /// <summary>
        /// The date fields the bar runs from and to.
        /// </summary>
        public int Style_From;
        public int Style_To;
        public int Style_Row;

        /// <summary>
        /// True when the colours are RGB values, false when they are palette indexes.
        /// </summary>
        public bool Color_RGB;
        public int Standard;

        public BarStyleGanttChart(int startShape, int startType, int startColor, int middleShape, int middlePattern, int middleColor,
            int endShape, int endType, int endColor, int barLeft, int barRight, int barTop, int barBottom, int barInside,
            string styleName, long showForTasks, long hideForTasks, int styleFrom, int styleTo, int styleRow, bool colorRGB)
        {
            Start_Shape = startShape;
            Start_Type = startType;
            Start_Color = startColor;
            Middle_Shape = middleShape;
            Middle_Pattern = middlePattern;
            Middle_Color = middleColor;
            End_Shape = endShape;
            End_Type = endType;
            End_Color = endColor;
            Bar_Left = barLeft;
            Bar_Right = barRight;
            Bar_Top = barTop;
            Bar_Bottom = barBottom;
            Bar_Inside = barInside;
            Style_Name = styleName;
            Style_ShowForTasks = showForTasks;
            Style_HideForTasks = hideForTasks;
            Style_From = styleFrom;
            Style_To = styleTo;
            Style_Row = styleRow;
            Color_RGB = colorRGB;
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
