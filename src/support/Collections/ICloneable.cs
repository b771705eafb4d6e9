/*
 * Declares a single Clone method whose copy comes back typed as object.
 */
namespace ValdeTra.Support.Collections
{
    public interface ICloneable
    {
        object Clone();
    }
}
