
namespace Renmevik.Component.Media
{
    /// <summary>
    /// A capture device that records data (sensor values) rather than video or audio.
    /// </summary>
    public interface IDataCaptureDevice : ICaptureDevice
    {
    }
}
