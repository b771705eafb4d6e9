namespace ValdeTra.Mpp
{
    /// <summary>
    /// Tag of the generic entries of an auto-filter list.
    /// </summary>
    public class AutoFilterListItemGenericTag
    {
        public enum GenericInformationTypes
        {
            All
        }
    }
}
