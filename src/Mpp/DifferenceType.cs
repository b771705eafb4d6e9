/*
 * Difference kinds numbered from one; later members count up implicitly.
 */
namespace ValdeTra.Mpp {
    public enum DifferenceType{
        CreateExternal = 1,
        FileNotFound,
        FinishDate,
        Name,
        StartDate,
        Lag
    }
}
