namespace Renmevik.Model.Session
{
    /// <summary>
    /// Raised when the session's user logged out.
    /// </summary>
    public delegate void LoggedOutHandler(object sender);
}
