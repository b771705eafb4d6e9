/*
 * Wraps a Graph of tasks with a task-to-node dictionary, so edges can be added and removed by
 * task, and caches a topological sort. Each mutation through AddTask, RemoveTask, AddEdge or
 * RemoveEdge clears the cache, and GetTopologicalSort rebuilds it lazily with
 * TopologicalSort.Sort. The static builders fill a graph from task hierarchy and links without
 * sorting it; PDM.SetDates uses the hierarchy builder.
 */
using ValdeTra.Mpp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ValdeTra.src.schedule.PDM
{
	public class TasksGraph
	{

		/// <summary>
		/// Null means stale. Changes made directly on Graph or MappingTaskToNode bypass
		/// invalidation, so InvalidateCache must be called after them.
		/// </summary>
		private List<ValdeTra.Mpp.Task> _topologicalSortCache;

		public Dictionary<ValdeTra.Mpp.Task, GraphNode<ValdeTra.Mpp.Task>> MappingTaskToNode = new Dictionary<ValdeTra.Mpp.Task, GraphNode<ValdeTra.Mpp.Task>>();
		public Graph<ValdeTra.Mpp.Task> Graph = new Graph<ValdeTra.Mpp.Task>();

		/// <summary>
		/// A task already present keeps its node and edges, and the cache is cleared only when a
		/// node is actually added.
		/// </summary>
		public GraphNode<ValdeTra.Mpp.Task> AddTask(ValdeTra.Mpp.Task task)
		{
			if (!MappingTaskToNode.ContainsKey(task))
			{
				var newNode = new GraphNode<ValdeTra.Mpp.Task>(task);
				Graph.AddNodeUnsafe(newNode);
				MappingTaskToNode[task] = newNode;

				_topologicalSortCache = null;

				return newNode;
			}
			return MappingTaskToNode[task];
		}

		/// <summary>
		/// Does nothing for a task that is not in the graph.
		/// </summary>
		public void RemoveTask(ValdeTra.Mpp.Task task)
		{
			if (MappingTaskToNode.ContainsKey(task))
			{
				var node = MappingTaskToNode[task];
				Graph.RemoveNode(node);
				MappingTaskToNode.Remove(task);

				_topologicalSortCache = null;
			}
		}

		/// <summary>
		/// Both tasks must already be added, else ArgumentException is thrown; the edge goes from
		/// t1's node to t2's.
		/// </summary>
		public void AddEdge(ValdeTra.Mpp.Task t1, ValdeTra.Mpp.Task t2)
		{
			if (!MappingTaskToNode.ContainsKey(t1) || !MappingTaskToNode.ContainsKey(t2))
			{
				throw new ArgumentException("Tasks t1 or t2 are not in graph");
			}
			MappingTaskToNode[t1].AddEdge(MappingTaskToNode[t2]);

			_topologicalSortCache = null;
		}

		public void RemoveEdge(ValdeTra.Mpp.Task t1, ValdeTra.Mpp.Task t2)
		{
			if (!MappingTaskToNode.ContainsKey(t1) || !MappingTaskToNode.ContainsKey(t2))
			{
				throw new ArgumentException("Tasks t1 or t2 are not in graph");
			}
			// Removes t2's node from t1's neighbour list directly.
			MappingTaskToNode[t1].Neighbours.Remove(MappingTaskToNode[t2]);

			_topologicalSortCache = null;
		}

		/// <summary>
		/// Adds an edge from each task to every task that GetAllSubtasksPDM(true) returns; each
		/// such subtask must also be in tasks, or AddEdge throws ArgumentException.
		/// </summary>
		public static TasksGraph ConstructHierarchyGraph(IEnumerable<ValdeTra.Mpp.Task> tasks)
		{
			var graph = new TasksGraph();
			if (tasks.Count() == 0)
			{
				return graph;
			}
			foreach (var t in tasks)
			{
				graph.AddTask(t);
			}
			foreach (var t in tasks)
			{
				foreach (var child in t.GetAllSubtasksPDM(true))
				{
					graph.AddEdge(t, child);
				}
			}
			return graph;
		}
		/// <summary>
		/// Unlike PDM's version, the result is neither sorted nor cycle-checked here. Only
		/// automatic, non-null tasks get nodes, so every related task reached must also be one, or
		/// AddEdge throws ArgumentException.
		/// </summary>
		public static TasksGraph ConstructPrecedenceGraph(IEnumerable<ValdeTra.Mpp.Task> tasks)
		{
			var graph = new TasksGraph();
			// Materialised once so the input is enumerated a single time across the passes.
			IList<ValdeTra.Mpp.Task> tasksList = tasks as IList<ValdeTra.Mpp.Task> ?? tasks.ToList();
			if (tasksList.Count == 0)
			{
				return graph;
			}
			foreach (var t in tasksList)
			{
				if (!t.IsManual && !t.IsNull)
				{
					graph.AddTask(t);
				}
			}
			foreach (var t in tasksList)
			{
				if (!t.IsManual && !t.IsNull)
				{
					if (t.Summary.Bool && !t.HasPlaceholder)
					{
						if (t.IsManual)
						{
							foreach (var child in t.GetAllSubtasksPDM())
							{
								if (!child.Summary.Bool)
								{
									graph.AddEdge(t, child);
								}
							}
						}
						else
						{
							foreach (ValdeTra.Mpp.Task child in t.ChildTasks)
							{
								if (!child.IsManual)
								{
									// Children here are already known to be automatic; a child
									// with a placeholder is ordered after its parent, any other
									// child before it.
									if (child.HasPlaceholder)
									{
										graph.AddEdge(t, child);
									}
									else
									{
										graph.AddEdge(child, t);
									}
								}
							}
						}
					}
					else
					{
						if (!t.HasPlaceholder)
						{
							foreach (var parent in t.GetAllParents())
							{
								if (parent.ID != 0 && !parent.IsManual)
								{
									graph.AddEdge(t, parent);
								}
							}
						}
					}
					if (!t.IsManual)
					{
						foreach (var relation in t.GetAllPredecessors2PDM())
						{
							if (!relation.RelTask.IsManual)
							{
								graph.AddEdge(relation.RelTask, t);
							}
						}
					}
				}
			}
			return graph;
		}
		public static TasksGraph ConstructSuccesorsGraph(IEnumerable<ValdeTra.Mpp.Task> tasks)
		{
			var graph = new TasksGraph();
			IList<ValdeTra.Mpp.Task> tasksList = tasks as IList<ValdeTra.Mpp.Task> ?? tasks.ToList();
			if (tasksList.Count() == 0)
			{
				return graph;
			}
			foreach (var t in tasksList)
			{
				if (!t.IsNull)
				{
					graph.AddTask((ValdeTra.Mpp.Task)t);
				}
			}
			foreach (var t in tasksList)
			{
				if (!t.IsNull)
				{
					if (t.Summary.Bool && !t.HasPlaceholder)
					{
						if (t.IsManual)
						{
							foreach (var child in t.GetAllSubtasksPDM())
							{
								graph.AddEdge(child, t);
							}
						}
						else
						{
							foreach (ValdeTra.Mpp.Task child in t.ChildTasks)
							{
								if (child.HasPlaceholder)
								{
									graph.AddEdge(t, child);
								}
								else
								{
									graph.AddEdge(child, t);
								}
							}
						}
					}
					else
					{
						if (!t.HasPlaceholder)
						{
							foreach (var parent in t.GetAllParents())
							{
								if (parent.ID != 0 && !parent.IsManual)
								{
									graph.AddEdge(t, parent);
								}
							}
						}
					}
					foreach (var relation in t.GetSuccessorsLateDates())
					{
						graph.AddEdge(relation.RelTask, t);
					}
				}
			}
			return graph;
		}

		public void InvalidateCache()
		{
			_topologicalSortCache = null;
		}

		/// <summary>
		/// Returns the cached list itself, not a copy, so in-place changes by a caller, such as the
		/// Reverse in PDM.SetDates, persist until the next mutation.
		/// </summary>
		public List<ValdeTra.Mpp.Task> GetTopologicalSort()
		{
			if (_topologicalSortCache == null)
			{

				_topologicalSortCache = TopologicalSort.Sort(Graph).ToList();
			}

			return _topologicalSortCache;
		}
	}
}
