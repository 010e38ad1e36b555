using System.Threading.Tasks;
using Grpc.Net.Client;

namespace TaggingSessionService
{
    /// <summary>
    /// The client of the tagging session service on its own channel
    /// </summary>
    public class TaggingSessionClientProxy : rpcTaggingSessionService.rpcTaggingSessionServiceClient
    {
        private TaggingSessionClientProxy(GrpcChannel channel)
            : base(channel)
        {
            m_channel = channel;
        }

        /// <summary>
        /// Creates a client of the service at the address: "host:port" (the service speaks
        /// HTTP/2 without TLS) or a full "http://host:port" address
        /// </summary>
        public static TaggingSessionClientProxy ForAddress(string address)
        {
            if (!address.Contains("://"))
                address = "http://" + address;
            return new TaggingSessionClientProxy(GrpcChannel.ForAddress(address));
        }

        /// <summary>
        /// Closes the channel, ending the calls still running on it
        /// </summary>
        public Task ShutdownAsync()
        {
            m_channel.Dispose();
            return Task.CompletedTask;
        }

        private readonly GrpcChannel m_channel;
    }
} // namespace TaggingSessionService
