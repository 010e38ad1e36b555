// Stand-in for Rssdp.SsdpDeviceLocator of the Rssdp package: finds devices by sending SSDP
// M-SEARCH requests and gathering the answers for a given time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Rssdp.Infrastructure;

namespace Rssdp
{
    public class SsdpDeviceLocator
    {
        private readonly ISsdpLogger m_logger;

        public SsdpDeviceLocator(ISsdpLogger logger)
        {
            m_logger = logger;
        }

        /// <summary>
        /// Sends one M-SEARCH for the target to the SSDP address and returns the devices that
        /// answered within searchWaitTime, one per USN and location.
        /// </summary>
        public Task<IEnumerable<DiscoveredSsdpDevice>> SearchAsync(string searchTarget, TimeSpan searchWaitTime)
        {
            return SearchAsync(searchTarget, searchWaitTime, new[] { SsdpSettings.Endpoint });
        }

        /// <summary>
        /// Sends the M-SEARCH to each address (at the SSDP port) instead. While the SSDP address is a
        /// loopback one, only loopback addresses are sent to; with none left it returns at once.
        /// </summary>
        public Task<IEnumerable<DiscoveredSsdpDevice>> SearchUnicastAsync(string searchTarget, TimeSpan searchWaitTime, IEnumerable<IPAddress> addresses)
        {
            var endpoints = addresses
                .Where(a => !SsdpSettings.LocalOnly || IPAddress.IsLoopback(a))
                .Select(a => new IPEndPoint(a, SsdpSettings.Port))
                .ToArray();
            if (endpoints.Length == 0)
            {
                m_logger?.LogVerbose("SsdpDeviceLocator: no address to search by unicast");
                return Task.FromResult(Enumerable.Empty<DiscoveredSsdpDevice>());
            }
            return SearchAsync(searchTarget, searchWaitTime, endpoints);
        }

        private async Task<IEnumerable<DiscoveredSsdpDevice>> SearchAsync(string searchTarget, TimeSpan searchWaitTime, IPEndPoint[] endpoints)
        {
            var found = new Dictionary<string, DiscoveredSsdpDevice>();
            int mx = Math.Max(1, (int)Math.Ceiling(searchWaitTime.TotalSeconds));
            using (var udpClient = new UdpClient(new IPEndPoint(SsdpSettings.LocalOnly ? IPAddress.Loopback : IPAddress.Any, 0)))
            using (var timeout = new CancellationTokenSource(searchWaitTime))
            {
                foreach (var endpoint in endpoints)
                {
                    byte[] request = SsdpMessage.Build("M-SEARCH * HTTP/1.1",
                        "HOST", endpoint.ToString(),
                        "MAN", "\"ssdp:discover\"",
                        "MX", mx.ToString(),
                        "ST", searchTarget);
                    try
                    {
                        await udpClient.SendAsync(request, request.Length, endpoint).ConfigureAwait(false);
                    }
                    catch (SocketException e)
                    {
                        m_logger?.LogWarning($"SsdpDeviceLocator: search to {endpoint} failed: {e.Message}");
                    }
                }

                while (true)
                {
                    UdpReceiveResult received;
                    try
                    {
                        received = await udpClient.ReceiveAsync(timeout.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    catch (SocketException e)
                    {
                        // An unreachable port answers with an ICMP error on some systems.
                        m_logger?.LogVerbose($"SsdpDeviceLocator: {e.Message}");
                        continue;
                    }

                    var response = AsSearchResponse(SsdpMessage.Parse(received.Buffer), searchTarget);
                    if (response != null)
                        found[response.Usn + " " + response.DescriptionLocation] = response;
                }
            }
            m_logger?.LogVerbose($"SsdpDeviceLocator: {found.Count} answers to {searchTarget}");
            return found.Values.ToList();
        }

        /// <summary>
        /// Null unless the message is a 200 answer for the target (any for ssdp:all) with a
        /// location that is an absolute URL.
        /// </summary>
        private static DiscoveredSsdpDevice AsSearchResponse(SsdpMessage message, string searchTarget)
        {
            Uri location;
            if (message == null || !message.StartLine.StartsWith("HTTP/1.1 200", StringComparison.OrdinalIgnoreCase)
                || (searchTarget != "ssdp:all" && !string.Equals(message["ST"], searchTarget, StringComparison.OrdinalIgnoreCase))
                || !Uri.TryCreate(message["LOCATION"], UriKind.Absolute, out location))
                return null;

            TimeSpan cacheLifetime = TimeSpan.Zero;
            string cacheControl = message["CACHE-CONTROL"];
            int maxAge;
            int equals = cacheControl?.IndexOf('=') ?? -1;
            if (equals > 0 && int.TryParse(cacheControl.Substring(equals + 1).Trim(), out maxAge))
                cacheLifetime = TimeSpan.FromSeconds(maxAge);
            return new DiscoveredSsdpDevice(location, message["USN"], cacheLifetime);
        }
    }
}
