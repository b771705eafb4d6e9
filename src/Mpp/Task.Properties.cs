/*
 * Exposes the per-task fields of the Task type as read-write properties. Most getters return a
 * field named after the property with an m_ prefix, and most setters store into it, with no
 * validation or conversion in between. A few members compute a value instead. FinishVariance and
 * StartVariance build a new MPPDurationVariance on every read, from the parent file reference and
 * the current and baseline dates. HasHypelink tests four hyperlink strings for null, and the three
 * Placeholder flags test the matching manual text fields for null. The Summary setter is the one
 * setter with a side effect: it pushes the new summary state into the percent-complete value when
 * one is held.
 */
#region Using Directives

using System;

using ValdeTra.Support.Collections;
#endregion

namespace ValdeTra.Mpp
{
    /// <exclude/>
    public partial class Task : ICloneable
    {

        /// <summary>
        /// Enterprise resource outline codes 7 through 29 are pass-through string slots. The getter
        /// returns exactly what was last stored, and the setter accepts any string, null and empty
        /// included, with no trimming or format check. Nothing in these accessors ties one numbered
        /// slot to another, so writing slot 7 never changes slot 8.
        /// </summary>
        public string EnterpriseResourceOutlineCode7
        {
            get
            {
                return m_EnterpriseResourceOutlineCode7;
            }
            set
            {
                m_EnterpriseResourceOutlineCode7 = value;
            }
        }
        public string EnterpriseResourceOutlineCode8
        {
            get
            {
                return m_EnterpriseResourceOutlineCode8;
            }
            set
            {
                m_EnterpriseResourceOutlineCode8 = value;
            }
        }
        public string EnterpriseResourceOutlineCode9
        {
            get
            {
                return m_EnterpriseResourceOutlineCode9;
            }
            set
            {
                m_EnterpriseResourceOutlineCode9 = value;
            }
        }
        public string EnterpriseResourceOutlineCode10
        {
            get
            {
                return m_EnterpriseResourceOutlineCode10;
            }
            set
            {
                m_EnterpriseResourceOutlineCode10 = value;
            }
        }


        /// <summary>
        /// Null and the empty string stay distinct here. A slot set to "" reads back as "", not
        /// null, so callers that treat both as blank must test for each.
        /// </summary>
        public string EnterpriseResourceOutlineCode11
        {
            get
            {
                return m_EnterpriseResourceOutlineCode11;
            }
            set
            {
                m_EnterpriseResourceOutlineCode11 = value;
            }
        }
        public string EnterpriseResourceOutlineCode12
        {
            get
            {
                return m_EnterpriseResourceOutlineCode12;
            }
            set
            {
                m_EnterpriseResourceOutlineCode12 = value;
            }
        }
        public string EnterpriseResourceOutlineCode13
        {
            get
            {
                return m_EnterpriseResourceOutlineCode13;
            }
            set
            {
                m_EnterpriseResourceOutlineCode13 = value;
            }
        }
        public string EnterpriseResourceOutlineCode14
        {
            get
            {
                return m_EnterpriseResourceOutlineCode14;
            }
            set
            {
                m_EnterpriseResourceOutlineCode14 = value;
            }
        }


        /// <summary>
        /// The setter keeps the reference it is given. Because .NET strings are immutable, sharing
        /// one instance between tasks cannot carry later edits from one task to another.
        /// </summary>
        public string EnterpriseResourceOutlineCode15
        {
            get
            {
                return m_EnterpriseResourceOutlineCode15;
            }
            set
            {
                m_EnterpriseResourceOutlineCode15 = value;
            }
        }
        public string EnterpriseResourceOutlineCode16
        {
            get
            {
                return m_EnterpriseResourceOutlineCode16;
            }
            set
            {
                m_EnterpriseResourceOutlineCode16 = value;
            }
        }
        public string EnterpriseResourceOutlineCode17
        {
            get
            {
                return m_EnterpriseResourceOutlineCode17;
            }
            set
            {
                m_EnterpriseResourceOutlineCode17 = value;
            }
        }
        public string EnterpriseResourceOutlineCode18
        {
            get
            {
                return m_EnterpriseResourceOutlineCode18;
            }
            set
            {
                m_EnterpriseResourceOutlineCode18 = value;
            }
        }


        /// <summary>
        /// No length limit is applied when a value is stored. Any limit a target file format
        /// imposes is not enforced by this accessor.
        /// </summary>
        public string EnterpriseResourceOutlineCode19
        {
            get
            {
                return m_EnterpriseResourceOutlineCode19;
            }
            set
            {
                m_EnterpriseResourceOutlineCode19 = value;
            }
        }
        public string EnterpriseResourceOutlineCode20
        {
            get
            {
                return m_EnterpriseResourceOutlineCode20;
            }
            set
            {
                m_EnterpriseResourceOutlineCode20 = value;
            }
        }
        public string EnterpriseResourceOutlineCode21
        {
            get
            {
                return m_EnterpriseResourceOutlineCode21;
            }
            set
            {
                m_EnterpriseResourceOutlineCode21 = value;
            }
        }
        public string EnterpriseResourceOutlineCode22
        {
            get
            {
                return m_EnterpriseResourceOutlineCode22;
            }
            set
            {
                m_EnterpriseResourceOutlineCode22 = value;
            }
        }


        public string EnterpriseResourceOutlineCode23
        {
            get
            {
                return m_EnterpriseResourceOutlineCode23;
            }
            set
            {
                m_EnterpriseResourceOutlineCode23 = value;
            }
        }
        public string EnterpriseResourceOutlineCode24
        {
            get
            {
                return m_EnterpriseResourceOutlineCode24;
            }
            set
            {
                m_EnterpriseResourceOutlineCode24 = value;
            }
        }
        public string EnterpriseResourceOutlineCode25
        {
            get
            {
                return m_EnterpriseResourceOutlineCode25;
            }
            set
            {
                m_EnterpriseResourceOutlineCode25 = value;
            }
        }
        public string EnterpriseResourceOutlineCode26
        {
            get
            {
                return m_EnterpriseResourceOutlineCode26;
            }
            set
            {
                m_EnterpriseResourceOutlineCode26 = value;
            }
        }


        public string EnterpriseResourceOutlineCode27
        {
            get
            {
                return m_EnterpriseResourceOutlineCode27;
            }
            set
            {
                m_EnterpriseResourceOutlineCode27 = value;
            }
        }
        public string EnterpriseResourceOutlineCode28
        {
            get
            {
                return m_EnterpriseResourceOutlineCode28;
            }
            set
            {
                m_EnterpriseResourceOutlineCode28 = value;
            }
        }
        public string EnterpriseResourceOutlineCode29
        {
            get
            {
                return m_EnterpriseResourceOutlineCode29;
            }
            set
            {
                m_EnterpriseResourceOutlineCode29 = value;
            }
        }
        /// <summary>
        /// Multi-value slots 20 to 29 are typed as object, so the setter takes any value, boxed
        /// value types included, and the getter hands it back as object. A reader must cast to
        /// whatever type was stored. A mismatched cast fails where the value is read, not where it
        /// was assigned.
        /// </summary>
        public object EnterpriseResourceMultiValue20
        {
            get
            {
                return m_EnterpriseResourceMultiValue20;
            }
            set
            {
                m_EnterpriseResourceMultiValue20 = value;
            }
        }
        public object EnterpriseResourceMultiValue21
        {
            get
            {
                return m_EnterpriseResourceMultiValue21;
            }
            set
            {
                m_EnterpriseResourceMultiValue21 = value;
            }
        }
        public object EnterpriseResourceMultiValue22
        {
            get
            {
                return m_EnterpriseResourceMultiValue22;
            }
            set
            {
                m_EnterpriseResourceMultiValue22 = value;
            }
        }
        public object EnterpriseResourceMultiValue23
        {
            get
            {
                return m_EnterpriseResourceMultiValue23;
            }
            set
            {
                m_EnterpriseResourceMultiValue23 = value;
            }
        }
        public object EnterpriseResourceMultiValue24
        {
            get
            {
                return m_EnterpriseResourceMultiValue24;
            }
            set
            {
                m_EnterpriseResourceMultiValue24 = value;
            }
        }


        /// <summary>
        /// As with the lower-numbered multi-value slots, nothing here checks that each slot holds
        /// the same type. Slot 25 may hold a string while slot 26 holds a number.
        /// </summary>
        public object EnterpriseResourceMultiValue25
        {
            get
            {
                return m_EnterpriseResourceMultiValue25;
            }
            set
            {
                m_EnterpriseResourceMultiValue25 = value;
            }
        }
        public object EnterpriseResourceMultiValue26
        {
            get
            {
                return m_EnterpriseResourceMultiValue26;
            }
            set
            {
                m_EnterpriseResourceMultiValue26 = value;
            }
        }
        public object EnterpriseResourceMultiValue27
        {
            get
            {
                return m_EnterpriseResourceMultiValue27;
            }
            set
            {
                m_EnterpriseResourceMultiValue27 = value;
            }
        }
        public object EnterpriseResourceMultiValue28
        {
            get
            {
                return m_EnterpriseResourceMultiValue28;
            }
            set
            {
                m_EnterpriseResourceMultiValue28 = value;
            }
        }
        public object EnterpriseResourceMultiValue29
        {
            get
            {
                return m_EnterpriseResourceMultiValue29;
            }
            set
            {
                m_EnterpriseResourceMultiValue29 = value;
            }
        }
        /// <summary>
        /// The accessor never reads the MPPBool it stores, so whatever state the wrapper carries is
        /// returned unchanged on the next read.
        /// </summary>
        public MPPBool Estimated
        {
            get
            {
                return m_Estimated;
            }
            set
            {
                m_Estimated = value;
            }
        }
        /// <summary>
        /// ExternalTask, ExternalPredecessor and ExternalSuccessor are set independently. Nothing
        /// here keeps them consistent with ExternalProjectPath or the external ID fields, so code
        /// that marks a task as external has to fill those fields itself.
        /// </summary>
        public MPPBool ExternalTask
        {
            get
            {
                return m_ExternalTask;
            }
            set
            {
                m_ExternalTask = value;
            }
        }
        public MPPBool ExternalPredecessor
        {
            get
            {
                return m_ExternalPredecessor;
            }
            set
            {
                m_ExternalPredecessor = value;
            }
        }


        /// <summary>
        /// Each branch of this getter yields the stored value. Null gives null, "" gives "", and
        /// any other string comes back unchanged; for example, a stored "sub.mpp" reads as
        /// "sub.mpp". The setter stores without normalising path separators or checking that the
        /// file exists.
        /// </summary>
        public string ExternalProjectPath
        {
            get
            {
                // An unset path stays null rather than becoming an empty string.
                if (m_ExternalProjectPath == null)
                {
                    return null;
                }
                // An explicitly empty path is kept as empty, distinct from null.
                if (m_ExternalProjectPath == "")
                {
                    return "";
                }
                // Every non-empty path is returned exactly as it was stored.
                return m_ExternalProjectPath;
            }
            set
            {
                m_ExternalProjectPath = value;
            }
        }
        public MPPBool ExternalSuccessor
        {
            get
            {
                return m_ExternalSuccessor;
            }
            set
            {
                m_ExternalSuccessor = value;
            }
        }
        /// <summary>
        /// The external task and project identifiers are plain ints with no range check, so zero
        /// and negative values are stored as given. These accessors never look them up against any
        /// task list.
        /// </summary>
        public int ExternalTask_ID
        {
            get
            {
                return m_ExternalTask_ID;
            }
            set
            {
                m_ExternalTask_ID = value;
            }
        }
        public int ExternalTask_UID
        {
            get
            {
                return m_ExternalTask_UID;
            }
            set
            {
                m_ExternalTask_UID = value;
            }
        }
        public int ExternalProject_ID
        {
            get
            {
                return m_ExternalProject_ID;
            }
            set
            {
                m_ExternalProject_ID = value;
            }
        }


        /// <summary>
        /// FinishVariance reads this field each time it is called, so assigning a new Finish
        /// changes what the next FinishVariance read reports. The setter does no recalculation of
        /// slack, duration or successors.
        /// </summary>
        public MPPDate Finish
        {
            get
            {
                return m_Finish;
            }
            set
            {
                m_Finish = value;
            }
        }
        /// <summary>
        /// FinishSlack is stored, not derived. Setting Finish or LateFinish does not update it, so
        /// the caller keeps these values consistent.
        /// </summary>
        public MPPDuration FinishSlack
        {
            get
            {
                return m_FinishSlack;
            }
            set
            {
                m_FinishSlack = value;
            }
        }
        /// <summary>
        /// Read-only; there is no setter. Each read constructs a new MPPDurationVariance from the
        /// parent file reference, the current Finish and the baseline finish, in that order.
        /// StartVariance passes Start and the baseline start in the same order. Because the object
        /// is built at read time, a value taken before Finish changes keeps the old inputs. Read
        /// the property again after an edit to see the new result.
        /// </summary>
        public MPPDurationVariance FinishVariance
        {
            get
            {
                return new MPPDurationVariance(m_parentfile, m_Finish, m_BaselineFinish);
            }
        }
        /// <summary>
        /// The numbered dates Finish1 to Finish10 are independent slots. None of them feeds Finish,
        /// FinishVariance or any other derived member here, so writing one affects only its own
        /// read.
        /// </summary>
        public MPPDate Finish1
        {
            get
            {
                return m_Finish1;
            }
            set
            {
                m_Finish1 = value;
            }
        }
        public MPPDate Finish2
        {
            get
            {
                return m_Finish2;
            }
            set
            {
                m_Finish2 = value;
            }
        }
        public MPPDate Finish3
        {
            get
            {
                return m_Finish3;
            }
            set
            {
                m_Finish3 = value;
            }
        }
        public MPPDate Finish4
        {
            get
            {
                return m_Finish4;
            }
            set
            {
                m_Finish4 = value;
            }
        }
        public MPPDate Finish5
        {
            get
            {
                return m_Finish5;
            }
            set
            {
                m_Finish5 = value;
            }
        }
        public MPPDate Finish6
        {
            get
            {
                return m_Finish6;
            }
            set
            {
                m_Finish6 = value;
            }
        }
        public MPPDate Finish7
        {
            get
            {
                return m_Finish7;
            }
            set
            {
                m_Finish7 = value;
            }
        }
        public MPPDate Finish8
        {
            get
            {
                return m_Finish8;
            }
            set
            {
                m_Finish8 = value;
            }
        }
        public MPPDate Finish9
        {
            get
            {
                return m_Finish9;
            }
            set
            {
                m_Finish9 = value;
            }
        }
        public MPPDate Finish10
        {
            get
            {
                return m_Finish10;
            }
            set
            {
                m_Finish10 = value;
            }
        }
        /// <summary>
        /// FixedCost and FixedCostAccrual are stored separately. Changing the accrual type does not
        /// touch the cost, and neither assignment updates RemainingCost or any other cost field.
        /// </summary>
        public MPPCost FixedCost
        {
            get
            {
                return m_FixedCost;
            }
            set
            {
                m_FixedCost = value;
            }
        }
        public MPPAccrueType FixedCostAccrual
        {
            get
            {
                return m_FixedCostAccrual;
            }
            set
            {
                m_FixedCostAccrual = value;
            }
        }
        /// <summary>
        /// Flag1 to Flag20 are independent MPPBool slots. Setting one never changes another, and
        /// none of them is read by the derived members in this type.
        /// </summary>
        public MPPBool Flag1
        {
            get
            {
                return m_Flag1;
            }
            set
            {
                m_Flag1 = value;
            }
        }
        public MPPBool Flag2
        {
            get
            {
                return m_Flag2;
            }
            set
            {
                m_Flag2 = value;
            }
        }
        public MPPBool Flag3
        {
            get
            {
                return m_Flag3;
            }
            set
            {
                m_Flag3 = value;
            }
        }
        public MPPBool Flag4
        {
            get
            {
                return m_Flag4;
            }
            set
            {
                m_Flag4 = value;
            }
        }
        public MPPBool Flag5
        {
            get
            {
                return m_Flag5;
            }
            set
            {
                m_Flag5 = value;
            }
        }
        public MPPBool Flag6
        {
            get
            {
                return m_Flag6;
            }
            set
            {
                m_Flag6 = value;
            }
        }
        public MPPBool Flag7
        {
            get
            {
                return m_Flag7;
            }
            set
            {
                m_Flag7 = value;
            }
        }
        public MPPBool Flag8
        {
            get
            {
                return m_Flag8;
            }
            set
            {
                m_Flag8 = value;
            }
        }
        public MPPBool Flag9
        {
            get
            {
                return m_Flag9;
            }
            set
            {
                m_Flag9 = value;
            }
        }
        public MPPBool Flag10
        {
            get
            {
                return m_Flag10;
            }
            set
            {
                m_Flag10 = value;
            }
        }
        public MPPBool Flag11
        {
            get
            {
                return m_Flag11;
            }
            set
            {
                m_Flag11 = value;
            }
        }
        public MPPBool Flag12
        {
            get
            {
                return m_Flag12;
            }
            set
            {
                m_Flag12 = value;
            }
        }
        public MPPBool Flag13
        {
            get
            {
                return m_Flag13;
            }
            set
            {
                m_Flag13 = value;
            }
        }
        public MPPBool Flag14
        {
            get
            {
                return m_Flag14;
            }
            set
            {
                m_Flag14 = value;
            }
        }
        public MPPBool Flag15
        {
            get
            {
                return m_Flag15;
            }
            set
            {
                m_Flag15 = value;
            }
        }
        public MPPBool Flag16
        {
            get
            {
                return m_Flag16;
            }
            set
            {
                m_Flag16 = value;
            }
        }
        public MPPBool Flag17
        {
            get
            {
                return m_Flag17;
            }
            set
            {
                m_Flag17 = value;
            }
        }
        public MPPBool Flag18
        {
            get
            {
                return m_Flag18;
            }
            set
            {
                m_Flag18 = value;
            }
        }
        public MPPBool Flag19
        {
            get
            {
                return m_Flag19;
            }
            set
            {
                m_Flag19 = value;
            }
        }
        public MPPBool Flag20
        {
            get
            {
                return m_Flag20;
            }
            set
            {
                m_Flag20 = value;
            }
        }
        /// <summary>
        /// FreeSlack, like FinishSlack, StartSlack and TotalSlack, is stored as assigned. None of
        /// them is recomputed when dates change.
        /// </summary>
        public MPPDuration FreeSlack
        {
            get
            {
                return m_FreeSlack;
            }
            set
            {
                m_FreeSlack = value;
            }
        }
        /// <summary>
        /// GroupBySummary and HideBar are stored flags only. Unlike Summary, setting them has no
        /// side effect on other fields.
        /// </summary>
        public MPPBool GroupBySummary
        {
            get
            {
                return m_GroupBySummary;
            }
            set
            {
                m_GroupBySummary = value;
            }
        }
        public MPPBool HideBar
        {
            get
            {
                return m_HideBar;
            }
            set
            {
                m_HideBar = value;
            }
        }
        /// <summary>
        /// True when at least one of the four hyperlink strings is non-null. Example: with only
        /// HyperlinkHref set, the inner conjunction is false, because one operand fails, so the
        /// result is true. With all four null the conjunction is true and the result is false. Only
        /// null is tested, so an empty string counts as present.
        /// </summary>
        public bool HasHypelink
        {
            get
            {
                // By De Morgan's law this equals "any of the four is not null". The && chain stops
                // at the first non-null field.
                return !(m_Hyperlink == null && m_HyperlinkAddress == null && m_HyperlinkHref == null && m_HyperlinkSubAddress == null);
            }
        }
        /// <summary>
        /// Setting all four hyperlink strings back to null is the only way to make HasHypelink read
        /// false again. Assigning "" to a field keeps it counted as present.
        /// </summary>
        public string Hyperlink
        {
            get
            {
                return m_Hyperlink;
            }
            set
            {
                m_Hyperlink = value;
            }
        }
        public string HyperlinkAddress
        {
            get
            {
                return m_HyperlinkAddress;
            }
            set
            {
                m_HyperlinkAddress = value;
            }
        }
        public string HyperlinkHref
        {
            get
            {
                return m_HyperlinkHref;
            }
            set
            {
                m_HyperlinkHref = value;
            }
        }
        public string HyperlinkSubAddress
        {
            get
            {
                return m_HyperlinkSubAddress;
            }
            set
            {
                m_HyperlinkSubAddress = value;
            }
        }
        /// <summary>
        /// ID and UniqueID are separate ints. Nothing here derives one from the other or checks for
        /// duplicates across tasks, so renumbering ID leaves UniqueID and every relation list
        /// untouched.
        /// </summary>
        public int ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        /// <summary>
        /// Stored as given. No calendar selection happens in this accessor, and TaskCalendar is not
        /// consulted.
        /// </summary>
        public MPPBool IgnoreResourceCalendar
        {
            get
            {
                return m_IgnoreResourceCalendar;
            }
            set
            {
                m_IgnoreResourceCalendar = value;
            }
        }


        /// <summary>
        /// LateFinish and LateStart are stored dates. They are not derived from TotalSlack, Finish
        /// or Start here, so the caller must set them alongside any schedule change.
        /// </summary>
        public MPPDate LateFinish
        {
            get
            {
                return m_LateFinish;
            }
            set
            {
                m_LateFinish = value;
            }
        }
        public MPPDate LateStart
        {
            get
            {
                return m_LateStart;
            }
            set
            {
                m_LateStart = value;
            }
        }
        /// <summary>
        /// LevelAssignments and LevelingCanSplit are stored flags with no effect on other fields
        /// when set.
        /// </summary>
        public MPPBool LevelAssignments
        {
            get
            {
                return m_LevelAssignments;
            }
            set
            {
                m_LevelAssignments = value;
            }
        }
        public MPPBool LevelingCanSplit
        {
            get
            {
                return m_LevelingCanSplit;
            }
            set
            {
                m_LevelingCanSplit = value;
            }
        }
        /// <summary>
        /// LevelingDelay is kept as an MPPDuration only. Assigning it does not move Start, Finish,
        /// PreleveledStart or PreleveledFinish.
        /// </summary>
        public MPPDuration LevelingDelay
        {
            get
            {
                return m_LevelingDelay;
            }
            set
            {
                m_LevelingDelay = value;
            }
        }
        /// <summary>
        /// LinkedFields and Marked are plain MPPBool slots whose setters do nothing beyond storing
        /// the value.
        /// </summary>
        public MPPBool LinkedFields
        {
            get
            {
                return m_LinkedFields;
            }
            set
            {
                m_LinkedFields = value;
            }
        }
        public MPPBool Marked
        {
            get
            {
                return m_Marked;
            }
            set
            {
                m_Marked = value;
            }
        }
        /// <summary>
        /// Milestone is a stored flag only. Setting it does not change Start, Finish or
        /// ScheduledDuration, so a task can be flagged a milestone while still holding a non-zero
        /// duration.
        /// </summary>
        public MPPBool Milestone
        {
            get
            {
                return m_Milestone;
            }
            set
            {
                m_Milestone = value;
            }
        }
        /// <summary>
        /// Name accepts null and empty strings unchanged, and this accessor does not check it for
        /// uniqueness among tasks.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }


        /// <summary>
        /// Notes is stored verbatim, with no conversion of line endings or markup.
        /// </summary>
        public string Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes = value;
            }
        }
        /// <summary>
        /// Number1 to Number20 are independent MPPNumber slots. None is read by any derived member
        /// in this type.
        /// </summary>
        public MPPNumber Number1
        {
            get
            {
                return m_Number1;
            }
            set
            {
                m_Number1 = value;
            }
        }
        public MPPNumber Number2
        {
            get
            {
                return m_Number2;
            }
            set
            {
                m_Number2 = value;
            }
        }
        public MPPNumber Number3
        {
            get
            {
                return m_Number3;
            }
            set
            {
                m_Number3 = value;
            }
        }
        public MPPNumber Number4
        {
            get
            {
                return m_Number4;
            }
            set
            {
                m_Number4 = value;
            }
        }


        /// <summary>
        /// As with the other numbered slots, the setter keeps the wrapper it is given without
        /// inspecting its value.
        /// </summary>
        public MPPNumber Number5
        {
            get
            {
                return m_Number5;
            }
            set
            {
                m_Number5 = value;
            }
        }
        public MPPNumber Number6
        {
            get
            {
                return m_Number6;
            }
            set
            {
                m_Number6 = value;
            }
        }
        public MPPNumber Number7
        {
            get
            {
                return m_Number7;
            }
            set
            {
                m_Number7 = value;
            }
        }
        public MPPNumber Number8
        {
            get
            {
                return m_Number8;
            }
            set
            {
                m_Number8 = value;
            }
        }
        public MPPNumber Number9
        {
            get
            {
                return m_Number9;
            }
            set
            {
                m_Number9 = value;
            }
        }
        public MPPNumber Number10
        {
            get
            {
                return m_Number10;
            }
            set
            {
                m_Number10 = value;
            }
        }


        /// <summary>
        /// Number11 onward follows the same store-and-return rule. The numbering implies no order
        /// or relation between slots.
        /// </summary>
        public MPPNumber Number11
        {
            get
            {
                return m_Number11;
            }
            set
            {
                m_Number11 = value;
            }
        }
        public MPPNumber Number12
        {
            get
            {
                return m_Number12;
            }
            set
            {
                m_Number12 = value;
            }
        }
        public MPPNumber Number13
        {
            get
            {
                return m_Number13;
            }
            set
            {
                m_Number13 = value;
            }
        }
        public MPPNumber Number14
        {
            get
            {
                return m_Number14;
            }
            set
            {
                m_Number14 = value;
            }
        }
        public MPPNumber Number15
        {
            get
            {
                return m_Number15;
            }
            set
            {
                m_Number15 = value;
            }
        }
        public MPPNumber Number16
        {
            get
            {
                return m_Number16;
            }
            set
            {
                m_Number16 = value;
            }
        }


        /// <summary>
        /// The last numbered numeric slots. Numbers beyond 20 have no property here.
        /// </summary>
        public MPPNumber Number17
        {
            get
            {
                return m_Number17;
            }
            set
            {
                m_Number17 = value;
            }
        }
        public MPPNumber Number18
        {
            get
            {
                return m_Number18;
            }
            set
            {
                m_Number18 = value;
            }
        }
        public MPPNumber Number19
        {
            get
            {
                return m_Number19;
            }
            set
            {
                m_Number19 = value;
            }
        }
        public MPPNumber Number20
        {
            get
            {
                return m_Number20;
            }
            set
            {
                m_Number20 = value;
            }
        }
        /// <summary>
        /// Objects is a plain int stored without a range check, so a negative value is kept as
        /// given.
        /// </summary>
        public int Objects
        {
            get
            {
                return m_Objects;
            }
            set
            {
                m_Objects = value;
            }
        }


        /// <summary>
        /// OutlineCode1 to OutlineCode10 are string slots that are not validated against any code
        /// mask here. They are separate from OutlineNumber and OutlineLevel.
        /// </summary>
        public string OutlineCode1
        {
            get
            {
                return m_OutlineCode1;
            }
            set
            {
                m_OutlineCode1 = value;
            }
        }
        public string OutlineCode2
        {
            get
            {
                return m_OutlineCode2;
            }
            set
            {
                m_OutlineCode2 = value;
            }
        }
        public string OutlineCode3
        {
            get
            {
                return m_OutlineCode3;
            }
            set
            {
                m_OutlineCode3 = value;
            }
        }
        public string OutlineCode4
        {
            get
            {
                return m_OutlineCode4;
            }
            set
            {
                m_OutlineCode4 = value;
            }
        }
        public string OutlineCode5
        {
            get
            {
                return m_OutlineCode5;
            }
            set
            {
                m_OutlineCode5 = value;
            }
        }


        /// <summary>
        /// OutlineCode6 to OutlineCode10 continue the same pass-through pattern. Null and "" are
        /// kept distinct.
        /// </summary>
        public string OutlineCode6
        {
            get
            {
                return m_OutlineCode6;
            }
            set
            {
                m_OutlineCode6 = value;
            }
        }
        public string OutlineCode7
        {
            get
            {
                return m_OutlineCode7;
            }
            set
            {
                m_OutlineCode7 = value;
            }
        }
        public string OutlineCode8
        {
            get
            {
                return m_OutlineCode8;
            }
            set
            {
                m_OutlineCode8 = value;
            }
        }
        public string OutlineCode9
        {
            get
            {
                return m_OutlineCode9;
            }
            set
            {
                m_OutlineCode9 = value;
            }
        }
        public string OutlineCode10
        {
            get
            {
                return m_OutlineCode10;
            }
            set
            {
                m_OutlineCode10 = value;
            }
        }
        /// <summary>
        /// OutlineLevel is not checked against OutlineNumber or against the parent task's level.
        /// Setting one leaves the other unchanged, so the caller keeps them in step.
        /// </summary>
        public int OutlineLevel
        {
            get
            {
                return m_OutlineLevel;
            }
            set
            {
                m_OutlineLevel = value;
            }
        }
        /// <summary>
        /// Held apart from OutlineLevel. Writing OutlineLevel does not copy into this field, so the
        /// two can differ after an edit.
        /// </summary>
        public int OutlineLevelOriginal
        {
            get
            {
                return m_OutlineLevelOriginal;
            }
            set
            {
                m_OutlineLevelOriginal = value;
            }
        }
        /// <summary>
        /// OutlineNumber is stored as text. Its dotted form, if any, is not parsed or checked
        /// against OutlineLevel here.
        /// </summary>
        public string OutlineNumber
        {
            get
            {
                return m_OutlineNumber;
            }
            set
            {
                m_OutlineNumber = value;
            }
        }
        /// <summary>
        /// Overallocated is a stored flag. It is not computed from the resource lists or the work
        /// values in this type.
        /// </summary>
        public MPPBool Overallocated
        {
            get
            {
                return m_Overallocated;
            }
            set
            {
                m_Overallocated = value;
            }
        }
        /// <summary>
        /// OvertimeCost and OvertimeWork are independent of RegularWork and RemainingOvertime
        /// values. No totals are recomputed when they are set.
        /// </summary>
        public MPPCost OvertimeCost
        {
            get
            {
                return m_OvertimeCost;
            }
            set
            {
                m_OvertimeCost = value;
            }
        }
        public MPPWork OvertimeWork
        {
            get
            {
                return m_OvertimeWork;
            }
            set
            {
                m_OvertimeWork = value;
            }
        }
        /// <summary>
        /// PhysicalPercentComplete is a separate field from the percent-complete value the Summary
        /// setter updates. Setting it has no side effect.
        /// </summary>
        public MPPPercent PhysicalPercentComplete
        {
            get
            {
                return m_PhysicalPercentComplete;
            }
            set
            {
                m_PhysicalPercentComplete = value;
            }
        }
        /// <summary>
        /// The three manual text fields also drive PlaceholderDuration, PlaceholderFinish and
        /// PlaceholderStart. Any non-null value here, even "", makes the matching placeholder flag
        /// read true, and storing null makes it read false.
        /// </summary>
        public string ManualDurationText
        {
            get
            {
                return m_ManualDurationText;
            }
            set
            {
                m_ManualDurationText = value;
            }
        }
        /// <summary>
        /// Read directly by PlaceholderFinish. Assigning null here clears that flag on the next
        /// read.
        /// </summary>
        public string ManualFinishText
        {
            get
            {
                return m_ManualFinishText;
            }
            set
            {
                m_ManualFinishText = value;
            }
        }
        /// <summary>
        /// Read directly by PlaceholderStart. The text is not parsed into a date or compared with
        /// Start.
        /// </summary>
        public string ManualStartText
        {
            get
            {
                return m_ManualStartText;
            }
            set
            {
                m_ManualStartText = value;
            }
        }
        /// <summary>
        /// Read-only and derived at call time from ManualDurationText. For example, a stored ""
        /// gives true, a stored "3 days?" gives true, and null gives false. The text itself is
        /// never parsed.
        /// </summary>
        public bool PlaceholderDuration
        {
            get
            {
                return m_ManualDurationText != null;
            }
        }


        /// <summary>
        /// Same rule as PlaceholderDuration, applied to ManualFinishText.
        /// </summary>
        public bool PlaceholderFinish
        {
            get
            {
                return m_ManualFinishText != null;
            }
        }
        /// <summary>
        /// Same rule as PlaceholderDuration, applied to ManualStartText.
        /// </summary>
        public bool PlaceholderStart
        {
            get
            {
                return m_ManualStartText != null;
            }
        }
        /// <summary>
        /// Predecessors and Successors are stored independently. Assigning a list here does not add
        /// the reverse relation to any other task's Successors, and it does not touch
        /// UniqueIDPredecessors or UndoPredecessors.
        /// </summary>
        public MPPRelationList Predecessors
        {
            get
            {
                return m_Predecessors;
            }
            set
            {
                m_Predecessors = value;
            }
        }
        /// <summary>
        /// PreleveledFinish and PreleveledStart are stored as given. Neither is set automatically
        /// when Finish, Start or LevelingDelay change.
        /// </summary>
        public MPPDate PreleveledFinish
        {
            get
            {
                return m_PreleveledFinish;
            }
            set
            {
                m_PreleveledFinish = value;
            }
        }
        public MPPDate PreleveledStart
        {
            get
            {
                return m_PreleveledStart;
            }
            set
            {
                m_PreleveledStart = value;
            }
        }
        /// <summary>
        /// Priority is a plain int with no range check, so any value, including negatives, is
        /// stored unchanged.
        /// </summary>
        public int Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                m_Priority = value;
            }
        }
        /// <summary>
        /// Project is stored as text. It is separate from ExternalProjectPath and SubprojectFile,
        /// and none of the three is derived from another.
        /// </summary>
        public string Project
        {
            get
            {
                return m_Project;
            }
            set
            {
                m_Project = value;
            }
        }
        /// <summary>
        /// Recurring is a stored flag; setting it creates no occurrences.
        /// </summary>
        public MPPBool Recurring
        {
            get
            {
                return m_Recurring;
            }
            set
            {
                m_Recurring = value;
            }
        }
        /// <summary>
        /// RegularWork, RemainingWork and RemainingOvertimeWork are each stored as assigned. No sum
        /// or difference between them is maintained here.
        /// </summary>
        public MPPWork RegularWork
        {
            get
            {
                return m_RegularWork;
            }
            set
            {
                m_RegularWork = value;
            }
        }
        /// <summary>
        /// RemainingCost and RemainingOvertimeCost are stored values, not computed from FixedCost,
        /// OvertimeCost or work.
        /// </summary>
        public MPPCost RemainingCost
        {
            get
            {
                return m_RemainingCost;
            }
            set
            {
                m_RemainingCost = value;
            }
        }
        public MPPDuration RemainingDuration
        {
            get
            {
                return m_RemainingDuration;
            }
            set
            {
                m_RemainingDuration = value;
            }
        }
        public MPPCost RemainingOvertimeCost
        {
            get
            {
                return m_RemainingOvertimeCost;
            }
            set
            {
                m_RemainingOvertimeCost = value;
            }
        }
        public MPPWork RemainingOvertimeWork
        {
            get
            {
                return m_RemainingOvertimeWork;
            }
            set
            {
                m_RemainingOvertimeWork = value;
            }
        }
        public MPPWork RemainingWork
        {
            get
            {
                return m_RemainingWork;
            }
            set
            {
                m_RemainingWork = value;
            }
        }
        /// <summary>
        /// The four resource text lists are stored separately. Nothing here keeps ResourceNames,
        /// ResourceInitials, ResourcePhonetics and ResourceGroup the same length or in the same
        /// order.
        /// </summary>
        public MPPTextList ResourceGroup
        {
            get
            {
                return m_ResourceGroup;
            }
            set
            {
                m_ResourceGroup = value;
            }
        }
        public MPPTextList ResourceInitials
        {
            get
            {
                return m_ResourceInitials;
            }
            set
            {
                m_ResourceInitials = value;
            }
        }
        public MPPTextList ResourceNames
        {
            get
            {
                return m_ResourceNames;
            }
            set
            {
                m_ResourceNames = value;
            }
        }
        public MPPTextList ResourcePhonetics
        {
            get
            {
                return m_ResourcePhonetics;
            }
            set
            {
                m_ResourcePhonetics = value;
            }
        }
        /// <summary>
        /// ResponsePending and TeamStatusPending are independent stored flags.
        /// </summary>
        public MPPBool ResponsePending
        {
            get
            {
                return m_ResponsePending;
            }
            set
            {
                m_ResponsePending = value;
            }
        }
        /// <summary>
        /// Resume and Stop are stored dates. Neither is checked against Start or Finish, nor
        /// against each other.
        /// </summary>
        public MPPDate Resume
        {
            get
            {
                return m_Resume;
            }
            set
            {
                m_Resume = value;
            }
        }
        /// <summary>
        /// Rollup is a stored flag with no effect on Summary or on the percent-complete value.
        /// </summary>
        public MPPBool Rollup
        {
            get
            {
                return m_Rollup;
            }
            set
            {
                m_Rollup = value;
            }
        }
        /// <summary>
        /// ScheduledDuration, ScheduledStart and ScheduledFinish are kept apart from Start and
        /// Finish. Assigning one set does not update the other.
        /// </summary>
        public MPPDuration ScheduledDuration
        {
            get
            {
                return m_ScheduledDuration;
            }
            set
            {
                m_ScheduledDuration = value;
            }
        }
        public MPPDate ScheduledFinish
        {
            get
            {
                return m_ScheduledFinish;
            }
            set
            {
                m_ScheduledFinish = value;
            }
        }


        public MPPDate ScheduledStart
        {
            get
            {
                return m_ScheduledStart;
            }
            set
            {
                m_ScheduledStart = value;
            }
        }
        /// <summary>
        /// SPI, SV and SVPercent are stored as assigned. This type does not compute them from cost
        /// or date fields.
        /// </summary>
        public MPPNumber SPI
        {
            get
            {
                return m_SPI;
            }
            set
            {
                m_SPI = value;
            }
        }
        /// <summary>
        /// Standard is a plain int stored without a check.
        /// </summary>
        public int Standard
        {
            get
            {
                return m_Standard;
            }
            set
            {
                m_Standard = value;
            }
        }
        /// <summary>
        /// Start is read by StartVariance on each call. The setter does not shift Finish, recompute
        /// durations or touch successors.
        /// </summary>
        public MPPDate Start
        {
            get
            {
                return m_Start;
            }
            set
            {
                m_Start = value;
            }
        }
        /// <summary>
        /// StartSlack is stored, not derived from LateStart or Start.
        /// </summary>
        public MPPDuration StartSlack
        {
            get
            {
                return m_StartSlack;
            }
            set
            {
                m_StartSlack = value;
            }
        }
        /// <summary>
        /// Read-only. Each read builds a new MPPDurationVariance from the parent file reference,
        /// the current Start and the baseline start, in the same argument order FinishVariance
        /// uses. A result kept from an earlier read does not follow later changes to Start.
        /// </summary>
        public MPPDurationVariance StartVariance
        {
            get
            {
                return new MPPDurationVariance(m_parentfile, m_Start, m_BaselineStart);
            }
        }
        /// <summary>
        /// Start1 to Start10 are independent date slots. None feeds Start or StartVariance.
        /// </summary>
        public MPPDate Start1
        {
            get
            {
                return m_Start1;
            }
            set
            {
                m_Start1 = value;
            }
        }
        public MPPDate Start2
        {
            get
            {
                return m_Start2;
            }
            set
            {
                m_Start2 = value;
            }
        }
        public MPPDate Start3
        {
            get
            {
                return m_Start3;
            }
            set
            {
                m_Start3 = value;
            }
        }
        public MPPDate Start4
        {
            get
            {
                return m_Start4;
            }
            set
            {
                m_Start4 = value;
            }
        }
        public MPPDate Start5
        {
            get
            {
                return m_Start5;
            }
            set
            {
                m_Start5 = value;
            }
        }


        /// <summary>
        /// Start6 to Start10 continue the same store-and-return pattern, with no ordering rule
        /// against the matching Finish slots.
        /// </summary>
        public MPPDate Start6
        {
            get
            {
                return m_Start6;
            }
            set
            {
                m_Start6 = value;
            }
        }
        public MPPDate Start7
        {
            get
            {
                return m_Start7;
            }
            set
            {
                m_Start7 = value;
            }
        }
        public MPPDate Start8
        {
            get
            {
                return m_Start8;
            }
            set
            {
                m_Start8 = value;
            }
        }
        public MPPDate Start9
        {
            get
            {
                return m_Start9;
            }
            set
            {
                m_Start9 = value;
            }
        }
        public MPPDate Start10
        {
            get
            {
                return m_Start10;
            }
            set
            {
                m_Start10 = value;
            }
        }
        /// <summary>
        /// Status is stored as given. It is not derived from dates or percent complete in this
        /// type.
        /// </summary>
        public MPPStatus Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                m_Status = value;
            }
        }
        public MPPDate Stop
        {
            get
            {
                return m_Stop;
            }
            set
            {
                m_Stop = value;
            }
        }
        /// <summary>
        /// SubprojectFile is stored verbatim. The path is not opened or resolved here.
        /// </summary>
        public string SubprojectFile
        {
            get
            {
                return m_SubprojectFile;
            }
            set
            {
                m_SubprojectFile = value;
            }
        }
        /// <summary>
        /// SubprojectReadonly is a stored flag, independent of SubprojectFile.
        /// </summary>
        public MPPBool SubprojectReadonly
        {
            get
            {
                return m_SubprojectReadonly;
            }
            set
            {
                m_SubprojectReadonly = value;
            }
        }
        /// <summary>
        /// Successors is set independently of Predecessors on this or any other task. Keeping both
        /// sides of a link consistent is left to the caller.
        /// </summary>
        public MPPRelationList Successors
        {
            get
            {
                return m_Successors;
            }
            set
            {
                m_Successors = value;
            }
        }
        /// <summary>
        /// The only setter here with a side effect. After storing the new value, it copies the
        /// value's Bool into the held percent-complete value's IsFromSummary, so the two agree from
        /// then on.
        /// </summary>
        public MPPBool Summary
        {
            get
            {
                return m_Summary;
            }
            set
            {
                // Assigned first, so the sync below reads the new state.
                m_Summary = value;
                // When no percent-complete value is held there is nothing to sync. The summary
                // value is then stored alone, and a percent-complete value assigned later is not
                // updated by this setter.
                if (m_PercentComplete != null)
                {
                    // Example: setting Summary to a value whose Bool is true makes IsFromSummary
                    // true, and a later assignment with Bool false sets it back to false.
                    m_PercentComplete.IsFromSummary = m_Summary.Bool;
                }
            }
        }
        /// <summary>
        /// SV is a stored cost, not computed from other cost fields here.
        /// </summary>
        public MPPCost SV
        {
            get
            {
                return m_SV;
            }
            set
            {
                m_SV = value;
            }
        }
        /// <summary>
        /// SVPercent is stored independently of SV. Setting one does not update the other.
        /// </summary>
        public MPPPercent SVPercent
        {
            get
            {
                return m_SVPercent;
            }
            set
            {
                m_SVPercent = value;
            }
        }
        /// <summary>
        /// TaskCalendar holds whatever MPXCalendar is assigned. No lookup or fallback to a project
        /// calendar happens in this accessor.
        /// </summary>
        public MPXCalendar TaskCalendar
        {
            get
            {
                return m_TaskCalendar;
            }
            set
            {
                m_TaskCalendar = value;
            }
        }
        /// <summary>
        /// TaskMode is stored as given. Changing it does not touch the manual text fields or the
        /// placeholder flags.
        /// </summary>
        public MPPTaskMode TaskMode
        {
            get
            {
                return m_TaskMode;
            }
            set
            {
                m_TaskMode = value;
            }
        }
        /// <summary>
        /// TeamStatusPending is a stored flag with no side effect.
        /// </summary>
        public MPPBool TeamStatusPending
        {
            get
            {
                return m_TeamStatusPending;
            }
            set
            {
                m_TeamStatusPending = value;
            }
        }
        /// <summary>
        /// Text1 to Text30 are independent string slots. Null and "" are kept distinct, and no
        /// length check is applied.
        /// </summary>
        public string Text1
        {
            get
            {
                return m_Text1;
            }
            set
            {
                m_Text1 = value;
            }
        }
        public string Text2
        {
            get
            {
                return m_Text2;
            }
            set
            {
                m_Text2 = value;
            }
        }
        public string Text3
        {
            get
            {
                return m_Text3;
            }
            set
            {
                m_Text3 = value;
            }
        }
        public string Text4
        {
            get
            {
                return m_Text4;
            }
            set
            {
                m_Text4 = value;
            }
        }
        public string Text5
        {
            get
            {
                return m_Text5;
            }
            set
            {
                m_Text5 = value;
            }
        }
        public string Text6
        {
            get
            {
                return m_Text6;
            }
            set
            {
                m_Text6 = value;
            }
        }
        public string Text7
        {
            get
            {
                return m_Text7;
            }
            set
            {
                m_Text7 = value;
            }
        }
        public string Text8
        {
            get
            {
                return m_Text8;
            }
            set
            {
                m_Text8 = value;
            }
        }
        public string Text9
        {
            get
            {
                return m_Text9;
            }
            set
            {
                m_Text9 = value;
            }
        }
        public string Text10
        {
            get
            {
                return m_Text10;
            }
            set
            {
                m_Text10 = value;
            }
        }
        /// <summary>
        /// Text11 onward follows the same pass-through pattern; the slot numbers imply no relation
        /// between values.
        /// </summary>
        public string Text11
        {
            get
            {
                return m_Text11;
            }
            set
            {
                m_Text11 = value;
            }
        }
        public string Text12
        {
            get
            {
                return m_Text12;
            }
            set
            {
                m_Text12 = value;
            }
        }
        public string Text13
        {
            get
            {
                return m_Text13;
            }
            set
            {
                m_Text13 = value;
            }
        }
        public string Text14
        {
            get
            {
                return m_Text14;
            }
            set
            {
                m_Text14 = value;
            }
        }
        public string Text15
        {
            get
            {
                return m_Text15;
            }
            set
            {
                m_Text15 = value;
            }
        }
        public string Text16
        {
            get
            {
                return m_Text16;
            }
            set
            {
                m_Text16 = value;
            }
        }
        public string Text17
        {
            get
            {
                return m_Text17;
            }
            set
            {
                m_Text17 = value;
            }
        }
        public string Text18
        {
            get
            {
                return m_Text18;
            }
            set
            {
                m_Text18 = value;
            }
        }
        public string Text19
        {
            get
            {
                return m_Text19;
            }
            set
            {
                m_Text19 = value;
            }
        }
        public string Text20
        {
            get
            {
                return m_Text20;
            }
            set
            {
                m_Text20 = value;
            }
        }
        /// <summary>
        /// The highest numbered text slots. There is no property here for a number beyond 30.
        /// </summary>
        public string Text21
        {
            get
            {
                return m_Text21;
            }
            set
            {
                m_Text21 = value;
            }
        }
        public string Text22
        {
            get
            {
                return m_Text22;
            }
            set
            {
                m_Text22 = value;
            }
        }
        public string Text23
        {
            get
            {
                return m_Text23;
            }
            set
            {
                m_Text23 = value;
            }
        }
        public string Text24
        {
            get
            {
                return m_Text24;
            }
            set
            {
                m_Text24 = value;
            }
        }
        public string Text25
        {
            get
            {
                return m_Text25;
            }
            set
            {
                m_Text25 = value;
            }
        }
        public string Text26
        {
            get
            {
                return m_Text26;
            }
            set
            {
                m_Text26 = value;
            }
        }
        public string Text27
        {
            get
            {
                return m_Text27;
            }
            set
            {
                m_Text27 = value;
            }
        }
        public string Text28
        {
            get
            {
                return m_Text28;
            }
            set
            {
                m_Text28 = value;
            }
        }
        public string Text29
        {
            get
            {
                return m_Text29;
            }
            set
            {
                m_Text29 = value;
            }
        }
        public string Text30
        {
            get
            {
                return m_Text30;
            }
            set
            {
                m_Text30 = value;
            }
        }
        /// <summary>
        /// TotalSlack is stored as assigned and is not kept consistent with FreeSlack, StartSlack
        /// or FinishSlack by this code.
        /// </summary>
        public MPPDuration TotalSlack
        {
            get
            {
                return m_TotalSlack;
            }
            set
            {
                m_TotalSlack = value;
            }
        }
        /// <summary>
        /// Type is stored as given. Changing it does not recompute work, duration or units here.
        /// </summary>
        public MPPTaskType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }
        /// <summary>
        /// UndoPredecessors and UndoSuccessors are separate lists. Nothing here copies Predecessors
        /// or Successors into them, or restores from them.
        /// </summary>
        public MPPRelationList UndoPredecessors
        {
            get
            {
                return m_UndoPredecessors;
            }
            set
            {
                m_UndoPredecessors = value;
            }
        }
        public MPPRelationList UndoSuccessors
        {
            get
            {
                return m_UndoSuccessors;
            }
            set
            {
                m_UndoSuccessors = value;
            }
        }
        /// <summary>
        /// UniqueID is a plain int with no duplicate check across tasks, and it is independent of
        /// ID.
        /// </summary>
        public int UniqueID
        {
            get
            {
                return m_UniqueID;
            }
            set
            {
                m_UniqueID = value;
            }
        }
        /// <summary>
        /// UniqueIDPredecessors and UniqueIDSuccessors are stored apart from Predecessors and
        /// Successors. Assigning one list does not rebuild the other.
        /// </summary>
        public MPPRelationList UniqueIDPredecessors
        {
            get
            {
                return m_UniqueIDPredecessors;
            }
            set
            {
                m_UniqueIDPredecessors = value;
            }
        }
        public MPPRelationList UniqueIDSuccessors
        {
            get
            {
                return m_UniqueIDSuccessors;
            }
            set
            {
                m_UniqueIDSuccessors = value;
            }
        }
    }
}
