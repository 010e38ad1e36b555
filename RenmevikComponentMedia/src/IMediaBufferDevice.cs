using System;
using System.Threading.Tasks;
using Renmevik.Common;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Buffers a capture device's stream in memory and hands out accessors to it.
    /// </summary>
    public interface IMediaBufferDevice : IMediaBufferSource, IRefCountedDisposable, IDisposable
    {
        IMediaBufferSourceAccessor CreateMediaBufferAccessor();
        IMediaStreamComposer MediaStreamComposer { get; set; }
        Task StartAsync();
        event MediaStreamComposerConnectionErrorHandler MediaStreamComposerConnectionError;
        event StreamingErrorHandler StreamingError;
    }
}
