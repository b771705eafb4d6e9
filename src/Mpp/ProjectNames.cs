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
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
