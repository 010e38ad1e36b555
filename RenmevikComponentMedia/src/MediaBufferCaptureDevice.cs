/*
 * Represents a capture source identified only by a path, which also serves as its display name; it
 * accepts every encoding profile.
 */
namespace Renmevik.Component.Media
{
    public class MediaBufferCaptureDevice : ICaptureDevice
    {
        private string m_path;

        public MediaBufferCaptureDevice(string path)
        {
            m_path = path;
        }

        public string Path
        {
            get { return m_path; }
        }

        public string Name
        {
            get { return m_path; }
        }

        public bool SupportsEncodingProfile(IEncodingProfile encodingProfile)
        {
            return true;
        }

        public bool RefersToSameCaptureDevice(ICaptureDevice captureDevice)
        {
            // Paths are compared ignoring case, so two devices whose paths differ only in letter
            // case count as the same device.
            return string.Compare(Path, captureDevice.Path, true) == 0;
        }
    }
}
