/*
 * Runs one RTSP conversation in client, publisher or server mode, with the role chosen by the
 * constructor from the mode and the URI query options. Transport callbacks do little work
 * themselves: NotifyReceivedPackage and OnReceive only tag and enqueue packets or messages under a
 * lock on the instance, and OnSample and OnNewStreamDescriptor hand over outgoing data the same
 * way. The task that Connect starts runs ControlThread, which is the consumer of those queues and
 * of fields such as requestedState, discardStreamId and the RTP-creation flags. Shutdown moves the
 * state to Expired, waits for that task, reports statistics, detaches the peer session and the
 * transport, and releases everything still queued. The static OnReceiveDetachedMessage handles
 * RTSP traffic on connections that no session has claimed yet, keeping one parser per remote
 * endpoint in a shared table guarded by detachedSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using VAST.Common;
using VAST.Media;
using VAST.Network;
using VAST.RTP;
using VAST.Transport;

namespace VAST.RTSP
{
    internal partial class RtspSession : IDisposable
    {
        /// <summary>
        /// Passes a null transport. In Client and Publisher modes the session then creates, starts
        /// and later stops its own SocketTransport; in Server mode a null transport makes the main
        /// constructor throw.
        /// </summary>
        public RtspSession(Mode mode, string uri) : this(mode, null, uri) { }

        /// <summary>
        /// Backing field for UniqueId. It stays Guid.Empty unless Server mode or a caller assigns
        /// an id, and each assignment also replaces the parser.
        /// </summary>
        private Guid objectId = Guid.Empty;
        private Mode mode = Mode.Client;
        private bool automatedMode = false;

        /// <summary>
        /// Volatile because it is read without a lock from transport callbacks, DiscardStream,
        /// Shutdown's polling loops and OnSample. All writes go through the State setter, which
        /// makes Expired and later states final.
        /// </summary>
        private volatile RtspSessionState state;

        private IPEndPoint controlEndPoint = null;
        private SocketTransport transport = null;

        private Uri uri = null;

        /// <summary>
        /// Starts with an empty id and is replaced whenever UniqueId is set.
        /// </summary>
        private RtspProtocolParser parser = new RtspProtocolParser(Guid.Empty);
        private RtspPublisherSource publisherSession = null;
        private RtspClientSink     clientSession = null;

        private string computerName = null;

        /// <summary>
        /// OnSample rejects samples in Client mode while this is true.
        /// </summary>
        private volatile bool isPublishing = false;

        private HttpAuth auth = null;
        private int successfulAuthorizations = 0;
        /// <summary>
        /// Defaults to 60. The constructor lowers it to 30 in Client mode, and Shutdown lowers it
        /// to 10 before waiting for a UDP teardown.
        /// </summary>
        private volatile int sessionTimeout = 60;

        private bool checkRtcpTimeout = false;

        private int sequenceNo = 1;
        private int receivedSequenceNo = 0;

        private SortedSet<string> supportedMethods = new SortedSet<string>();
        /// <summary>
        /// Pending requests, keyed by an int. Shutdown disposes every message still held here and
        /// then clears the list.
        /// </summary>
        private SortedList<int, RtspMessage> expectingResponse = new SortedList<int, RtspMessage>();

        private StreamingMode streamingMode = 0;

        private long duration = 0;
        private bool processedDiscontinuity = false;
        private long pushingStarted = 0;


        private List<RtpStream> sdpStreams = new List<RtpStream>();

        private SortedList<ulong, RtpStream> activeStreams = new SortedList<ulong, RtpStream>();
        private SortedList<int, ulong> rtpPorts = new SortedList<int, ulong>();
        private SortedList<int, ulong> rtcpPorts = new SortedList<int, ulong>();

        private List<RtspHeaderRange> ranges = new List<RtspHeaderRange>();

        private RtspTransportCast rtpTransportCast;
        private int interleavedChannelCounter = 0;

        private long baseTimestamp = -1;

        /// <summary>
        /// All three activity stamps start at construction time, so any inactivity check has a
        /// defined starting point before the first packet arrives.
        /// </summary>
        private DateTime lastPeerActivity = DateTime.UtcNow;
        private DateTime lastMediaActivity = DateTime.UtcNow;
        private DateTime lastRtcpActivity = DateTime.UtcNow;
        private long lastDecodedVideoTimestamp = -1;
        private DateTime lastStreamDescriptorModified = DateTime.MinValue;
        private bool reconnectAfterResponse = false;
        private Uri redirectUri = null;
        /// <summary>
        /// Read by NotifyDisconnectedClient. When false, losing an RTP or RTCP endpoint while
        /// playback is being requested or running fails the whole session instead of only queuing
        /// the endpoint.
        /// </summary>
        private volatile bool allowSetup = true;
        /// <summary>
        /// While true, GetMediaTransportStatFor returns null.
        /// </summary>
        private bool firstSetup = true;
        private UserSessionInformation    userSessionInformation;
        private bool userSessionCreated = false;
        private volatile RtpTransportType rtpTransportType = RtpTransportType.Udp;
        private RtpTransportType forceRtpTransportType;
        /// <summary>
        /// True only when the constructor created the transport itself. Shutdown stops the
        /// transport only in that case, so a transport passed in by the caller keeps running.
        /// </summary>
        private bool deleteTransport = false;
        private int setupRetryNo = -1;
        private bool streamDescriptorReported = false;
        private DateTime redirectTime = DateTime.MinValue;
        /// <summary>
        /// Stays -1 when the query option is absent or is not a valid integer.
        /// </summary>
        private int overrideH264PacketizationMode = -1;
        /// <summary>
        /// Written only through the SocketError setter, which keeps the first non-Success value
        /// that arrives.
        /// </summary>
        private volatile ExtendedSocketError socketError = ExtendedSocketError.Success;
        private bool sendPing = true;
        private DateTime lastPingSent = DateTime.UtcNow;
        private volatile int controlMaxSendQueueLength = -1;

        private bool parameterExtensionsRequested = false;
        private SortedSet<string> parameterExtensions = new SortedSet<string>();

        public DateTime Created { get; private set; } = DateTime.UtcNow;
        private DateTime finalizeStarted = DateTime.MinValue;
        private bool enableSendControl = true;

        private TimestampMode timestampMode = TimestampMode.Rtp;

        private PeerType peerType = PeerType.General;
        private int currentBandwidth = -1;
        private double maxRtcpBandwidth = -1;
        private double minRtcpSendIntervalSec = 2.5;
        private long rtcpTotalSentSize = 0;
        private long rtcpTotalSentCount = 0;

        /// <summary>
        /// DiscardStream writes a stream index here and then waits for it to drop below zero again.
        /// A negative value means no discard request is pending.
        /// </summary>
        private volatile int discardStreamId = -1;

        /// <summary>
        /// These four fields form a handshake with the transport callbacks. While creatingTransport
        /// is set, a new connection is stored in createdRtpClientId. Either that connection or the
        /// disconnection of creatingRtpClientId sets rtpClientCreationFinished.
        /// </summary>
        private IPEndPoint creatingRtpClientId = null;
        private IPEndPoint createdRtpClientId = null;
        private volatile bool rtpClientCreationFinished = false;
        private volatile bool creatingTransport = false;
        private bool discardValue = false;
        /// <summary>
        /// NotifyDisconnectedClient writes Error here instead of setting State directly, so the
        /// state change is left to the control task.
        /// </summary>
        private volatile RtspSessionState requestedState;
        /// <summary>
        /// These queues are filled from transport callbacks and public methods under lock(this).
        /// Shutdown drains all of them, releasing or disposing each entry.
        /// </summary>
        private Queue<IPEndPoint> disconnectedRtpTransports = new Queue<IPEndPoint>();
        private Queue<PacketBuffer> receivedPackets = new Queue<PacketBuffer>();
        private Queue<PacketBuffer> packetsToSend = new Queue<PacketBuffer>();
        private Queue<RtspMessage> receivedMessages = new Queue<RtspMessage>();
        /// <summary>
        /// Grows by each queued packet's ActualSize and is reset to zero by Shutdown.
        /// </summary>
        private long receivedPacketsTotalSize;

        /// <summary>
        /// The latest descriptor handed in by OnNewStreamDescriptor. A newer call overwrites one
        /// that has not been picked up yet.
        /// </summary>
        private List<MediaType> newStreamDescriptor = null;
        private Task controlThread = null;

        /// <summary>
        /// The license check runs before anything else and throws UnauthorizedAccessException when
        /// it fails. new Uri throws on a malformed string. The query is parsed once, before any
        /// option is stripped. Each option the mode recognises is then removed from this.uri, so
        /// later code sees the URI without it, while the local queries list still holds every
        /// original value.
        /// </summary>
        public RtspSession(Mode mode, SocketTransport transport, string uri)
        {
            if (!License.Check("RTSP"))
                throw new UnauthorizedAccessException("Invalid license");

            Log.InfoFormat(UniqueId, "Opening RTSP session to {0} in mode {1}", uri, mode);

            this.mode = mode;

            this.transport = transport;

            this.uri = new Uri(uri);

            // The user session id is a new Guid string, separate from UniqueId and SessionId.
            userSessionInformation.UniqueSessionId = Guid.NewGuid().ToString();
            userSessionInformation.Protocol = "RTSP";
            userSessionInformation.Started = DateTime.UtcNow;
            userSessionInformation.Authorized = false;

            SortedList<string, string> queries = this.uri.ParseQueryLower();

            switch (this.mode)
            {
                case Mode.Client:

                    // Setting automatedMode makes Shutdown disconnect the control endpoint and
                    // every stream endpoint.
                    automatedMode = true;

                    sessionTimeout = 30;

                    userSessionInformation.IsInput = true;
                    userSessionInformation.UserIp = this.uri.Host;

                    // A client mostly receives media, so its own transport gets 100 receive
                    // contexts and 10 send contexts. Publisher mode uses the reverse split.
                    if (this.transport is null)
                    {
                        deleteTransport = true;

                        this.transport = new SocketTransport();
                        this.transport.MaxConnections = 5;
                        this.transport.ReceiveContextPoolSize = 100;
                        this.transport.SendContextPoolSize = 10;
                        this.transport.Start();
                    }
                    // Each of these handlers ignores events whose UserContext is not this session.
                    this.transport.Connected += new EventHandler<TransportArgs>(NotifyNewConnection);
                    this.transport.Disconnected += new EventHandler<TransportArgs>(NotifyDisconnectedClient);
                    this.transport.Received += new EventHandler<TransportArgs>(NotifyReceivedPackage);

                    // Only "udp" and "tcp", in any letter case, change forceRtpTransportType. For
                    // example, transport=TCP becomes Tcp, while any other value is dropped, and
                    // the option is removed from the URI either way.
                    if (queries.ContainsKey("transport") && !string.IsNullOrEmpty(queries["transport"]))
                    {
                        string value = queries["transport"].ToLower();
                        if (value == "udp")
                            forceRtpTransportType = RtpTransportType.Udp;
                        else if (value == "tcp")
                            forceRtpTransportType = RtpTransportType.Tcp;

                        this.uri = this.uri.RemoveQueryParameter("transport");
                    }

                    // A value that is not an integer is swallowed and leaves -1 in place, and the
                    // option is still stripped.
                    if (queries.ContainsKey("overrideh264packetizationmode") && !string.IsNullOrEmpty(queries["overrideh264packetizationmode"]))
                    {
                        try
                        {
                            overrideH264PacketizationMode = int.Parse(queries["overrideh264packetizationmode"]);
                        }
                        catch { }

                        this.uri = this.uri.RemoveQueryParameter("overrideh264packetizationmode");
                    }

                    // Any nonzero integer enables the RTCP timeout check and 0 disables it. A
                    // value that is not a number leaves the default of false.
                    if (queries.ContainsKey("checkrtcptimeout") && !string.IsNullOrEmpty(queries["checkrtcptimeout"]))
                    {
                        try
                        {
                            checkRtcpTimeout = (int.Parse(queries["checkrtcptimeout"]) != 0);
                        }
                        catch { }

                        this.uri = this.uri.RemoveQueryParameter("checkrtcptimeout");
                    }

                    // Pings are on by default, so only sendping=0 turns them off.
                    if (queries.ContainsKey("sendping") && !string.IsNullOrEmpty(queries["sendping"]))
                    {
                        try
                        {
                            sendPing = (int.Parse(queries["sendping"]) != 0);
                        }
                        catch{ }

                        this.uri = this.uri.RemoveQueryParameter("sendping");
                    }

                    if (queries.ContainsKey("playbackbufferms"))
                    {
                        this.uri = this.uri.RemoveQueryParameter("playbackbufferms");
                    }

                    // Send control is on by default. enablesendcontrol=0 turns it off, and a value
                    // that is not a number keeps it on.
                    if (queries.ContainsKey("enablesendcontrol") && !string.IsNullOrEmpty(queries["enablesendcontrol"]))
                    {
                        try
                        {
                            enableSendControl = (int.Parse(queries["enablesendcontrol"]) != 0);
                        }
                        catch { }

                        this.uri = this.uri.RemoveQueryParameter("enablesendcontrol");
                    }

                    // Unlike the other options, an empty value is not filtered out here. Any value
                    // other than rtp or ntp leaves the default Rtp mode.
                    if (queries.ContainsKey("timestampmode"))
                    {
                        string value = queries["timestampmode"].ToLower();
                        switch (value)
                        {
                            case "rtp":
                                timestampMode = TimestampMode.Rtp;
                                break;

                            case "ntp":
                                timestampMode = TimestampMode.Ntp;
                                break;
                        }

                        this.uri = this.uri.RemoveQueryParameter("timestampmode");

                    }
                    break;

                case Mode.Publisher:

                    // A publisher mostly sends media, so its own transport gets 10 receive
                    // contexts and 100 send contexts.
                    automatedMode = true;

                    if (this.transport is null)
                    {
                        deleteTransport = true;

                        this.transport = new SocketTransport();
                        this.transport.MaxConnections = 5;
                        this.transport.ReceiveContextPoolSize = 10;
                        this.transport.SendContextPoolSize = 100;
                        this.transport.Start();
                    }
                    this.transport.Connected += new EventHandler<TransportArgs>(NotifyNewConnection);
                    this.transport.Disconnected += new EventHandler<TransportArgs>(NotifyDisconnectedClient);
                    this.transport.Received += new EventHandler<TransportArgs>(NotifyReceivedPackage);

                    if (queries.ContainsKey("transport") && !string.IsNullOrEmpty(queries["transport"]))
                    {
                        string value = queries["transport"].ToLower();
                        if (value == "udp")
                            forceRtpTransportType = RtpTransportType.Udp;
                        else if (value == "tcp")
                            forceRtpTransportType = RtpTransportType.Tcp;

                        this.uri = this.uri.RemoveQueryParameter("transport");
                    }

                    if (queries.ContainsKey("checkrtcptimeout") && !string.IsNullOrEmpty(queries["checkrtcptimeout"]))
                    {
                        try
                        {
                            checkRtcpTimeout = (int.Parse(queries["checkrtcptimeout"]) != 0);
                        }
                        catch { }

                        this.uri = this.uri.RemoveQueryParameter("checkrtcptimeout");
                    }

                    if (queries.ContainsKey("enablesendcontrol") && !string.IsNullOrEmpty(queries["enablesendcontrol"]))
                    {
                        try
                        {
                            enableSendControl = (int.Parse(queries["enablesendcontrol"]) != 0);
                        }
                        catch { }

                        this.uri = this.uri.RemoveQueryParameter("enablesendcontrol");
                    }
                    break;

                // In Server mode the transport must be supplied, and the constructor subscribes no
                // transport events for it. automatedMode stays false, so Shutdown does not
                // disconnect endpoints in this mode.
                case Mode.Server:

                    if (this.transport is null)
                        throw new Exception("Transport must be pre-allocated for server mode");

                    // Assigning UniqueId also replaces the parser with one that carries the new
                    // id. SessionId is the same Guid as a string.
                    UniqueId = Guid.NewGuid();
                    SessionId = UniqueId.ToString();

                    // A userid that is not an integer leaves UserId unchanged. The userid, mac,
                    // sessionid and app options are only read, not removed from the URI.
                    if (queries.ContainsKey("userid") && !string.IsNullOrEmpty(queries["userid"]))
                    {
                        try
                        {
                            userSessionInformation.UserId = int.Parse(queries["userid"]);
                        }
                        catch { }
                    }

                    if (queries.ContainsKey("mac"))
                    {
                        userSessionInformation.UserMac = queries["mac"];
                    }

                    if (queries.ContainsKey("sessionid"))
                    {
                        userSessionInformation.UserSessionId = queries["sessionid"];
                    }

                    if (queries.ContainsKey("app"))
                    {
                        userSessionInformation.UserApp = queries["app"];
                    }

                    if (queries.ContainsKey("timestampmode"))
                    {
                        switch (queries["timestampmode"].ToLower())
                        {
                            case "rtp":
                                timestampMode = TimestampMode.Rtp;
                                break;

                            case "ntp":
                                timestampMode = TimestampMode.Ntp;
                                break;
                        }

                        this.uri = this.uri.RemoveQueryParameter("timestampmode");
                    }
                    break;
            }

            // Built from the host of the URI as it stands after the options were removed.
            this.computerName = "VAST.RTSP@" + this.uri.Host;
        }
        /// <summary>
        /// The finalizer runs the full Dispose path, which is Shutdown.
        /// </summary>
        ~RtspSession()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            Log.DebugFormat(UniqueId, "Disposing RTSP {0}, session {1}", uri, SessionId);
            Shutdown();
            Log.DebugFormat(UniqueId, "Disposed RTSP {0}, session {1}", uri, SessionId);
        }

        /// <summary>
        /// Setting the id disposes the current parser and creates a new one. Any partly decoded
        /// bytes held by the old parser are lost, so the id has to be set before traffic is parsed.
        /// </summary>
        public Guid UniqueId
        {
            get => objectId;
            set
            {
                objectId = value;
                parser?.Dispose();
                parser = new RtspProtocolParser(value);
            }
        }
        public string SessionId { get; private set; }
        public event EventHandler<List<MediaType>> NewStreams;
        public event EventHandler<NewSampleEventArgs> NewSample;
        public event EventHandler<RtspSessionState> StateChanged;
        public event EventHandler<object> PeerModeDetermined;
        public event EventHandler<ActionRequiredEventArgs> ActionRequired;
        public event EventHandler<StatEventArgs> Stat;
        /// <summary>
        /// A write is ignored when the value is unchanged or when the state is already Expired or
        /// any value ordered after it. StateChanged is raised on a thread-pool task with a copy of
        /// the new value, so handlers run asynchronously and two quick changes may be reported in
        /// either order.
        /// </summary>
        public RtspSessionState State 
        { 
            get { return state; }
            private set 
            {
                if(state != value && state < RtspSessionState.Expired)
                {
                    state = value;
                    if (StateChanged != null)
                    {
                        var valueCopy = value;
                        _ = Task.Run(() => StateChanged?.Invoke(this, valueCopy));
                    }
                }
            }
        }
        public IPEndPoint EndPoint { get => controlEndPoint; set => controlEndPoint = value; }
        /// <summary>
        /// Only the first non-Success value is kept and passed on to the publisher and client
        /// sessions. For example, after Stop stores ShutdownRequested, the socket error of a later
        /// disconnection is ignored.
        /// </summary>
        public ExtendedSocketError SocketError 
        
        { 
            get
            {
                return socketError;
            }
            set
            {
                if(socketError == ExtendedSocketError.Success)
                {
                    socketError = value;
                    if (publisherSession != null)
                        publisherSession.SocketError = socketError;
                    if (clientSession != null)
                        clientSession.SocketError = socketError;
                }
            }
        }
        public string ErrorDescription { get; private set; }
        public SortedList<string, string> PublisherAuthentication { get; set; } = null;
        public SortedList<string, string> ClientAuthentication { get; set; } = null;

        /// <summary>
        /// Records the shutdown reason first, so a disconnection error that follows does not
        /// replace it, and then moves the state to Expired. Any exception from Disconnect is
        /// swallowed, including the case where there is no control endpoint. The queues are not
        /// cleaned up here; that is left to Shutdown.
        /// </summary>
        public void Stop()
        {
            Log.DebugFormat(UniqueId, "Stop requested");

            SocketError = ExtendedSocketError.ShutdownRequested;
            State = RtspSessionState.Expired;

            try 
            { 
                transport.Disconnect(controlEndPoint); 
            }
            catch { }
        }

        /// <summary>
        /// Handles RTSP messages on connections not yet bound to a session, with one parser per
        /// remote endpoint string. Parse errors are answered with their own code, OPTIONS gets 200,
        /// PLAY, PAUSE, TEARDOWN, ANNOUNCE, RECORD and the parameter requests aimed at a single
        /// stream get 460, and REDIRECT gets 405; each of these is consumed. The first other
        /// message is returned to the caller. In that case the buffer is refilled with the parser's
        /// unconsumed bytes and the parser is dropped from the table. A null result means nothing
        /// in the data needed a session, and the parser is kept for the next chunk.
        /// </summary>
        internal static RtspMessage OnReceiveDetachedMessage(SocketTransport transport, TransportArgs context, PacketBuffer buffer)
        {
            RtspMessage msg = null;

            lock(detachedSync)
            {
                RtspProtocolParser parser = null;
                if(!detachedParsers.TryGetValue(context.EndPoint.ToString(), out parser))
                {
                    parser = new RtspProtocolParser(Guid.Empty);
                    detachedParsers.Add(context.EndPoint.ToString(), parser);
                }

                try
                {
                    PacketBuffer bufferParam = buffer;

                    // The new buffer is handed to Decode only once; the following calls pass null,
                    // which pulls further messages that are already buffered.
                    while((msg = parser.Decode(bufferParam)) != null)
                    {
                        bufferParam = null;

                        if (msg.ParseErrorCode >= 400)
                        {
                            Log.WarnFormat("Message {0} parse error {1} {2}", msg.Type, msg.ParseErrorCode, msg.ParseError);

                            sendResponse(transport, context.EndPoint, parser, msg, msg.ParseErrorCode, msg.ParseError);

                            msg = null;
                        }
                        else
                        {
                            switch (msg.Type)
                            {
                                case RtspMessageType.RequestOptions:
                                    {
                                        Log.WarnFormat("Received unattended OPTIONS for {0}", msg.Uri);
                                        sendResponse(transport, context.EndPoint, parser, msg, 200, "OK");
                                        msg = null;
                                    }
                                    break;

                                case RtspMessageType.RequestPlay:
                                case RtspMessageType.RequestPause:
                                case RtspMessageType.RequestTeardown:
                                case RtspMessageType.RequestAnnounce:
                                case RtspMessageType.RequestRecord:
                                case RtspMessageType.RequestGetParameter:
                                case RtspMessageType.RequestSetParameter:
                                    {
                                        // A non-empty stream control part means the request
                                        // targets one stream and not the whole aggregate.
                                        string command = msg.Uri.StreamControl();
                                        if (!String.IsNullOrEmpty(command))
                                        {
                                            Log.WarnFormat("Received non-aggregated message {0} for {1}", msg.Type, msg.Uri);
                                            sendResponse(transport, context.EndPoint, parser, msg, 460, "Only Aggregate Operation Allowed");
                                            msg = null;
                                        }
                                    }
                                    break;

                                case RtspMessageType.RequestRedirect:
                                    {
                                        Log.WarnFormat("Received unexpected REDIRECT from the client");
                                        sendResponse(transport, context.EndPoint, parser, msg, 405, "Method not allowed");
                                        msg = null;
                                    }
                                    break;

                            }

                            if (msg != null)
                            {
                                Log.DebugFormat("Received session specific command {0} for {1}", msg.Type, msg.Uri);

                                // The buffer is emptied and refilled with the bytes the parser has
                                // read but not yet decoded, so the session that takes over the
                                // connection receives them.
                                buffer.CleanUp();
                                parser.GetRemainingReceivePacket(buffer);
                                // Removing the parser hands the endpoint over to a session. A
                                // later detached call for the same endpoint would start with a
                                // fresh parser.
                                detachedParsers.Remove(context.EndPoint.ToString());

                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // On an exception the caller receives null, and the endpoint's parser stays in
                    // the table with whatever state it had reached.
                    Log.ErrorFormat("Unexpected exception {0}", e);
                    msg = null;
                }
            }

            return msg;
        }


        /// <summary>
        /// Disposes every detached parser and installs an empty table. The null check covers the
        /// case where no table has been created yet.
        /// </summary>
        public static void ShutdownDetached()
        {
            lock(detachedSync)
            {
                if (detachedParsers != null)
                {
                    foreach (var p in detachedParsers.Values)
                        p.Dispose();
                }

                detachedParsers = new SortedList<string, RtspProtocolParser>();
            }
        }

        /// <summary>
        /// Packets that arrive after the session reaches Expired or Error are dropped. Each packet
        /// is tagged with the connection endpoint, the remote address and the local port, which is
        /// stored as StreamIndex. AddRef keeps the packet alive after the transport callback
        /// returns, and the Release in Shutdown balances it for packets that were never consumed.
        /// </summary>
        public void OnReceive(object sender, TransportArgs e)
        {
            lock (this)
            {
                if (state == RtspSessionState.Expired
                    || state == RtspSessionState.Error)
                    return;

                e.Packet.ExtraData = e.EndPoint;
                e.Packet.RemoteAddr = e.RemoteEndPoint;

                e.Packet.StreamIndex = e.LocalEndPoint.Port;

                e.Packet.AddRef();
                receivedPackets.Enqueue(e.Packet);

                receivedPacketsTotalSize += e.Packet.ActualSize;
            }
        }

        /// <summary>
        /// The message is queued without extra reference counting, and Shutdown disposes any
        /// message left in the queue.
        /// </summary>
        internal void OnReceive(RtspMessage msg)
        {
            lock (this)
            {
                receivedMessages.Enqueue(msg);
            }
        }

        /// <summary>
        /// Only works in the Describe state. discardValue is written before the volatile
        /// discardStreamId, so a reader that sees the new id also sees the value. The method then
        /// polls in 1 ms steps, up to 1000 times, for the index to become negative, and returns
        /// whether or not that happened.
        /// </summary>
        public void DiscardStream(int streamIndex, bool value)
        {
            if (state != RtspSessionState.Describe) return;

            this.discardValue = value;
            this.discardStreamId = streamIndex;

            int retryCount = 0;
            while (discardStreamId >= 0 && (++retryCount) <= 1000)
                Task.Delay(1).Wait();
        }
        /// <summary>
        /// Starts the control task under the lock and only when none exists, so repeated calls
        /// while it runs do nothing.
        /// </summary>
        public void Connect()
        {
            lock (this)
            {
                if (controlThread is null)
                {
                    controlThread = Task.Run(() => ControlThread());
                }
            }
        }
        /// <summary>
        /// For UDP sessions between RequestDescribe and Playing, teardown is requested and the
        /// state is polled for about 1000 steps of 1 ms until it becomes Expired or Error. For
        /// other transports, Expired is forced and the control task is awaited. Afterwards the
        /// statistics are sent, the peer session is disconnected, the endpoints and event handlers
        /// are detached, an owned transport is stopped, and every queue is drained.
        /// </summary>
        public void Shutdown()
        {
            Log.DebugFormat(UniqueId, "Session {0} shutting down...", uri);

            if ((state >= RtspSessionState.RequestDescribe) && (state <= RtspSessionState.Playing))
            {
                if (rtpTransportType == RtpTransportType.Udp)
                {
                    // We are out of standard here

                    // Give the teardown some time to arrive and rely on timeout

                    sessionTimeout = 10;

                    // After the above if the state is RequestTeardown the teardown is being send just now
                    // If not we'll just put it in the sending queue and wait for a while

                    int retryCount = 0;

                    // RequestTeardown is set only while the state is below it, so a later teardown
                    // step already reached by the control task is never rolled back.
                    while ((state != RtspSessionState.Expired) && (state != RtspSessionState.Error) && (++retryCount) < 1000)
                    {
                        if (state < RtspSessionState.RequestTeardown)
                            State = RtspSessionState.RequestTeardown;

                        Task.Delay(1).Wait();
                    }

                    if (retryCount >= 1000)
                        Log.DebugFormat(UniqueId, "Failed to wait for teardown to finish");
                }
                else if (controlThread != null)
                {
                    while (!controlThread.IsCompleted && !controlThread.IsCanceled)
                    {
                        if (state < RtspSessionState.Expired)
                            State = RtspSessionState.Expired;

                        Task.Delay(1).Wait();
                    }
                }
            }

            // This has no effect if the state is already Expired or later.
            State = RtspSessionState.Expired;

            if (controlThread != null)
            {
                // The control task is awaited before any queue is cleaned up, so the queues are no
                // longer in use when they are drained.
                controlThread.Wait();
                controlThread = null;
            }

            if (userSessionCreated)
            {
                var now = DateTime.UtcNow;
                // Both reports need a Stat subscriber. A Bandwidth report is sent only when
                // Transferred is positive, and it comes before SessionExpired.
                if (Stat != null)
                {
                    if (userSessionInformation.Transferred > 0)
                        Stat(this, new StatEventArgs(userSessionInformation, StatReportType.Bandwidth, now, userSessionInformation.Transferred));

                    Log.WarnFormat(UniqueId, "User session {0} expired", userSessionInformation.UniqueSessionId);
                    Stat(this, new StatEventArgs(userSessionInformation, StatReportType.SessionExpired, now, null));
                }
            }

            if (publisherSession != null)
            {
                // The handler is detached before OnDisconnect, so a ForceDisconnect raised during
                // the disconnection no longer reaches this session.
                publisherSession.ForceDisconnect -= new EventHandler(peer_ForceDisconnect);

                try
                {
                    publisherSession.OnDisconnect();
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("Unexpected publisher session disconnection exception: {0}", e);
                }

                publisherSession = null;
            }
            if (clientSession != null)
            {
                clientSession.ForceStart -= new EventHandler(peer_ForceStart);
                clientSession.ForceDisconnect -= new EventHandler(peer_ForceDisconnect);

                try
                {
                    clientSession.OnDisconnect();
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("Unexpected client session disconnection exception: {0}", e);
                }

                clientSession = null;
            }

            // Server-mode sessions skip this block. The RTCP endpoint is disconnected separately
            // only when it is not the same object as the RTP endpoint, because != on IPEndPoint
            // compares references.
            if ((mode == Mode.Client)
                || automatedMode)
            {
                if ((transport != null)
                    && (controlEndPoint != null))
                {
                    transport.Disconnect(controlEndPoint);
                    controlEndPoint = null;
                }

                foreach (RtpStream s in activeStreams.Values)
                {
                    if (s.RtpEndPoint != null)
                        transport.Disconnect(s.RtpEndPoint);

                    if ((s.RtcpEndPoint != null) && (s.RtcpEndPoint != s.RtpEndPoint))
                        transport.Disconnect(s.RtcpEndPoint);

                    s.RtpEndPoint = null;
                    s.RtcpEndPoint = null;
                }
            }

            if (transport != null)
            {
                transport.Connected -= new EventHandler<TransportArgs>(NotifyNewConnection);
                transport.Disconnected -= new EventHandler<TransportArgs>(NotifyDisconnectedClient);
                transport.Received -= new EventHandler<TransportArgs>(NotifyReceivedPackage);

                // A transport supplied by the caller stays running; only its subscriptions to this
                // session are removed.
                if (deleteTransport)
                {
                    transport.Stop();
                    transport = null;
                }
            }

            foreach (var msg in expectingResponse.Values)
                msg.Dispose();

            expectingResponse.Clear();

            cleanupRtpStreams();

            while(receivedMessages.Count > 0)
                receivedMessages.Dequeue().Dispose();

            while (receivedPackets.Count > 0)
            {
                // This Release balances the AddRef taken in OnReceive.
                receivedPackets.Dequeue().Release();
            }

            receivedPacketsTotalSize = 0;

            // This Release balances the AddRef taken in OnSample.
            while (packetsToSend.Count > 0)
                packetsToSend.Dequeue().Release();

            auth = null;

            newStreamDescriptor = null;

            if (parser != null)
            {
                parser.Dispose();
                parser = null;
            }
        }
        /// <summary>
        /// Connections belonging to another session are only logged. While an RTP transport is
        /// being created, a new connection completes that handshake; otherwise it becomes the
        /// control connection.
        /// </summary>
        public void NotifyNewConnection(object sender, TransportArgs e)
        {
            var s = (RtspSession)e.UserContext;
            if (s != this)
            {
                Log.WarnFormat(UniqueId, "Client {0} (local {1}) received connection for another session {2}", e.EndPoint, e.LocalEndPoint, s == null ? "" : s.SessionId);
                return;
            }

            if (creatingTransport)
            {
                Log.InfoFormat(UniqueId, "Session {0}, id {1} received transport client {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);

                createdRtpClientId = e.EndPoint;
                rtpClientCreationFinished = true;
            }
            else
            {
                Log.InfoFormat(UniqueId, "Session {0}, id {1} received control connection {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);

                controlEndPoint = e.EndPoint;
            }
        }
        /// <summary>
        /// Events with a null UserContext matter only when they are the RTP connection being
        /// created, which ends the creation wait. Events for another session are ignored. For this
        /// session, losing the control connection ends it with Error unless it is a live server
        /// session on non-interleaved transport that is not tearing down. For example, a live
        /// server session over UDP in Playing survives a control drop, while the same session over
        /// TcpInterleaved does not.
        /// </summary>
        public void NotifyDisconnectedClient(object sender, TransportArgs e)
        {
            var s = (RtspSession)e.UserContext;
            if (s != null)
            {
                if (s != this)
                {
                    Log.WarnFormat(UniqueId, "Client {0} (local {1}) received disconnection for another session {2}", e.EndPoint, e.LocalEndPoint, s == null ? "" : s.SessionId);
                    return;
                }
                else if (creatingTransport && e.EndPoint == creatingRtpClientId)
                {
                    Log.InfoFormat(UniqueId, "Session {0}, id {1} received RTP transport disconnection {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);

                    rtpClientCreationFinished = true;
                    return;
                }
            }
            else
            {
                if (creatingTransport)
                {
                    if (e.EndPoint == creatingRtpClientId)
                    {
                        Log.InfoFormat(UniqueId, "Session {0}, id {1} received RTP transport disconnection {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);

                        rtpClientCreationFinished = true;
                        return;
                    }
                    else
                    {
                        Log.WarnFormat(UniqueId, "Client {0} (local {1}) received disconnection for unknown connection", e.EndPoint, e.LocalEndPoint);
                        return;
                    }
                }
                else
                {
                    Log.WarnFormat(UniqueId, "Client {0} (local {1}) received disconnection for unknown connection", e.EndPoint, e.LocalEndPoint);
                    return;
                }
            }

            // The handler is cleared so the closed connection delivers no further data to this
            // session.
            e.ReceiveEventHandler = null;

            if (controlEndPoint != null && e.EndPoint.Equals(controlEndPoint))
            {
                Log.InfoFormat(UniqueId, "Session {0}, id {1} received control disconnection {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);

                controlEndPoint = null;

                userSessionInformation.UserIp = "";
                userSessionInformation.UserPort = 0;

                if (streamingMode != StreamingMode.Live
                    || state == RtspSessionState.RequestTeardown
                    || state == RtspSessionState.RequestingTeardown
                    || mode == Mode.Client
                    || mode == Mode.Publisher
                    || rtpTransportType == RtpTransportType.TcpInterleaved)
                {
                    SocketError = e.SocketError;
                    // The guard keeps an Error or a state ordered after it from being overwritten.
                    if (state < RtspSessionState.Error)
                    {
                        ErrorDescription = "Network error or remote peer initiated disconnection";
                        State = RtspSessionState.Error;

                        Log.WarnFormat(UniqueId, "Session {0}, id {1} network error or remote peer initiated disconnection, closing session", uri, SessionId);
                    }
                }
            }
            else
            {
                // A lost RTP or RTCP endpoint. Normally it is queued for the control task. When
                // setup is no longer allowed and playback is being requested or running, the
                // control task is instead asked to fail the session.
                if (!allowSetup)
                {
                    // Failed to setup first connection with this stream
                    // Drop the session as it can look weird to the player if one stream is available and
                    // the other is not. Although it can work, the expectations of the player are lower than
                    // in our software and it can cause unexpected behavior
                    if (state == RtspSessionState.RequestingPlayback || state == RtspSessionState.Playing)
                    {
                        Log.WarnFormat(UniqueId, "Session {0}, id {1} failed UDP client {2} (local {3})", uri, SessionId, e.EndPoint, e.LocalEndPoint);
                        ErrorDescription = "Network error or remote peer initiated disconnection";
                        requestedState = RtspSessionState.Error;
                    }
                    else
                    {
                        lock (this)
                        {
                            disconnectedRtpTransports.Enqueue(e.EndPoint);
                        }
                    }
                }
                else
                {
                    lock (this)
                    {
                        disconnectedRtpTransports.Enqueue(e.EndPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Times the enqueueing of a received packet. The log divides by 10000 to print
        /// milliseconds, so the threshold of 10000 is 1 ms; for example, 25000 is logged as 2.5 ms.
        /// </summary>
        public void NotifyReceivedPackage(object sender, TransportArgs e)
        {
            long started = MediaTime.Get();

            var s = (RtspSession)e.UserContext;
            if (s != this)
            {
                Log.WarnFormat(UniqueId, "Client {0} (local {1}) received data for another session {2}", e.EndPoint, e.LocalEndPoint, s == null ? "" : s.SessionId);
                return;
            }
            else
            {
                OnReceive(sender, e);
            }
            long duration = MediaTime.Get() - started;

            if (duration >= 10000)
            {
                Log.DebugFormat(UniqueId, "Client {0} (local {1}) processing took {2} ms", e.EndPoint, e.LocalEndPoint, ((double)duration) / 10000.0);
            }
        }
        /// <summary>
        /// Only stores the descriptor under the lock. A descriptor that has not been picked up yet
        /// is replaced.
        /// </summary>
        public void OnNewStreamDescriptor(List<MediaType> streams, int programIndex = 0)
        {
            lock (this)
            {
                newStreamDescriptor = streams;
            }
        }
        /// <summary>
        /// Samples are accepted in Publisher mode, and in Client mode only while isPublishing is
        /// false. They are dropped in Server mode and silently during teardown. The queue takes its
        /// own reference, so the caller keeps ownership of its reference.
        /// </summary>
        public void OnSample(PacketBuffer sample)
        {
            if (mode != Mode.Publisher && (mode != Mode.Client || isPublishing))
            {
                Log.WarnFormat(UniqueId, "Received unexpected sample");
                return;
            }

            if (state == RtspSessionState.RequestTeardown || state == RtspSessionState.RequestingTeardown)
                return;

            lock (this)
            {
                packetsToSend.Enqueue(sample);
                sample.AddRef();
            }
        }

        /// <summary>
        /// Returns null when there is no transport, before the first setup, or when no stream
        /// matches. Otherwise it returns the statistics of the RTP endpoint of the first active
        /// stream, in key order, whose packetizer has the requested content type.
        /// </summary>
        public TransportStat GetMediaTransportStatFor(ContentType contentType)
        {
            if (transport is null)
                return null;
            if (firstSetup)
                return null;
            foreach(var stream in activeStreams.Values)
            {
                if(stream.Packetizer?.MediaType?.ContentType == contentType)
                {
                    return transport.GetStatistics(stream.RtpEndPoint);
                }
            }

            return null;
        }

        /// <summary>
        /// Sends the DESCRIBE response held by the client session, provided one exists.
        /// </summary>
        private void peer_ForceStart(object sender, EventArgs e)
        {
            Log.DebugFormat(UniqueId, "Forcibly starting session");

            if (clientSession != null)
                sendResponseDescribe(clientSession.Response);
        }
        /// <summary>
        /// Uses the same sequence as Stop: it records ShutdownRequested, moves to Expired, and
        /// disconnects the control endpoint, ignoring any exception.
        /// </summary>
        private void peer_ForceDisconnect(object sender, EventArgs e)
        {
            Log.WarnFormat(UniqueId, "Forcibly dropping session");

            SocketError = ExtendedSocketError.ShutdownRequested;
            State = RtspSessionState.Expired;

            try { transport.Disconnect(controlEndPoint); } catch { }
        }
    }
}
