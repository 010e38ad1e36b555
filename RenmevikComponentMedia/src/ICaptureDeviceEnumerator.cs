using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Lists the capture devices of one kind.
    /// </summary>
    public interface ICaptureDeviceEnumerator
    {
        List<ICaptureDevice> CaptureDevices { get; }
        event CaptureDeviceListChangedHandler CaptureDeviceListChanged;
    }
}
