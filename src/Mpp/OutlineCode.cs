namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's outline code definition.
    /// </summary>
    public class OutlineCode
    {
    }
}
