// Stand-in for Rssdp.SsdpDevicePublisher of the Rssdp package: advertises root devices over SSDP.
// It listens for M-SEARCH on the SSDP address (SsdpSettings), answers the searches its devices
// match, sends NOTIFY ssdp:alive / ssdp:byebye when a device is added / removed, and serves each
// device's description document over HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rssdp.Infrastructure;

namespace Rssdp
{
    public class SsdpDevicePublisher : IDisposable
    {
        private readonly ISsdpLogger m_logger;
        private readonly IPEndPoint m_ssdpEndpoint;
        private readonly UdpClient m_udpClient;
        private readonly HttpListener m_httpListener;
        private readonly string m_descriptionBaseUrl;
        private readonly Dictionary<string, SsdpRootDevice> m_devicesByPath = new Dictionary<string, SsdpRootDevice>();
        private volatile bool m_disposed;
        private int m_nextDeviceNumber;

        /// <summary>
        /// Starts listening at once: on the SSDP address (joining it when it is a multicast group)
        /// and on a free HTTP port of the address the searchers reach this machine by.
        /// </summary>
        public SsdpDevicePublisher(ISsdpLogger logger)
        {
            m_logger = logger;
            m_ssdpEndpoint = SsdpSettings.Endpoint;

            bool multicast = (m_ssdpEndpoint.Address.GetAddressBytes()[0] & 0xF0) == 224;
            m_udpClient = new UdpClient(AddressFamily.InterNetwork);
            if (multicast)
            {
                // Other SSDP stacks of this machine share the port of the group.
                m_udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                m_udpClient.Client.Bind(new IPEndPoint(IPAddress.Any, m_ssdpEndpoint.Port));
                m_udpClient.JoinMulticastGroup(m_ssdpEndpoint.Address);
            }
            else
                m_udpClient.Client.Bind(m_ssdpEndpoint);

            IPAddress httpAddress = SsdpSettings.LocalOnly ? IPAddress.Loopback : LocalAddressTowards(m_ssdpEndpoint);
            m_descriptionBaseUrl = $"http://{httpAddress}:{FreeTcpPort(httpAddress)}/";
            m_httpListener = new HttpListener();
            m_httpListener.Prefixes.Add(m_descriptionBaseUrl);
            m_httpListener.Start();

            m_logger?.LogInfo($"SsdpDevicePublisher: listening on {m_ssdpEndpoint}, descriptions at {m_descriptionBaseUrl}");
            new Thread(ReceiveSearches) { IsBackground = true, Name = "SSDP publisher" }.Start();
            Task.Run(ServeDescriptionsAsync);
        }

        /// <summary>
        /// Gives the device a description location when it has none, answers searches for it from
        /// now on and announces it.
        /// </summary>
        public void AddDevice(SsdpRootDevice device)
        {
            lock (m_devicesByPath)
            {
                if (device.Location == null)
                    device.Location = new Uri($"{m_descriptionBaseUrl}{++m_nextDeviceNumber}/description.xml");
                m_devicesByPath[device.Location.AbsolutePath] = device;
            }
            foreach (var target in NotificationTargets(device))
            {
                Send(m_ssdpEndpoint, SsdpMessage.Build("NOTIFY * HTTP/1.1",
                    "HOST", m_ssdpEndpoint.ToString(),
                    "CACHE-CONTROL", $"max-age={(int)device.CacheLifetime.TotalSeconds}",
                    "LOCATION", device.Location.ToString(),
                    "NT", target.Key,
                    "NTS", "ssdp:alive",
                    "SERVER", "Rssdp-stand-in UPnP/1.0",
                    "USN", target.Value));
            }
        }

        /// <summary>
        /// Stops answering for the device and its description, and announces it is gone.
        /// </summary>
        public void RemoveDevice(SsdpRootDevice device)
        {
            lock (m_devicesByPath)
            {
                if (device.Location == null || !m_devicesByPath.Remove(device.Location.AbsolutePath))
                    return;
            }
            foreach (var target in NotificationTargets(device))
            {
                Send(m_ssdpEndpoint, SsdpMessage.Build("NOTIFY * HTTP/1.1",
                    "HOST", m_ssdpEndpoint.ToString(),
                    "NT", target.Key,
                    "NTS", "ssdp:byebye",
                    "USN", target.Value));
            }
        }

        public void Dispose()
        {
            SsdpRootDevice[] devices;
            lock (m_devicesByPath)
                devices = m_devicesByPath.Values.ToArray();
            foreach (var device in devices)
                RemoveDevice(device);
            m_disposed = true;
            m_udpClient.Dispose();
            m_httpListener.Close();
        }

        /// <summary>
        /// The (NT, USN) pairs of a root device: root device, uuid, device type, each service type.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> NotificationTargets(SsdpRootDevice device)
        {
            yield return new KeyValuePair<string, string>("upnp:rootdevice", device.Udn + "::upnp:rootdevice");
            yield return new KeyValuePair<string, string>(device.Udn, device.Udn);
            yield return new KeyValuePair<string, string>(device.FullDeviceType, device.Udn + "::" + device.FullDeviceType);
            foreach (var service in device.Services)
                yield return new KeyValuePair<string, string>(service.FullServiceType, device.Udn + "::" + service.FullServiceType);
        }

        /// <summary>
        /// Runs on a thread of its own, so that answers do not wait for the thread pool.
        /// </summary>
        private void ReceiveSearches()
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            while (!m_disposed)
            {
                byte[] datagram;
                try
                {
                    datagram = m_udpClient.Receive(ref sender);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    if (!m_disposed)
                        m_logger?.LogWarning($"SsdpDevicePublisher: receive failed: {e.Message}");
                    continue;
                }

                var message = SsdpMessage.Parse(datagram);
                if (message == null || !message.StartLine.StartsWith("M-SEARCH ", StringComparison.OrdinalIgnoreCase)
                    || message["MAN"] != "\"ssdp:discover\"" || string.IsNullOrEmpty(message["ST"]))
                    continue;
                AnswerSearch(message["ST"], sender);
            }
        }

        /// <summary>
        /// Answers once for each target of each device that the search target names (all of them
        /// for ssdp:all).
        /// </summary>
        private void AnswerSearch(string searchTarget, IPEndPoint searcher)
        {
            SsdpRootDevice[] devices;
            lock (m_devicesByPath)
                devices = m_devicesByPath.Values.ToArray();
            m_logger?.LogVerbose($"SsdpDevicePublisher: search for {searchTarget} from {searcher}");

            bool all = searchTarget == "ssdp:all";
            foreach (var device in devices)
            {
                foreach (var target in NotificationTargets(device))
                {
                    if (!all && !string.Equals(target.Key, searchTarget, StringComparison.OrdinalIgnoreCase))
                        continue;
                    Send(searcher, SsdpMessage.Build("HTTP/1.1 200 OK",
                        "CACHE-CONTROL", $"max-age={(int)device.CacheLifetime.TotalSeconds}",
                        "EXT", "",
                        "LOCATION", device.Location.ToString(),
                        "SERVER", "Rssdp-stand-in UPnP/1.0",
                        "ST", target.Key,
                        "USN", target.Value));
                }
            }
        }

        private void Send(IPEndPoint to, byte[] datagram)
        {
            try
            {
                m_udpClient.Send(datagram, datagram.Length, to);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                m_logger?.LogWarning($"SsdpDevicePublisher: sending to {to} failed: {e.Message}");
            }
        }

        /// <summary>
        /// Serves GET {location} with the device's description document as it stands now; 404 for
        /// any device not (or no longer) published.
        /// </summary>
        private async Task ServeDescriptionsAsync()
        {
            while (m_httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_httpListener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                SsdpRootDevice device;
                lock (m_devicesByPath)
                    m_devicesByPath.TryGetValue(context.Request.Url.AbsolutePath, out device);
                try
                {
                    if (device == null)
                        context.Response.StatusCode = 404;
                    else
                    {
                        byte[] body = Encoding.UTF8.GetBytes(device.ToDescriptionDocument());
                        context.Response.ContentType = "text/xml; charset=\"utf-8\"";
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is System.IO.IOException)
                {
                    m_logger?.LogWarning($"SsdpDevicePublisher: answering {context.Request.Url} failed: {e.Message}");
                }
            }
        }

        /// <summary>
        /// The local address the system would send from to reach the endpoint (connecting a UDP
        /// socket sends nothing).
        /// </summary>
        private static IPAddress LocalAddressTowards(IPEndPoint endpoint)
        {
            using (var probe = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                probe.Connect(endpoint);
                return ((IPEndPoint)probe.LocalEndPoint).Address;
            }
        }

        private static int FreeTcpPort(IPAddress address)
        {
            var listener = new TcpListener(address, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
