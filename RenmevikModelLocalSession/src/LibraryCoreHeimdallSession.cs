using Renmevik.Model.Session;

namespace Renmevik.Model.LocalSession
{
    /// <summary>
    /// The session of the local library store that the local presenter context works on.
    /// </summary>
    public class LibraryCoreHeimdallSession : ILibrarySession
    {
    }
}
