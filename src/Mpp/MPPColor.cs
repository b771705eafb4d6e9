/*
 * Holds a colour as four read-only bytes that only the constructor sets. Black has alpha 255 and
 * red, green and blue all zero.
 */
namespace ValdeTra.Mpp
{
    /// <summary>
    /// An ARGB colour.
    /// </summary>
    public struct MPPColor
    {
        public static readonly MPPColor Black = new MPPColor(255, 0, 0, 0);

        public readonly byte A;
        public readonly byte R;
        public readonly byte G;
        public readonly byte B;

        public MPPColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }
    }
}
