/*
 * Relation reference kinds ID, UNIQUEID, WBS and DEFAULT, zero to three.
 */
namespace ValdeTra.Mpp {
    public enum RelationTypeEnum {

        ID,

        UNIQUEID,

        WBS,

        DEFAULT

    };
}
