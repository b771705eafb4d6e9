namespace ValdeTra.Mpp
{
    /// <summary>
    /// One kind of gridline: its line type and colour and, for rows and columns, the type,
    /// interval and colour of the every-n-th line.
    /// </summary>
    public struct GridlinesDetails
    {
        public int Type;
        public int Color;
        public int SInterval;
        public int SType;
        public int SColor;
    }
}
