namespace ValdeTra.Mpp
{
    /// <summary>
    /// Date patterns of the file's language.
    /// </summary>
    public class MPPDatePattern
    {
        private Lang m_Lang;

        public MPPDatePattern(Lang lang)
        {
            m_Lang = lang;
        }
    }
}
