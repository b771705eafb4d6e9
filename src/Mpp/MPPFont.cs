/*
 * Holds a font's name, size and style; the constructor sets only name and size.
 */
namespace ValdeTra.Mpp
{
    public class MPPFont
    {
        public string Name;
        public float Size;
        public MPPFontStyle Style;

        public MPPFont(string name, float size)
        {
            Name = name;
            Size = size;
        }
    }
}
