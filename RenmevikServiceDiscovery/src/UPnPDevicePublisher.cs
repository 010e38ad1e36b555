using System;
using System.Collections.Generic;
using Rssdp;

namespace Renmevik.ServiceDiscovery
{
    /// <summary>
    /// Advertises definitions made by UPnPDeviceDefinitionFactory over SSDP until they are removed
    /// or the publisher is disposed.
    /// </summary>
    public class UPnPDevicePublisher : IUPnPDevicePublisher, IDisposable
    {
        private SsdpDevicePublisher m_ssdpDevicePublisher;
        private Dictionary<Guid, SsdpRootDevice> m_publishedDevices = new Dictionary<Guid, SsdpRootDevice>();

        public UPnPDevicePublisher()
        {
            m_ssdpDevicePublisher = new SsdpDevicePublisher(new SsdpLogger());
        }

        /// <summary>
        /// Publishes the definition's root device; the token returned is the key for RemoveService.
        /// </summary>
        public Guid AddService(IUPnPDeviceDefinition serviceDescription)
        {
            SsdpRootDevice rootDevice = ((IUPnPDeviceDefinitionInternal)serviceDescription).RootDevice;
            Guid token = Guid.NewGuid();
            lock (m_publishedDevices)
                m_publishedDevices.Add(token, rootDevice);
            m_ssdpDevicePublisher.AddDevice(rootDevice);
            return token;
        }

        /// <summary>
        /// An unknown or already removed token does nothing.
        /// </summary>
        public void RemoveService(Guid token)
        {
            SsdpRootDevice rootDevice;
            lock (m_publishedDevices)
            {
                if (!m_publishedDevices.Remove(token, out rootDevice))
                    return;
            }
            m_ssdpDevicePublisher.RemoveDevice(rootDevice);
        }

        public void Dispose()
        {
            m_ssdpDevicePublisher.Dispose();
        }
    }
}
