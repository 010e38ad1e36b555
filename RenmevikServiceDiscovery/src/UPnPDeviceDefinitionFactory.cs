/*
 * Creates device definitions from process-wide host settings, which callers set on the static
 * properties before the first CreateServiceDefinition call.
 */
using System;

namespace Renmevik.ServiceDiscovery
{
    public class UPnPDeviceDefinitionFactory
    {
        public static string HostApplicationName { get; set; }
        public static string HostDeviceName { get; set; }
        public static string DeviceUniqueId { get; set; }

        static UPnPDeviceDefinitionFactory()
        {
            HostApplicationName = "Undefined";
            HostDeviceName = "Undefined";
            DeviceUniqueId = null;
        }


        public static IUPnPDeviceDefinition CreateServiceDefinition(UPnPDeviceType serviceType, Uri serviceLocation)
        {
            // DeviceUniqueId has no default, so it must be assigned first; the two names fall back
            // to "Undefined".
            if (string.IsNullOrEmpty(DeviceUniqueId))
            {
                throw new InvalidOperationException("The property 'DeviceUniqueId' of the UPnPDeviceDefinitionFactory should be initialized before its first use");
            }
            // Every definition created here gets the same DeviceUniqueId as its Uuid.
            IUPnPDeviceDefinition uPnPDeviceDefinition = new UPnPDeviceDefinition(serviceType, serviceLocation, DeviceUniqueId, HostApplicationName, HostDeviceName);
            return uPnPDeviceDefinition;
        }
    }
}
