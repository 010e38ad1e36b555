using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace Renmevik.Network.Onvif
{
    /// <summary>
    /// WS-Discovery of ONVIF cameras: sends a Probe for network video transmitters to the discovery
    /// multicast group and hands each camera that answers to the camera list, identified by its
    /// endpoint reference, with the device service address it gives.
    /// Answers that arrive while probing is ended are dropped.
    /// </summary>
    public class ONVIFDiscovery
    {
        private const string SOAP_NS = "http://www.w3.org/2003/05/soap-envelope";
        private const string WSA_NS = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        private const string WSD_NS = "http://schemas.xmlsoap.org/ws/2005/04/discovery";
        private const string DN_NS = "http://www.onvif.org/ver10/network/wsdl";

        /// <summary>
        /// The WS-Discovery multicast group and port.
        /// </summary>
        public static readonly IPEndPoint DEFAULT_PROBE_ENDPOINT = new IPEndPoint(IPAddress.Parse("239.255.255.250"), 3702);

        public ONVIFDiscovery(ICameraList cameraList)
        {
            if (cameraList == null)
                throw new ArgumentNullException("cameraList");
            m_cameraList = cameraList;
            ProbeEndpoint = DEFAULT_PROBE_ENDPOINT;
        }

        /// <summary>
        /// Where probes are sent; the multicast group unless set otherwise.
        /// </summary>
        public IPEndPoint ProbeEndpoint { get; set; }

        /// <summary>
        /// Ends any probing still running and forgets the cameras it found.
        /// </summary>
        public void Reset()
        {
            EndProbing();
            lock (m_lock)
            {
                m_foundEndpoints.Clear();
            }
        }

        /// <summary>
        /// Starts listening for answers and sends the probe. Answers keep coming until EndProbing.
        /// </summary>
        public void InitAndSendProbingMessage()
        {
            UdpClient socket = new UdpClient(new IPEndPoint(ProbeEndpoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
            string messageId = "urn:uuid:" + Guid.NewGuid();
            lock (m_lock)
            {
                EndProbingLocked();
                m_socket = socket;
                m_messageId = messageId;
            }

            byte[] probe = Encoding.UTF8.GetBytes(BuildProbe(messageId));
            socket.Send(probe, probe.Length, ProbeEndpoint);
            socket.BeginReceive(OnReceive, socket);
        }

        /// <summary>
        /// Stops listening; later answers are not looked at.
        /// </summary>
        public void EndProbing()
        {
            lock (m_lock)
            {
                EndProbingLocked();
            }
        }

        private void EndProbingLocked()
        {
            if (m_socket != null)
            {
                m_socket.Close();
                m_socket = null;
            }
        }

        private void OnReceive(IAsyncResult result)
        {
            UdpClient socket = (UdpClient)result.AsyncState;
            byte[] datagram;
            string messageId;
            try
            {
                IPEndPoint sender = null;
                datagram = socket.EndReceive(result, ref sender);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                return;
            }

            lock (m_lock)
            {
                if (socket != m_socket)
                    return;
                messageId = m_messageId;
            }

            try
            {
                HandleProbeMatches(datagram, messageId);
            }
            catch (System.Xml.XmlException)
            {
                // not a discovery message
            }

            try
            {
                socket.BeginReceive(OnReceive, socket);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Hands each camera of an answer to our probe to the camera list, once per probing.
        /// </summary>
        private void HandleProbeMatches(byte[] datagram, string messageId)
        {
            XElement envelope = XElement.Parse(Encoding.UTF8.GetString(datagram));
            string relatesTo = (string)envelope.Element(XName.Get("Header", SOAP_NS))?.Element(XName.Get("RelatesTo", WSA_NS));
            if (relatesTo != messageId)
                return;

            IEnumerable<XElement> matches = envelope.Element(XName.Get("Body", SOAP_NS))?.Element(XName.Get("ProbeMatches", WSD_NS))?.Elements(XName.Get("ProbeMatch", WSD_NS));
            foreach (XElement match in matches ?? Enumerable.Empty<XElement>())
            {
                string endpointRef = ((string)match.Element(XName.Get("EndpointReference", WSA_NS))?.Element(XName.Get("Address", WSA_NS)))?.Trim();
                Uri deviceService = ChooseDeviceServiceAddress((string)match.Element(XName.Get("XAddrs", WSD_NS)));
                if (String.IsNullOrEmpty(endpointRef) || deviceService == null)
                    continue;

                lock (m_lock)
                {
                    if (!m_foundEndpoints.Add(endpointRef))
                        continue;
                }

                Camera camera = new Camera { EndPointAddrRef = endpointRef, DeviceServiceEndpoint = deviceService };
                m_cameraList.AddOrUpdate(endpointRef, camera, old => old.DeviceServiceEndpoint = deviceService);
            }
        }

        /// <summary>
        /// The first http address of the list, an IPv4 one when there is one.
        /// </summary>
        private static Uri ChooseDeviceServiceAddress(string xAddrs)
        {
            List<Uri> addresses = new List<Uri>();
            foreach (string text in (xAddrs ?? String.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Uri address;
                if (Uri.TryCreate(text, UriKind.Absolute, out address) && (address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps))
                    addresses.Add(address);
            }
            return addresses.FirstOrDefault(a => a.HostNameType != UriHostNameType.IPv6) ?? addresses.FirstOrDefault();
        }

        private static string BuildProbe(string messageId)
        {
            XElement probe = new XElement(XName.Get("Envelope", SOAP_NS),
                new XAttribute(XNamespace.Xmlns + "s", SOAP_NS), new XAttribute(XNamespace.Xmlns + "a", WSA_NS),
                new XAttribute(XNamespace.Xmlns + "d", WSD_NS), new XAttribute(XNamespace.Xmlns + "dn", DN_NS),
                new XElement(XName.Get("Header", SOAP_NS),
                    new XElement(XName.Get("Action", WSA_NS), WSD_NS + "/Probe"),
                    new XElement(XName.Get("MessageID", WSA_NS), messageId),
                    new XElement(XName.Get("To", WSA_NS), "urn:schemas-xmlsoap-org:ws:2005:04:discovery")),
                new XElement(XName.Get("Body", SOAP_NS),
                    new XElement(XName.Get("Probe", WSD_NS),
                        new XElement(XName.Get("Types", WSD_NS), "dn:NetworkVideoTransmitter"))));
            return probe.ToString(SaveOptions.DisableFormatting);
        }

        private readonly ICameraList m_cameraList;
        private readonly object m_lock = new object();
        private readonly HashSet<string> m_foundEndpoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private UdpClient m_socket;
        private string m_messageId;
    }
}
