using System;
using System.Collections.Generic;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Sorts the items of a view by its sort criteria.
    /// </summary>
    public class SortFunctions
    {
        private ClassType m_itemsType;
        private MPPFile m_file;

        public SortFunctions(ClassType itemsType, MPPFile file)
        {
            m_itemsType = itemsType;
            m_file = file;
        }

        /// <summary>
        /// Orders the view's tasks (view.AllTasks) or the file's resources by Sort_Criteria_1, 2
        /// and 3 (field ids; DATA_DRAWING is no criterion), each ascending or descending, through
        /// view.Sort (which keeps the outline when asked). Tasks: the result goes to AllTasks,
        /// AllItemsSorted and m_allTasksViewsSortFilter; resources: to AllItemsSorted.
        /// </summary>
        public void Sort(ViewData view)
        {
            List<int> fields = new List<int>();
            List<bool> ascending = new List<bool>();
            AddCriterion(fields, ascending, view.Sort_Criteria_1, view.Sort_Criteria_1_Ascending);
            AddCriterion(fields, ascending, view.Sort_Criteria_2, view.Sort_Criteria_2_Ascending);
            AddCriterion(fields, ascending, view.Sort_Criteria_3, view.Sort_Criteria_3_Ascending);

            Comparison<object> compare = (a, b) =>
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    int result = MPPTypes.CompareValues(MPPTypes.ToComparable(FilterValue.GetField(a, fields[i])),
                        MPPTypes.ToComparable(FilterValue.GetField(b, fields[i])));
                    if (result != 0)
                    {
                        return ascending[i] ? result : -result;
                    }
                }
                return 0;
            };

            if (m_itemsType == ClassType.TASK)
            {
                ArrayList sorted = view.Sort.SortList(view.AllTasks, compare);
                view.AllTasks = sorted;
                view.AllItemsSorted = (ArrayList)sorted.Clone();
                view.m_allTasksViewsSortFilter = (ArrayList)sorted.Clone();
            }
            else
            {
                view.AllItemsSorted = view.Sort.SortList(m_file.AllResources, compare);
            }
        }

        private static void AddCriterion(List<int> fields, List<bool> ascending, int field, bool isAscending)
        {
            if (field != ViewData.DATA_DRAWING)
            {
                fields.Add(field);
                ascending.Add(isAscending);
            }
        }
    }
}
