/*
 * Duration unit codes; each elapsed code equals its plain unit's code plus seven.
 */
namespace ValdeTra.Mpp
{
    public enum TimeUnitsEnum
    {
        MINUTES = 0, HOURS = 1, DAYS = 2, WEEKS = 3,
        MONTHS = 4, YEARS = 5, PERCENT = 6,
        ELAPSED_MINUTES = 7, ELAPSED_HOURS = 8, ELAPSED_DAYS = 9,
        ELAPSED_WEEKS = 10, ELAPSED_MONTHS = 11, ELAPSED_YEARS = 12,
        ELAPSED_PERCENT = 13
    }
}
