
namespace Renmevik.Component.MediaCore;

/// <summary>
/// Takes the samples that a media stream composer delivers.
/// </summary>
public interface IMediaBufferSink : IMediaSampleSink
{
}
