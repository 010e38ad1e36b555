namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when the connection of a tagging session client to the service changes
    /// </summary>
    public delegate void ConnectionStateChangedHandler(ITaggingSessionClient sender, ConnectionState connectionState);
}
