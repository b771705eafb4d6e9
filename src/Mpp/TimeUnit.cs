namespace ValdeTra.Mpp
{
    /// <summary>
    /// Units for an MPXDuration under the names that ResourceAssignment uses.
    /// </summary>
    public static class TimeUnit
    {
        public const TimeUnitsEnum Minutes = TimeUnitsEnum.MINUTES;
    }
}
