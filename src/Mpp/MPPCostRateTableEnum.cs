/*
 * Cost rate table choice: NONE zero, A to E one to five.
 */
namespace ValdeTra.Mpp {
    public enum MPPCostRateTableEnum
    {
        NONE = 0, A = 1, B = 2, C = 3, D = 4, E = 5
    }
}
