/*
 * Work contour codes zero to seven, matching MPPWorkContourEnum's first eight.
 */
namespace ValdeTra.Mpp{
    public enum WorkContour {
        FLAT = 0,
        BACK_LOADED = 1,
        FRONT_LOADED = 2,
        DOUBLE_PEAK = 3,
        EARLY_PEAK = 4,
        LATE_PEAK = 5,
        BELL = 6,
        TURTLE = 7
    }
}
