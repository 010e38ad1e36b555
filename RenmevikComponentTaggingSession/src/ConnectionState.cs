namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The connection of a tagging session client to the service
    /// </summary>
    public enum ConnectionState
    {
        /// <summary> Not connected (never joined, or left) </summary>
        Disconnected,
        /// <summary> Subscribing to the session notifications </summary>
        Connecting,
        /// <summary> Joined and receiving the session notifications </summary>
        Connected,
        /// <summary> Leaving the session </summary>
        Disconnecting,
        /// <summary> The link was lost; a reconnection is scheduled </summary>
        Broken,
        /// <summary> The reconnection failed and was given up </summary>
        Error
    }
}
