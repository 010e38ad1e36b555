using System.Collections.Generic;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when the list of the available tagging sessions changes
    /// </summary>
    public delegate void SessionListChangedHandler(TaggingSessionBroker sender, IEnumerable<TaggingSessionInformation> taggingSessions);
}
