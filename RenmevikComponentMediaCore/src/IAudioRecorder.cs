using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// The platform's audio recorder.
/// </summary>
public interface IAudioRecorder : IMediaRecorder, IDisposable
{
}
