/*
 * Carries the input stream, directory path and name of one document to event listeners; the three
 * values are fixed by the constructor and only read afterwards.
 */
using ValdeTra.poifs.filesystem;
using System;

namespace ValdeTra.poifs.eventfilesystem
{
    class POIFSReaderEvent
    {
        private DocumentInputStream stream;
        private POIFSDocumentPath path;
        private String documentName;

        internal virtual DocumentInputStream Stream
        {
            get
            {
                return this.stream;
            }
        }

        internal virtual POIFSDocumentPath Path
        {
            get
            {
                return this.path;
            }
        }

        internal virtual string Name
        {
            get
            {
                return this.documentName;
            }
        }

        /// <summary>
        /// Create a POIFSReader event
        /// </summary>
        internal POIFSReaderEvent(DocumentInputStream stream, POIFSDocumentPath path, String documentName)
        {
            // No argument is checked, so a null passed in is returned as null by the matching
            // property.
            this.stream = stream;
            this.path = path;
            this.documentName = documentName;
        }
    }
}
