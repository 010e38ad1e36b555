
/*
 * Declares the callback through which a video element reports a fullscreen change as a flag.
 */
namespace Renmevik.Component.Media
{
    public delegate void VideoElementFullscreenChangedHandler(object sender, bool isFullscreen);
}
