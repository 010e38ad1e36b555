
/*
 * Lists the video codecs known here; the lowercase h264 is an alias with exactly the H264 value.
 */
namespace Renmevik.Component.Media
{
    public enum VideoFormatType
    {
        UNDEFINED,
        H264,
        MPEG4,
        MJPEG,
        h264 = H264,
    }
}
