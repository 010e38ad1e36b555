namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has updated a tagging event (times in local clock units)
    /// </summary>
    public delegate void TaggingEventUpdatedHandler(ITaggingSessionClient sender, string serverEventId, EventDescription eventDescription);
}
