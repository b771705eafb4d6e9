/*
 * Network diagram box styles from zero, critical and noncritical variants alternating per kind,
 * then ProjectSummary and Highlight.
 */
namespace ValdeTra.Mpp
{
    public enum BoxNetworkDiagram
    {

        Critical,
        Noncritical,
        CriticalMilestone,
        NoncriticalMilestone,
        CriticalSummary,
        NoncrticalSummary,
        CriticalInsertedProject,
        NoncriticalInsertedProject,
        CriticalMarked,
        NoncriticalMarked,
        CriticalExternal,
        NoncriticalExternal,
        ProjectSummary,
        Highlight
    }
}
