/*
 * Holds a list of user activity view models, which starts empty for each instance.
 */
using System.Collections.Generic;

namespace ValdeTra.src.support.UserActivity
{
    public class UserActivityHistoryViewModel
    {
        public List<ValdeTra.support.UserActivity.UserActivityViewModel> UserActivities = new List<ValdeTra.support.UserActivity.UserActivityViewModel>();
    }
}
