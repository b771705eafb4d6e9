namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// Task field ids (the low word of the PjField number).
        /// </summary>
        internal enum TaskFieldType
        {
            ID = 23
        }
    }
}
