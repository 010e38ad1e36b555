namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;

    /// <summary>
    /// Keeps both tracks as they are: no output format, so the transcoder copies their samples.
    /// </summary>
    public class PassThroughMediaFormatStrategy : IVideoMediaFormatStrategy, IAudioMediaFormatStrategy
    {
        public MediaFormat CreateVideoOutputFormat(MediaFormat inputFormat)
        {
            return null;
        }

        public MediaFormat CreateAudioOutputFormat(MediaFormat inputFormat)
        {
            return null;
        }
    }
}
