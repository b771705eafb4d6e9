/*
 * Forms the base of each logged activity: the user and a creation time stamped from the local
 * clock, plus action and details texts that each subclass supplies.
 */
using System;

namespace ValdeTra.support.UserActivity.Activities
{
    public abstract class UserActivityEntry
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public string User { get; set; }

        public UserActivityEntry(string user)
        {
            User = user;
        }

        public abstract string GetAction();

        public abstract string GetDetails();
    }
}
