
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The connection state of a network media streamer.
    /// </summary>
    public enum NetworkStreamerState
    {
        NotConnected,
        Connecting,
        Connected,
        Streaming,
    }
}
