using System;
using System.Threading.Tasks;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A camera that another device shares on the network (found by UPnP).
    /// </summary>
    public interface ISharedCamera : IIPCaptureDevice
    {
        bool IsFavoriteForCapture { get; set; }
        string AccessAccount { get; set; }
        string AccessPassword { get; set; }
        string UniqueId { get; }
        Uri Address { get; set; }
        bool AliveAtLastDiscovery { get; set; }
        Task<bool> Refresh();
    }
}
