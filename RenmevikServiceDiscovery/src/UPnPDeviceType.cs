/*
 * Device kinds whose enum names are the type strings advertised and searched for.
 */
namespace Renmevik.ServiceDiscovery
{
    public enum UPnPDeviceType
    {
        undefined = 0,
        deviceinformation = 1,
        rtspstreaming,
        livecollaboration,
        remotecontrol
    }
}
