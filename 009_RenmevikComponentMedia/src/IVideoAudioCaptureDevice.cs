
namespace Renmevik.Component.Media
{
    public interface IVideoAudioCaptureDevice : ICaptureDevice
    {
        bool IsFront { get; }
        bool HasVideo { get; }
        bool HasAudio { get; }
    }
}
