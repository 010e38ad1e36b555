/*
 * Creates video and audio sample stores, each backed by a FileBackedMemory and given its media
 * format.
 */
using Renmevik.Common;

namespace Renmevik.Component.MediaCore;

public interface IPlatformStreamingComponentFactory
{
    IMediaSampleStore CreateVideoSampleStore(FileBackedMemory fbm, IVideoFormat videoFormat);
    IMediaSampleStore CreateAudioSampleStore(FileBackedMemory fbm, IAudioFormat audioFormat);
}
