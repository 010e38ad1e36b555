/*
 * Shared GL-layer types: a delegate that reports an accepted frame time in nanoseconds with an
 * optional log, and enums for messages, triangle layouts, glyph results and atlas formats.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    public delegate void FrameTimeFilterAction(long acceptedFrameTimeNs, string log = null);

    public enum GlEventTypeEnum
    {
        SurfaceCreated = 0,
        SurfaceDestroyed = 1,
        SurfaceChanged = 2,
        DoFrame = 3,
        Action = 4,
        /// <summary>
        /// GlVideoVisualObject queues this once, after it latches its first decoded frame.
        /// </summary>
        VideoReady = 5,
        ExitLoop = 6,
    }

    public enum TriangleMode
    {
        List = 0,
        Strip = 1,
        Fan = 2,
    }

    public enum DrawCharToBitmapResult
    {
        Success = 0,
        BitmapFull = 1,
        CharRejected = 2,
        CharHasZeroWidth = 3,
    }

    public enum FontAtlasType
    {
        Alpha8 = 0,
        RGBA8888 = 1,
    }
}
