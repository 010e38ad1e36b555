/*
 * Finds devices of one type on the local network. It runs an SSDP multicast search, then a unicast
 * search over a guessed hotspot address range, and merges both result sets without duplicates. It
 * then fetches each device's description and wraps it as an IUPnPDiscoveredDevice. Failures are
 * logged and shrink the result rather than throw.
 */
using System;
using Rssdp;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ServiceDiscovery
{
    public class UPnPDeviceLocator
    {
        private SsdpDeviceLocator m_ssdpDeviceLocator;
        private IComponentLogger m_logger;
        /// <summary>
        /// Total scan time used by the one-argument ScanAsync; each of the two searches gets half,
        /// i.e. 2 seconds.
        /// </summary>
        TimeSpan defaultSearchTime = TimeSpan.FromSeconds(4);

        public UPnPDeviceLocator()
        {
            m_logger = LoggerContainer.Logger;
            m_ssdpDeviceLocator = new SsdpDeviceLocator(new SsdpLogger());
        }

        public async Task<IEnumerable<IUPnPDiscoveredDevice>> ScanAsync(UPnPDeviceType deviceType)
        {
            var discoveredDevices = await ScanAsync(deviceType, defaultSearchTime);
            return discoveredDevices;
        }
        
        public async Task<IEnumerable<IUPnPDiscoveredDevice>> ScanAsync(UPnPDeviceType deviceType, TimeSpan searchtime)
        {
            var target = UPnPConstants.DeviceTypeToFullDeviceType(deviceType);
            List<IUPnPDiscoveredDevice> uPnPDiscoveredDevices = new List<IUPnPDiscoveredDevice>();

            try
            {
                // The two searches run one after another, so the whole scan takes about searchtime
                // plus the description fetches; e.g. 4 s gives 2 s of multicast, then 2 s of
                // unicast.
                var halfSearchTime = searchtime / 2;
                // Multicast discovery
                m_logger?.LogInfo($"UPnPDeviceLocator: Scanning local network for services of type {target}");
                IEnumerable<DiscoveredSsdpDevice> multicastDiscoveredDevices = null;
                try
                {
                    multicastDiscoveredDevices = await m_ssdpDeviceLocator.SearchAsync(target, halfSearchTime);
                    m_logger?.LogInfo($"UPnPDeviceLocator: Discovered {multicastDiscoveredDevices?.Count()} devices by multicast");
                }
                catch (Exception e)
                {
                    m_logger?.LogError($"UPnPDeviceLocator: an error occured during the multicast discovery. Error is {e}");
                }

                // Unicast discovery (used to overcome the ms android issue and unable to see devices connected to the hotspot)
                IEnumerable<DiscoveredSsdpDevice> unicastDiscoveredDevices = null;
                try
                {     
                    var hotspotRange = GetHotspotAddressRange(); ;
                    unicastDiscoveredDevices = await m_ssdpDeviceLocator.SearchUnicastAsync(target, halfSearchTime, hotspotRange);
                    m_logger?.LogInfo($"UPnPDeviceLocator: Discovered {unicastDiscoveredDevices?.Count()} devices by unicast (in range: {hotspotRange?.First()} to {hotspotRange?.Last()})");
                }
                catch (Exception e)
                {
                    m_logger?.LogError($"UPnPDeviceLocator: an error occured during the unicast discovery. Error is {e}");
                }
                
                // Unicast results go in first, so when Distinct finds the same description
                // location twice it keeps the unicast entry.
                var all = new List<DiscoveredSsdpDevice>();
                if (unicastDiscoveredDevices != null)
                    all.AddRange(unicastDiscoveredDevices);
                if (multicastDiscoveredDevices != null)
                    all.AddRange(multicastDiscoveredDevices);

                var uniqueDevices = all.Distinct(new SsdpDeviceEqualityComparer());

                m_logger?.LogInfo($"UPnPDeviceLocator: Discovered a total of unique {uniqueDevices.Count()} devices");
                // Descriptions are fetched one at a time; if any fetch throws, the outer catch
                // logs it and the devices gathered so far are returned.
                foreach (var item in uniqueDevices)
                {
                    var device = await item.GetDeviceInfo();
                    uPnPDiscoveredDevices.Add(new UPnPDiscoveredDevice(device));
                }
            }
            catch (Exception ex)
            {
                m_logger?.LogError(ex);
            }

            return uPnPDiscoveredDevices;
        }

        private IPAddress GetLocalIPV4Address()
        {
            var allIpV4 = UPnPConstants.GetAllLocalIPv4(true);
            if (allIpV4 == null || allIpV4.Length == 0)
                return IPAddress.None;
            else
                return allIpV4[0];
        }
        
        private IEnumerable<IPAddress> GetHotspotAddressRange()
        {
            var rangeApIPaddress = new List<IPAddress>();

            // takes the as the first device the current device
            var localIpV4Address = GetLocalIPV4Address();
            byte[] ipBytes = localIpV4Address.GetAddressBytes();

            for (int i = 1; i < 15; i++)
            {
                // The Hotspot mode of ms windows push devices to a range of 192.168.137.1 to 192.168.137.16
                int lastPosition = ipBytes[ipBytes.Length - 1] & 0xF0;
                lastPosition += i;
                if (lastPosition != ipBytes[ipBytes.Length-1])
                {
                    // Cloned so each candidate changes only its own copy of the local address
                    // bytes.
                    var testIP = (byte[])ipBytes.Clone();
                    testIP[testIP.Length - 1] = (byte)lastPosition;

                    rangeApIPaddress.Add(new IPAddress(testIP));
                }
            }
            return rangeApIPaddress;
        }
    }
}
