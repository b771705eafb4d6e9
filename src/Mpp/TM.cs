namespace ValdeTra.Mpp
{
    /// <summary>
    /// Short names of the task modes.
    /// </summary>
    internal static class TM
    {
        internal const MPPTaskModeEnum Automatic = MPPTaskModeEnum.AUTO_SCHEDULED;
    }
}
