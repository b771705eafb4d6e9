namespace ValdeTra.hpsf
{
    using System;

    /// <summary>
    /// The class id (CLSID) of a storage.
    /// </summary>
    public class ClassID
    {
        public ClassID(Guid value)
        {
            Value = value;
        }

        public Guid Value { get; private set; }
    }
}
