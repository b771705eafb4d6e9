/*
 * Internal subproject entry codes; explicit, out of order and gapped, so numbers matter, not
 * positions.
 */
namespace ValdeTra.Mpp {
    internal enum SubprojectsTypes {

        DELETED = 0,
        SUBPROJECT = 1,
        RESPOOLSPRJ = 2,
        RESPOOL = 4,
        PRJRESOURCEPOOL = 16,
        PRJSUBPROJECT = 17,
        EXTERNALTASK = 8,
        LINKEDSUBPROJECT = 9,
        RESPOOL1 = 64,
        UNKNOWN = 255,
    }
}
