
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A capture device made of several devices (e.g. the cameras of a phone), which records
    /// through the one it has selected.
    /// </summary>
    public interface ISwitchableCaptureDevice : ICaptureDevice
    {
        /// <summary>
        /// Selects the first underlying device that supports the profile; keeps the current one
        /// when none does.
        /// </summary>
        void SelectFirstCaptureDeviceMatchingEncodingProfile(IEncodingProfile encodingProfile);
    }
}
