using System.Collections.Generic;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// A node of a Graph; Neighbours are the nodes its edges lead to.
    /// </summary>
    public class GraphNode<T>
    {
        private readonly T m_value;
        private readonly List<GraphNode<T>> m_neighbours = new List<GraphNode<T>>();

        public GraphNode(T value)
        {
            m_value = value;
        }

        public T Value
        {
            get { return m_value; }
        }

        public List<GraphNode<T>> Neighbours
        {
            get { return m_neighbours; }
        }

        /// <summary>
        /// Adds an edge from this node to node; an edge that exists already is not doubled.
        /// </summary>
        public void AddEdge(GraphNode<T> node)
        {
            if (!m_neighbours.Contains(node))
            {
                m_neighbours.Add(node);
            }
        }

        public void AddEdges(IEnumerable<GraphNode<T>> nodes)
        {
            foreach (GraphNode<T> node in nodes)
            {
                AddEdge(node);
            }
        }
    }
}
