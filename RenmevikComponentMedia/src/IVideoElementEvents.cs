
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The media events of a video element.
    /// </summary>
    public interface IVideoElementEvents
    {
        event VideoEventHandler MediaReady;
        event VideoEventHandler MediaOpened;
        event VideoExceptionEventHandler MediaFailed;
        event VideoEventHandler TransportStateChanged;
        event VideoEventHandler BufferingProgressChanged;
        event VideoEventHandler DownloadProgressChanged;
    }
}
