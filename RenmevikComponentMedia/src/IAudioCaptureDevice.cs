
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A capture device that may record sound (a microphone, or a camera with one).
    /// </summary>
    public interface IAudioCaptureDevice : ICaptureDevice
    {
        bool HasAudio { get; }
    }
}
