
namespace Renmevik.Component.Media
{
    /// <summary>
    /// What a player can do, and the offsets it works with.
    /// </summary>
    public interface IVideoPlayerCapabilities
    {
        bool SupportsInPlacePlayback { get; }
        bool SupportsExactPositioning { get; }
        bool SupportsImmediatePositioning { get; }
        int NativeSteppingVideoPositionDelayMS { get; }
        long SectionExtension { get; }
        long MinSectorIntervalForPlaying { get; }
        long PlayToOffset { get; }
        bool HasRealCompositionTimeline { get; }
    }
}
