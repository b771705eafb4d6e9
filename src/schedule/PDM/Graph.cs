using System.Collections;
using System.Collections.Generic;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// A directed graph whose nodes keep the order in which they were added; enumerating it gives
    /// the node values in that order.
    /// </summary>
    public class Graph<T> : IEnumerable<T>
    {
        private readonly List<GraphNode<T>> m_nodes = new List<GraphNode<T>>();

        internal List<GraphNode<T>> Nodes
        {
            get { return m_nodes; }
        }

        /// <summary>
        /// Adds a node for value, or returns the node that already holds it.
        /// </summary>
        public GraphNode<T> AddNode(T value)
        {
            GraphNode<T> node = m_nodes.Find(n => EqualityComparer<T>.Default.Equals(n.Value, value));
            return node ?? AddNodeUnsafe(value);
        }

        /// <summary>
        /// Adds a node for value without looking for one that already holds it.
        /// </summary>
        public GraphNode<T> AddNodeUnsafe(T value)
        {
            return AddNodeUnsafe(new GraphNode<T>(value));
        }

        public GraphNode<T> AddNodeUnsafe(GraphNode<T> node)
        {
            m_nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Removes the node and every edge that leads to it.
        /// </summary>
        public void RemoveNode(GraphNode<T> node)
        {
            m_nodes.Remove(node);
            foreach (GraphNode<T> n in m_nodes)
            {
                n.Neighbours.Remove(node);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (GraphNode<T> node in m_nodes)
            {
                yield return node.Value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
