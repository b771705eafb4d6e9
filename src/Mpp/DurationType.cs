/*
 * Two duration kinds: Work is zero and Duration one.
 */
namespace ValdeTra.Mpp
{
    public enum DurationType
    {

        Work,
        Duration

    }
}
