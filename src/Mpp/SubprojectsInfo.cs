using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's subprojects: SubprojectInfo values keyed and sorted by the UniqueID of the
    /// task that holds the subproject.
    /// </summary>
    public class SubprojectsInfo : SortedList
    {
    }
}
