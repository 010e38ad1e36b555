
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Whether a video element shows full screen.
    /// </summary>
    public interface IVideoElementFullscreen
    {
        bool IsVideoElementFullscreen { get; }
        event VideoElementFullscreenChangedHandler VideoElementFullscreenChanged;
    }
}
