namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has removed a tagging event
    /// </summary>
    public delegate void TaggingEventRemovedHandler(ITaggingSessionClient sender, string serverEventId);
}
