using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A DDE or OLE client link of the file (MPX record 81).
    /// </summary>
    public sealed class DdeOleClientLinks : MPXRecord
    {
        /// <summary>
        /// Builds the record from the fields of an MPX record.
        /// </summary>
        internal DdeOleClientLinks(MPPFile file, Record record)
        {
            // A Record carries no fields (only EMPTY_RECORD is ever made), so the defaults stay.
        }
    }
}
