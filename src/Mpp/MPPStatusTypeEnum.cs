/*
 * Status codes zero to three, with NONE as minus one.
 */
namespace ValdeTra.Mpp
{
    public enum MPPStatusTypeEnum
    {
        NONE = -1,
        COMPLETE = 0,
        ON_SCHEDULE = 1,
        LATE = 2,
        FUTURE_TASK = 3

    }
}
