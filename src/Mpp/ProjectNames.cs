using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A project name and description listed in the file (MPX record 80).
    /// </summary>
    public sealed class ProjectNames : MPXRecord
    {
        /// <summary>
        /// Builds the record from the fields of an MPX record.
        /// </summary>
        internal ProjectNames(MPPFile file, Record record)
        {
            // Reading MPX records belongs to the MPX import.
            throw new NotImplementedException();
        }
    }
}
