using ValdeTra.Support.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Class that will help to filter a treeTask in MPPFile according to some characterisitcs.
    /// </summary>
    public class TreeFilterEngine
    {
        /// <summary>
        /// Dictionary containing the values to filter keyed by the field type.
        /// </summary>
        private Dictionary<int, List<Object>> m_FilterValues = new Dictionary<int, List<Object>>();

        /// <summary>
        /// Filters are keyed by field type. An item passes when, for every key, its value matches
        /// one of that key's values. With no filters, every item passes.
        /// </summary>
        public TreeFilterEngine()
        {}

        /// <summary>
        /// Method that adds a filter to the TreeFilterEngine.
        /// </summary>
        /// <param name="fieldType">Type of the field to filter.</param>
        /// <param name="value">Value due to use to filter.</param>
        public void AddFilter(int fieldType, Object value)
        {
            // Duplicate values are kept.
            if (m_FilterValues.ContainsKey(fieldType))
            {
                m_FilterValues[fieldType].Add(value);
            }
            else
            {
                m_FilterValues.Add(fieldType, new List<Object> { value });
            }
        }

        /// <summary>
        /// Method that removes all the filters in the TreeSearchEngine.
        /// </summary>
        public void ClearAllFilters()
        {
            // Lists obtained earlier from GetList stay intact but are no longer part of the
            // filter.
            m_FilterValues = new Dictionary<int, List<object>>();
        }

        /// <summary>
        /// Method that removes the filter of the selected field type.
        /// </summary>
        /// <param name="fieldType">Field type to remove.</param>
        public void RemoveFilter(int fieldType)
        {
            m_FilterValues.Remove(fieldType);
        }

        /// <summary>
        ///  Method that modifies the filter of a given index.
        /// </summary>
        /// <param name="fieldType">Field to modify.</param>
        /// <param name="values">New filter values.</param>
        public void ModifyFilter(int fieldType, List<Object> values)
        {
            // A null list keeps the current values. A fieldType with no filter throws
            // KeyNotFoundException on the next line.
            if (values != null)
            {
                m_FilterValues[fieldType] = values;
            }

            // An empty list removes the filter, so the field then no longer restricts anything; it
            // does not mean match nothing.
            if (m_FilterValues[fieldType].Count == 0)
            {
                m_FilterValues.Remove(fieldType);
            }
        }

        /// <summary>
        /// Method that retrieves the values of the selected field type.
        /// </summary>
        /// <param name="fieldType">Field type to retrieve.</param>
        /// <returns>List of all values that the desired field contains.</returns>
        public List<Object> GetList(int fieldType)
        {
            if(!m_FilterValues.ContainsKey(fieldType))
            {
                // Returns null, not an empty list, when the field has no filter.
                return null;
            }
            // This is the live list, so the caller's changes alter the filter.
            return m_FilterValues[fieldType];
        }

        /// <summary>
        /// Method that returns a value depending on if the given item corresponds with
        /// all the filters (ignoring an specific field type).
        /// </summary>
        /// <param name="taskOrResource">Item to make the filtering.</param>
        /// <param name="fieldType">Field type to ignore.</param>
        /// <returns>True if item corresponds with all filters except the ignored field type.</returns>
        public bool IsItemValidExcepField(Object taskOrResource, int fieldType)
        {
            foreach (KeyValuePair<int, List<Object>> filterValue in m_FilterValues)
            {
                // The skipped field puts no limit on the result.
                if (!filterValue.Key.Equals(fieldType))
                {
                    if (!IsItemInDictionary(taskOrResource, filterValue))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Method that returns a value depending on if the given item corresponds
        /// with all the filters.
        /// </summary>
        /// <param name="taskOrResource">Item to make the filtering.</param>
        /// <returns>True if item corresponds with all filters.</returns>
        public bool IsItemValid(Object taskOrResource)
        {
            foreach (KeyValuePair<int, List<Object>> filterValue in m_FilterValues)
            {
                if (!IsItemInDictionary(taskOrResource, filterValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Method that looks in a given filterValue if the item chosen appears in it.
        /// </summary>
        /// <param name="taskOrResource">Item to look if it belongs to the filterValue</param>
        /// <param name="filterValue">FilterValue with all the filtering information.</param>
        private static bool IsItemInDictionary(object taskOrResource, KeyValuePair<int, List<object>> filterValue)
        {
            // Objects that are neither Task nor Resource pass every filter.
            if (taskOrResource is Task)
            {
                if(filterValue.Key.Equals(ValdeTra.Mpp.Task.ColumnResourceNames))
                {
                    // A task with several resource names passes if any one of them matches a
                    // filter value.
                    return ((ValdeTra.Mpp.MPPTextList)MPPFields.GetTaskPropertyValue(filterValue.Key, (taskOrResource as Task))).GetList(false).Cast<Object>().
                        Any(valueInList => filterValue.Value.Contains(valueInList, new MppFieldComparer()));
                }
                if(filterValue.Key.Equals(ValdeTra.Mpp.Task.ColumnFinish) ||
                    filterValue.Key.Equals(ValdeTra.Mpp.Task.ColumnStart))
                {
                    return filterValue.Value.Contains(MPPFields.GetTaskPropertyValue(filterValue.Key, (taskOrResource as Task)),
                        new MppDateComparer());
                }

                if (filterValue.Key.Equals(ValdeTra.Mpp.Task.ColumnNotes))
                {
                    Object task = MPPFields.GetTaskPropertyValue(filterValue.Key, (taskOrResource as Task));
                    // Notes are compared as plain text, after RTF conversion.
                    return filterValue.Value.Contains(MPPFile.RtfToText(task != null ? task.ToString() : null),
                        new MppFieldComparer());
                }

                // A null field value never matches, because the comparer treats null as unequal to
                // everything, including null.
                if (!filterValue.Value.Contains(MPPFields.GetTaskPropertyValue(filterValue.Key, (taskOrResource as Task)),
                    new MppFieldComparer()))
                {
                    return false;
                }
            }
            if (taskOrResource is Resource && !(filterValue.Value.Contains(MPPFields.GetResourcePropertyValue(filterValue.Key, (taskOrResource as Resource)),
                    new MppFieldComparer())))
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Class that implements the comparison by string of MPPField objects.
    /// </summary>
    public class MppFieldComparer : IEqualityComparer<Object>
    {
        // Objects are equal if their string forms match, ignoring case.
        public bool Equals(Object x, Object y)
        {
            //Check whether any of the compared objects is null. 
            if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                return false;

            //Check whether the string forms are equal. 
            return x.ToString().ToLower() == y.ToString().ToLower();
        }

        /// <summary>
        /// This uses the object's own hash, so values that are equal here can have different hash
        /// codes. The comparer only suits Contains on a list, which calls Equals alone.
        /// </summary>
        public int GetHashCode(Object obj)
        {
            return (obj.GetHashCode());
        }
    }

}
