using System.Collections.Generic;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// Tells whether a graph holds a cycle.
    /// </summary>
    internal static class CheckForCycles
    {
        /// <summary>
        /// True when some nodes cannot be put in order, which happens only on or behind a cycle.
        /// </summary>
        internal static bool IsCyclic<T>(Graph<T> graph)
        {
            List<GraphNode<T>> rest;
            TopologicalSort.Sort(graph, out rest);
            return rest.Count > 0;
        }
    }
}
