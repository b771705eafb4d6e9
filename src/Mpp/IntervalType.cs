/*
 * Interval choices numbered one to three; zero names no member.
 */
namespace ValdeTra.Mpp
{
    public enum IntervalType
    {

        Interval_1 = 1,
        Interval_2,
        Interval_3

    }
}
