/*
 * Records the insertion of one resource, described by its UniqueId, for example "Resource with
 * unique ID 12".
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class InsertResourceActivity : UserActivityEntry
    {
        public InsertResourceActivity(string user) : base(user)
        {
        }

        public int UniqueId { get; set; }

        public override string GetAction()
        {
            return "Insert";
        }

        public override string GetDetails()
        {
            return "Resource with unique ID " + UniqueId;
        }
    }
}
