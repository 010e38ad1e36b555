/*
 * Read-only view of a device found by a scan: its type, service address, name and id.
 */
using System;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ServiceDiscovery
{
    public interface IUPnPDiscoveredDevice
    {
        UPnPDeviceType DeviceType { get; }
        Uri ServiceLocation { get; }
        string FriendlyName { get; }
        string DeviceId { get; }
    }
}
