/*
 * Records a task moved to sit after another, both named by unique ID. FromTaskUniqueId 5 and
 * AfterTaskUniqueId 9 read "Move task with unique ID 5 after task with unique ID 9".
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class MoveTaskActivity : UserActivityEntry
    {
        public MoveTaskActivity(string user) : base(user)
        {
        }

        public int FromTaskUniqueId { get; set; }
        public int AfterTaskUniqueId { get; set; }

        public override string GetAction()
        {
            return "Move task";
        }

        public override string GetDetails()
        {
            return "Move task with unique ID " + FromTaskUniqueId + " after task with unique ID " + AfterTaskUniqueId;
        }
    }
}
