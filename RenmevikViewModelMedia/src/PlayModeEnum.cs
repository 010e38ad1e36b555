namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// How a player presents what it is asked to show (a document, a section or a sector): the
    /// play, loop, review and positioning modes the player view models are given.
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
        MediumToFast,
        SetPosition,
        Select,
        Reference,
        Review,
        FollowLive,
        Camera,
        DisplayDocument,
        DrawingDocument,
        AutoPlayWholeDocument
    }
}
