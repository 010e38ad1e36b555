namespace Renmevik.UICommon
{
    /// <summary>
    /// The state of a live media flow (a recording or a stream): not ready, ready to start, or flowing.
    /// </summary>
    public enum MediaFlowState
    {
        NotReady,
        Ready,
        Flowing
    }
}
