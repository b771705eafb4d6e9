/*
 * Accrual timing codes one to three; zero names no member.
 */
namespace ValdeTra.Mpp {
    public enum AccrueTypeEnum {
        START = 1, END = 2, PRORATED = 3
    }

}
