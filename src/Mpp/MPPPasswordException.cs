namespace ValdeTra.Mpp
{
    /// <summary>
    /// Thrown when a file is protected by a password that was not given or does not match.
    /// Callers let it pass unchanged so that the password can be asked for.
    /// </summary>
    public class MPPPasswordException : MPXException
    {
        public MPPPasswordException(string message) : base(message)
        {
        }
    }
}
