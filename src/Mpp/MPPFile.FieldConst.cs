namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// Resource field ids for Resource.SetField (the low word of the PjField number).
        /// </summary>
        internal static class FieldConst
        {
            internal const int RES_Name = 1;
            internal const int RES_EmailAddress = 35;
        }
    }
}
