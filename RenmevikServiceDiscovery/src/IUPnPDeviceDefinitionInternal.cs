/*
 * Assembly-only extension giving library code the underlying Rssdp root device behind a
 * definition.
 */
using Rssdp;

namespace Renmevik.ServiceDiscovery
{
    internal interface IUPnPDeviceDefinitionInternal : IUPnPDeviceDefinition
    {
        SsdpRootDevice RootDevice { get; }
    }
}
