/*
 * Receives video samples together with a key-frame flag, and audio samples.
 */
namespace Renmevik.Component.MediaCore;

public interface IMediaSampleSink
{
    void AddVideoSample(IMediaSample videoSample, bool isIFrame);
    void AddAudioSample(IMediaSample sampleBuffer);
}
