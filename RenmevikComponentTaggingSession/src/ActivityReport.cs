namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// What a session client reports doing (same order as rpcActivityReport)
    /// </summary>
    public enum ActivityReport
    {
        /// <summary> Nothing reported yet </summary>
        None,
        /// <summary> Subscribed to the session notifications </summary>
        Listening,
        /// <summary> Recording the game </summary>
        Recording,
        /// <summary> Presenting (reviewing) the game </summary>
        Presenting
    }
}
