namespace ValdeTra.Mpp
{
    /// <summary>
    /// Base of the records an MPX file is made of (file creation, currency, default and date
    /// settings, project header, comments...). MPPFile keeps them in file order and writes each
    /// one with ToString.
    /// </summary>
    public abstract class MPXRecord
    {
    }
}
