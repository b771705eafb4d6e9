/*
 * Font style bit flags combined with bitwise or; Regular is zero.
 */
using System;

namespace ValdeTra.Mpp
{
    [Flags]
    public enum MPPFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }
}
