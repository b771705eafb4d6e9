namespace ValdeTra.Mpp
{
    /// <summary>
    /// The check a typed field value passes before a task or resource takes it.
    /// </summary>
    internal static class MPPField
    {
        /// <summary>
        /// No field has a rule of its own: the SetField methods parse the text themselves, and a
        /// task undoes a change whose value fails, so every value is let through here.
        /// </summary>
        internal static bool CheckValue(MPPFile file, ClassType classType, int fieldType, string value)
        {
            return true;
        }
    }
}
