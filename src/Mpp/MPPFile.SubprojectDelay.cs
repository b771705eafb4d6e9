namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The unique IDs of an inserted subproject's tasks and resources are shifted by an
        /// offset of their own: the first subproject by nSP_DelayStart, each next one by
        /// nSP_DelayInc more (0x400000 = 4194304, as in master projects).
        /// </summary>
        private const int nSP_DelayStart = 0x400000;
        private const int nSP_DelayInc = 0x400000;
    }
}
