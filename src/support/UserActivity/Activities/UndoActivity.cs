/*
 * Records an undo by a user and carries no data beyond the user and the time.
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class UndoActivity : UserActivityEntry
    {
        public UndoActivity(string user) : base(user)
        {
        }

        public override string GetAction()
        {
            return "Undo";
        }

        public override string GetDetails()
        {
            return "";
        }
    }
}
