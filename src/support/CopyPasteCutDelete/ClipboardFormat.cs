/*
 * Serves as the root object of the clipboard JSON, holding the copied resources and tasks; both
 * lists start empty.
 */
using System.Collections.Generic;

namespace ValdeTra.support.CopyPasteCutDelete
{
    public class ClipboardFormat
    {
        public List<ClipboadResource> Resources = new List<ClipboadResource>();
        public List<ClipboardTask> Tasks = new List<ClipboardTask>();
    }
}
