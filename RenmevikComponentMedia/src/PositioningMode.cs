
namespace Renmevik.Component.Media
{
    /// <summary>
    /// How a player moves to a new position.
    /// </summary>
    public enum PositioningMode
    {
        Default,
        Free,
        Exact,
        Frames,
        FrameByFrame,
        Snapping,
        InSector,
        MainNavigation,
        EnsureNewStillImage,
        AfterPositionChangePlayReset,
    }
}
