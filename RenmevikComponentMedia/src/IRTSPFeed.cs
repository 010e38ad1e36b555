using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// An RTSP stream given by its address.
    /// </summary>
    public interface IRTSPFeed : IIPCaptureDevice
    {
        bool IsFavoriteForCapture { get; set; }
        string AccessAccount { get; set; }
        string AccessPassword { get; set; }
        string UniqueId { get; }
        Uri Address { get; set; }
    }
}
