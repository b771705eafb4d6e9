/*
 * Interval ends: Start is zero and Finish is one.
 */
namespace ValdeTra.Mpp
{
    public enum IntervalItemTypes
    {

        Start,
        Finish

    }
}
