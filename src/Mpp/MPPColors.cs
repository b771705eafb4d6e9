namespace ValdeTra.Mpp
{
    /// <summary>
    /// The colours of bar styles. A style colour is either packed RGB (A in the top byte, then
    /// B, G and R, as ViewData.SetBarColor packs it) or an index in the 16-colour palette of the
    /// file format.
    /// </summary>
    internal static class MPPColors
    {
        /// <summary>
        /// Black, Red, Yellow, Lime, Aqua, Blue, Fuchsia, White, Maroon, Green, Olive, Navy,
        /// Purple, Teal, Gray, Silver, as 0xRRGGBB.
        /// </summary>
        private static readonly int[] Palette =
        {
            0x000000, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF,
            0x800000, 0x008000, 0x808000, 0x000080, 0x800080, 0x008080, 0x808080, 0xC0C0C0,
        };

        /// <summary>
        /// An index outside the palette (16 is "automatic") gives black.
        /// </summary>
        internal static MPPColor GetColor(int color, bool isRGB)
        {
            if (isRGB)
            {
                return new MPPColor((byte)(color >> 24), (byte)color, (byte)(color >> 8), (byte)(color >> 16));
            }
            if (color < 0 || color >= Palette.Length)
            {
                return MPPColor.Black;
            }
            int rgb = Palette[color];
            return new MPPColor(0xFF, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }
    }
}
