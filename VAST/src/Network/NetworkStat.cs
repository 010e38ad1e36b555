namespace VAST.Network
{
    /// <summary>
    /// Traffic figures of a network endpoint, as INetworkStat reports them; no endpoint of the
    /// library fills any yet.
    /// </summary>
    public class NetworkStat
    {
    }
}
