namespace VAST.Network
{
    /// <summary>
    /// The socket error codes of System.Net.Sockets.SocketError (same values), and the session
    /// ends that are no socket error.
    /// </summary>
    public enum ExtendedSocketError
    {
        Success = 0,
        /// <summary>
        /// The local side asked to close the connection.
        /// </summary>
        ShutdownRequested = 0x10001,
        /// <summary>
        /// The peer closed the connection because a resource ran out, e.g. its session ended.
        /// </summary>
        Hv_error_resource_limit = 0x10002
    }
}
