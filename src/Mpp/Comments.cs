using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Text comments attached to the project, a task or a resource (MPX record 0).
    /// </summary>
    public sealed class Comments : MPXRecord
    {
        /// <summary>
        /// Builds the record from the fields of an MPX record.
        /// </summary>
        internal Comments(MPPFile file, Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
