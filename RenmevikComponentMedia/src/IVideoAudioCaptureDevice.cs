
/*
 * Audio capture device adding IsFront and HasVideo flags.
 */
namespace Renmevik.Component.Media
{
    public interface IVideoAudioCaptureDevice : IAudioCaptureDevice
    {
        bool IsFront { get; }
        bool HasVideo { get; }
    }
}
