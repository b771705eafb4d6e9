/*
 * Groups a task's start, finish, deadline, baseline and complete-through values as doubles, its
 * split arrays, and three shape Hashtables; deadline and baseline fields are internal.
 */
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
    public struct TaskMetrics {
        public double Start;
        public double Finish;
        internal double Deadline;
        internal double BaselineStart;
        internal double BaselineFinish;
        public double CompleteThrough;
        public double[] Splits;
        internal double[] BaselineSplits;
        public Hashtable ShapeStart;
        public Hashtable ShapeMiddle;
        public Hashtable ShapeFinish;

    }
}
