/*
 * Records the outdenting of tasks, listed by UniqueIds, which must be set before GetDetails runs.
 */
using System.Collections.Generic;
using System.Text;

namespace ValdeTra.support.UserActivity.Activities
{
    public class OutdentTasksActivity : UserActivityEntry
    {
        public OutdentTasksActivity(string user) : base(user)
        {
        }

        public List<int> UniqueIds { get; set; }

        public override string GetAction()
        {
            return "Outdent";
        }

        /// <summary>
        /// One ID gives "Task with unique ID 3". IDs 3 and 8 give "Tasks with unique ID: 3, 8",
        /// with the comma added only between IDs.
        /// </summary>
        public override string GetDetails()
        {
            if (UniqueIds.Count == 1)
            {
                return "Task with unique ID " + UniqueIds[0];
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
            return "Tasks with unique ID: " + details;
        }
    }
}
