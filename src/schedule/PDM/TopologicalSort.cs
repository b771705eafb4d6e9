using System.Collections.Generic;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// Orders a graph so that every edge runs from an earlier node to a later one. Among nodes
    /// that are free at the same time the order in which they were added is kept. Nodes on a
    /// cycle cannot be ordered; they follow the others in the order in which they were added.
    /// </summary>
    public static class TopologicalSort
    {
        public static Graph<T> Sort<T>(Graph<T> graph)
        {
            List<GraphNode<T>> rest;
            return Sort(graph, out rest);
        }

        /// <summary>
        /// Kahn's ordering; rest receives the nodes left on or behind a cycle, in the order in
        /// which they were added, and the result holds them at its end.
        /// </summary>
        internal static Graph<T> Sort<T>(Graph<T> graph, out List<GraphNode<T>> rest)
        {
            Dictionary<GraphNode<T>, int> incoming = new Dictionary<GraphNode<T>, int>();
            foreach (GraphNode<T> node in graph.Nodes)
            {
                incoming[node] = 0;
            }
            foreach (GraphNode<T> node in graph.Nodes)
            {
                foreach (GraphNode<T> next in node.Neighbours)
                {
                    incoming[next]++;
                }
            }

            Graph<T> sorted = new Graph<T>();
            Queue<GraphNode<T>> free = new Queue<GraphNode<T>>();
            foreach (GraphNode<T> node in graph.Nodes)
            {
                if (incoming[node] == 0)
                {
                    free.Enqueue(node);
                }
            }
            while (free.Count > 0)
            {
                GraphNode<T> node = free.Dequeue();
                sorted.AddNodeUnsafe(node);
                foreach (GraphNode<T> next in node.Neighbours)
                {
                    if (--incoming[next] == 0)
                    {
                        free.Enqueue(next);
                    }
                }
            }

            rest = graph.Nodes.FindAll(node => incoming[node] > 0);
            foreach (GraphNode<T> node in rest)
            {
                sorted.AddNodeUnsafe(node);
            }
            return sorted;
        }
    }
}
