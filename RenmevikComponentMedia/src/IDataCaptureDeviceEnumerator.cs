
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Lists the data (sensor) capture devices.
    /// </summary>
    public interface IDataCaptureDeviceEnumerator : ICaptureDeviceEnumerator
    {
    }
}
