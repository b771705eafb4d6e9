namespace ValdeTra.Mpp
{
    /// <summary>
    /// A link between a task of this file and a task of another project (Links Between
    /// Projects). It shows a difference when the other project's task changed since the link
    /// was last accepted.
    /// </summary>
    public class ExternalLink
    {
        /// <summary>
        /// True while the linked task has changes not yet accepted
        /// </summary>
        public bool HasVisibleDifferences { get; internal set; }

        /// <summary>
        /// Accepts the linked task's changes, so the link shows no difference.
        /// </summary>
        public void AcceptDifferences()
        {
            HasVisibleDifferences = false;
        }
    }
}
