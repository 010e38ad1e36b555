namespace Renmevik.Model.Session
{
    /// <summary>
    /// What a view model needs of a session: its session manager and its library session.
    /// </summary>
    public interface ISessionContext
    {
        ISessionManager SessionManager { get; }
        ILibrarySession LibrarySession { get; }
    }
}
