/*
 * Records the deletion of resources, identified by the UniqueIds list, which must be set before
 * GetDetails is called.
 */
using System.Collections.Generic;
using System.Text;

namespace ValdeTra.support.UserActivity.Activities
{
    public class DeleteResourcesActivity : UserActivityEntry
    {
        public DeleteResourcesActivity(string user) : base(user)
        {
        }

        public List<int> UniqueIds { get; set; }

        public override string GetAction()
        {
            return "Delete";
        }

        /// <summary>
        /// One ID reads "Resource with unique ID 4". Otherwise the IDs are joined with commas, so
        /// 4, 7 and 9 give "Resources with unique IDs: 4, 7, 9".
        /// </summary>
        public override string GetDetails()
        {
            if (UniqueIds.Count == 1)
            {
                return "Resource with unique ID " + UniqueIds[0];
            }

            var details = new StringBuilder();
            foreach (var uniqueId in UniqueIds)
            {
                if (details.Length != 0)
                {
                    details.Append(", ");
                }
                details.Append(uniqueId);
            }
            return "Resources with unique IDs: " + details;
        }
    }
}
