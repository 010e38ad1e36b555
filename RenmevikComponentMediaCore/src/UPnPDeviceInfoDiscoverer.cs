/*
 * Declares delegates for a discovered shared camera stream and for streaming error messages.
 */
namespace Renmevik.Component.MediaCore
{
    public delegate void UPnPStreamDiscoveredHandler(Renmevik.Component.Media.ISharedCamera sharedCamera);

    public delegate void StreamingErrorOccuredHandler(object sender, string error);
}
