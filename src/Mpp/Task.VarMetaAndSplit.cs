/*
 * Extends Task with helpers that append variable-length field values and their index entries to
 * raw byte blocks, plus a Split type for work intervals. addKey appends a length-prefixed value
 * and returns the bytes added. SetVarMetaField appends a 12-byte index entry and advances the
 * block's running offset at 20 by value length plus 4, the amount addKey adds for a value. Split
 * keeps intervals as calendar work time from the task start.
 */
using System;
using ValdeTra.Support.Collections;
using System.Collections.Generic;

namespace ValdeTra.Mpp {
    public partial class Task : ValdeTra.Support.Collections.ICloneable {

        internal void SetVarMetaField(int fieldId, ref byte[] oldData) {
            byte[] data = getData(fieldId);
            // A field with no data adds nothing and leaves the block unchanged.
            if (data.Length == 0) return;
            byte[] fieldData = new byte[12];
            // The entry takes the running offset before it is advanced; the count at 8 and the
            // offset at 20 are updated in place, then the entry is appended by copying into a
            // larger array.
            int offset = MPPUtility.getInt(oldData, 20);
            MPPUtility.setInt(fieldData, 0, m_UniqueID);
            MPPUtility.setInt(fieldData, 4, offset);
            MPPUtility.setShort(fieldData, 10, 2880);
            MPPUtility.IntAdd(oldData, 8, 1);
            MPPUtility.IntAdd(oldData, 20, data.Length + 4);
            MPPUtility.setShort(fieldData, 8, (short)fieldId);
            byte[] newData = new byte[oldData.Length + fieldData.Length];
            Array.Copy(oldData, newData, oldData.Length);
            Array.Copy(fieldData, 0, newData, oldData.Length, fieldData.Length);
            oldData = newData;
        }

        internal int addKey(ref byte[] data, byte[] value) {
            // The value follows a 4-byte length, so a 10-byte value grows data by 14, the returned
            // amount.
            int len = value.Length + 4;
            byte[] newData = new byte[data.Length + len];
            Array.Copy(data, newData, data.Length);
            MPPUtility.setInt(newData, data.Length, value.Length);
            Array.Copy(value, 0, newData, data.Length + 4, value.Length);
            data = newData;
            return len;
        }

        public class Split {
            public System.TimeSpan fromStart;
            public System.TimeSpan toFinish;

            public Split(Task task, DateTime start, DateTime finish) {
                MPXCalendar taskCal = task.GetCalendar();
                if (start != finish) {
                    // Both ends become work time measured by the task's calendar from the task
                    // start.
                    fromStart = taskCal.getTimeSpan((DateTime)task.m_Start, start);
                    toFinish = taskCal.getTimeSpan((DateTime)task.m_Start, finish);
                }
                else {
                    fromStart = taskCal.getTimeSpan((DateTime)task.m_Start, start);
                    // A zero-length split is widened a day at a time until the calendar gives a
                    // finish span that differs from the start span.
                    do {
                        finish = finish.AddDays(1);
                        toFinish = taskCal.getTimeSpan((DateTime)task.m_Start, finish);
                    }
                    while (fromStart == toFinish);
                }
            }

            public Split(TimeSpan start, TimeSpan finish) {
                fromStart = start;
                toFinish = finish;
            }
            
            public TimeSpan Span() {
                return (toFinish - fromStart);
            }

            internal void AddSpan(TimeSpan span) {
                fromStart += span;
                toFinish += span;
            }

            internal bool Overlaps(List<Split> splits) {
                bool res = false;
                foreach (Split split in splits) {
                    // The test is inclusive: splits that only touch, such as 0–8h and 8–16h, count
                    // as overlapping.
                    if (fromStart <= split.toFinish && toFinish >= split.fromStart) {
                        res = true;
                        break;
                    }
                }
                return res;
            }

            internal bool Exists(List<Split> splits, out Split dsp) {
                bool res = false;
                dsp = null;
                foreach (Split split in splits) {
                    // Only an exact start-and-finish match counts; the matching split is returned
                    // through dsp.
                    if (fromStart == split.fromStart && toFinish == split.toFinish) {
                        res = true;
                        dsp = split;
                        break;
                    }
                }
                return res;
            }
        }
    }
}
