
/*
 * Declares the callbacks for video events and video exceptions, each with its own arguments type.
 */
namespace Renmevik.Component.Media
{
    public delegate void VideoEventHandler(object sender, VideoEventArgs e);
    public delegate void VideoExceptionEventHandler(object sender, VideoExceptionEventArgs e);
}
