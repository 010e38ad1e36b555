namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// Raised when another client has ended a game (time in local clock units)
    /// </summary>
    public delegate void GameEndedHandler(ITaggingSessionClient sender, string gameId, long time);
}
