/*
 * Records the insertion of one task; with UniqueId 12 the details read "Task with unique ID 12".
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class InsertTaskActivity : UserActivityEntry
    {
        public InsertTaskActivity(string user) : base(user)
        {
        }

        public int UniqueId { get; set; }

        public override string GetAction()
        {
            return "Insert";
        }

        public override string GetDetails()
        {
            return "Task with unique ID " + UniqueId;
        }
    }
}
