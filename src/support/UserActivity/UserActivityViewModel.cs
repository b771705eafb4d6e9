/*
 * Holds one display row for a logged activity (when, who, action and description), as filled by
 * UserActivityHistory.GetViewModel.
 */
using System;

namespace ValdeTra.support.UserActivity
{
    public class UserActivityViewModel
    {
        public DateTime Date { get; set; }

        public string User { get; set; }

        public string Action { get; set; }

        public string Description { get; set; }
    }
}
