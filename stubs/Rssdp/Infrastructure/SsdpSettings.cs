// Part of the Rssdp stand-in (the Rssdp package has no such class): the setting that says where
// SSDP messages go. On a real network that is the multicast group 239.255.255.250:1900; here it
// is 127.0.0.1, so no packet leaves this machine.
using System.Net;

namespace Rssdp.Infrastructure
{
    /// <summary>
    /// The SSDP address and port that publishers listen on and that searches and notifications are
    /// sent to. Read when a publisher is created and when a search starts.
    /// </summary>
    public static class SsdpSettings
    {
        static SsdpSettings()
        {
            Address = IPAddress.Loopback;
            Port = 1900;
        }

        /// <summary>
        /// A multicast address makes publishers join that group; a unicast one (127.0.0.1 in runs
        /// and tests) makes them listen on it.
        /// </summary>
        public static IPAddress Address { get; set; }

        public static int Port { get; set; }

        internal static IPEndPoint Endpoint => new IPEndPoint(Address, Port);

        /// <summary>
        /// True while the SSDP address is a loopback one: then unicast searches go only to
        /// loopback addresses.
        /// </summary>
        internal static bool LocalOnly => IPAddress.IsLoopback(Address);
    }
}
