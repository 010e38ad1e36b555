using Renmevik.Library.Base;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A live media buffer: its clock, its position and duration and the media it holds.
    /// </summary>
    public interface IMediaBufferSource : Renmevik.Common.IRefCountedDisposable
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
