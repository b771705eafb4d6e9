namespace ValdeTra.Mpp
{
    /// <summary>
    /// The file's WBS code definition (WBS code mask).
    /// </summary>
    public class WBSCode
    {
    }
}
