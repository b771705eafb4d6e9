/*
 * Earned value methods: PERCENT_COMPLETE zero, PHYSICAL_PERCENT_COMPLETE one.
 */
namespace ValdeTra.Mpp
{
    public enum MPPEarnedValueMethodEnum
    {

        PERCENT_COMPLETE,
        PHYSICAL_PERCENT_COMPLETE

    }
}
