/*
 * Link direction filters from None at zero to All at three.
 */
namespace ValdeTra.Mpp
{
    public enum LinkType
    {

        None,
        Predecessor,
        Successor,
        All

    }
}
