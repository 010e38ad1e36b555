using Renmevik.Library.Synchronization;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The session of the local library store that the local presenter context works on: the
    /// local library session with its synchronization state.
    /// </summary>
    public class LibraryCoreHeimdallSession : LocalLibrarySession
    {
    }
}
