using System;
using System.Net;
using System.Threading.Tasks;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// An ONVIF IP camera.
    /// </summary>
    public interface IIPCamera : IIPCaptureDevice
    {
        bool IsFavoriteForCapture { get; set; }
        string AccessAccount { get; set; }
        string AccessPassword { get; set; }
        IPCameraStatusEnum Status { get; }
        Exception Error { get; }
        bool AliveAtLastDiscovery { get; set; }
        string IPAddressStatus { get; }
        string Manufacturer { get; }
        /// <summary>
        /// The address the user fixed for the camera; null when it is found by discovery.
        /// </summary>
        IPAddress FixedIPAddress { get; }
        string PreferredEncodingProfileId { get; set; }
        string PreferredEncodingProfileDescription { get; set; }
        MediaRecorderException ToMediaRecorderException();
        Task GetCameraInfoAsync();
        Task<IVideoAudioEncodingProfile[]> GetAllEncodingProfilesAsync();
        Task<Uri> GetRTSPUriAsync(string encodingProfileId);
    }
}
