namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has added a tagging event (times in local clock units)
    /// </summary>
    public delegate void TaggingEventAddedHandler(ITaggingSessionClient sender, string serverEventId, EventDescription eventDescription);
}
