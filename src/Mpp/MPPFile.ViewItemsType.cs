namespace ValdeTra.Mpp
{
    public partial class MPPFile
    {
        /// <summary>
        /// The kinds of rows a view shows, as ViewData.ItemsType holds them.
        /// </summary>
        internal static class ViewItemsType
        {
            internal const ClassType Tasks = ClassType.TASK;
        }
    }
}
