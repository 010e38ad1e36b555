namespace Renmevik.UICommon
{
    /// <summary>
    /// The state of a live preview, as RunPreview, PausePreview and StopPreview leave it.
    /// </summary>
    public enum PreviewState
    {
        Stopped,
        Running,
        Paused
    }
}
