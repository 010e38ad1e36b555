/*
 * Contract for publishing device definitions; AddService returns a token that RemoveService takes
 * back.
 */
using System;

namespace Renmevik.ServiceDiscovery
{
    public interface IUPnPDevicePublisher
    {
        Guid AddService(IUPnPDeviceDefinition serviceDescription);
        void RemoveService(Guid token);
    }
}
