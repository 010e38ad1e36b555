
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
        // The same state: an element seeking while it shuttles reports Jogging, which the core
        // player's objects take as Shuttling (a state a seek may be made in).
        Shuttling = Jogging,
        Recording,
        Error,
    }
}
