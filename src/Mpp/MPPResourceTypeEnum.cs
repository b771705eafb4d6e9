/*
 * Resource kinds: MATERIAL one, WORK two, COST minus one.
 */
namespace ValdeTra.Mpp
{
    public enum MPPResourceTypeEnum
    {
        MATERIAL = 1,
        WORK = 2,
        COST = -1,
    }
}
