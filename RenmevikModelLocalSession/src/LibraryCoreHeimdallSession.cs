using Renmevik.Model.Session;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The session of the local library store that the local presenter context works on: the
    /// local library session of the synchronization.
    /// </summary>
    public class LibraryCoreHeimdallSession : Renmevik.Library.Synchronization.LocalLibrarySession, ILibrarySession
    {
    }
}
