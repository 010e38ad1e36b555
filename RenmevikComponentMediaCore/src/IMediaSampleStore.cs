/*
 * Stores media samples under flag bits and returns element info; the info and a consumer token
 * Guid restore a sample, and tokens are released separately.
 */
using System;

namespace Renmevik.Component.MediaCore;

[Flags]
public enum MediaElementFlag
{
    None = 0,
    IsIFrameFlag = 0x1,
    StopCaptureFlag = 0x2,
    /// <summary>
    /// Reference shares bit 0x1 with IsIFrameFlag, so testing either flag matches the same samples.
    /// </summary>
    Reference = IsIFrameFlag
}
public interface IMediaSampleStore
{
    MediaBufferElementInfo StoreMediaSample(IMediaSample mediaSample, MediaElementFlag flags);
    IMediaSample RestoreMediaSample(MediaBufferElementInfo info, Guid consumerToken);
    void ReleaseConsumerToken(Guid consumerToken);
}
