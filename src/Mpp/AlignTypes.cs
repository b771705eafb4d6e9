/*
 * Alignment codes zero to two, Left being the default value.
 */
namespace ValdeTra.Mpp
{
    public enum AlignTypes
    {

        Left,       // 0
        Center,     // 1
        Right       // 2

    }
}
