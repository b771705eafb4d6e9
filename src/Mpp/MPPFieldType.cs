/*
 * Value kinds a field can hold, from plain INT, STRING, DECIMAL and BOOL to project-specific ones;
 * the 33 members count from NONE at zero to Check at 32 in declaration order, so inserting one
 * renumbers every later member.
 */
namespace ValdeTra.Mpp {
    public enum MPPFieldType {
        NONE,
        INT,
        STRING,
        DECIMAL,
        BOOL,
        MPPWork,
        MPPCost,
        MPPDuration,
        MPPDate,
        MPPBool,
        MPPDurationVariance,
        MPPRelationList,
        MPPTextList,
        MPPNumber,
        MPPAccrueType,
        MPPPercent,
        MPXCalendar,
        MPPTaskType,
        MPPEarnedValueMethod,
        MPPBookingType,
        MPPConstraintType,
        MPPRate,
        MPPAccrueAt,
        MPPCostRateTable,
        MPPWorkgroup,
        MPPWorkContour,
        MPPResourceType,
        MPPStatus,
        MPPTaskMode,
        MPPUnits,
        MPPSprint,
        MPPBoardColumn,
        Check
    };

}
