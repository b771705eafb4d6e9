using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Orders resource assignments by the ID of their resource. Assignments without a resource
    /// come first.
    /// </summary>
    public class ResourceAssignmentComparer : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            Resource r1 = ((ResourceAssignment)x).Resource;
            Resource r2 = ((ResourceAssignment)y).Resource;
            int id1 = r1 == null ? int.MinValue : r1.ID;
            int id2 = r2 == null ? int.MinValue : r2.ID;
            return id1.CompareTo(id2);
        }
    }
}
