/*
 * Logging and boolean callback delegates, plus enums that choose the player implementation and the
 * surface kind video renders to.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    public delegate void LogInfoHandler(string format, params object[] args);

    public delegate bool BoolHandler();

    public enum VideoPlayerType
    {
        BasicVideoPlayer,
        ExtractorVideoPlayer,
        MediaSDKVideoPlayer,
        /// <summary>
        /// The media player the video elements build (ExtractorMediaPlayer).
        /// </summary>
        MediaPlayer = ExtractorVideoPlayer,
    }

    public enum VideoSurfaceType
    {
        SurfaceView,
        TextureView,
        OpenGL
    }
}
