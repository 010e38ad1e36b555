/*
 * Contract for a list of network capture devices. The list can be refreshed and discovered,
 * including OnVif and shared-camera discovery, and its entries are edited by index or path. The
 * list is written to an XmlWriter and restored from an XmlReader. Separate events report list,
 * item, insert, remove, count and state changes, and a chosen default camera has its own change
 * event.
 */
using System;
using System.Threading.Tasks;
using System.Xml;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The list of network capture devices: discovery, editing and persistence.
    /// </summary>
    public interface IIPCaptureDeviceEnumerator : ICaptureDeviceEnumerator
    {
        bool IsRefreshing();
        bool IsOnVifDiscovering();
        bool IsSharedCameraDiscovering();
        ICaptureDevice AddNewEmpty(IPCaptureDeviceType type);
        ICaptureDevice LookupByIndex(int index);
        ICaptureDevice LookupByPath(string cameraPath);
        Task<bool> DiscoverStreamingDevicesAsync(IPCaptureDeviceType types);
        bool DiscoverOnVifCamerasAsync();
        ICaptureDevice CaptureDefaultCamera { get; set; }
        int Count { get; }
        bool Forget(int index);
        ICaptureDevice[] CopyToArray();
        event Action ListChanged;
        event Action<int> ItemChanged;
        event Action<int> ItemInserted;
        event Action<int> ItemRemoved;
        event Action<bool> StateChanged;
        event Action CountChanged;
        event System.Action CaptureDefaultCameraChanged;
        IComponentLogger ComponentLogger { get; set; }
        void PersistTo(XmlWriter writer);
        void InitFromPersistency(XmlReader reader);
    }
}
