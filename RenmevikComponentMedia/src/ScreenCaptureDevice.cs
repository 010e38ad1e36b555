/*
 * Represents the screen as a capture device with video and audio. It reports a fixed name that
 * also serves as its path, is never front-facing and accepts every encoding profile.
 */
namespace Renmevik.Component.Media
{
    public class ScreenCaptureDevice : IVideoAudioCaptureDevice
    {

        public ScreenCaptureDevice()
        {
        }

        public string Path
        {
            get { return Name; }
        }

        public string Name
        {
            get { return "ScreenDevice"; }
        }

        public bool RefersToSameCaptureDevice(ICaptureDevice captureDevice)
        {
            // The comparison is ordinal and case-sensitive, so any device whose path is exactly
            // "ScreenDevice" counts as the same device.
            return Path == captureDevice.Path;
        }

        public bool SupportsEncodingProfile(IEncodingProfile encodingProfile)
        {
            return true;
        }

        public bool IsFront
        {
            get { return false; }
        }

        public bool HasVideo
        {
            get { return true; }
        }

        public bool HasAudio
        {
            get { return true; }
        }
    }
}
