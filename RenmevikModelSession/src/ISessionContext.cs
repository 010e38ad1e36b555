namespace Renmevik.Model.Session
{
    /// <summary>
    /// What a view model needs of a session: its session manager, its library session and the
    /// retrievers of its library data.
    /// </summary>
    public interface ISessionContext
    {
        ISessionManager SessionManager { get; }
        ILibrarySession LibrarySession { get; }
        ILibraryDataRetrieverFactory LibraryDataRetrieverFactory { get; }
    }
}
