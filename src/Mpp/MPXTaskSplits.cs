using ValdeTra.Support.Collections;
using System;
using System.Linq;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// This struct represents a single task split as read from a MSP Manually Scheduled task that is interrupted (split or broken up)
    /// </summary>
    public struct MPXTaskSplit
    {
        /// <summary>
        /// Struct equality compares TaskId, Start and Finish, so two splits are duplicates only
        /// when all three match.
        /// </summary>
        public int TaskId;
        public readonly DateTime Start;
        public readonly DateTime Finish;

        //Constructor for our struct
        internal MPXTaskSplit(int taskId, DateTime StartDate, DateTime FinishDate)
        {
            this.TaskId = taskId;
            this.Start = StartDate;         //From Date
            this.Finish = FinishDate;       //To Date
        }
    }

    /// <summary>
    /// This class represents a collection of all task splits as read from a MSP Manually Scheduled task that is interrupted (split or broken up)
    /// We can have more than one MPXTaskSplit in this collection since a task could be broken up into many parts.
    /// </summary>
    public class MPXTaskSplits : ArrayList
    {
        public MPXTaskSplits() { }

        /// <summary>
        /// A typed read-only view over ArrayList. An element that is not an MPXTaskSplit throws
        /// InvalidCastException here.
        /// </summary>
        public MPXTaskSplit this[int index]
        {
            get { return (MPXTaskSplit)base[index]; }
        }

        /// <summary>
        /// A duplicate is not added again; its existing index is returned instead. The (object)
        /// cast selects ArrayList.Add, and without it the call would bind back to this method and
        /// recurse.
        /// </summary>
        internal int Add(MPXTaskSplit taskSplit)
        {
            //We do not want to add duplicates in our collection
            if (!this.Contains(taskSplit))
                return (this.Add((object)taskSplit));

            return (this.IndexOf(taskSplit));
        }

        /// <summary>
        /// Returns a new collection holding every split whose TaskId equals uid, in original order,
        /// or an empty collection if none match. Any failure is rethrown as a plain Exception
        /// prefixed with this method's name.
        /// </summary>
        public MPXTaskSplits SelectByUniqueID(int uid)
        {
            try
            {
                MPXTaskSplits taskSplits = new MPXTaskSplits();
                foreach (MPXTaskSplit taskSplit in this)
                {
                    if (taskSplit.TaskId == uid)
                        taskSplits.Add((object)taskSplit);
                }

                return taskSplits;
            }
            catch (Exception ex)
            {
                throw new Exception("MPXTaskSplits.SelectByUniqueID: " + ex.Message);
            }
        }
    }
}
