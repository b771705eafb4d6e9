namespace ValdeTra.Mpp
{
    /// <summary>
    /// The resource pool a project shares its resources with.
    /// </summary>
    public class ResourcePoolInfo
    {
        private MPPFile m_RPFile;

        /// <summary>
        /// Gets or sets the pool file, null until LoadResourcePool has opened it.
        /// </summary>
        public MPPFile RPFile
        {
            get { return m_RPFile; }
            set { m_RPFile = value; }
        }
    }
}
