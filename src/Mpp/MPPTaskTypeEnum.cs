/*
 * Task types zero to two; FIXED_UNITS, at zero, is the default.
 */
namespace ValdeTra.Mpp
{
    public enum MPPTaskTypeEnum
    {

        FIXED_UNITS,

        FIXED_DURATION,

        FIXED_WORK

    }
}
