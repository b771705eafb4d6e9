using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A list of time-phased data periods (TPD). TaskTPDCollection, AssignmentTPDCollection and
    /// ResourceTPDCollection keep the periods of a task, an assignment and a resource.
    /// </summary>
    public class TPDCollection : List<TPD>
    {
    }
}
