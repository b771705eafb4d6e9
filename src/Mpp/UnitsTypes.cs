/*
 * Time units from minutes to years, numbered zero to eight in declaration order.
 */
namespace ValdeTra.Mpp
{
    public enum UnitsTypes
    {
        Minutes,           // 0
        Hours,             // 1
        Days,              // 2
        Weeks,             // 3
        ThirdsOfMonths,    // 4
        Months,            // 5
        Quarters,          // 6
        HalfYears,         // 7
        Years              // 8

    }

}
