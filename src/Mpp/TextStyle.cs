using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A text style of a view (one per kind of row: critical, summary, milestone, ...).
    /// Colours are palette indexes unless colorRGB is set, then RGB values.
    /// </summary>
    public class TextStyle
    {
        public string FontName;
        public float FontSize;
        public bool Bold;
        public bool Italic;
        public bool Underline;
        public bool Strike;
        public int color;
        public int backColor;
        public int backPattern;
        public bool colorRGB;

        /// <summary>
        /// The colours stay as the file holds them, palette indexes or RGB values; MPPColors.GetColor
        /// turns either into a colour when one is drawn, so there is nothing to refresh.
        /// </summary>
        public void UpdateColors()
        {
        }
    }
}
