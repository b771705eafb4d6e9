/*
 * Booking kinds: PROPOSED is zero and COMMITTED is one.
 */
namespace ValdeTra.Mpp {
    public enum MPPBookingTypeEnum {
        PROPOSED,
        COMMITTED

    };
}
