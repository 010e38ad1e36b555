/*
 * Callback that feeds audio samples into the given MediaCodec encoder's input.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Media;

    public interface IAudioEncoderInputCallback
    {
        void QueueInputAudioSamples(MediaCodec encoder);
    }
}
