/*
 * Accrual codes one to three, same values as AccrueTypeEnum.
 */
namespace ValdeTra.Mpp {
    public enum MPPAccrueAtEnum {
        START = 1, END = 2, PRORATED = 3
    }
}
