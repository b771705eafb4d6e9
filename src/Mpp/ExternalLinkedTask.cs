using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// A task of this file with links to tasks of other projects.
    /// </summary>
    public class ExternalLinkedTask
    {
        public List<ExternalLink> ExternalLinks { get; } = new List<ExternalLink>();
    }
}
