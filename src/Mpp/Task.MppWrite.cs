/*
 * Writes one Task into the TBkndTask entries of its parent file, whose names are Fixed2Data,
 * Fixed2Meta, Var2Data and VarMeta. Each Add method reads the current entry with
 * ParentFile.GetDocumentEntry. It builds the task's bytes from a cloned template in
 * ParentFile.Items, or from encodings of single fields, and passes the result back through
 * SetDocumentEntry. The Set methods fill a byte array supplied by the caller. The Fixed2 methods
 * write nothing for UniqueID 0. The Var methods write nothing for a null task, and for UniqueID 0
 * they cut the existing entry down to its header before adding fields.
 */
using System;
using ValdeTra.Mpp;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp {
    public partial class Task : ValdeTra.Support.Collections.ICloneable {


        /// <summary>
        /// Sets or clears bits in a flag block that the caller supplies, one (offset, mask) pair
        /// per call. Bits that no call touches keep the value the array already had. There are
        /// three outcomes: a null task, a subproject, or an ordinary task. In the ordinary branch,
        /// later steps deliberately override earlier ones when they share a bit, so keep the order
        /// of the blocks when editing.
        /// </summary>
        internal void SetMetaFields(byte[] newData)
        {
            // A null task gets only these four changes and returns before the baseline and field
            // flags are applied.
            if (IsNull)
            {                
                MPPUtility.setFlag(newData, 0, 4);
                MPPUtility.removeFlag(newData, 2, 8);
                // Zeroes bytes 8 through 23. The setFlag at offset 8 that follows must stay after
                // this clear, or the clear would erase it.
                Array.Clear(newData, 8, 16);
                MPPUtility.setFlag(newData, 8, 8);
                return;
            }
            
            // Runs for subprojects and ordinary tasks alike. In the ordinary branch, the
            // manual-empty step and the split step below can clear bit 4 at offset 17 again.
            if (hasBaseline)
            {
                MPPUtility.setFlag(newData, 17, 4);
                MPPUtility.setFlag(newData, 21, 31);
                MPPUtility.setFlag(newData, 27, 16);
            }
            
            // A subproject takes a fixed set of bits. Its text, flag, number, date, cost, notes
            // and task-mode values are never examined.
            if (IsSubproject)
            {
                MPPUtility.setFlag(newData, 2, 4);
                MPPUtility.removeFlag(newData, 9, 64);
                MPPUtility.setFlag(newData, 10, 2);
                MPPUtility.setFlag(newData, 12, 4);
                MPPUtility.setFlag(newData, 12, 8);
                MPPUtility.setFlag(newData, 13, 4);
                MPPUtility.setFlag(newData, TASK_RTF_NOTES, 2);
                MPPUtility.setFlag(newData, 16, 16);
                MPPUtility.setFlag(newData, 18, 32);
                MPPUtility.setFlag(newData, 19, 64);
                MPPUtility.setFlag(newData, 19, 128);
                MPPUtility.setFlag(newData, 20, 1);
                MPPUtility.setFlag(newData, 26, 128);
                MPPUtility.removeFlag(newData, 10, 2);
                // This is the same pair of hyperlink bits that the ordinary branch sets. It is
                // tested with IsNullOrEmpty, so both a null and an empty href leave the bits
                // clear.
                if (!string.IsNullOrEmpty(m_HyperlinkHref))
                {
                    MPPUtility.setFlag(newData, TASK_RTF_NOTES, 32);
                    MPPUtility.setFlag(newData, 44, 4);
                }
            }
            else
            {
                if (hasAssignment)
                {
                    // A mask of 144 sets two bits at once, 16 and 128.
                    MPPUtility.setFlag(newData, 16, 144);
                    MPPUtility.setFlag(newData, 17, 4);
                }

                // Recurring is checked only inside this block, so a recurring task that is not a
                // summary gets none of the recurring bits.
                if (Summary.Bool)
                {
                    MPPUtility.setFlag(newData, 18, 16);
                    MPPUtility.setFlag(newData, 12, 8);
                    MPPUtility.setFlag(newData, 26, 128);
                    // A manually scheduled task that is not unscheduled loses this bit again in
                    // the task-mode step near the end.
                    MPPUtility.setFlag(newData, 2, 1);

                    if (Recurring.Bool)
                    {
                        MPPUtility.setFlag(newData, 18, 32);
                        MPPUtility.setFlag(newData, 13, 2);
                        MPPUtility.setFlag(newData, 14, 128);
                    }
                }
                else if (HasACollapsedParent)
                {
                    // This applies only to tasks that are not summaries and that have a collapsed
                    // parent.
                    MPPUtility.removeFlag(newData, TASK_RTF_NOTES, 1);
                }

                if (Collapsed)
                {
                    MPPUtility.setFlag(newData, TASK_RTF_NOTES, 2);
                }

                if (Milestone.Bool)
                {
                    MPPUtility.setFlag(newData, 10, 2);
                }

                if (HideBar.Bool)
                {
                    MPPUtility.setFlag(newData, 12, 128);
                }

                if (Rollup.Bool)
                {
                    MPPUtility.setFlag(newData, 12, 4);
                }

                if (!Critical.Bool)
                {
                    // Clears the bit for tasks that are not critical. An unscheduled manual task
                    // has the same bit cleared again later, whatever Critical says.
                    MPPUtility.removeFlag(newData, 9, 64);
                }

                if (IgnoreResourceCalendar.Bool)
                {
                    MPPUtility.setFlag(newData, 17, 32);
                }

                if (HasCustomWBS)
                {
                    MPPUtility.setFlag(newData, 20, 32);
                }
                
                // Each Text field is compared with string.Empty, so only an empty string leaves
                // its bit clear and a null value counts as set. Text1 to Text10 use offsets 21 to
                // 24, and Text11 to Text30 use offsets 36 to 38.
                if (Text1 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 21, 32);
                }

                if (Text2 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 22, 1);
                }

                if (Text3 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 22, 8);
                }

                if (Text4 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 22, 64);
                }

                if (Text5 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 23, 2);
                }

                if (Text6 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 23, 16);
                }

                if (Text7 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 23, 32);
                }

                if (Text8 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 23, 64);
                }

                if (Text9 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 23, 128);
                }

                if (Text10 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 24, 1);
                }

                if (Text11 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 4);
                }

                if (Text12 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 8);
                }

                if (Text13 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 16);
                }

                if (Text14 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 32);
                }

                if (Text15 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 64);
                }

                if (Text16 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 36, 128);
                }

                if (Text17 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 1);
                }

                if (Text18 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 2);
                }

                if (Text19 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 4);
                }

                if (Text20 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 8);
                }

                if (Text21 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 16);
                }

                if (Text22 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 32);
                }

                if (Text23 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 64);
                }

                if (Text24 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 37, 128);
                }

                if (Text25 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 1);
                }

                if (Text26 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 2);
                }

                if (Text27 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 4);
                }

                if (Text28 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 8);
                }

                if (Text29 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 16);
                }

                if (Text30 != string.Empty)
                {
                    MPPUtility.setFlag(newData, 38, 32);
                }

                // Flag1 to Flag10 use bits at offsets 24 and 25, and Flag11 to Flag20 continue at
                // offsets 33 and 34.
                if (Flag1.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 2);
                }

                if (Flag2.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 4);
                }

                if (Flag3.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 8);
                }

                if (Flag4.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 16);
                }

                if (Flag5.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 32);
                }

                if (Flag6.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 64);
                }

                if (Flag7.Bool)
                {
                    MPPUtility.setFlag(newData, 24, 128);
                }

                if (Flag8.Bool)
                {
                    MPPUtility.setFlag(newData, 25, 1);
                }

                if (Flag9.Bool)
                {
                    MPPUtility.setFlag(newData, 25, 2);
                }

                if (Flag10.Bool)
                {
                    MPPUtility.setFlag(newData, 25, 4);
                }

                if (Flag11.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 2);
                }

                if (Flag12.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 4);
                }

                if (Flag13.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 8);
                }

                if (Flag14.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 16);
                }

                if (Flag15.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 32);
                }

                if (Flag16.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 64);
                }

                if (Flag17.Bool)
                {
                    MPPUtility.setFlag(newData, 33, 128);
                }

                if (Flag18.Bool)
                {
                    MPPUtility.setFlag(newData, 34, 1);
                }

                if (Flag19.Bool)
                {
                    MPPUtility.setFlag(newData, 34, 2);
                }

                if (Flag20.Bool)
                {
                    MPPUtility.setFlag(newData, 34, 4);
                }

                // A number counts as present when it is not zero. Decimal equality ignores scale,
                // so 0m, 0.0m and 0.00m all leave the bit clear.
                if (Number1.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 25, 8);
                }

                if (Number2.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 25, 16);
                }

                if (Number3.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 25, 32);
                }

                if (Number4.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 25, 64);
                }

                if (Number5.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 25, 128);
                }

                if (Number6.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 34, 8);
                }

                if (Number7.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 34, 16);
                }

                if (Number8.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 34, 32);
                }

                if (Number9.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 34, 64);
                }

                if (Number10.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 34, 128);
                }

                if (Number11.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 1);
                }

                if (Number12.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 2);
                }

                if (Number13.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 4);
                }

                if (Number14.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 8);
                }

                if (Number15.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 16);
                }

                if (Number16.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 32);
                }

                if (Number17.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 64);
                }

                if (Number18.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 35, 128);
                }

                if (Number19.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 36, 1);
                }

                if (Number20.Number != 0.0m)
                {
                    MPPUtility.setFlag(newData, 36, 3);
                }

                // DateTime.MinValue serves as "no date" for all the Date, Start and Finish fields
                // below.
                if (Date1.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 29, 64);
                }

                if (Date2.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 29, 128);
                }

                if (Date3.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 1);
                }

                if (Date4.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 2);
                }

                if (Date5.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 4);
                }

                if (Date6.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 8);
                }

                if (Date7.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 16);
                }

                if (Date8.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 32);
                }

                if (Date9.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 64);
                }

                if (Date10.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 30, 128);
                }

                // Start and Finish fields take turns in the layout. Start1 uses 21/64 and Finish1
                // uses 21/128, then Start2 uses 22/2 and Finish2 uses 22/4, and so on.
                if (Start1.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 21, 64);
                }

                if (Start2.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 22, 2);
                }

                if (Start3.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 22, 16);
                }

                if (Start4.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 22, 128);
                }

                if (Start5.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 23, 4);
                }

                if (Start6.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 31, 128);
                }

                if (Start7.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 2);
                }

                if (Start8.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 8);
                }

                if (Start9.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 32);
                }

                if (Start10.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 128);
                }

                if (Finish1.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 21, 128);
                }

                if (Finish2.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 22, 4);
                }

                if (Finish3.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 22, 32);
                }

                if (Finish4.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 23, 1);
                }

                if (Finish5.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 23, 8);
                }

                if (Finish6.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 1);
                }

                if (Finish7.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 4);
                }

                if (Finish8.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 16);
                }

                if (Finish9.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 32, 64);
                }

                if (Finish10.Date != DateTime.MinValue)
                {
                    MPPUtility.setFlag(newData, 33, 1);
                }

                // Costs are tested against zero in the same way as the Number fields.
                if (Cost1.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 26, 8);
                }

                if (Cost2.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 26, 16);
                }

                if (Cost3.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 26, 32);
                }

                if (Cost4.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 28, 128);
                }

                if (Cost5.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 1);
                }

                if (Cost6.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 2);
                }

                if (Cost7.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 4);
                }

                if (Cost8.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 8);
                }

                if (Cost9.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 16);
                }

                if (Cost10.Cost != 0.0m)
                {
                    MPPUtility.setFlag(newData, 29, 32);
                }

                // Contact follows the same rule as the Text fields: a null value counts as
                // present.
                if (Contact != string.Empty)
                {
                    MPPUtility.setFlag(newData, 20, 64);
                }

                // Every task that is neither null nor a subproject gets these twenty bits, set as
                // ten pairs, no matter what its field values are.
                MPPUtility.setFlag(newData, 26, 1);
                MPPUtility.setFlag(newData, 27, 32);
                MPPUtility.setFlag(newData, 26, 2);
                MPPUtility.setFlag(newData, 27, 64);
                MPPUtility.setFlag(newData, 26, 4);
                MPPUtility.setFlag(newData, 27, 128);
                MPPUtility.setFlag(newData, 31, 1);
                MPPUtility.setFlag(newData, 38, 64);
                MPPUtility.setFlag(newData, 31, 2);
                MPPUtility.setFlag(newData, 38, 128);
                MPPUtility.setFlag(newData, 31, 4);
                MPPUtility.setFlag(newData, 39, 1);
                MPPUtility.setFlag(newData, 31, 8);
                MPPUtility.setFlag(newData, 39, 2);
                MPPUtility.setFlag(newData, 31, 16);
                MPPUtility.setFlag(newData, 39, 4);
                MPPUtility.setFlag(newData, 31, 32);
                MPPUtility.setFlag(newData, 39, 8);
                MPPUtility.setFlag(newData, 31, 64);
                MPPUtility.setFlag(newData, 39, 16);

                // The hyperlink test reads the m_HyperlinkHref field directly, and it treats null
                // as absent, unlike the Text fields.
                if (!string.IsNullOrEmpty(m_HyperlinkHref))
                {
                    MPPUtility.setFlag(newData, TASK_RTF_NOTES, 32);
                    MPPUtility.setFlag(newData, 44, 4);
                }

                // Notes set one bit at offset 14 and a second bit at offset 44, the same byte the
                // hyperlink uses, but with mask 2 instead of 4.
                if (!string.IsNullOrEmpty(m_Notes))
                {
                    MPPUtility.setFlag(newData, 14, 16);
                    MPPUtility.setFlag(newData, 44, 2);
                }

                // This step comes after the Critical and Summary steps so that its clears take
                // precedence over them.
                if (TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED)
                {
                    if (IsUnscheduled)
                    {
                        MPPUtility.removeFlag(newData, 9, 64);
                        // An unscheduled manual task has its critical bit cleared and bit 2 set at
                        // offset 2.
                        MPPUtility.setFlag(newData, 2, 2);

                        if (IsEmpty)
                        {
                            // An empty unscheduled task also sets bit 1 at offset 2 and clears
                            // 17/4. This undoes what the baseline or assignment steps may have
                            // set.
                            MPPUtility.setFlag(newData, 2, 1);
                            MPPUtility.removeFlag(newData, 17, 4);
                        }
                    }
                    else
                    {
                        // A scheduled manual task clears bit 1 at offset 2, which removes the bit
                        // a summary task set earlier.
                        MPPUtility.removeFlag(newData, 2, 1);
                    }
                }

                // Runs last. A split always ends with 17/4 clear and 18/32 set, whatever baseline,
                // assignment or recurrence set before.
                if (hasSplit)
                {
                    MPPUtility.removeFlag(newData, 17, 4);
                    MPPUtility.setFlag(newData, 18, 32);
                }
            }
        }

        /// <summary>
        /// Builds the task's Fixed2Data record. It clones the template, takes two identifiers from
        /// the existing entry's metadata, fills the record with SetFixed2Fields, and writes both
        /// the metadata and the record back.
        /// </summary>
        internal void AddTaskFixed2Data()
        {   
            // A task with UniqueID 0 leaves Fixed2Data unchanged.
            if (UniqueID == 0)
            {
                return;
            }

            string mainDirectoryName = "TBkndTask";
            string documentName = "Fixed2Data";

            byte[] currentMetaData = ParentFile.GetDocumentEntry(1, mainDirectoryName, documentName);
            // Cloning a byte array copies its bytes, so the template in Items stays unchanged for
            // the next task.
            byte[] newData = (byte[]) ParentFile.Items["Task_" + documentName].Clone();

            var itemSize = newData.Length;
            // The index written into the record is m_ID + 1, not the UniqueID. For example, a task
            // with ID 5 stores 6 through setDouble at offset 16.
            var newUniqueID = m_ID + 1;
            // The long value at 192 and the int value at 200 of the existing metadata are each
            // written twice into the record, at offsets 0/8 and 24/32.
            var currentLongID = MPPUtility.getLong(currentMetaData, 192);
            var currentShortID = MPPUtility.getInt(currentMetaData, 200);
            // The metadata array is changed in place before it is handed back with the new record.
            MPPUtility.setInt(currentMetaData, 234, 64);

            SetFixed2Fields(newData, currentLongID, currentShortID, newUniqueID);

            ParentFile.SetDocumentEntry(1, mainDirectoryName, documentName, currentMetaData, newData);
        }

        /// <summary>
        /// Fills a Fixed2Data record. The order matters: the GUID copy and the parent GUID or zero
        /// fill run last, so they decide bytes 0 to 15 and 24 to 39.
        /// </summary>
        internal void SetFixed2Fields(byte[] newData, long longID, int shortID, int index)
        {
            if (IsNull)
            {
                // A null task gets an all-zero record.
                Array.Clear(newData, 0, newData.Length);
                return;
            }
            MPPUtility.ShortAdd(newData, 3, m_UniqueID);
            MPPUtility.setLong(newData, 0, longID);
            MPPUtility.setInt(newData, 8, shortID);
            MPPUtility.setDouble(newData, 16, index);
            MPPUtility.setLong(newData, 24, longID);
            MPPUtility.setInt(newData, 32, shortID);
            if (m_parent != null)
            {
                MPPUtility.ShortAdd(newData, 27, m_parent.UniqueID);
            }

            if(m_Summary.Bool)
            {
                // A summary task stores -1 at offset 46, and at offset 42 it stores 0 if manual or
                // 64 if automatic. A task that is not a summary stores 1 at offset 42.
                MPPUtility.setInt(newData, 46, -1);
                MPPUtility.setInt(newData, 42, IsManual ? 0 : 64);
            }
            else
            {
                MPPUtility.setInt(newData, 42, 1);
            }

            if (IsManual)
            {
                // Only manual tasks store explicit start, finish and duration here. The same
                // m_Duration is written both as a duration at 58 and as units at 62.
                MPPUtility.setDate(newData, 50, (DateTime) m_Start);
                MPPUtility.setDate(newData, 54, (DateTime) m_Finish);
                MPPUtility.setDuration(newData, 58, m_Duration);
                MPPUtility.setUnits(newData, 62, m_Duration);
            }
            
            // Copies all 16 GUID bytes over offsets 0 to 15.
            MPPUtility.SetBytes(newData, 0, GUID.ToByteArray(), 0, 16);

            // This checks ParentTask, while the write at offset 27 above checked m_parent. With no
            // ParentTask, bytes 24 to 39 are zeroed and the method returns.
            if (ParentTask == null)
            {
                for (int i = 0; i < 16; i++)
                {
                    MPPUtility.setByte(newData, 24 + i, 0);
                }
                return;
            }
            MPPUtility.SetBytes(newData, 24, ParentTask.GUID.ToByteArray(), 0, 16);
        }

        /// <summary>
        /// Builds the task's Fixed2Meta item from the cloned template. It derives the item's index
        /// from the size of the existing entry, updates header counters, and writes both back.
        /// </summary>
        internal void AddTaskFixed2Meta()
        {
            if (UniqueID == 0)
            {
                return;
            }

            string mainDirectoryName = "TBkndTask";
            string documentName = "Fixed2Meta";
            int headerSize = 295;

            byte[] currentMetaData = ParentFile.GetDocumentEntry(1, mainDirectoryName, documentName);
            byte[] newData = (byte[]) ParentFile.Items["Task_" + documentName].Clone();

            var itemSize = newData.Length;
            // The index comes from how many template-sized items follow the 295-byte header, minus
            // one. For example, with 100-byte items and a 595-byte entry, (595 - 295) / 100 - 1 =
            // 2. Integer division drops any remainder, and a zero-length template throws
            // DivideByZeroException.
            var newItemIndex = ((currentMetaData.Length - headerSize) / itemSize) - 1;

            // Adds 1 to the int at offset 8 and 64 to the int at offset 12 of the existing
            // metadata, then sets byte 387.
            MPPUtility.IntAdd(currentMetaData, 8, 1);
            MPPUtility.IntAdd(currentMetaData, 12, 64);
            MPPUtility.setByte(currentMetaData, 387, 8);

            SetMeta2Fields(newData, newItemIndex);

            ParentFile.SetDocumentEntry(1, mainDirectoryName, documentName, currentMetaData, newData);
        }

        /// <summary>
        /// Fills a Fixed2Meta item from the task's summary, task mode, placeholder and Agile state.
        /// </summary>
        internal void SetMeta2Fields(byte[] newData, int index)
        {
            // Runs before the null check, so even a null task's item is shifted by index * 64. For
            // example, index 2 adds 128 to the int at offset 4.
            MPPUtility.IntAdd(newData, 4, index * 64);

            if (IsNull)
            {
                // A null task only has its short at offset 8 zeroed.
                MPPUtility.setShort(newData, 8, 0);
                return;
            }

            if (Summary.Bool)
            {
                MPPUtility.setFlag(newData, 92, 8);
            }

            if (TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED)
            {
                // Manual mode sets 8/128 and clears the summary bit set just above, so a manual
                // summary ends without it.
                MPPUtility.setFlag(newData, 8, 128);
                MPPUtility.removeFlag(newData, 92, 8);
                // Mask 14 clears bits 2, 4 and 8 at offset 87. The three checks below then set
                // back only the placeholders that apply, so those bits match exactly.
                MPPUtility.removeFlag(newData, 87, 14);

                if (PlaceholderStart)
                {
                    MPPUtility.setFlag(newData, 87, 2);
                }

                if (PlaceholderFinish)
                {
                    MPPUtility.setFlag(newData, 87, 4);
                }

                if (PlaceholderDuration)
                {
                    MPPUtility.setFlag(newData, 87, 8);
                }
            }

            if (Agile.Bool)
            {
                // The Agile bit is always written one way or the other, so the template's value
                // never survives.
                MPPUtility.setFlag(newData, 9, 64);
            }
            else
            {
                MPPUtility.removeFlag(newData, 9, 64);
            }
            // 240 covers bits 16 through 128, so bit 8 at offset 92, the summary bit, keeps the
            // value decided above.
            MPPUtility.setFlag(newData, 92, 240);
        }

        /// <summary>
        /// Writes the task's variable-length field data. Each field listed in varFields is encoded
        /// into newData, and the result goes back with the entry's header or the whole current
        /// entry.
        /// </summary>
        internal void AddTaskVar2Data()
        {
            if (IsNull)
            {
                return;
            }


            string mainDirectoryName = "TBkndTask";
            string documentName = "Var2Data";
            int headerSize = 82;

            byte[] current = ParentFile.GetDocumentEntry(1, mainDirectoryName, documentName);
            byte[] newData = new byte[] { };

            byte[] output;
            if (UniqueID == 0)
            {
                // For UniqueID 0, only the first 82 bytes of the existing entry are kept. 82 is
                // also the value AddTaskVarMeta stores at offset 20 in the same case.
                output = new byte[headerSize];
                Array.Copy(current, output, headerSize);
            }
            else
            {
                // No copy is made here. output refers to the same array that GetDocumentEntry
                // returned.
                output = current;
            }

            // newData starts empty and grows through SetVarField. Fields whose encoding is empty
            // add nothing.
            foreach (var fieldId in varFields)
            {
                SetVarField(fieldId, ref newData);
            }

            ParentFile.SetDocumentEntry(1, mainDirectoryName, documentName, output, newData);

        }

        /// <summary>
        /// Writes the task's variable-field metadata by running SetVarMetaField over the same
        /// varFields collection that AddTaskVar2Data uses. Changing one list of fields affects both
        /// entries.
        /// </summary>
        internal void AddTaskVarMeta()
        {
            if (IsNull)
            {
                return;
            }


            string mainDirectoryName = "TBkndTask";
            string documentName = "VarMeta";
            var headerSize = 24;

            byte[] currentMetaData = ParentFile.GetDocumentEntry(1, mainDirectoryName, documentName);


            if (UniqueID == 0)
            {
                // For UniqueID 0 only the 24-byte header is kept: the template's entries (those of
                // its summary task) are dropped, as Var2Data drops their data below.
                byte[] newOne = new byte[headerSize];

                Array.Copy(currentMetaData, newOne, headerSize);

                // Zeroes the int at offset 8 and sets offset 20 to 82, the same header size that
                // AddTaskVar2Data keeps for UniqueID 0.
                MPPUtility.setInt(newOne, 8, 0);
                MPPUtility.setInt(newOne, 20, 82);

                currentMetaData = newOne;
            }

            foreach (var fieldId in varFields)
            {
                SetVarMetaField(fieldId, ref currentMetaData);
            }

            // This overload passes only the metadata. Unlike the other Add methods, it has no
            // separate data part.
            ParentFile.SetDocumentEntry(1, mainDirectoryName, documentName, currentMetaData);
            
        }

        /// <summary>
        /// Writes a single fixed field into data at an offset chosen by fieldId. Field ids without
        /// a case leave data untouched. Cases that skip on DateTime.MinValue or a null calendar
        /// also leave whatever bytes were already there.
        /// </summary>
        internal void SetFixedField(int fieldId, byte[] data)
        {
            switch (fieldId)
            {
                case 0:
                    MPPUtility.setWork(data, 8, m_Work);
                    return;
                case 2:
                    MPPUtility.setWork(data, 16, m_ActualWork);
                    return;
                case 4:
                    MPPUtility.setWork(data, 24, m_RemainingWork);
                    return;
                case 5:
                    MPPUtility.setCost(data, 32, m_Cost);
                    return;
                case 7:
                    MPPUtility.setCost(data, 40, m_ActualCost);
                    return;
                case 8:
                    MPPUtility.setCost(data, 48, m_FixedCost);
                    return;
                case 10:
                    MPPUtility.setCost(data, 56, m_RemainingCost);
                    return;
                case 17:
                    // The constraint type is skipped only when it is neither as-soon-as-possible
                    // nor as-late-as-possible and there is no constraint date. Every other
                    // combination writes the type.
                    if (m_ConstraintType.Type != ConstraintTypeEnum.AS_SOON_AS_POSSIBLE
                        && m_ConstraintType.Type != ConstraintTypeEnum.AS_LATE_AS_POSSIBLE
                        && m_ConstraintDate.Date == DateTime.MinValue)
                    {
                        return;
                    }
                    MPPUtility.setShort(data, 64, (short) m_ConstraintType.Type);
                    return;
                case 18:
                    if (m_ConstraintDate.Date != DateTime.MinValue)
                    {
                        MPPUtility.setDate(data, 66, m_ConstraintDate.Date);
                    }
                    return;
                case 22:
                    // Total slack is written to two places, offsets 186 and 190.
                    MPPUtility.setDuration(data, 186, m_TotalSlack);
                    MPPUtility.setDuration(data, 190, m_TotalSlack);
                    return;
                case 23:
                    // The task ID goes at offset 0 and the UniqueID at offset 4 (case 86). The
                    // parent's UniqueID goes at 142.
                    MPPUtility.setInt(data, 0, m_ID);
                    return;
                case 25:
                    MPPUtility.setShort(data, 78, (short) m_Priority);
                    return;
                case 28:
                    MPPUtility.setDuration(data, 80, m_ActualDuration);
                    return;
                case 29:
                    MPPUtility.setDuration(data, 84, m_Duration);
                    // Duration is written twice, as a duration at 84 and as units at 164.
                    MPPUtility.setUnits(data, 164, m_Duration);
                    return;
                case 31:
                    MPPUtility.setDuration(data, 88, m_RemainingDuration);
                    return;
                case 32:
                    MPPUtility.setPercent(data, 92, m_PercentComplete);
                    return;
                case 33:
                    MPPUtility.setPercent(data, 94, m_PercentWorkComplete);
                    return;
                case 35:
                    // A manual task stores its scheduled start and finish here, and an automatic
                    // task stores its actual start and finish fields.
                    MPPUtility.setDate(data, 96, (DateTime) (IsManual ? m_ScheduledStart : m_Start));
                    return;
                case 36:
                    MPPUtility.setDate(data, 100, IsManual ? m_ScheduledFinish.Date : m_Finish.Date);
                    return;
                case 37:
                    MPPUtility.setDate(data, 104, m_EarlyStart.Date);
                    return;
                case 38:
                    MPPUtility.setDate(data, 108, m_EarlyFinish.Date);
                    return;
                case 39:
                    MPPUtility.setDate(data, 112, m_LateStart.Date);
                    return;
                case 40:
                    MPPUtility.setDate(data, 116, m_LateFinish.Date);
                    return;
                case 41:
                    if (m_ActualStart.Date != DateTime.MinValue)
                    {
                        MPPUtility.setDate(data, 120, m_ActualStart.Date);
                    }
                    return;
                case 42:
                    if (m_ActualFinish.Date != DateTime.MinValue)
                    {
                        // The constant TASK_SUBPROJECT is used as the byte offset for the actual
                        // finish date.
                        MPPUtility.setDate(data, TASK_SUBPROJECT, m_ActualFinish.Date);
                    }
                    return;
                case 85:
                    MPPUtility.setShort(data, 172, (short) m_OutlineLevel);
                    return;
                case 86:
                    MPPUtility.setInt(data, 4, m_UniqueID);
                    return;
                case 92:
                    // Byte 169 becomes 32 for a summary task and 0 otherwise, replacing the whole
                    // byte.
                    MPPUtility.setByte(data, 169, (byte) (m_Summary.Bool ? 32 : 0));
                    return;
                case 93:
                    MPPUtility.setDate(data, 128, m_Created.Date);
                    return;
                case 99:
                    if (m_Resume.Date != DateTime.MinValue)
                    {
                        MPPUtility.setDate(data, 132, m_Resume.Date);
                    }
                    return;
                case 100:
                    if (m_Stop.Date != DateTime.MinValue)
                    {
                        MPPUtility.setDate(data, 136, m_Stop.Date);
                    }
                    return;
                case 128:
                    MPPUtility.setShort(data, 140, (short) m_Type.TaskType);
                    return;
                case 402:
                    if (m_TaskCalendar != null)
                    {
                        MPPUtility.setInt(data, 178, m_TaskCalendar.UniqueID);
                    }
                    return;
                case 437:
                    if (m_Deadline.Date != DateTime.MinValue)
                    {
                        MPPUtility.setDate(data, 182, m_Deadline.Date);
                    }
                    return;
                case TASK_PARENT:
                {
                    // With no parent, -1 is stored.
                    int parentUniqueID = (m_parent != null) ? m_parent.UniqueID : -1;
                    MPPUtility.setInt(data, 142, parentUniqueID);
                    return;
                }
                default:
                    return;
            }
        }

        /// <summary>
        /// Returns the encoded bytes for one variable field. SetVarField treats an empty result as
        /// "nothing to write".
        /// </summary>
        internal byte[] getData(int fieldId)
        {
            // Only a manually scheduled task asks for date encoding, and only for field ids 1285,
            // 1286 and 1287. For all other tasks and fields, forceDate is false.
            bool forceDate = (TaskMode.TaskMode == MPPTaskModeEnum.MANUALLY_SCHEDULED) && ((fieldId == 1287) || (fieldId == 1285) || (fieldId == 1286));

            object value;
            // Field 16 reads CustomWBS directly instead of going through the lookup in MPPFields.
            if (fieldId == 16)
            {
                value = CustomWBS;
            }
            else
            {
                value = MPPFields.GetTaskPropertyValue(fieldId, this);
            }

            return ParentFile.getData(value, forceDate);
        }

        /// <summary>
        /// Adds one encoded field to data. data is passed by ref so that addKey can hand back a
        /// different array as the buffer grows.
        /// </summary>
        internal void SetVarField(int fieldId, ref byte[] data)
        {
            byte[] bytes = getData(fieldId);
            // An empty encoding adds nothing, so a field with no value leaves data unchanged.
            if (bytes.Length == 0)
            {
                return;
            }

            addKey(ref data, bytes);
        }
        
    }

}
