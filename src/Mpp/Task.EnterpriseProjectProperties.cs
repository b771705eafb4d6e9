/*
 * Holds enterprise-project custom field values for a task as read/write properties, grouped by
 * value type: dates, durations, flags, numbers, outline codes and text, plus a short run of
 * enterprise resource outline codes. Each getter returns its backing field unchanged, and each
 * setter overwrites that field. None of them validate, convert, default or raise notifications, so
 * the last value written is exactly what the next read sees. The properties share no state: the
 * numeric suffix in each property name selects one field with the same suffix, and writing one
 * property never changes another.
 */
using System;
using System.IO.Compression;
using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
    {
    public partial class Task : ICloneable
        {
        /// <summary>
        /// Dates 9 through 30 follow one pattern: each property reads and writes the
        /// PrimitiveDefinitions.MPPDate field with the same suffix. There is no range check,
        /// default substitution or comparison with the project calendar, so any value a caller or
        /// loader assigns is kept as given.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate9 
            { 
            get
                {
                // Reads the field directly with no lazy computation or caching, so repeated reads
                // with no write in between return the same value.
                return m_EnterpriseProjectDate9;
                }
            set
                {
                // Replaces the field without comparing it to the old value, so assigning the same
                // value twice has the same effect as assigning it once.
                m_EnterpriseProjectDate9 = value;
                }
            }
        /// <summary>
        /// When editing or duplicating these blocks, the suffix in the property name and the suffix
        /// in the field name must stay in step. If they differ, reads or writes silently go to a
        /// neighbouring date, and nothing here would detect it.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate10 
            { 
            get
                {
                return m_EnterpriseProjectDate10;
                }
            set
                {
                m_EnterpriseProjectDate10 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate11 
            { 
            get
                {
                return m_EnterpriseProjectDate11;
                }
            set
                {
                m_EnterpriseProjectDate11 = value;
                }
            }
        /// <summary>
        /// For example, setting EnterpriseProjectDate12 and then reading EnterpriseProjectDate13
        /// returns whatever Date13 last held, not the value just written, because each suffix has
        /// its own field.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate12 
            { 
            get
                {
                return m_EnterpriseProjectDate12;
                }
            set
                {
                m_EnterpriseProjectDate12 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate13 
            { 
            get
                {
                return m_EnterpriseProjectDate13;
                }
            set
                {
                m_EnterpriseProjectDate13 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate14 
            { 
            get
                {
                return m_EnterpriseProjectDate14;
                }
            set
                {
                m_EnterpriseProjectDate14 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate15 
            { 
            get
                {
                return m_EnterpriseProjectDate15;
                }
            set
                {
                m_EnterpriseProjectDate15 = value;
                }
            }
        /// <summary>
        /// Like every date accessor here, this one only forwards the value. Any check that a date
        /// is set or within a valid span has to happen in the code that reads the property.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate16 
            { 
            get
                {
                return m_EnterpriseProjectDate16;
                }
            set
                {
                m_EnterpriseProjectDate16 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate17 
            { 
            get
                {
                return m_EnterpriseProjectDate17;
                }
            set
                {
                m_EnterpriseProjectDate17 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate18 
            { 
            get
                {
                return m_EnterpriseProjectDate18;
                }
            set
                {
                m_EnterpriseProjectDate18 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate19 
            { 
            get
                {
                return m_EnterpriseProjectDate19;
                }
            set
                {
                m_EnterpriseProjectDate19 = value;
                }
            }
        /// <summary>
        /// The getter and setter are not synchronised. If one thread writes while another reads,
        /// the reader sees either the old or the new value with no ordering guarantee beyond the
        /// language's own rules for field access.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate20 
            { 
            get
                {
                return m_EnterpriseProjectDate20;
                }
            set
                {
                m_EnterpriseProjectDate20 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate21 
            { 
            get
                {
                return m_EnterpriseProjectDate21;
                }
            set
                {
                m_EnterpriseProjectDate21 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate22 
            { 
            get
                {
                return m_EnterpriseProjectDate22;
                }
            set
                {
                m_EnterpriseProjectDate22 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate23 
            { 
            get
                {
                return m_EnterpriseProjectDate23;
                }
            set
                {
                m_EnterpriseProjectDate23 = value;
                }
            }
        /// <summary>
        /// These setters do not cascade or recalculate. Changing this date leaves every duration,
        /// flag, number and text property on the same task exactly as it was.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate24 
            { 
            get
                {
                return m_EnterpriseProjectDate24;
                }
            set
                {
                m_EnterpriseProjectDate24 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate25 
            { 
            get
                {
                return m_EnterpriseProjectDate25;
                }
            set
                {
                m_EnterpriseProjectDate25 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate26 
            { 
            get
                {
                return m_EnterpriseProjectDate26;
                }
            set
                {
                m_EnterpriseProjectDate26 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate27 
            { 
            get
                {
                return m_EnterpriseProjectDate27;
                }
            set
                {
                m_EnterpriseProjectDate27 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate28 
            { 
            get
                {
                return m_EnterpriseProjectDate28;
                }
            set
                {
                m_EnterpriseProjectDate28 = value;
                }
            }
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate29 
            { 
            get
                {
                return m_EnterpriseProjectDate29;
                }
            set
                {
                m_EnterpriseProjectDate29 = value;
                }
            }
        /// <summary>
        /// Date30 is the last date property in this run. The next group switches to
        /// PrimitiveDefinitions.MPPDuration but keeps the same plain get/set shape.
        /// </summary>
        public PrimitiveDefinitions.MPPDate EnterpriseProjectDate30 
            { 
            get
                {
                return m_EnterpriseProjectDate30;
                }
            set
                {
                m_EnterpriseProjectDate30 = value;
                }
            }
        /// <summary>
        /// Durations 1 through 10 each store one PrimitiveDefinitions.MPPDuration field with the
        /// matching suffix. No unit conversion or normalisation happens here, so a value goes back
        /// out in whatever form it was assigned.
        /// </summary>
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration1 
            { 
            get
                {
                return m_EnterpriseProjectDuration1;
                }
            set
                {
                // Overwrites the stored duration as given. The setter has no sign or zero check,
                // so a zero or negative duration, if the type can represent one, is kept
                // unchanged.
                m_EnterpriseProjectDuration1 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration2 
            { 
            get
                {
                return m_EnterpriseProjectDuration2;
                }
            set
                {
                m_EnterpriseProjectDuration2 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration3 
            { 
            get
                {
                return m_EnterpriseProjectDuration3;
                }
            set
                {
                m_EnterpriseProjectDuration3 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration4 
            { 
            get
                {
                return m_EnterpriseProjectDuration4;
                }
            set
                {
                m_EnterpriseProjectDuration4 = value;
                }
            }
        /// <summary>
        /// As with the dates, a duration read here reflects only the last write to this exact
        /// suffix. For example, writing Duration5 leaves Duration4 and Duration6 untouched.
        /// </summary>
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration5 
            { 
            get
                {
                return m_EnterpriseProjectDuration5;
                }
            set
                {
                m_EnterpriseProjectDuration5 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration6 
            { 
            get
                {
                return m_EnterpriseProjectDuration6;
                }
            set
                {
                m_EnterpriseProjectDuration6 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration7 
            { 
            get
                {
                return m_EnterpriseProjectDuration7;
                }
            set
                {
                m_EnterpriseProjectDuration7 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration8 
            { 
            get
                {
                return m_EnterpriseProjectDuration8;
                }
            set
                {
                m_EnterpriseProjectDuration8 = value;
                }
            }
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration9 
            { 
            get
                {
                return m_EnterpriseProjectDuration9;
                }
            set
                {
                m_EnterpriseProjectDuration9 = value;
                }
            }
        /// <summary>
        /// Duration10 closes the duration run. Code that walks these properties by suffix has to
        /// stop at 10, because no higher duration property exists on this type.
        /// </summary>
        public PrimitiveDefinitions.MPPDuration EnterpriseProjectDuration10 
            { 
            get
                {
                return m_EnterpriseProjectDuration10;
                }
            set
                {
                m_EnterpriseProjectDuration10 = value;
                }
            }
        /// <summary>
        /// Flags 1 through 20 each store one PrimitiveDefinitions.MPPBool field with the matching
        /// suffix. The accessors pass the value through unchanged and add no default, so what a
        /// reader gets is exactly what was last assigned.
        /// </summary>
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag1 
            { 
            get
                {
                return m_EnterpriseProjectFlag1;
                }
            set
                {
                // The setter does not toggle, combine or compare. It simply replaces the field
                // with the assigned value.
                m_EnterpriseProjectFlag1 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag2 
            { 
            get
                {
                return m_EnterpriseProjectFlag2;
                }
            set
                {
                m_EnterpriseProjectFlag2 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag3 
            { 
            get
                {
                return m_EnterpriseProjectFlag3;
                }
            set
                {
                m_EnterpriseProjectFlag3 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag4 
            { 
            get
                {
                return m_EnterpriseProjectFlag4;
                }
            set
                {
                m_EnterpriseProjectFlag4 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag5 
            { 
            get
                {
                return m_EnterpriseProjectFlag5;
                }
            set
                {
                m_EnterpriseProjectFlag5 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag6 
            { 
            get
                {
                return m_EnterpriseProjectFlag6;
                }
            set
                {
                m_EnterpriseProjectFlag6 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag7 
            { 
            get
                {
                return m_EnterpriseProjectFlag7;
                }
            set
                {
                m_EnterpriseProjectFlag7 = value;
                }
            }
        /// <summary>
        /// Each flag is independent. Setting Flag8 changes nothing about Flag7 or Flag9, and no
        /// aggregate of the flags is kept anywhere in these accessors.
        /// </summary>
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag8 
            { 
            get
                {
                return m_EnterpriseProjectFlag8;
                }
            set
                {
                m_EnterpriseProjectFlag8 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag9 
            { 
            get
                {
                return m_EnterpriseProjectFlag9;
                }
            set
                {
                m_EnterpriseProjectFlag9 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag10 
            { 
            get
                {
                return m_EnterpriseProjectFlag10;
                }
            set
                {
                m_EnterpriseProjectFlag10 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag11 
            { 
            get
                {
                return m_EnterpriseProjectFlag11;
                }
            set
                {
                m_EnterpriseProjectFlag11 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag12 
            { 
            get
                {
                return m_EnterpriseProjectFlag12;
                }
            set
                {
                m_EnterpriseProjectFlag12 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag13 
            { 
            get
                {
                return m_EnterpriseProjectFlag13;
                }
            set
                {
                m_EnterpriseProjectFlag13 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag14 
            { 
            get
                {
                return m_EnterpriseProjectFlag14;
                }
            set
                {
                m_EnterpriseProjectFlag14 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag15 
            { 
            get
                {
                return m_EnterpriseProjectFlag15;
                }
            set
                {
                m_EnterpriseProjectFlag15 = value;
                }
            }
        /// <summary>
        /// Callers that need to test a flag must handle whatever states
        /// PrimitiveDefinitions.MPPBool can hold. These accessors neither narrow nor interpret
        /// them.
        /// </summary>
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag16 
            { 
            get
                {
                return m_EnterpriseProjectFlag16;
                }
            set
                {
                m_EnterpriseProjectFlag16 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag17 
            { 
            get
                {
                return m_EnterpriseProjectFlag17;
                }
            set
                {
                m_EnterpriseProjectFlag17 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag18 
            { 
            get
                {
                return m_EnterpriseProjectFlag18;
                }
            set
                {
                m_EnterpriseProjectFlag18 = value;
                }
            }
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag19 
            { 
            get
                {
                return m_EnterpriseProjectFlag19;
                }
            set
                {
                m_EnterpriseProjectFlag19 = value;
                }
            }
        /// <summary>
        /// Flag20 is the last flag property. A loop over flag suffixes must run from 1 to 20
        /// inclusive to reach every flag.
        /// </summary>
        public PrimitiveDefinitions.MPPBool EnterpriseProjectFlag20 
            { 
            get
                {
                return m_EnterpriseProjectFlag20;
                }
            set
                {
                m_EnterpriseProjectFlag20 = value;
                }
            }
        /// <summary>
        /// Numbers 1 through 40 each store one PrimitiveDefinitions.MPPNumber field with the
        /// matching suffix. No rounding, scaling or overflow check happens in either accessor, so
        /// precision is whatever the stored type keeps.
        /// </summary>
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber1 
            { 
            get
                {
                return m_EnterpriseProjectNumber1;
                }
            set
                {
                // Replaces the stored number as given, so a value read back is the same value that
                // was assigned, not a recomputed one.
                m_EnterpriseProjectNumber1 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber2 
            { 
            get
                {
                return m_EnterpriseProjectNumber2;
                }
            set
                {
                m_EnterpriseProjectNumber2 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber3 
            { 
            get
                {
                return m_EnterpriseProjectNumber3;
                }
            set
                {
                m_EnterpriseProjectNumber3 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber4 
            { 
            get
                {
                return m_EnterpriseProjectNumber4;
                }
            set
                {
                m_EnterpriseProjectNumber4 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber5 
            { 
            get
                {
                return m_EnterpriseProjectNumber5;
                }
            set
                {
                m_EnterpriseProjectNumber5 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber6 
            { 
            get
                {
                return m_EnterpriseProjectNumber6;
                }
            set
                {
                m_EnterpriseProjectNumber6 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber7 
            { 
            get
                {
                return m_EnterpriseProjectNumber7;
                }
            set
                {
                m_EnterpriseProjectNumber7 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber8 
            { 
            get
                {
                return m_EnterpriseProjectNumber8;
                }
            set
                {
                m_EnterpriseProjectNumber8 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber9 
            { 
            get
                {
                return m_EnterpriseProjectNumber9;
                }
            set
                {
                m_EnterpriseProjectNumber9 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber10 
            { 
            get
                {
                return m_EnterpriseProjectNumber10;
                }
            set
                {
                m_EnterpriseProjectNumber10 = value;
                }
            }
        /// <summary>
        /// For example, writing EnterpriseProjectNumber11 and then reading EnterpriseProjectNumber1
        /// returns Number1's own last value. The two share only a leading digit in their names, not
        /// storage.
        /// </summary>
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber11 
            { 
            get
                {
                return m_EnterpriseProjectNumber11;
                }
            set
                {
                m_EnterpriseProjectNumber11 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber12 
            { 
            get
                {
                return m_EnterpriseProjectNumber12;
                }
            set
                {
                m_EnterpriseProjectNumber12 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber13 
            { 
            get
                {
                return m_EnterpriseProjectNumber13;
                }
            set
                {
                m_EnterpriseProjectNumber13 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber14 
            { 
            get
                {
                return m_EnterpriseProjectNumber14;
                }
            set
                {
                m_EnterpriseProjectNumber14 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber15 
            { 
            get
                {
                return m_EnterpriseProjectNumber15;
                }
            set
                {
                m_EnterpriseProjectNumber15 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber16 
            { 
            get
                {
                return m_EnterpriseProjectNumber16;
                }
            set
                {
                m_EnterpriseProjectNumber16 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber17 
            { 
            get
                {
                return m_EnterpriseProjectNumber17;
                }
            set
                {
                m_EnterpriseProjectNumber17 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber18 
            { 
            get
                {
                return m_EnterpriseProjectNumber18;
                }
            set
                {
                m_EnterpriseProjectNumber18 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber19 
            { 
            get
                {
                return m_EnterpriseProjectNumber19;
                }
            set
                {
                m_EnterpriseProjectNumber19 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber20 
            { 
            get
                {
                return m_EnterpriseProjectNumber20;
                }
            set
                {
                m_EnterpriseProjectNumber20 = value;
                }
            }
        /// <summary>
        /// Number21 onward follow the same pattern as the lower numbers. A typo in a suffix would
        /// compile fine and route data to the wrong field, so check both names when editing.
        /// </summary>
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber21 
            { 
            get
                {
                return m_EnterpriseProjectNumber21;
                }
            set
                {
                m_EnterpriseProjectNumber21 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber22 
            { 
            get
                {
                return m_EnterpriseProjectNumber22;
                }
            set
                {
                m_EnterpriseProjectNumber22 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber23 
            { 
            get
                {
                return m_EnterpriseProjectNumber23;
                }
            set
                {
                m_EnterpriseProjectNumber23 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber24 
            { 
            get
                {
                return m_EnterpriseProjectNumber24;
                }
            set
                {
                m_EnterpriseProjectNumber24 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber25 
            { 
            get
                {
                return m_EnterpriseProjectNumber25;
                }
            set
                {
                m_EnterpriseProjectNumber25 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber26 
            { 
            get
                {
                return m_EnterpriseProjectNumber26;
                }
            set
                {
                m_EnterpriseProjectNumber26 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber27 
            { 
            get
                {
                return m_EnterpriseProjectNumber27;
                }
            set
                {
                m_EnterpriseProjectNumber27 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber28 
            { 
            get
                {
                return m_EnterpriseProjectNumber28;
                }
            set
                {
                m_EnterpriseProjectNumber28 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber29 
            { 
            get
                {
                return m_EnterpriseProjectNumber29;
                }
            set
                {
                m_EnterpriseProjectNumber29 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber30 
            { 
            get
                {
                return m_EnterpriseProjectNumber30;
                }
            set
                {
                m_EnterpriseProjectNumber30 = value;
                }
            }
        /// <summary>
        /// None of these numeric properties is derived from another, so setting them in any order
        /// gives the same final state.
        /// </summary>
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber31 
            { 
            get
                {
                return m_EnterpriseProjectNumber31;
                }
            set
                {
                m_EnterpriseProjectNumber31 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber32 
            { 
            get
                {
                return m_EnterpriseProjectNumber32;
                }
            set
                {
                m_EnterpriseProjectNumber32 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber33 
            { 
            get
                {
                return m_EnterpriseProjectNumber33;
                }
            set
                {
                m_EnterpriseProjectNumber33 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber34 
            { 
            get
                {
                return m_EnterpriseProjectNumber34;
                }
            set
                {
                m_EnterpriseProjectNumber34 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber35 
            { 
            get
                {
                return m_EnterpriseProjectNumber35;
                }
            set
                {
                m_EnterpriseProjectNumber35 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber36 
            { 
            get
                {
                return m_EnterpriseProjectNumber36;
                }
            set
                {
                m_EnterpriseProjectNumber36 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber37 
            { 
            get
                {
                return m_EnterpriseProjectNumber37;
                }
            set
                {
                m_EnterpriseProjectNumber37 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber38 
            { 
            get
                {
                return m_EnterpriseProjectNumber38;
                }
            set
                {
                m_EnterpriseProjectNumber38 = value;
                }
            }
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber39 
            { 
            get
                {
                return m_EnterpriseProjectNumber39;
                }
            set
                {
                m_EnterpriseProjectNumber39 = value;
                }
            }
        /// <summary>
        /// Number40 is the highest numeric suffix. A loop over number suffixes must cover 1 through
        /// 40 inclusive.
        /// </summary>
        public PrimitiveDefinitions.MPPNumber EnterpriseProjectNumber40 
            { 
            get
                {
                return m_EnterpriseProjectNumber40;
                }
            set
                {
                m_EnterpriseProjectNumber40 = value;
                }
            }
        /// <summary>
        /// Outline codes 1 through 30 are plain strings held as given, and each accessor is written
        /// on one line. A null, an empty string and a non-empty string are all kept as they are,
        /// and no trimming, case change or check against an outline structure is done.
        /// </summary>
        public string EnterpriseProjectOutlineCode1 { get { return m_EnterpriseProjectOutlineCode1; } set { m_EnterpriseProjectOutlineCode1 = value; } }
        /// <summary>
        /// Strings are immutable, so once a value is stored, later changes to the caller's
        /// variables cannot alter what this property returns.
        /// </summary>
        public string EnterpriseProjectOutlineCode2 { get { return m_EnterpriseProjectOutlineCode2; } set { m_EnterpriseProjectOutlineCode2 = value; } }
        public string EnterpriseProjectOutlineCode3 { get { return m_EnterpriseProjectOutlineCode3; } set { m_EnterpriseProjectOutlineCode3 = value; } }
        public string EnterpriseProjectOutlineCode4 { get { return m_EnterpriseProjectOutlineCode4; } set { m_EnterpriseProjectOutlineCode4 = value; } }
        public string EnterpriseProjectOutlineCode5 { get { return m_EnterpriseProjectOutlineCode5; } set { m_EnterpriseProjectOutlineCode5 = value; } }
        public string EnterpriseProjectOutlineCode6 { get { return m_EnterpriseProjectOutlineCode6; } set { m_EnterpriseProjectOutlineCode6 = value; } }
        public string EnterpriseProjectOutlineCode7 { get { return m_EnterpriseProjectOutlineCode7; } set { m_EnterpriseProjectOutlineCode7 = value; } }
        public string EnterpriseProjectOutlineCode8 { get { return m_EnterpriseProjectOutlineCode8; } set { m_EnterpriseProjectOutlineCode8 = value; } }
        public string EnterpriseProjectOutlineCode9 { get { return m_EnterpriseProjectOutlineCode9; } set { m_EnterpriseProjectOutlineCode9 = value; } }
        public string EnterpriseProjectOutlineCode10 { get { return m_EnterpriseProjectOutlineCode10; } set { m_EnterpriseProjectOutlineCode10 = value; } }
        public string EnterpriseProjectOutlineCode11 { get { return m_EnterpriseProjectOutlineCode11; } set { m_EnterpriseProjectOutlineCode11 = value; } }
        public string EnterpriseProjectOutlineCode12 { get { return m_EnterpriseProjectOutlineCode12; } set { m_EnterpriseProjectOutlineCode12 = value; } }
        public string EnterpriseProjectOutlineCode13 { get { return m_EnterpriseProjectOutlineCode13; } set { m_EnterpriseProjectOutlineCode13 = value; } }
        public string EnterpriseProjectOutlineCode14 { get { return m_EnterpriseProjectOutlineCode14; } set { m_EnterpriseProjectOutlineCode14 = value; } }
        /// <summary>
        /// Readers should expect null as a possible value, because the getter never replaces a
        /// missing string with an empty one.
        /// </summary>
        public string EnterpriseProjectOutlineCode15 { get { return m_EnterpriseProjectOutlineCode15; } set { m_EnterpriseProjectOutlineCode15 = value; } }
        public string EnterpriseProjectOutlineCode16 { get { return m_EnterpriseProjectOutlineCode16; } set { m_EnterpriseProjectOutlineCode16 = value; } }
        public string EnterpriseProjectOutlineCode17 { get { return m_EnterpriseProjectOutlineCode17; } set { m_EnterpriseProjectOutlineCode17 = value; } }
        public string EnterpriseProjectOutlineCode18 { get { return m_EnterpriseProjectOutlineCode18; } set { m_EnterpriseProjectOutlineCode18 = value; } }
        public string EnterpriseProjectOutlineCode19 { get { return m_EnterpriseProjectOutlineCode19; } set { m_EnterpriseProjectOutlineCode19 = value; } }
        public string EnterpriseProjectOutlineCode20 { get { return m_EnterpriseProjectOutlineCode20; } set { m_EnterpriseProjectOutlineCode20 = value; } }
        public string EnterpriseProjectOutlineCode21 { get { return m_EnterpriseProjectOutlineCode21; } set { m_EnterpriseProjectOutlineCode21 = value; } }
        public string EnterpriseProjectOutlineCode22 { get { return m_EnterpriseProjectOutlineCode22; } set { m_EnterpriseProjectOutlineCode22 = value; } }
        public string EnterpriseProjectOutlineCode23 { get { return m_EnterpriseProjectOutlineCode23; } set { m_EnterpriseProjectOutlineCode23 = value; } }
        public string EnterpriseProjectOutlineCode24 { get { return m_EnterpriseProjectOutlineCode24; } set { m_EnterpriseProjectOutlineCode24 = value; } }
        public string EnterpriseProjectOutlineCode25 { get { return m_EnterpriseProjectOutlineCode25; } set { m_EnterpriseProjectOutlineCode25 = value; } }
        public string EnterpriseProjectOutlineCode26 { get { return m_EnterpriseProjectOutlineCode26; } set { m_EnterpriseProjectOutlineCode26 = value; } }
        public string EnterpriseProjectOutlineCode27 { get { return m_EnterpriseProjectOutlineCode27; } set { m_EnterpriseProjectOutlineCode27 = value; } }
        public string EnterpriseProjectOutlineCode28 { get { return m_EnterpriseProjectOutlineCode28; } set { m_EnterpriseProjectOutlineCode28 = value; } }
        public string EnterpriseProjectOutlineCode29 { get { return m_EnterpriseProjectOutlineCode29; } set { m_EnterpriseProjectOutlineCode29 = value; } }
        /// <summary>
        /// OutlineCode30 is the last project outline code. The text properties that follow use the
        /// same one-line string pattern.
        /// </summary>
        public string EnterpriseProjectOutlineCode30 { get { return m_EnterpriseProjectOutlineCode30; } set { m_EnterpriseProjectOutlineCode30 = value; } }
        /// <summary>
        /// Text 1 through 40 are plain string properties with no length limit or content check. A
        /// string of any length, including null or empty, is stored and returned as is.
        /// </summary>
        public string EnterpriseProjectText1 { get { return m_EnterpriseProjectText1; } set { m_EnterpriseProjectText1 = value; } }
        public string EnterpriseProjectText2 { get { return m_EnterpriseProjectText2; } set { m_EnterpriseProjectText2 = value; } }
        public string EnterpriseProjectText3 { get { return m_EnterpriseProjectText3; } set { m_EnterpriseProjectText3 = value; } }
        public string EnterpriseProjectText4 { get { return m_EnterpriseProjectText4; } set { m_EnterpriseProjectText4 = value; } }
        public string EnterpriseProjectText5 { get { return m_EnterpriseProjectText5; } set { m_EnterpriseProjectText5 = value; } }
        public string EnterpriseProjectText6 { get { return m_EnterpriseProjectText6; } set { m_EnterpriseProjectText6 = value; } }
        public string EnterpriseProjectText7 { get { return m_EnterpriseProjectText7; } set { m_EnterpriseProjectText7 = value; } }
        public string EnterpriseProjectText8 { get { return m_EnterpriseProjectText8; } set { m_EnterpriseProjectText8 = value; } }
        public string EnterpriseProjectText9 { get { return m_EnterpriseProjectText9; } set { m_EnterpriseProjectText9 = value; } }
        /// <summary>
        /// Text10 and Text1 are separate fields. Writing one leaves the other holding its previous
        /// value.
        /// </summary>
        public string EnterpriseProjectText10 { get { return m_EnterpriseProjectText10; } set { m_EnterpriseProjectText10 = value; } }
        public string EnterpriseProjectText11 { get { return m_EnterpriseProjectText11; } set { m_EnterpriseProjectText11 = value; } }
        public string EnterpriseProjectText12 { get { return m_EnterpriseProjectText12; } set { m_EnterpriseProjectText12 = value; } }
        public string EnterpriseProjectText13 { get { return m_EnterpriseProjectText13; } set { m_EnterpriseProjectText13 = value; } }
        public string EnterpriseProjectText14 { get { return m_EnterpriseProjectText14; } set { m_EnterpriseProjectText14 = value; } }
        public string EnterpriseProjectText15 { get { return m_EnterpriseProjectText15; } set { m_EnterpriseProjectText15 = value; } }
        public string EnterpriseProjectText16 { get { return m_EnterpriseProjectText16; } set { m_EnterpriseProjectText16 = value; } }
        public string EnterpriseProjectText17 { get { return m_EnterpriseProjectText17; } set { m_EnterpriseProjectText17 = value; } }
        public string EnterpriseProjectText18 { get { return m_EnterpriseProjectText18; } set { m_EnterpriseProjectText18 = value; } }
        public string EnterpriseProjectText19 { get { return m_EnterpriseProjectText19; } set { m_EnterpriseProjectText19 = value; } }
        /// <summary>
        /// Because the setter stores the reference directly, assigning the same string instance to
        /// several text properties is fine. Strings cannot be modified in place, so the copies can
        /// never diverge from one another.
        /// </summary>
        public string EnterpriseProjectText20 { get { return m_EnterpriseProjectText20; } set { m_EnterpriseProjectText20 = value; } }
        public string EnterpriseProjectText21 { get { return m_EnterpriseProjectText21; } set { m_EnterpriseProjectText21 = value; } }
        public string EnterpriseProjectText22 { get { return m_EnterpriseProjectText22; } set { m_EnterpriseProjectText22 = value; } }
        public string EnterpriseProjectText23 { get { return m_EnterpriseProjectText23; } set { m_EnterpriseProjectText23 = value; } }
        public string EnterpriseProjectText24 { get { return m_EnterpriseProjectText24; } set { m_EnterpriseProjectText24 = value; } }
        public string EnterpriseProjectText25 { get { return m_EnterpriseProjectText25; } set { m_EnterpriseProjectText25 = value; } }
        public string EnterpriseProjectText26 { get { return m_EnterpriseProjectText26; } set { m_EnterpriseProjectText26 = value; } }
        public string EnterpriseProjectText27 { get { return m_EnterpriseProjectText27; } set { m_EnterpriseProjectText27 = value; } }
        public string EnterpriseProjectText28 { get { return m_EnterpriseProjectText28; } set { m_EnterpriseProjectText28 = value; } }
        public string EnterpriseProjectText29 { get { return m_EnterpriseProjectText29; } set { m_EnterpriseProjectText29 = value; } }
        public string EnterpriseProjectText30 { get { return m_EnterpriseProjectText30; } set { m_EnterpriseProjectText30 = value; } }
        public string EnterpriseProjectText31 { get { return m_EnterpriseProjectText31; } set { m_EnterpriseProjectText31 = value; } }
        public string EnterpriseProjectText32 { get { return m_EnterpriseProjectText32; } set { m_EnterpriseProjectText32 = value; } }
        public string EnterpriseProjectText33 { get { return m_EnterpriseProjectText33; } set { m_EnterpriseProjectText33 = value; } }
        public string EnterpriseProjectText34 { get { return m_EnterpriseProjectText34; } set { m_EnterpriseProjectText34 = value; } }
        public string EnterpriseProjectText35 { get { return m_EnterpriseProjectText35; } set { m_EnterpriseProjectText35 = value; } }
        public string EnterpriseProjectText36 { get { return m_EnterpriseProjectText36; } set { m_EnterpriseProjectText36 = value; } }
        public string EnterpriseProjectText37 { get { return m_EnterpriseProjectText37; } set { m_EnterpriseProjectText37 = value; } }
        public string EnterpriseProjectText38 { get { return m_EnterpriseProjectText38; } set { m_EnterpriseProjectText38 = value; } }
        public string EnterpriseProjectText39 { get { return m_EnterpriseProjectText39; } set { m_EnterpriseProjectText39 = value; } }
        /// <summary>
        /// Text40 is the last project text property. A loop over text suffixes must run from 1 to
        /// 40 inclusive.
        /// </summary>
        public string EnterpriseProjectText40 { get { return m_EnterpriseProjectText40; } set { m_EnterpriseProjectText40 = value; } }
        /// <summary>
        /// Resource outline codes 1 through 6 sit on the task in the same way as the project ones,
        /// as independent strings kept without validation. Their suffixes overlap with the project
        /// outline codes but use separate fields, so EnterpriseResourceOutlineCode1 and
        /// EnterpriseProjectOutlineCode1 never affect each other.
        /// </summary>
        public string EnterpriseResourceOutlineCode1 { get { return m_EnterpriseResourceOutlineCode1; } set { m_EnterpriseResourceOutlineCode1 = value; } }
        public string EnterpriseResourceOutlineCode2 { get { return m_EnterpriseResourceOutlineCode2; } set { m_EnterpriseResourceOutlineCode2 = value; } }
        public string EnterpriseResourceOutlineCode3 { get { return m_EnterpriseResourceOutlineCode3; } set { m_EnterpriseResourceOutlineCode3 = value; } }
        public string EnterpriseResourceOutlineCode4 { get { return m_EnterpriseResourceOutlineCode4; } set { m_EnterpriseResourceOutlineCode4 = value; } }
        public string EnterpriseResourceOutlineCode5 { get { return m_EnterpriseResourceOutlineCode5; } set { m_EnterpriseResourceOutlineCode5 = value; } }
        /// <summary>
        /// ResourceOutlineCode6 is the last property in this set. Code that iterates resource
        /// outline codes by suffix must stop at 6.
        /// </summary>
        public string EnterpriseResourceOutlineCode6 { get { return m_EnterpriseResourceOutlineCode6; } set { m_EnterpriseResourceOutlineCode6 = value; } }
        }
    }
