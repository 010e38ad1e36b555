/*
 * Interfaces for a network connection endpoint, with a settable accept decision, publishing point
 * and received URI, and for a source of current network statistics.
 */
using System.Net;


namespace VAST.Network
{
    public interface INetworkEndPoint
    {
        bool Accept { get; set; }
        string PublishingPoint { get; set; }
        string ReceivedUri { get; set; }
        IPEndPoint EndPoint { get; }
        ExtendedSocketError SocketError { get; }
    }

    public interface INetworkStat
    {
        NetworkStat CurrentStat { get; }
    }
}
