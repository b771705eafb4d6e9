using System.Collections.Generic;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// The auto-filter state of one column of a view.
    /// </summary>
    public class ColumnAutoFilter
    {
        private MPPFile m_file;
        private AutoFilterListItemGenericTag.GenericInformationTypes m_informationType;
        private int m_fieldType;
        private ClassType m_itemsType;
        private ScreenTypes m_screenType;

        /// <summary>
        /// The values ticked in the column's list; an item passes when its field matches one of
        /// them (dates by day, the rest by text, ignoring case). Empty is (All): every item
        /// passes.
        /// </summary>
        public List<object> Values = new List<object>();

        internal int FieldType
        {
            get { return m_fieldType; }
        }

        public ColumnAutoFilter(MPPFile file, AutoFilterListItemGenericTag.GenericInformationTypes informationType, int fieldType, ClassType itemsType, ScreenTypes screenType)
        {
            m_file = file;
            m_informationType = informationType;
            m_fieldType = fieldType;
            m_itemsType = itemsType;
            m_screenType = screenType;
        }
    }
}
