using System;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// Buffers a capture device's stream in memory and hands out accessors to it.
/// </summary>
public interface IMediaBufferDevice : IRefCountedDisposable, IDisposable
{
    IMediaBufferSourceAccessor CreateMediaBufferAccessor();
    Renmevik.Component.Media.IMediaStreamComposer MediaStreamComposer { get; set; }
    Task StartAsync();
    event MediaStreamComposerConnectionErrorHandler MediaStreamComposerConnectionError;
    event StreamingErrorHandler StreamingError;
}
