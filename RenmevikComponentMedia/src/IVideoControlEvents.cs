
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The timeline and position events of a player or video element.
    /// </summary>
    public interface IVideoControlEvents
    {
        event VideoEventHandler TimelineChanged;
        event VideoEventHandler VideoPositionChanged;
        event VideoEventHandler VideoDurationChanged;
        event VideoEventHandler InvalidVideoPositionRequested;
        event VideoEventHandler PendingVideoPositionReached;
        event VideoEventHandler PlayToVideoPositionReached;
        event VideoEventHandler SectionCueOutReached;
    }
}
