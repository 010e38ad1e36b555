using Renmevik.Library.Synchronization;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The session of the local library store that the local presenter context works on (the
    /// store's documents and their synchronization, LocalLibrarySession).
    /// </summary>
    public class LibraryCoreHeimdallSession : LocalLibrarySession
    {
    }
}
