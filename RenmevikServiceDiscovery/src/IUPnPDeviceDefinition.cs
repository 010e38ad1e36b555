/*
 * Public view of a device description exposing only its editable friendly name.
 */
namespace Renmevik.ServiceDiscovery
{
    public interface IUPnPDeviceDefinition
    {
        string FriendlyName { get; set; }
    }
}
