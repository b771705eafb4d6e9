/*
 * Dependency kinds zero to three, FINISH_FINISH first, START_START last.
 */
namespace ValdeTra.Mpp{
    public enum RelationEnum
    {

        FINISH_FINISH,

        FINISH_START,

        START_FINISH,

        START_START

    }
}
