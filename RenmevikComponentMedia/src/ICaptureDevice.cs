
/*
 * Capture device with a path and a name, checked against profiles and other devices.
 */
namespace Renmevik.Component.Media
{
    public interface ICaptureDevice
    {
        string Path { get; }
        string Name { get; }
        bool SupportsEncodingProfile(IEncodingProfile encodingProfile);
        bool RefersToSameCaptureDevice(ICaptureDevice captureDevice);
    }
}
