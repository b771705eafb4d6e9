/*
 * Records a redo by a user and carries no data beyond the user and the time.
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class RedoActivity : UserActivityEntry
    {
        public RedoActivity(string user) : base(user)
        {
        }
        public override string GetAction()
        {
            return "Redo";
        }
        
        public override string GetDetails()
        {
            return "";
        }
    }
}
