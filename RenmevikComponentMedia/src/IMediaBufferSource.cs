using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A live media buffer: its clock, its position and duration and the media it holds. A user
    /// that keeps it for a while takes a reference (AddRef) and gives it back with Dispose.
    /// </summary>
    public interface IMediaBufferSource : IRefCountedDisposable
    {
        event MediaReadyHandler MediaReady;
        IClock Clock { get; }
        long LivePosition { get; }
        long Duration { get; }
        FrameRate SampleRate { get; }
        int Width { get; }
        int Height { get; }
        bool AreMediaReady { get; }
        MediaProperties MediaProperties { get; }
    }
}
