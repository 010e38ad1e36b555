/*
 * Wraps an Rssdp root device obtained from a scan and exposes its fields through
 * IUPnPDiscoveredDevice, converting the device type string to the enum.
 */
using Rssdp;
using System;
using System.Collections.Generic;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ServiceDiscovery
{
    public class UPnPDiscoveredDevice : IUPnPDiscoveredDevice
    {
        private SsdpRootDevice m_device;

        public UPnPDiscoveredDevice(SsdpRootDevice device)
        {
            m_device = device;
        }

        public UPnPDeviceType DeviceType
        {
            get
            {
                // Unknown or empty type strings map to undefined.
                return UPnPConstants.StringToDeviceType(m_device.DeviceType);
            }
        }

        public String DeviceId
        {
            get
            {
                return m_device.Uuid;
            }
        }

        /// <summary>
        /// Uses the ControlUrl of the first listed service, which UPnPDeviceDefinition sets to the
        /// published service location; returns null when there are no services.
        /// </summary>
        public Uri ServiceLocation
        {
            get
            {
                if (m_device?.Services == null)
                    return null;

                var services = new List<SsdpService>(m_device.Services);
                if (services.Count == 0)
                    return null;

                return services[0].ControlUrl;
            }
        }
        public string FriendlyName
        {
            get
            {
                return m_device.FriendlyName;
            }
        }
    }
}
