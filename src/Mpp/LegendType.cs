/*
 * Legend codes declared out of order, Undefined being zero.
 */
namespace ValdeTra.Mpp
{
    public enum LegendType
    {

        Undefined, // 0
        EveryPage = 3,   // 3
        LegendPage = 2,  // 2
        None = 1         // 1

    }
}
