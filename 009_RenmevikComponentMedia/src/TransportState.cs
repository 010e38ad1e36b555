
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The transport state of a player or of one of its video elements.
    /// </summary>
    public enum TransportState
    {
        Undefined,
        Unknown,
        NotReady,
        Media_Ready,
        InvalidState,
        Paused,
        Playing,
        Play,
        Seeking,
        Jogging,
        Shuttling,
        Recording,
        Error,
    }
}
