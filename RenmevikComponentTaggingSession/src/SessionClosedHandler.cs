namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when the joined tagging session has been closed
    /// </summary>
    public delegate void SessionClosedHandler(ITaggingSessionClient sender);
}
