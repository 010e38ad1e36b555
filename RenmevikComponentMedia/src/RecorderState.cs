
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The states of a recorder (scene, audio annotation, screen).
    /// </summary>
    public enum RecorderState
    {
        Undefined,
        None,
        Uninitialized,
        Initializing,
        NotReady,
        Ready,
        Idle,
        StartingUp,
        Previewing,
        PreviewReady,
        Recording,
        RecordingPROTECTED,
        Paused,
        Stopping,
        RecordingOver,
        Closed,
    }
}
