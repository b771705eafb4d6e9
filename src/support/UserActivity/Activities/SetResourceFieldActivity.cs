/*
 * Records one resource field change, holding the field type code and the old and new values as
 * text. UserActivityHistory.GetViewModel builds this entry's description from these properties
 * instead of from GetDetails.
 */
namespace ValdeTra.support.UserActivity.Activities
{
    public class SetResourceFieldActivity : UserActivityEntry
    {
        public SetResourceFieldActivity(string user) : base(user)
        {
        }

        public int UniqueId { get; set; }

        public int FieldType { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public override string GetAction()
        {
            return "Change value";
        }

        public override string GetDetails()
        {
            return "";
        }
    }
}
