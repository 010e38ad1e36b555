
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The events of a player: its sections and sectors, volume and preloading, with the control and element events.
    /// </summary>
    public interface IVideoPlayerEvents : IVideoControlEvents, IVideoElementEvents
    {
        event VideoEventHandler SectionCountChanged;
        event VideoEventHandler SectionDurationChanged;
        event VideoEventHandler CurrentSectionChanged;
        event VideoEventHandler CurrentSectorChanged;
        event VideoEventHandler VolumeChanged;
        event VideoEventHandler PreloadNextDocumentSuggested;
    }
}
