/*
 * Screen kinds with explicit codes declared out of numeric order; codes seventeen to twenty-one
 * are unused, so values must be matched by number, not position.
 */
namespace ValdeTra.Mpp
{
    public enum ScreenTypes
    {

        CALENDAR = 13,

        GANTT_CHART = 1,

        NETWORK_DIAGRAM = 2,

        RELATIONSHIP_DIAGRAM = 3,
        
        RESOURCE_FORM = 6,

        RESOURCE_GRAPH = 8,
        
        RESOURCE_NAME_FORM = 12,

        RESOURCE_SHEET = 7,
        
        RESOURCE_USAGE = 15,
        
        TASK_DETAILS_FORM = 10,
        
        TASK_FORM = 4,
        
        TASK_NAME_FORM = 11,

        TASK_SHEET = 5,
        
        TASK_USAGE = 14,
        
        TEAM_PLANNER = 9,

        TIMELINE = 16,

        TASK_BOARD = 22,


        /// <summary>
        /// Minus one stands for no screen.
        /// </summary>
        NONE = -1,

        //----------------------------------------------------------------------
        // special pseudoscreen structures
        COMBINATION_VIEW = 0,
        /// <summary>
        /// Pseudoscreens sit at zero and 255, apart from the ordinary codes.
        /// </summary>
        MORE_VIEWS = 255

    }
}
