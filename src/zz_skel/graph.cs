namespace ValdeTra.src.schedule.PDM { public class Graph<T> {} public class GraphNode<T> {} public class CyclicGraphException<T> : System.Exception {} }
