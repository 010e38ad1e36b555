/*
 * Mirrors the four MediaCodec asynchronous callbacks: errors, free input buffers, ready output
 * buffers with their info, and output format changes.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Media;

    public interface IMediaCodecCallbackListener
    {
        void OnError(MediaCodec codec, MediaCodec.CodecException e);
        void OnInputBufferAvailable(MediaCodec codec, int index);
        void OnOutputBufferAvailable(MediaCodec codec, int index, MediaCodec.BufferInfo info);
        void OnOutputFormatChanged(MediaCodec codec, global::Android.Media.MediaFormat format);
    }
}
