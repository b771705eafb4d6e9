/*
 * Scheduling modes; AUTO_SCHEDULED is zero, so it is the default value.
 */
namespace ValdeTra.Mpp
{
    public enum MPPTaskModeEnum
    {

        AUTO_SCHEDULED,
        MANUALLY_SCHEDULED

    }
}
