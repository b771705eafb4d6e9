using System;

namespace ValdeTra.src.schedule.PDM
{
    /// <summary>
    /// Thrown by TopologicSortAndNoCycles when the graph has a cycle: the edge from Node1 to
    /// Node2 closes it.
    /// </summary>
    public class CyclicGraphException<T> : Exception
    {
        private readonly T m_node1;
        private readonly T m_node2;

        public CyclicGraphException(T node1, T node2)
        {
            m_node1 = node1;
            m_node2 = node2;
        }

        public T Node1
        {
            get { return m_node1; }
        }

        public T Node2
        {
            get { return m_node2; }
        }
    }
}
