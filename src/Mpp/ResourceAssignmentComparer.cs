using System;
using System.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Orders a task's assignments by the name of their resource; assignments with no resource
    /// come first.
    /// </summary>
    internal class ResourceAssignmentComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            Resource rx = ((ResourceAssignment)x).Resource;
            Resource ry = ((ResourceAssignment)y).Resource;
            return String.Compare(rx == null ? null : rx.Name, ry == null ? null : ry.Name, StringComparison.CurrentCulture);
        }
    }
}
