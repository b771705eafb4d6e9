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
