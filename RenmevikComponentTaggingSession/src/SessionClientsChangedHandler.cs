using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when the list of the clients of the joined session changes
    /// </summary>
    public delegate void SessionClientsChangedHandler(ITaggingSessionClient sender, List<ISessionClient> clients);
}
