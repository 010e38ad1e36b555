using VAST.Media;

namespace VAST.Network
{
    /// <summary>
    /// A media sink that is a network peer, such as an RTSP client pulling a stream.
    /// </summary>
    public interface INetworkSink : IMediaSink, INetworkEndPoint
    {
    }
}
