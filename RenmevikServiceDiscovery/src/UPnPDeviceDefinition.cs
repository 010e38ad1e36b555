/*
 * Builds the Rssdp root device that announces one device type: a root device carrying the type,
 * host names and persistent id, with a single service pointing at the given service location.
 */
using System;
using Rssdp;

namespace Renmevik.ServiceDiscovery
{
    internal class UPnPDeviceDefinition
        : IUPnPDeviceDefinitionInternal
    {
        static string MANUFACTURER = "Renmevik";
	static string NAMESPACE = "renmevik-com";

        private SsdpRootDevice m_ssdpRootDevice;
        
        /// <summary>
        /// The same id becomes both the root device Uuid and the service Uuid; hostDevice is the
        /// initial friendly name and hostApplication becomes the model name.
        /// </summary>
        internal UPnPDeviceDefinition(UPnPDeviceType deviceType, Uri serviceLocation, string uniquePersistentId, string hostApplication, string hostDevice)
        {            
            m_ssdpRootDevice = new SsdpRootDevice
            {
                CacheLifetime = TimeSpan.FromMinutes(1), //How long SSDP clients can cache this info.
			    DeviceTypeNamespace = NAMESPACE,
			    DeviceType = UPnPConstants.DeviceTypeAsString(deviceType),
			    FriendlyName = string.Format("{0}", hostDevice),
			    Manufacturer = MANUFACTURER,
			    ModelName = hostApplication,			
			    Uuid = uniquePersistentId, // This must be an unique value for each rood device
		    };

		    // Extension to enable renmevik device to send back more info to the discovery
		    SsdpService ddService = new SsdpService()
		    {
			    ServiceTypeNamespace = NAMESPACE,
			    ScpdUrl = serviceLocation,
			    ControlUrl = serviceLocation,
			    ServiceType = UPnPConstants.DeviceTypeAsString(deviceType),
			    Uuid = uniquePersistentId.ToString()
		    };

		    m_ssdpRootDevice.AddService(ddService);           
        }

        /// <summary>
        /// Reads and writes straight through to the root device, so a rename changes the root
        /// device itself rather than a copy.
        /// </summary>
        public string FriendlyName
        {
            get { return this.RootDevice.FriendlyName; }
            set { this.RootDevice.FriendlyName = value; }
        }

        #region IUPnPDeviceDefinitionInternal
        public SsdpRootDevice RootDevice => m_ssdpRootDevice;

        #endregion
    }
}
