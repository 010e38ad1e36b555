namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has annotated a game
    /// </summary>
    public delegate void GameAnnotatedHandler(ITaggingSessionClient sender, string gameId, IMetadata metadata);
}
