namespace Renmevik.Model.Session
{
    /// <summary>
    /// The library (content store) side of a session.
    /// </summary>
    public interface ILibrarySession
    {
    }
}
