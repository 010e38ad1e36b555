namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has started a game (time in local clock units)
    /// </summary>
    public delegate void GameInitiatedHandler(ITaggingSessionClient sender, string gameId, long time);
}
