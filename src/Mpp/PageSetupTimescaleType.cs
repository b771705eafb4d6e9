/*
 * Timescale print range stored as int: All zero, Dates one.
 */
namespace ValdeTra.Mpp
{
    public enum PageSetupTimescaleType : int
    {

        All,
        Dates

    }
}
