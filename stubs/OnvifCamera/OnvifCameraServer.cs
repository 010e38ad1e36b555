// Stand-in for an ONVIF IP camera: a plain SOAP 1.2 server on 127.0.0.1 answering the device,
// media and PTZ service calls that the app makes (GetSystemDateAndTime, GetDeviceInformation,
// GetCapabilities, GetScopes, GetProfiles, GetStreamUri, and the PTZ moves, which it records),
// and the WS-Discovery Probe on a UDP port of 127.0.0.1 (in place of the multicast group).
// Its answers are built from the identity and profiles it is given; any other call gets a fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace OnvifCamera
{
    public class OnvifCameraServer : IDisposable
    {
        private const string SoapNs = "http://www.w3.org/2003/05/soap-envelope";
        private const string SchemaNs = "http://www.onvif.org/ver10/schema";
        private const string DeviceNs = "http://www.onvif.org/ver10/device/wsdl";
        private const string MediaNs = "http://www.onvif.org/ver10/media/wsdl";
        private const string PtzNs = "http://www.onvif.org/ver20/ptz/wsdl";
        private const string ErrorNs = "http://www.onvif.org/ver10/error";
        private const string WsseNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WsuNs = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string WsaNs = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        private const string WsdNs = "http://schemas.xmlsoap.org/ws/2005/04/discovery";

        private readonly HttpListener m_listener = new HttpListener();
        private readonly List<PtzMove> m_ptzMoves = new List<PtzMove>();
        private Thread m_thread;
        private UdpClient m_discovery;

        /// <summary>Listens on 127.0.0.1 at the given port; 0 picks a free one.</summary>
        public OnvifCameraServer(int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            m_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            m_discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        }

        public int Port { get; private set; }

        /// <summary>The UDP port of 127.0.0.1 it answers WS-Discovery probes on.</summary>
        public int DiscoveryPort { get { return ((IPEndPoint)m_discovery.Client.LocalEndPoint).Port; } }

        /// <summary>Its WS-Discovery endpoint reference, its identity across address changes.</summary>
        public string EndpointReference { get; set; } = "urn:uuid:" + Guid.NewGuid();

        public string Manufacturer { get; set; } = "StandIn";
        public string Model { get; set; } = "PTZ-1";
        public string FirmwareVersion { get; set; } = "1.0";
        public string SerialNumber { get; set; } = "0001";
        public string HardwareId { get; set; } = "standin-ptz";
        /// <summary>The camera name it gives in its onvif://www.onvif.org/name/ scope.</summary>
        public string Name { get; set; } = "Stand-in camera";
        /// <summary>Whether it has a PTZ service (reported in GetCapabilities).</summary>
        public bool HasPtz { get; set; } = true;
        /// <summary>Clock offset of the camera against this machine's clock.</summary>
        public TimeSpan ClockOffset { get; set; }
        /// <summary>When set, every call but GetSystemDateAndTime must carry a WS-Security
        /// UsernameToken (password digest) of this user; otherwise it gets a NotAuthorized fault.</summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>Port its RTSP stream URIs name.</summary>
        public int RtspPort { get; set; } = 554;

        public List<CameraProfile> Profiles { get; } = new List<CameraProfile>();

        public event Action<PtzMove> PtzMoveReceived;

        public Uri DeviceServiceUri { get { return new Uri(string.Format("http://127.0.0.1:{0}/onvif/device_service", Port)); } }
        public Uri MediaServiceUri { get { return new Uri(string.Format("http://127.0.0.1:{0}/onvif/media_service", Port)); } }
        public Uri PtzServiceUri { get { return new Uri(string.Format("http://127.0.0.1:{0}/onvif/ptz_service", Port)); } }

        /// <summary>The PTZ commands received so far, oldest first.</summary>
        public PtzMove[] PtzMoves
        {
            get { lock (m_ptzMoves) return m_ptzMoves.ToArray(); }
        }

        public void Start()
        {
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true, Name = "OnvifCamera" };
            m_thread.Start();
            new Thread(AnswerProbes) { IsBackground = true, Name = "OnvifCamera discovery" }.Start();
        }

        public void Dispose()
        {
            if (m_listener.IsListening)
                m_listener.Stop();
            m_listener.Close();
            m_discovery.Close();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>Answers a WS-Discovery Probe for network video transmitters (or for any type)
        /// with a ProbeMatch naming its endpoint reference, device service address and scopes.</summary>
        private void AnswerProbes()
        {
            while (true)
            {
                IPEndPoint sender = null;
                byte[] datagram;
                try
                {
                    datagram = m_discovery.Receive(ref sender);
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    XElement probe = XElement.Parse(Encoding.UTF8.GetString(datagram));
                    XElement types = probe.Element(XName.Get("Body", SoapNs))?.Element(XName.Get("Probe", WsdNs))?.Element(XName.Get("Types", WsdNs));
                    // Scopes named in the probe are not compared here, while under WS-Discovery a
                    // device answers only when its scopes match them.
                    if (types != null && !types.Value.Contains("NetworkVideoTransmitter"))
                        continue;
                    string messageId = (string)probe.Element(XName.Get("Header", SoapNs))?.Element(XName.Get("MessageID", WsaNs));
                    XElement matches = new XElement(XName.Get("Envelope", SoapNs),
                        new XAttribute(XNamespace.Xmlns + "s", SoapNs), new XAttribute(XNamespace.Xmlns + "a", WsaNs), new XAttribute(XNamespace.Xmlns + "d", WsdNs),
                        new XElement(XName.Get("Header", SoapNs),
                            new XElement(XName.Get("Action", WsaNs), WsdNs + "/ProbeMatches"),
                            new XElement(XName.Get("MessageID", WsaNs), "urn:uuid:" + Guid.NewGuid()),
                            new XElement(XName.Get("RelatesTo", WsaNs), messageId),
                            new XElement(XName.Get("To", WsaNs), "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous")),
                        new XElement(XName.Get("Body", SoapNs),
                            new XElement(XName.Get("ProbeMatches", WsdNs),
                                new XElement(XName.Get("ProbeMatch", WsdNs),
                                    new XElement(XName.Get("EndpointReference", WsaNs), new XElement(XName.Get("Address", WsaNs), EndpointReference)),
                                    new XElement(XName.Get("Types", WsdNs), "dn:NetworkVideoTransmitter", new XAttribute(XNamespace.Xmlns + "dn", "http://www.onvif.org/ver10/network/wsdl")),
                                    new XElement(XName.Get("Scopes", WsdNs), "onvif://www.onvif.org/name/" + Uri.EscapeDataString(Name)),
                                    new XElement(XName.Get("XAddrs", WsdNs), DeviceServiceUri),
                                    new XElement(XName.Get("MetadataVersion", WsdNs), 1)))));
                    byte[] answer = Encoding.UTF8.GetBytes(matches.ToString(SaveOptions.DisableFormatting));
                    m_discovery.Send(answer, answer.Length, sender);
                }
                catch (Exception)
                {
                    // not a probe
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status = 200;
            XElement body;
            try
            {
                XDocument request;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request = XDocument.Parse(reader.ReadToEnd());
                XElement call = request.Root.Element(XName.Get("Body", SoapNs)).Elements().First();
                if (call.Name.LocalName != "GetSystemDateAndTime" && !Authorized(request.Root.Element(XName.Get("Header", SoapNs))))
                    throw new SoapFault("Sender", "NotAuthorized", "The action requested requires authorization");
                body = Dispatch(context.Request.Url.AbsolutePath, call);
            }
            catch (SoapFault fault)
            {
                // Only NotAuthorized gets 400 here, and other Sender faults such as NoProfile get
                // 500, though the SOAP 1.2 HTTP binding gives 400 for every Sender fault.
                status = fault.Subcode == "NotAuthorized" ? 400 : 500;
                body = fault.ToXml();
            }
            catch (Exception ex)
            {
                status = 500;
                body = new SoapFault("Receiver", "Action", ex.Message).ToXml();
            }

            XElement envelope = new XElement(XName.Get("Envelope", SoapNs),
                new XAttribute(XNamespace.Xmlns + "s", SoapNs), new XAttribute(XNamespace.Xmlns + "tt", SchemaNs),
                new XElement(XName.Get("Body", SoapNs), body));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/soap+xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private XElement Dispatch(string path, XElement call)
        {
            string op = call.Name.LocalName;
            if (path == DeviceServiceUri.AbsolutePath && call.Name.NamespaceName == DeviceNs)
            {
                switch (op)
                {
                    case "GetSystemDateAndTime": return GetSystemDateAndTime();
                    case "GetDeviceInformation": return GetDeviceInformation();
                    case "GetCapabilities": return GetCapabilities();
                    case "GetScopes": return GetScopes();
                }
            }
            else if (path == MediaServiceUri.AbsolutePath && call.Name.NamespaceName == MediaNs)
            {
                switch (op)
                {
                    case "GetProfiles": return GetProfiles();
                    case "GetStreamUri": return GetStreamUri(call);
                }
            }
            else if (HasPtz && path == PtzServiceUri.AbsolutePath && call.Name.NamespaceName == PtzNs)
            {
                switch (op)
                {
                    case "ContinuousMove":
                    case "AbsoluteMove":
                    case "RelativeMove":
                    case "GotoHomePosition":
                    case "Stop":
                        return Move(call);
                }
            }
            throw new SoapFault("Receiver", "ActionNotSupported", "Optional action not implemented: " + op);
        }

        /// <summary>Checks the WS-Security UsernameToken: digest = Base64(SHA1(nonce + created + password)),
        /// created within five minutes of the camera's clock.</summary>
        private bool Authorized(XElement header)
        {
            if (UserName == null)
                return true;
            XElement token = header?.Element(XName.Get("Security", WsseNs))?.Element(XName.Get("UsernameToken", WsseNs));
            if (token == null || (string)token.Element(XName.Get("Username", WsseNs)) != UserName)
                return false;
            byte[] nonce = Convert.FromBase64String((string)token.Element(XName.Get("Nonce", WsseNs)) ?? "");
            string createdText = (string)token.Element(XName.Get("Created", WsuNs)) ?? "";
            DateTime createdTime;
            if (!DateTime.TryParse(createdText, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out createdTime)
                || (createdTime - (DateTime.UtcNow + ClockOffset)).Duration() > TimeSpan.FromMinutes(5))
                return false;
            byte[] created = Encoding.UTF8.GetBytes(createdText);
            byte[] password = Encoding.UTF8.GetBytes(Password ?? "");
            byte[] digest = SHA1.HashData(nonce.Concat(created).Concat(password).ToArray());
            return (string)token.Element(XName.Get("Password", WsseNs)) == Convert.ToBase64String(digest);
        }

        private XElement GetSystemDateAndTime()
        {
            DateTime utc = DateTime.UtcNow + ClockOffset;
            return Response(DeviceNs, "GetSystemDateAndTimeResponse",
                new XElement(XName.Get("SystemDateAndTime", DeviceNs),
                    Tt("DateTimeType", "Manual"), Tt("DaylightSavings", "false"),
                    Tt("UTCDateTime",
                        Tt("Time", Tt("Hour", utc.Hour), Tt("Minute", utc.Minute), Tt("Second", utc.Second)),
                        Tt("Date", Tt("Year", utc.Year), Tt("Month", utc.Month), Tt("Day", utc.Day)))));
        }

        private XElement GetDeviceInformation()
        {
            return Response(DeviceNs, "GetDeviceInformationResponse",
                new XElement(XName.Get("Manufacturer", DeviceNs), Manufacturer),
                new XElement(XName.Get("Model", DeviceNs), Model),
                new XElement(XName.Get("FirmwareVersion", DeviceNs), FirmwareVersion),
                new XElement(XName.Get("SerialNumber", DeviceNs), SerialNumber),
                new XElement(XName.Get("HardwareId", DeviceNs), HardwareId));
        }

        private XElement GetCapabilities()
        {
            // The Category in the request is ignored and every service is listed, while ONVIF
            // devices return only the category asked for.
            XElement capabilities = new XElement(XName.Get("Capabilities", DeviceNs),
                Tt("Device", Tt("XAddr", DeviceServiceUri)),
                Tt("Media", Tt("XAddr", MediaServiceUri)));
            if (HasPtz)
                capabilities.Add(Tt("PTZ", Tt("XAddr", PtzServiceUri)));
            return Response(DeviceNs, "GetCapabilitiesResponse", capabilities);
        }

        private XElement GetScopes()
        {
            string[] scopes =
            {
                "onvif://www.onvif.org/type/video_encoder",
                "onvif://www.onvif.org/type/ptz",
                "onvif://www.onvif.org/hardware/" + Uri.EscapeDataString(HardwareId),
                "onvif://www.onvif.org/name/" + Uri.EscapeDataString(Name),
            };
            return Response(DeviceNs, "GetScopesResponse", scopes.Select(s =>
                new XElement(XName.Get("Scopes", DeviceNs), Tt("ScopeDef", "Fixed"), Tt("ScopeItem", s))));
        }

        private XElement GetProfiles()
        {
            return Response(MediaNs, "GetProfilesResponse", Profiles.Select(p =>
                new XElement(XName.Get("Profiles", MediaNs), new XAttribute("token", p.Token), new XAttribute("fixed", "true"),
                    Tt("Name", p.Name),
                    Tt("VideoEncoderConfiguration", new XAttribute("token", "venc_" + p.Token),
                        Tt("Name", p.Name), Tt("UseCount", 1), Tt("Encoding", p.Encoding),
                        Tt("Resolution", Tt("Width", p.Width), Tt("Height", p.Height)),
                        Tt("Quality", 5),
                        Tt("RateControl", Tt("FrameRateLimit", p.FrameRateLimit), Tt("EncodingInterval", p.EncodingInterval), Tt("BitrateLimit", p.BitrateLimit)),
                        p.Encoding == "H264" ? Tt("H264", Tt("GovLength", p.GovLength), Tt("H264Profile", "Main")) : null,
                        p.Encoding == "MPEG4" ? Tt("MPEG4", Tt("GovLength", p.GovLength), Tt("Mpeg4Profile", "SP")) : null))));
        }

        private XElement GetStreamUri(XElement call)
        {
            string token = (string)call.Element(XName.Get("ProfileToken", MediaNs));
            CameraProfile profile = Profiles.FirstOrDefault(p => p.Token == token);
            if (profile == null)
                throw new SoapFault("Sender", "NoProfile", "The requested profile token does not exist: " + token);
            XElement transport = call.Element(XName.Get("StreamSetup", MediaNs))?.Element(XName.Get("Transport", SchemaNs));
            string protocol = (string)transport?.Element(XName.Get("Protocol", SchemaNs));
            if (protocol != "RTSP" && protocol != "UDP")
                throw new SoapFault("Sender", "InvalidStreamSetup", "Specification of StreamType or Transport part in StreamSetup is not supported: " + protocol);
            string uri = string.Format("rtsp://127.0.0.1:{0}/{1}", RtspPort, profile.StreamPath);
            return Response(MediaNs, "GetStreamUriResponse",
                new XElement(XName.Get("MediaUri", MediaNs), Tt("Uri", uri), Tt("InvalidAfterConnect", "false"),
                    Tt("InvalidAfterReboot", "false"), Tt("Timeout", "PT0S")));
        }

        private XElement Move(XElement call)
        {
            string op = call.Name.LocalName;
            PtzMove move = new PtzMove { Operation = op, ProfileToken = (string)call.Element(XName.Get("ProfileToken", PtzNs)) };
            if (!Profiles.Any(p => p.Token == move.ProfileToken))
                throw new SoapFault("Sender", "NoProfile", "The requested profile token does not exist: " + move.ProfileToken);
            string vectorName = op == "ContinuousMove" ? "Velocity" : op == "AbsoluteMove" ? "Position" : op == "RelativeMove" ? "Translation" : "Speed";
            XElement vector = call.Element(XName.Get(vectorName, PtzNs));
            XElement panTilt = vector?.Element(XName.Get("PanTilt", SchemaNs));
            XElement zoom = vector?.Element(XName.Get("Zoom", SchemaNs));
            // Values are recorded without a range check, while a camera answers an out-of-range
            // AbsoluteMove position with a fault such as InvalidPosition.
            move.Pan = ParseFloat(panTilt?.Attribute("x"));
            move.Tilt = ParseFloat(panTilt?.Attribute("y"));
            move.Zoom = ParseFloat(zoom?.Attribute("x"));
            move.Timeout = (string)call.Element(XName.Get("Timeout", PtzNs));
            move.StopPanTilt = (bool?)call.Element(XName.Get("PanTilt", PtzNs)) ?? false;
            move.StopZoom = (bool?)call.Element(XName.Get("Zoom", PtzNs)) ?? false;
            lock (m_ptzMoves)
                m_ptzMoves.Add(move);
            PtzMoveReceived?.Invoke(move);
            return Response(PtzNs, op + "Response");
        }

        private static float? ParseFloat(XAttribute attribute)
        {
            return attribute == null ? (float?)null : float.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        private static XElement Response(string ns, string name, params object[] content)
        {
            return new XElement(XName.Get(name, ns), content);
        }

        private static XElement Tt(string name, params object[] content)
        {
            return new XElement(XName.Get(name, SchemaNs), content);
        }

        private class SoapFault : Exception
        {
            public SoapFault(string code, string subcode, string reason) : base(reason)
            {
                Code = code;
                Subcode = subcode;
            }

            public string Code { get; }
            public string Subcode { get; }

            public XElement ToXml()
            {
                return new XElement(XName.Get("Fault", SoapNs),
                    new XElement(XName.Get("Code", SoapNs),
                        new XElement(XName.Get("Value", SoapNs), "s:" + Code),
                        new XElement(XName.Get("Subcode", SoapNs),
                            new XElement(XName.Get("Value", SoapNs), new XAttribute(XNamespace.Xmlns + "ter", ErrorNs), "ter:" + Subcode))),
                    new XElement(XName.Get("Reason", SoapNs),
                        new XElement(XName.Get("Text", SoapNs), new XAttribute(XNamespace.Xml + "lang", "en"), Message)));
            }
        }
    }
}
