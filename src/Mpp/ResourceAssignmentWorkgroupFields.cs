namespace ValdeTra.Mpp
{
    /// <summary>
    /// The workgroup record (MPX record 76) that may follow a resource assignment record. At most
    /// one belongs to an assignment; ResourceAssignment.addWorkgroupAssignment makes it.
    /// </summary>
    internal class ResourceAssignmentWorkgroupFields : MPXRecord
    {
        internal ResourceAssignmentWorkgroupFields(MPPFile file)
        {
        }

        /// <summary>
        /// The record's workgroup values are not kept: nothing in the project reads them back.
        /// </summary>
        internal ResourceAssignmentWorkgroupFields(MPPFile file, Record record) : this(file)
        {
        }
    }
}
