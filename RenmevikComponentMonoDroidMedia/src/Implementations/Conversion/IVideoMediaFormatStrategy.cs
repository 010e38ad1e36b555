/*
 * Derives the video MediaFormat for encoding output from a source track's format.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;

    public interface IVideoMediaFormatStrategy
    {
        MediaFormat CreateVideoOutputFormat(MediaFormat inputFormat);
    }
}
