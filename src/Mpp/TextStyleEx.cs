using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The text style of one task or resource, or of one of its fields, in one view.
    /// </summary>
    public class TextStyleEx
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

        /// <summary>
        /// The defaults the view writer leaves unmarked: Calibri 11, colour 16, back colour 16,
        /// pattern 1.
        /// </summary>
        public TextStyleEx()
        {
            FontName = "Calibri";
            FontSize = 11.0f;
            color = 16;
            backColor = 16;
            backPattern = 1;
        }

        public TextStyleEx(TextStyle style)
        {
            FontName = style.FontName;
            FontSize = style.FontSize;
            Bold = style.Bold;
            Italic = style.Italic;
            Underline = style.Underline;
            Strike = style.Strike;
            color = style.color;
            backColor = style.backColor;
            backPattern = style.backPattern;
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
