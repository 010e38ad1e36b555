/*
 * Muxer contract: a track is added per media type and format, encoded samples go to its index with
 * the codec's buffer info, and each track signals end of input.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Media;

    public enum MediaType
    {
        Unknown = -1,
        Video = 0,
        Audio = 1,
    }

    public interface IMediaMuxer
    {
        int AddTrack(MediaType mediaType, MediaFormat format);
        void WriteEncodedSample(MediaType mediaType, int trackIndex, Java.Nio.ByteBuffer outputBuffer, MediaCodec.BufferInfo bufferInfo);
        void SignalEndOfInput(int trackIndex);
        bool IsMuxerStarted { get; }
    }
}
