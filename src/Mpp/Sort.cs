using System;

using ValdeTra.Support.Collections;

namespace ValdeTra.Mpp
{
    public class Sort
    {
        public bool KeepOutlineStructure;

        public ArrayList SortList(ArrayList items)
        {
            throw new NotImplementedException("Sort.SortList");
        }
    }
}
