/*
 * Maps a numeric field id to the value that one resource assignment holds for that field. The
 * caller's class type picks the id set: resource-assignment ids or task ids. Both sets read the
 * same assignment properties. Most ids hand back a stored property as it is. Percent work
 * complete, remaining cost and remaining work are computed and wrapped in new value objects built
 * with the assignment's parent file. Ids that match no case, including any id outside the chosen
 * set, give null.
 */
using System.Threading.Tasks;
using VelvarioStatisticsModel.StatisticsBase;

namespace ValdeTra.Mpp
{
    public partial class MPPFields
    {
        /// <summary>
        /// The field id is compared against enum values cast to int, so the caller must pass an id
        /// from the enum that matches classType; a task id passed with the assignment class type
        /// falls through to the default case.
        /// </summary>
        public static object GetAssignmentPropertyValue(int fieldid, ResourceAssignment resAssignment,
            ClassType classType)
        {
            // Stays null unless a case assigns it, which is what the caller receives for unknown
            // or withheld fields.
            object o = null;

            // Only the resource-assignment class type selects the first switch; every other class
            // type value is handled with task field ids.
            if (classType == ClassType.RESOURCE_ASSIGMENT_CLASS)
            {
                switch (fieldid)
                {
                    case (int) ResourceAssignmentFields.RA_ActualCost:
                        o = resAssignment.ActualCost;
                        break;
                    case (int) ResourceAssignmentFields.RA_ActualFinish:
                        o = resAssignment.ActualFinish;
                        break;
                    case (int) ResourceAssignmentFields.RA_ActualStart:
                        o = resAssignment.ActualStart;
                        break;
                    case (int) ResourceAssignmentFields.RA_ActualWork:
                        o = resAssignment.ActualWork;
                        break;
                    case (int) ResourceAssignmentFields.RA_BaselineCost:
                        o = resAssignment.BaselineCost;
                        break;
                    case (int) ResourceAssignmentFields.RA_BaselineFinish:
                        o = resAssignment.BaselineFinish;
                        break;
                    case (int) ResourceAssignmentFields.RA_BaselineStart:
                        o = resAssignment.BaselineStart;
                        break;
                    case (int) ResourceAssignmentFields.RA_BaselineWork:
                        o = resAssignment.BaselineWork;
                        break;
                    case (int) ResourceAssignmentFields.RA_Cost:
                        o = resAssignment.Cost;
                        break;
                    case (int) ResourceAssignmentFields.RA_Finish:
                        o = resAssignment.Finish;
                        break;
                    case (int) ResourceAssignmentFields.RA_LinkFields:
                        o = resAssignment.LinkedFields;
                        break;
                    case (int) ResourceAssignmentFields.RA_ResourceName:
                        o = resAssignment.ResourceName;
                        break;
                    case (int) ResourceAssignmentFields.RA_Notes:
                        o = resAssignment.NotesText;
                        break;
                    case (int) ResourceAssignmentFields.RA_OvertimeWork:
                        o = resAssignment.OvertimeWork;
                        break;
                    case (int) ResourceAssignmentFields.RA_Project:
                        o = resAssignment.Task.Project;
                        break;
                    case (int) ResourceAssignmentFields.RA_PercentWorkComplete:
                        // A zero total work gives 0 percent instead of dividing by zero. Otherwise
                        // the value is 100 times actual work over total work, so actual 30 against
                        // total 120 gives 25.
                        if (resAssignment.Work.Work == 0)
                            o = new MPPPercent(resAssignment.ParentFile, 0);
                        else
                            o = new MPPPercent(resAssignment.ParentFile, (100*resAssignment.ActualWork.Work/resAssignment.Work.Work));
                        break;
                    case (int) ResourceAssignmentFields.RA_RemainingCost:
                        // Remaining cost is planned cost minus actual cost, for example 500 minus
                        // 200 gives 300. Nothing clamps the result, so actual cost above planned
                        // cost yields a negative value.
                        o = new MPPCost(resAssignment.ParentFile, resAssignment.Cost.Cost - resAssignment.ActualCost.Cost);
                        break;
                    case (int) ResourceAssignmentFields.RA_RemainingWork:
                        // Remaining work is derived the same way: total work 120 with actual 30
                        // gives 90. It also goes negative when actual work exceeds total work.
                        o = new MPPWork(resAssignment.ParentFile, resAssignment.Work.Work - resAssignment.ActualWork.Work);
                        break;
                    case (int) ResourceAssignmentFields.RA_Start:
                        o = resAssignment.Start;
                        break;
                    case (int) ResourceAssignmentFields.RA_UniqueID:
                        // The assignment's own unique id is returned, not the id of its task or
                        // resource.
                        o = resAssignment.AssignmentUniqueID;
                        break;
                    case (int) ResourceAssignmentFields.RA_Work:
                        // Work is reported for assignments with no resource or with a non-cost
                        // resource. For a cost resource, o stays null, so the field appears empty
                        // rather than showing a work amount.
                        if (resAssignment.Resource == null || !resAssignment.Resource.IsCost())
                            o = resAssignment.Work;
                        break;
                    case (int) ResourceAssignmentFields.RA_WorkContour:
                        o = resAssignment.WorkContour;
                        break;

                    // Unlisted resource-assignment ids leave o null.
                    default:
                        break;
                }
            }
            else
            {
                // The task id set mirrors the first switch but reads the assignment's own values,
                // so a task field here shows this assignment's figures rather than the task's
                // totals.
                switch (fieldid)
                {
                    case (int) TaskFields.TaskActualCost:
                        o = resAssignment.ActualCost;
                        break;
                    case (int) TaskFields.TaskActualFinish:
                        o = resAssignment.ActualFinish;
                        break;
                    case (int) TaskFields.TaskActualStart:
                        o = resAssignment.ActualStart;
                        break;
                    case (int) TaskFields.TaskActualWork:
                        o = resAssignment.ActualWork;
                        break;
                    case (int) TaskFields.TaskBaselineCost:
                        o = resAssignment.BaselineCost;
                        break;
                    case (int) TaskFields.TaskBaselineFinish:
                        o = resAssignment.BaselineFinish;
                        break;
                    case (int) TaskFields.TaskBaselineStart:
                        o = resAssignment.BaselineStart;
                        break;
                    case (int) TaskFields.TaskBaselineWork:
                        o = resAssignment.BaselineWork;
                        break;
                    case (int) TaskFields.TaskCost:
                        o = resAssignment.Cost;
                        break;
                    case (int) TaskFields.TaskFinish:
                        o = resAssignment.Finish;
                        break;
                    case (int) TaskFields.TaskLinkedFields:
                        o = resAssignment.LinkedFields;
                        break;
                    case (int) TaskFields.TaskName:
                        // The task-name id reads the assignment's TaskName property rather than
                        // the name on resAssignment.Task.
                        o = resAssignment.TaskName;
                        break;
                    case (int) TaskFields.TaskText:
                        // The task text id is served from the assignment's notes text.
                        o = resAssignment.NotesText;
                        break;
                    case (int)TaskFields.TaskOvertimeWork:
                        o = resAssignment.OvertimeWork;
                        break;
                    case (int)TaskFields.TaskPercentWorkComplete:
                        // The same percent rule as the first branch, with the test inverted: a
                        // non-zero total divides, and a zero total gives 0.
                        if (resAssignment.Work.Work != 0)
                            o = new MPPPercent(resAssignment.ParentFile, ((100*resAssignment.ActualWork.Work)/ resAssignment.Work.Work ));
                        else
                            o = new MPPPercent(resAssignment.ParentFile, 0);
                        break;
                    case (int)TaskFields.TaskProject:
                        // The project comes through the assignment's task, so the task reference
                        // has to be set for this id.
                        o = resAssignment.Task.Project;
                        break;
                    case (int) TaskFields.TaskRemainingCost:
                        // Same subtraction as the first branch, with no clamping.
                        o = new MPPCost(resAssignment.ParentFile, resAssignment.Cost.Cost - resAssignment.ActualCost.Cost);
                        break;
                    case (int) TaskFields.TaskRemainingWork:
                        o = new MPPWork(resAssignment.ParentFile, resAssignment.Work.Work - resAssignment.ActualWork.Work);
                        break;
                    case (int) TaskFields.TaskStart:
                        o = resAssignment.Start;
                        break;
                    case (int) TaskFields.TaskUniqueID:
                        // Here too the task unique id resolves to the assignment's unique id.
                        o = resAssignment.AssignmentUniqueID;
                        break;
                    case (int) TaskFields.TaskWork:
                        // Same rule as the first branch: work is withheld, and null returned, for
                        // assignments on cost resources.
                        if (resAssignment.Resource == null || !resAssignment.Resource.IsCost())
                            o = resAssignment.Work;
                        break;
                    case (int) TaskFields.TaskWorkContour:
                        o = resAssignment.WorkContour;
                        break;
                    case (int)TaskFields.TaskParentTask:
                        // A task with no parent gives an empty string rather than null, so callers
                        // can tell a top-level task apart from an unknown field id.
                        o = (resAssignment.Task.ParentTask != null ? resAssignment.Task.ParentTask.Name : string.Empty);
                        break;


                    // Any other task id leaves o null.
                    default:
                        break;
                }
            }
            
           

            // Null means the id matched no case, or the work field was withheld for a cost
            // resource.
            return o;
        }
    }
}
