using System.Collections.Generic;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// TopologicalSort that refuses a graph with a cycle.
    /// </summary>
    public static class TopologicSortAndNoCycles
    {
        /// <summary>
        /// Throws CyclicGraphException with the two ends of an edge that lies on a cycle.
        /// </summary>
        public static Graph<T> Sort<T>(Graph<T> graph)
        {
            List<GraphNode<T>> rest;
            Graph<T> sorted = TopologicalSort.Sort(graph, out rest);
            if (rest.Count > 0)
            {
                // Every node left over has an edge into it from another node left over, so
                // walking such edges backwards must come back to a node already seen: that node
                // is on a cycle, and so is the edge from it to the last node walked.
                List<GraphNode<T>> path = new List<GraphNode<T>>();
                GraphNode<T> node = rest[0];
                while (!path.Contains(node))
                {
                    path.Add(node);
                    GraphNode<T> current = node;
                    node = rest.Find(n => n.Neighbours.Contains(current));
                }
                throw new CyclicGraphException<T>(node.Value, path[path.Count - 1].Value);
            }
            return sorted;
        }
    }
}
