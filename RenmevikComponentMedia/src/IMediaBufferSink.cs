using Renmevik.Component.MediaCore;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Takes the samples that a media stream composer delivers.
    /// </summary>
    public interface IMediaBufferSink : IMediaSampleSink
    {
    }
}
