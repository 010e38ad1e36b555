namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// How a player opens or goes to a document, section or sector: play it, show a still, loop,
    /// follow the live recording, review, and so on.
    /// </summary>
    public enum PlayModeEnum
    {
        None,
        Normal,
        Play,
        PlayFrame,
        PlayLoop,
        PlayMulti,
        LoopPlay,
        RepeatThenNormal,
        AutoPlayWholeDocument,
        Select,
        SetPosition,
        FollowLive,
        Review,
        Reference,
        Camera,
        MediumToFast,
        DisplayDocument,
        DrawingDocument,
    }
}
