using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// Sorts the items of a view by its sort criteria.
    /// </summary>
    public class SortFunctions
    {
        private ClassType m_itemsType;
        private MPPFile m_file;

        public SortFunctions(ClassType itemsType, MPPFile file)
        {
            m_itemsType = itemsType;
            m_file = file;
        }

        public void Sort(ViewData view)
        {
            throw new NotImplementedException("SortFunctions.Sort");
        }
    }
}
