/*
 * Derives the audio MediaFormat for encoding output from a source track's format.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;

    public interface IAudioMediaFormatStrategy
    {
        MediaFormat CreateAudioOutputFormat(MediaFormat inputFormat);
    }
}
