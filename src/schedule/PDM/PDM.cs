/*
 * Computes a project's schedule dates with a precedence-diagram pass over all tasks.
 * CalculateProject resets numbering, rejects circular links, then goes through SetStartDate to
 * SetDates, which does the main work. SetDates resets and fills early dates for manual and
 * automatic tasks, derives the project finish and earliest start, and fills late dates from a
 * successor graph. It then computes scheduled dates and rolls everything up into the project task
 * at AllTasks[0]. Last, it recomputes summaries, costs, slack and the critical flag in hierarchy
 * order. The private graph builders turn task hierarchy and link relations into dependency graphs
 * that Task's PDM methods walk.
 */
using ValdeTra.Mpp;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ValdeTra.src.schedule.PDM
{
    public static class PDM
    {
        /// <summary>
        /// Builds a graph of only the non-null, non-summary manual tasks, with an edge from each to
        /// each of its predecessors that is also in that set. TryGetValue silently drops links to
        /// automatic, summary or null tasks. SetDates iterates the sorted result in reverse to
        /// compute manual scheduled dates. An empty input returns an empty, unsorted graph.
        /// </summary>
        private static Graph<Task> ConstructPredecessorsGraphForManuals(IEnumerable<Task> tasks)
        {
            var graph = new Graph<Task>();
            if (tasks.Count() == 0)
            {
                return graph;
            }
            // Nodes are all created in a first pass so that the second pass can link a task to a
            // predecessor that appears later in the list.
            var mapping = new Dictionary<Task, GraphNode<Task>>();
            foreach (var task in tasks)
            {
                if (!task.IsNull && task.IsManual && !task.Summary.Bool)
                {
                    mapping[task] = graph.AddNode(task);
                }
            }
            foreach (var task in tasks)
            {
                GraphNode<Task> node = null;
                if (mapping.TryGetValue(task, out node))
                {
                    foreach (var relation in task.Predecessors)
                    {
                        GraphNode<Task> predNode = null;
                        if (mapping.TryGetValue(relation.RelTask, out predNode))
                        {
                            node.AddEdge(predNode);
                        }
                    }
                }
            }
            return TopologicSortAndNoCycles.Sort(graph);
        }
        /// <summary>
        /// Graph for the late-date pass, with a node for every non-null task. Edges tie a summary
        /// to its children, a leaf to its automatic ancestors, and each task to the tasks from
        /// GetSuccessorsLateDates. Every task reached through these relations must itself be a
        /// non-null entry of the list, otherwise the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private static Graph<Task> ConstructSuccesorsGraph(IEnumerable<Task> tasks)
        {
            var graph = new Graph<Task>();
            if (tasks.Count() == 0)
            {
                return graph;
            }
            var mapping = new Dictionary<Task, GraphNode<Task>>();
            foreach (var task in tasks)
            {
                if (!task.IsNull)
                {
                    var node = graph.AddNodeUnsafe(task);
                    mapping[task] = node;
                }
            }
            foreach (var task in tasks)
            {
                if (!task.IsNull)
                {
                    // For a summary without a placeholder, a manual one gets an edge from every
                    // PDM subtask. An automatic one links only its direct children, and the edge
                    // direction depends on whether the child has a placeholder.
                    if (task.Summary.Bool && !task.HasPlaceholder)
                    {
                        if (task.IsManual)
                        {
                            foreach (var child in task.GetAllSubtasksPDM())
                            {
                                mapping[child].AddEdge(mapping[task]);
                            }
                        }
                        else
                        {
                            foreach (Task child in task.ChildTasks)
                            {
                                if (child.HasPlaceholder)
                                {
                                    mapping[task].AddEdge(mapping[child]);
                                }
                                else
                                {
                                    mapping[child].AddEdge(mapping[task]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached by leaf tasks and by summaries with a placeholder, but only
                        // tasks without a placeholder get ancestor edges: one to every automatic
                        // ancestor with a non-zero ID.
                        if (!task.HasPlaceholder)
                        {
                            foreach (var parent in task.GetAllParents())
                            {
                                if (parent.ID != 0 && !parent.IsManual)
                                {
                                    mapping[task].AddEdge(mapping[parent]);
                                }
                            }
                        }
                    }
                    // Each relation from GetSuccessorsLateDates adds an edge from its related task
                    // to this one, for summaries and leaves alike.
                    foreach (var relation in task.GetSuccessorsLateDates())
                    {
                        mapping[relation.RelTask].AddEdge(mapping[task]);
                    }
                }
            }
            return TopologicSortAndNoCycles.Sort(graph);
        }
        /// <summary>
        /// Builds the graph of automatic tasks used for early dates and for the cycle check in
        /// CalculateProject; manual tasks never get a node, and every relation to a manual task is
        /// skipped. With forSuccessors false, null tasks are left out and edges come from the
        /// hierarchy and from GetAllPredecessors2PDM. With forSuccessors true, null tasks are kept,
        /// each predecessor points at its dependent, and each task points at everything
        /// GetAllChildrenPDM returns.
        /// </summary>
        private static Graph<Task> ConstructPrecedenceGraph(IEnumerable<Task> tasks, bool forSuccessors = false)
        {
            var graph = new Graph<Task>();
            if (tasks.Count() == 0)
            {
                return graph;
            }
            var mapping = new Dictionary<Task, GraphNode<Task>>();
            foreach (var task in tasks)
            {
                if (!task.IsManual)
                {
                    if (forSuccessors || !task.IsNull)
                    {
                        var node = graph.AddNodeUnsafe(task);
                        mapping[task] = node;
                    }
                }
            }
            foreach (var task in tasks)
            {
                if (!task.IsManual)
                {
                    if (forSuccessors)
                    {
                        foreach (var relation in task.Predecessors)
                        {
                            if (!relation.RelTask.IsManual)
                            {
                                var pred = mapping[relation.RelTask];
                                if (forSuccessors)
                                {
                                    pred.AddEdge(mapping[task]);
                                }
                                else
                                {
                                    mapping[task].AddEdge(pred);
                                }
                            }
                        }

                        // Every task returned by GetAllChildrenPDM needs a node here, or the
                        // dictionary indexer throws KeyNotFoundException.
                        var summaryParents = task.GetAllChildrenPDM().Select(child => mapping[child]);
                        mapping[task].AddEdges(summaryParents);
                    }
                    else
                    {
                        if (!task.IsNull)
                        {
                            if (task.Summary.Bool && !task.HasPlaceholder)
                            {
                                if (task.IsManual)
                                {
                                    foreach (var child in task.GetAllSubtasksPDM())
                                    {
                                        if (!child.Summary.Bool)
                                        {
                                            mapping[task].AddEdge(mapping[child]);
                                        }
                                    }
                                }
                                else
                                {
                                    foreach (Task child in task.ChildTasks)
                                    {
                                        if (!child.IsManual)
                                        {
                                            if (child.IsManual && child.HasPlaceholder)
                                            {
                                                mapping[task].AddEdge(mapping[child]);
                                            }
                                            else
                                            {
                                                mapping[child].AddEdge(mapping[task]);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!task.HasPlaceholder)
                                {
                                    foreach (var parent in task.GetAllParents())
                                    {
                                        if (parent.ID != 0 && !parent.IsManual)
                                        {
                                            mapping[task].AddEdge(mapping[parent]);
                                        }
                                    }
                                }
                            }
                            if (!task.IsManual)
                            {
                                // Each non-manual predecessor from GetAllPredecessors2PDM gets an
                                // edge to this task.
                                foreach (var relation in task.GetAllPredecessors2PDM())
                                {
                                    if (!relation.RelTask.IsManual)
                                    {
                                        mapping[relation.RelTask].AddEdge(mapping[task]);
                                    }
                                }
                            }
                        }
                    }
                }            
            }
            return TopologicSortAndNoCycles.Sort(graph);
        }
        /// <summary>
        /// For manual tasks with at most one placeholder end, fills early dates from the known end
        /// through the task's own GetDateStartingFrom. A real start gives finish as start plus
        /// duration; otherwise a real finish gives start as finish minus duration. Tasks with both
        /// ends as placeholders are left for SetEarlyDatesForTotalPlaceholders.
        /// </summary>
        private static void SetEarlyDateForOpenEndedAndOpenStarted(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            foreach (var task in tasks)
            {
                if (!task.IsNull)
                {
                    if (task.IsManual)
                    {
                        if (task.PlaceholderStart && task.PlaceholderFinish)
                        {
                            continue;
                        }
                        //Open Ended manual.
                        DateTime start = DateTime.MaxValue, finish = DateTime.MinValue;
                        // The both-placeholder case was skipped above, so one of these two
                        // branches always runs and the MaxValue/MinValue initial values are always
                        // replaced.
                        if (!task.PlaceholderStart)
                        {
                            start = task.Start;
                            // Duration.MppValue divided by ten gives minutes: an MppValue of 4800
                            // gives 480 minutes, which GetDateStartingFrom lays out from start.
                            finish = task.GetDateStartingFrom(start, TimeSpan.FromMinutes(task.Duration.MppValue / 10));
                        }
                        else if (!task.PlaceholderFinish)
                        {
                            finish = task.Finish;
                            start = task.GetDateStartingFrom(finish, TimeSpan.FromMinutes(task.Duration.MppValue / 10).Negate());
                        }
                        task.EarlyStart.Date = start;
                        task.EarlyFinish.Date = finish;
                    }
                }
            }
        }
        /// <summary>
        /// Copies every non-null manual task's own Start and Finish dates into its early dates.
        /// </summary>
        private static void SetEarlyDatesForManuals(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            foreach (var task in tasks)
            {
                if (!task.IsNull)
                {
                    if (task.IsManual)
                    {
                        task.EarlyStart.Date = task.Start.Date;
                        task.EarlyFinish.Date = task.Finish.Date;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the automatic-task precedence graph with forSuccessors false and hands it to
        /// Task.SetEarlyDatesPDM. SetDates calls this after both manual passes, so manual early
        /// dates are already set when it runs.
        /// </summary>
        private static void SetEarlyDatesForAutos(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            Graph<Task> graph = ConstructPrecedenceGraph(tasks);

            Task.SetEarlyDatesPDM(projectFile, graph);
        }
        private static DateTime MinDate(DateTime d1, DateTime d2)
        {
            return d1 < d2 ? d1 : d2;
        }
        private static DateTime MaxDate(DateTime d1, DateTime d2)
        {
            return d1 > d2 ? d1 : d2;
        }
        /// <summary>
        /// Places manual tasks whose start and finish are both placeholders. If the parent is
        /// manual, the start is the parent's early start. Otherwise it is the earliest early start
        /// among the parent's non-null children without a placeholder start, falling back to the
        /// parent's early start, or the project start if there is no parent with a positive ID.
        /// Finish is start plus duration. It runs after the automatic pass so sibling early dates
        /// are filled. Example: siblings at day 5 and day 2 put the task at day 2.
        /// </summary>
        private static void SetEarlyDatesForTotalPlaceholders(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            foreach (var task in tasks)
            {
                if (!task.IsNull)
                {
                    if (task.IsManual)
                    {
                        if (task.PlaceholderStart && task.PlaceholderFinish)
                        {
                            DateTime start = DateTime.MaxValue;
                            if (task.ParentTask != null && task.ParentTask.ID > 0)
                            {
                                if (task.ParentTask.IsManual)
                                {
                                    start = task.ParentTask.EarlyStart.Date;
                                }
                                else
                                {
                                    foreach (Task child in task.ParentTask.ChildTasks)
                                    {
                                        if (!child.IsNull && !child.PlaceholderStart)
                                        {
                                            start = MinDate(start, child.EarlyStart.Date);
                                        }
                                    }
                                }
                            }
                            // MaxValue here means no candidate was found: either there is no
                            // usable parent or no sibling has a real start.
                            if (start == DateTime.MaxValue)
                            {
                                if (task.ParentTask != null && task.ParentTask.ID > 0)
                                {
                                    start = task.ParentTask.EarlyStart.Date;
                                }
                                else
                                {
                                    start = projectFile.ProjectHeader.StartDate;
                                }
                            }
                            var finish = task.GetDateStartingFrom(start, TimeSpan.FromMinutes(task.Duration.MppValue / 10));
                            task.EarlyStart.Date = start;
                            task.EarlyFinish.Date = finish;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands the successor graph to Task.SetLateDatesPDM. SetDates resets late dates to
        /// MaxValue before calling this.
        /// </summary>
        private static void SetLateDates(MPPFile projectFile, List<Task> tasksWithoutProjectTask)
        {
            var graph = ConstructSuccesorsGraph(tasksWithoutProjectTask);
            Task.SetLateDatesPDM(projectFile, graph);
        }
        private static void SetScheduledDates(MPPFile projectFile, IEnumerable<Task> tasks)
        {
            Task.SetScheduledDatesPDM(projectFile, tasks);
        }
        /// <summary>
        /// Sets the project start, calls MoveManual with that start on every task in AllTasks, then
        /// recalculates all dates through SetDates.
        /// </summary>
        public static void SetStartDate(MPPFile projectFile, DateTime start)
        {
            projectFile.ProjectHeader.StartDate = start;
            foreach (Task t in projectFile.AllTasks)
            {
                t.MoveManual(start, true);
            }
            SetDates(projectFile);
        }
        /// <summary>
        /// Full recalculation entry point. IDs, WBS and resource IDs are reset first. Building the
        /// precedence graph then serves only as a cycle check, and its result is discarded. A
        /// CyclicGraphException stops the calculation after a warning that names both tasks by ID
        /// and name, leaving all dates untouched.
        /// </summary>
        public static void CalculateProject(MPPFile projectFile)
        {
            projectFile.ResetIDs();
            projectFile.ResetWBS();
            projectFile.ResetResourceIDs();
            try
            {
                PDM.ConstructPrecedenceGraph(projectFile.AllTasks.Cast<Task>(), false);
            }
            catch (CyclicGraphException<Task> c)
            {
                projectFile.ShowWarning("kWarning_Circular_Relationship", String.Format("{0} {1}", c.Node1.ID, c.Node1.Name), String.Format("{0} {1}", c.Node2.ID, c.Node2.Name));
                return;
            }
            projectFile.SetPercentBasedOnDuration();
            // Setting refresh makes SetDates call SetLinkLevel; SetDates clears it at its end, and
            // it is cleared here as well.
            projectFile.refresh = true;
            PDM.SetStartDate(projectFile, projectFile.ProjectHeader.StartDate);
            projectFile.refresh = false;
            projectFile.UpdateCanShow100Percent();
            
            // When the file has a parent task, that task takes its values from the recalculated
            // file.
            if (projectFile.ParentTask != null)
            {
                projectFile.ParentTask.SetFromSubproject();
            }
        }
        /// <summary>
        /// refreshData can only force refresh on; it never turns off a refresh that is already set.
        /// </summary>
        public static void SetDates(MPPFile projectFile, bool refreshData = false)
        {
            if (refreshData)
            {
                projectFile.refresh = true;
            }
            if (projectFile.refresh)
            {
                projectFile.SetLinkLevel();
            }

            // Hierarchy order comes from a parent-to-subtask graph. List.Reverse works in place on
            // the list TasksGraph caches, but that graph is local and not reused. sortTask drives
            // both the scheduled-date pass and the final roll-up.
            var graph = TasksGraph.ConstructHierarchyGraph(projectFile.AllTasks.Cast<Task>());
            var sortTask = graph.GetTopologicalSort();
            sortTask.Reverse();
            // AllTasks[0] is treated as the project task: it is left out here and handled
            // separately after all other tasks.
            var tasksWithoutProjectTask = projectFile.AllTasks.Skip(1).Cast<Task>().ToList();

            // Early dates are cleared to MinValue, except on subprojects, before the four early
            // passes. These must run in this order: open-ended manuals, all manuals, automatic
            // tasks, then fully placeholder manuals, which read sibling dates the earlier passes
            // set.
            foreach (Task task in tasksWithoutProjectTask)
            {
                if (!task.IsNull && !task.IsSubproject)
                {
                    task.EarlyStart.Date = DateTime.MinValue;
                    task.EarlyFinish.Date = DateTime.MinValue;
                }
            }
            PDM.SetEarlyDateForOpenEndedAndOpenStarted(projectFile, tasksWithoutProjectTask);
            PDM.SetEarlyDatesForManuals(projectFile, tasksWithoutProjectTask);
            PDM.SetEarlyDatesForAutos(projectFile, tasksWithoutProjectTask);
            PDM.SetEarlyDatesForTotalPlaceholders(projectFile, tasksWithoutProjectTask);

            // With no tasks, the finish falls back to the project start; otherwise it is the
            // latest early finish among active tasks, where a null Active counts as active. Start
            // begins at the header start and only moves earlier, and inactive tasks still count
            // toward it.
            DateTime end = tasksWithoutProjectTask.Count() > 0 ? DateTime.MinValue : projectFile.ProjectHeader.StartDate;
            DateTime start = projectFile.ProjectHeader.StartDate;

            Task projectTask = (Task)projectFile.AllTasks[0];

            foreach (Task task in tasksWithoutProjectTask)
            {
                if (!task.IsNull)
                {
                    if (task.Active == null || task.Active.Bool)
                    {
                        if (task.EarlyFinish.Date > end)
                        {
                            end = task.EarlyFinish.Date;
                        }
                    }
                    if (task.EarlyStart.Date < start)
                    {
                        start = task.EarlyStart.Date;
                    }
                }
            }
            // Sprints are rebuilt only when the finish actually changes and the agile finish date
            // is not custom.
            if (projectFile.ProjectHeader.FinishDate != end)
            {            
                projectFile.ProjectHeader.FinishDate = end;
                if (!projectFile.ProjectHeader.IsAgileFinishDateCustom)
                {
                    projectFile.Sprints.ManageSprints(false);
                }
            }
            if (projectFile.EarliestStart != start)
            {
                projectFile.EarliestStart = start;
            }

            // Late dates are reset to MaxValue, again except on subprojects, before the
            // successor-graph pass.
            foreach (Task task in tasksWithoutProjectTask)
            {
                if (!task.IsNull && !task.IsSubproject)
                {
                    task.LateStart.Date = DateTime.MaxValue;
                    task.LateFinish.Date = DateTime.MaxValue;
                }
            }
            PDM.SetLateDates(projectFile, tasksWithoutProjectTask);

            // Scheduled dates are set in hierarchy order first. Manual tasks are then recalculated
            // in the reverse of the order in which the sorted manual predecessor graph enumerates.
            PDM.SetScheduledDates(projectFile, sortTask);
            foreach (Task task in ConstructPredecessorsGraphForManuals(tasksWithoutProjectTask).Reverse())
            {
                task.CalculateScheduledDatesForManual();
            }

            // Project-task dates start from sentinels so the loops below can take minima and
            // maxima: start fields begin at MaxValue and finish fields at MinValue.
            projectTask.EarlyStart.Date = DateTime.MaxValue;
            projectTask.EarlyFinish.Date = DateTime.MinValue;
            projectTask.ScheduledStart.Date = DateTime.MaxValue;
            projectTask.ScheduledFinish.Date = DateTime.MinValue;
            projectTask.LateStart.Date = DateTime.MaxValue;
            projectTask.LateFinish.Date = DateTime.MinValue;
            // With no children the project task spans header start to end. Otherwise its early
            // start is the minimum over active, non-null tasks from GetAllSubtasksPDMTest; if
            // there are none, it stays MaxValue.
            if (projectTask.ChildTasks.Count() == 0)
            {
                projectTask.EarlyStart.Date = projectFile.ProjectHeader.StartDate;
                projectTask.LateStart.Date = projectFile.ProjectHeader.StartDate;
                projectTask.ScheduledStart.Date = projectFile.ProjectHeader.StartDate;
                projectTask.Start.Date = projectFile.ProjectHeader.StartDate;

                projectTask.EarlyFinish.Date = end;
                projectTask.LateFinish.Date = end;
                projectTask.ScheduledFinish.Date = end;
                projectTask.Finish.Date = end;
            }
            else
            {
                foreach (var child in projectTask.GetAllSubtasksPDMTest())
                {
                    if (!child.IsNull)
                    {
                        if (child.Active == null || child.Active.Bool)
                        {
                            projectTask.EarlyStart.Date = MinDate(child.EarlyStart.Date, projectTask.EarlyStart.Date);
                        }
                    }
                }
            }
            // The early finish is end in either branch, and the scheduled dates copy the early
            // ones.
            projectTask.EarlyFinish.Date = end;
            projectTask.ScheduledStart.Date = projectTask.EarlyStart.Date;
            projectTask.ScheduledFinish.Date = projectTask.EarlyFinish.Date;
            // Late start becomes the minimum and late finish the maximum over all non-null tasks,
            // active or not. In the childless case late start was already set to the header start,
            // so it can only move earlier.
            foreach (Task task in tasksWithoutProjectTask)
            {
                if (!task.IsNull)
                {
                    if (task.LateStart.Date < projectTask.LateStart.Date)
                    {
                        projectTask.LateStart.Date = task.LateStart.Date;
                    }
                    if (task.LateFinish.Date > projectTask.LateFinish.Date)
                    {
                        projectTask.LateFinish.Date = task.LateFinish.Date;
                    }
                }
            }
            // MinValue means there is no actual date. An earlier actual start, or a later actual
            // finish, pulls early, late and scheduled dates out to meet it.
            if (projectTask.ActualStart.Date != DateTime.MinValue && projectTask.ActualStart.Date < projectTask.ScheduledStart.Date)
            {
                projectTask.EarlyStart.Date = projectTask.ActualStart.Date;
                projectTask.LateStart.Date = projectTask.ActualStart.Date;
                projectTask.ScheduledStart.Date = projectTask.ActualStart.Date;
            }
            if (projectTask.ActualFinish.Date != DateTime.MinValue && projectTask.ActualFinish.Date > projectTask.ScheduledFinish.Date)
            {
                projectTask.EarlyFinish.Date = projectTask.ActualFinish.Date;
                projectTask.LateFinish.Date = projectTask.ActualFinish.Date;
                projectTask.ScheduledFinish.Date = projectTask.ActualFinish.Date;
            }

            // Start and Finish take the final scheduled values after any actual-date adjustment.
            projectTask.Start = projectTask.ScheduledStart;
            projectTask.Finish = projectTask.ScheduledFinish;

            // Final pass in hierarchy order. Summaries recompute through CalculateSummaryPDM;
            // other tasks recompute metrics, assignments and work cost. Each non-null,
            // non-subproject task then gets its slacks and is marked critical exactly when total
            // slack is zero and it is not complete.
            foreach (Task task in sortTask)
            {
                if (!task.IsNull && !task.IsSubproject)
                {
                    if ((bool)task.Summary)
                    {
                        task.CalculateSummaryPDM(false);
                    }
                    else
                    {
                        task.SetMetrics();
                        task.SetAssignments();
                        task.SetWorkCost();
                    }
                    task.ComputeSlacks();
                    task.Critical.Bool = task.TotalSlack.MppValue == 0 && !task.PercentComplete.IsCompleted;
                }
            }

            projectFile.refresh = false;
        }
    }
}
