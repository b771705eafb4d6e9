using System;
using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Compares MPPDate and DateTime values by calendar day, so an auto-filter date matches a
    /// task date at any time of that day. Null equals nothing, as in MppFieldComparer.
    /// </summary>
    public class MppDateComparer : IEqualityComparer<Object>
    {
        public bool Equals(Object x, Object y)
        {
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            return ToDay(x) == ToDay(y);
        }

        /// <summary>
        /// This uses the object's own hash, like MppFieldComparer; it suits Contains on a list,
        /// which calls Equals alone.
        /// </summary>
        public int GetHashCode(Object obj)
        {
            return (obj.GetHashCode());
        }

        private static DateTime ToDay(Object value)
        {
            return (value is MPPDate ? ((MPPDate)value).Date : (DateTime)value).Date;
        }
    }
}
