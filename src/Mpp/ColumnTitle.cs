namespace ValdeTra.Mpp
{
    /// <summary>
    /// The title of one field: its name and, when the user renamed it, the custom name.
    /// </summary>
    public class ColumnTitle
    {
        public string Name;
        public string CustomName;
        public bool HasCustom;

        /// <summary>
        /// The custom name when there is one, else the name.
        /// </summary>
        public string DisplayName
        {
            get { return HasCustom ? CustomName : Name; }
        }
    }
}
