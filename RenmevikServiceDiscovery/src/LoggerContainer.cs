/*
 * Global logger slot read once by the SsdpLogger and UPnPDeviceLocator constructors, so set it
 * before creating either.
 */
using Renmevik.Component.ReporterLib;

namespace Renmevik.ServiceDiscovery
{
    public static class LoggerContainer
    {
        public static IComponentLogger Logger { get; set; }
    }
}
