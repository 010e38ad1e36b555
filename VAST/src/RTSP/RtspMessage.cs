/*
 * Parses and builds RTSP 1.0 text messages, and the interleaved binary blocks that share the same
 * stream with them. Decode calls parseMessageStart to find the next message boundary in a receive
 * buffer, dropping junk bytes if needed. It then passes each header line to parseHeader, reads the
 * body (split into SDP media sections when the type is application/sdp), and finally checks CSeq,
 * Session and Transport. Protocol problems are stored as an RTSP status code in ParseErrorCode
 * instead of being thrown, and the first 4xx/5xx code set is kept. GenerateResponse turns a
 * decoded request into a reply carrying that code, and ToPacketBuffer writes any message out as
 * UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using VAST.Common;
using VAST.Media;
using VAST.RTP;

namespace VAST.RTSP
{
    /// <summary>
    /// One RTSP request, response or interleaved data block. Most properties mirror a single
    /// header. A decoded message holds only the headers it received, while an outgoing one relies
    /// on the constructor defaults for Date, Server, User-Agent and the rest. A message holding an
    /// InterleavedPacket owns that buffer until Dispose.
    /// </summary>
    class RtspMessage : IDisposable
    {
        #region public types

        /// <summary>
        /// Outcome of parseMessageStart. Decode builds a message only for Success and
        /// UnsupportedRtspVersion. Any other value makes Decode rewind the packet and return null;
        /// NotEnoughData means the caller should wait for more bytes and try again.
        /// </summary>
        public enum Result
	    {
		    Success,
		    CriticalError,
		    NotEnoughData,
		    StartNotFound,
		    /// <summary>
		    /// Returned when the Content-Length line has no line end; the packet position is first
		    /// moved past the header block.
		    /// </summary>
		    Unparsable,
		    /// <summary>
		    /// The version is eight characters starting with RTSP/ but differs from RTSP_VERSION.
		    /// Decode still builds the message, and a request gets 505.
		    /// </summary>
		    UnsupportedRtspVersion
	    }

        /// <summary>
        /// Processing progress of a request. GenerateResponse moves Processed to ResponseProcessed
        /// and leaves NotInitialized as it is, because it only changes a state that is already
        /// Processed or later.
        /// </summary>
        public enum State_t
	    {
		    NotInitialized,
		    Processed,
		    ResponseProcessed
	    }

        #endregion public types

	    #region constructors
	    /// <summary>
	    /// Sets the defaults used when this message is sent: the current UTC time as Date, the
	    /// library name as Server and User-Agent, a 60-second session timeout, and Scale and Speed
	    /// of 1.0. CSeq and TransportSupported start at -1, meaning not yet known. Decode relies on
	    /// CSeq staying negative to detect a missing CSeq header.
	    /// </summary>
	    public RtspMessage(RtspMessageType msgType)
	    {
		    State = State_t.NotInitialized;
		    Type = msgType;
		    CSeq = -1;
		    Date = new HttpDateTime(DateTime.UtcNow.Ticks);
		    Scale = 1.0;
            Server = RtspGlobal.LibraryName;
            SessionTimeout = 60;
            Speed = 1.0;
		    TransportSupported = -1;
            UserAgent = RtspGlobal.LibraryName;

		    // Both collections are created up front so headers and SDP sections can be added
		    // without null checks. WwwAuthenticate, by contrast, stays null until a header
		    // arrives.
		    Public = new SortedSet<string>();
		    Sdp = new List<SdpMediaDescriptor>();

		    // Maps each request type to its method token; Response and Undetermined leave Method
		    // null.
		    switch (Type)
		    {
		    default:
			    break;

		    case RtspMessageType.RequestOptions:
                Method = "OPTIONS";
                break;

            case RtspMessageType.RequestDescribe:
                Method = "DESCRIBE";
			    break;

		    case RtspMessageType.RequestSetup:
                Method = "SETUP";
			    break;

		    case RtspMessageType.RequestPlay:
                Method = "PLAY";
			    break;

		    case RtspMessageType.RequestPause:
                Method = "PAUSE";
			    break;

		    case RtspMessageType.RequestTeardown:
                Method = "TEARDOWN";
                break;

            case RtspMessageType.RequestAnnounce:
                Method = "ANNOUNCE";
                break;

            case RtspMessageType.RequestRecord:
                Method = "RECORD";
                break;

            case RtspMessageType.RequestRedirect:
                Method = "REDIRECT";
                break;

            case RtspMessageType.RequestGetParameter:
                Method = "GET_PARAMETER";
                break;

            case RtspMessageType.RequestSetParameter:
                Method = "SET_PARAMETER";
                break;

            case RtspMessageType.InterleavedRtp:
                Method = "$";
                break;
		    }
	    }

        /// <summary>
        /// Runs Dispose, so an interleaved buffer still held when the message is collected goes
        /// back through Release.
        /// </summary>
        ~RtspMessage()
        {
            Dispose();
        }

        /// <summary>
        /// Releases the interleaved payload buffer that Decode took from MediaGlobal.LockBuffer.
        /// Clearing the property makes a second call, such as the finalizer after an explicit
        /// Dispose, do nothing.
        /// </summary>
        public void Dispose()
        {
            if (InterleavedPacket != null)
            {
                InterleavedPacket.Release();
                InterleavedPacket = null;
            }
        }

	    #endregion constructors

	    #region public fields

        public State_t State { get; set; }
	    public string Method { get; set; }
	    public RtspMessageType Type { get; set; }
	    public Uri Uri { get; set; }
	    /// <summary>
	    /// Status code from a received response's start line; 0 for requests or when the code was
	    /// not a number. parseHeader reads it to accept Location only on 201 and 3xx responses.
	    /// </summary>
	    public int StatusCode { get; set; }
        public string StatusDescription { get; set; }
	
	    public MimeTypeList Accept { get; set; }
	    public string Allow { get; set; }
	    public string Authorization { get; set; }
	    public int Bandwidth { get; set; }
	    public int Blocksize { get; set; }
	    public bool ConnectionClose { get; set; }
        public string ContentBase { get; set; }
        public string ContentLanguage { get; set; }
        /// <summary>
        /// Body length in bytes. Decode sets it from parseMessageStart, and a content-length header
        /// may set it again. ToPacketBuffer writes the body and its headers only when this is above
        /// zero, and sends the value unchanged, so it must match the UTF-8 byte length of Content.
        /// </summary>
        public int ContentLength { get; set; }
        public string ContentLocation { get; set; }
        /// <summary>
        /// ContentType and ContentSubtype hold the two halves of a MIME type, for example
        /// application and sdp; ToPacketBuffer joins them with a slash.
        /// </summary>
        public string ContentType { get; set; }
        public string ContentSubtype { get; set; }
        public int CSeq { get; set; }
	    public HttpDateTime Date { get; set; }
	    public string From { get; set; }
	    public HttpDateTime IfModifiedSince { get; set; }
	    public string Location { get; set; }
	    public HttpDateTime LastModified { get; set; }
	    /// <summary>
	    /// A sorted set, so the Public header lists each method once in sorted order, however many
	    /// times it was added.
	    /// </summary>
	    public SortedSet<string> Public { get; set; }
	    public RtspHeaderRange Range { get; set; }
	    public string Referer { get; set; }
	    public string Require { get; set; }
        public RtspHeaderRtpInfoList RtpInfos { get; set; }
        public double Scale { get; set; }
	    public string Server { get; set; }
	    public string SessionId { get; set; }
	    /// <summary>
	    /// Seconds sent as the timeout parameter of a response's Session header, and read back from
	    /// that parameter when a response is received.
	    /// </summary>
	    public int SessionTimeout { get; set; }
        public double Speed { get; set; }
        public string Timestamp { get; set; }
	    public RtspHeaderTransportList Transports { get; set; }
	    /// <summary>
	    /// Index into Transports.List of the first transport Decode can use, or -1 when none was
	    /// chosen or no Transport header was present.
	    /// </summary>
	    public int TransportSupported { get; set; }
	    public string Unsupported { get; set; }
	    public string UserAgent { get; set; }
	    public string Via { get; set; }
	    /// <summary>
	    /// Null until the first WWW-Authenticate header; each header adds one entry and each entry
	    /// is written back as its own line.
	    /// </summary>
	    public List<string> WwwAuthenticate { get; set; }
	    /// <summary>
	    /// One descriptor per media section of an SDP body, in the order of the index passed to
	    /// SdpMediaDescriptor.
	    /// </summary>
	    public List<SdpMediaDescriptor> Sdp { get; set; }
	    public string Content { get; set; }
	    /// <summary>
	    /// RTSP status code for the first problem found while decoding, or 0 when there was none.
	    /// Every setter first checks for a value below 400, so a later error never replaces an
	    /// earlier one. On messages built by GenerateResponse, it carries the status code written
	    /// into the status line, and ParseError carries the reason phrase.
	    /// </summary>
	    public int ParseErrorCode { get; set; }
	    public string ParseError { get; set; }

        public System.Net.IPEndPoint RemoteAddr
        {
            get;
            set;
        }

        /// <summary>
        /// Payload of an interleaved block, owned by this message until Dispose; InterleavedChannel
        /// is the channel byte that came before it.
        /// </summary>
        public PacketBuffer InterleavedPacket { get; set; }
        public int InterleavedChannel { get; set; }
	    #endregion public fields

	    #region public methods

        /// <summary>
        /// Tries to decode one message from the start of packet. On success it moves
        /// packet.Position past everything consumed (start line, headers, blank line and body, or
        /// the whole interleaved block) and returns the message. Otherwise it returns null with
        /// Position reset to 0, so the bytes can be tried again once more data arrives. Interleaved
        /// blocks are written into interleavedMessage rather than a new object, so that message
        /// must be non-null and its previous InterleavedPacket already released.
        /// </summary>
        public static RtspMessage Decode(Guid objectId, PacketBuffer packet, RtspMessage interleavedMessage)
        {
            // An empty buffer cannot hold even one byte, so nothing is parsed and the position is
            // not touched.
            if (packet.ActualSize == 0)
                return null;

            string strBuffer = null;
            int headerEnd = -1;
            RtspMessageType msgType = RtspMessageType.Undetermined;
            string uri = null;
            int contentLength = 0;
            int resultCode = 0;
            string resultDescription = null;

            // On success, headerEnd is the index of the blank-line sequence for text messages, or
            // the full block length for interleaved ones. packet.Position points at the first
            // header line.
            Result result = parseMessageStart(objectId, packet, out strBuffer, out headerEnd, out msgType, out uri, out contentLength, out resultCode, out resultDescription);
            if (result == Result.Success || result == Result.UnsupportedRtspVersion)
            {
                RtspMessage message = null;

                // The block starts at offset 0 because parseMessageStart flushed any bytes before
                // it. Byte 1 is the channel, and the payload copied from offset 4 is headerEnd
                // minus 4 bytes long.
                if (msgType == RtspMessageType.InterleavedRtp)
                {
                    message = interleavedMessage;
                    message.InterleavedChannel = packet.Buffer[1];
                    int contentLength2 = headerEnd - 4;
                    message.InterleavedPacket = MediaGlobal.LockBuffer(contentLength2);
                    message.InterleavedPacket.Append(packet.Buffer, 4, contentLength2);
                    // Marks the whole block as consumed, so the caller can drop it and decode the
                    // next message.
                    packet.Position = headerEnd;
                    return message;
                }

                // p keeps the start of the first header line set by parseMessageStart, while
                // Position jumps to the blank line so it can be measured and skipped. Character
                // indexes in strBuffer are used directly as byte offsets into the packet here.
                int p = packet.Position;
                packet.Position = headerEnd;
                int lfCount = 0;
                
                // Counts the run of CR and LF bytes that ends the header block. Four is expected,
                // CR LF CR LF. Any other count, such as six from an extra empty line, only
                // produces a debug log of the bytes in hex (for example 0D0A0D0A0D0A), and the
                // whole run is skipped anyway.
                while (packet.Position < packet.ActualSize && 
                   (packet.Buffer[packet.Position] == RtspGlobal.CR_CHAR || packet.Buffer[packet.Position] == RtspGlobal.LF_CHAR))
                {
                    packet.Position ++;
                    lfCount++;
                }

                if (lfCount != RtspGlobal.CR_LF_CR_LF.Length)
                {
                    StringBuilder lfBuf = new StringBuilder();
                    for (int i = 0; i < lfCount; i++)                    
                    {
                        lfBuf.AppendFormat("{0:X2}", packet.Buffer[packet.Position - lfCount + i]);
                    }
                    Log.DebugFormat(objectId, "Unexpected headers end 0x{0}", lfBuf.ToString());
                }

                // Skips the body so Position lands on the first byte of the next message;
                // parseMessageStart has already returned NotEnoughData if the body was not fully
                // in the buffer.
                packet.Position += contentLength;

                // A new message gets Date, Server and User-Agent defaults from the constructor.
                // Server and User-Agent are cleared below so the decoded message shows only what
                // the peer actually sent.
                message = new RtspMessage(msgType);
                message.RemoteAddr = packet.RemoteAddr;
                message.ContentLength = contentLength;
                message.StatusCode = resultCode;
                message.StatusDescription = resultDescription;
                
                // A URI that System.Uri rejects is ignored and leaves Uri null, without setting
                // any parse error.
                if (!string.IsNullOrEmpty(uri))
                {
                    try
                    {
                        message.Uri = new Uri(uri);
                    }
                    catch
                    {
                    }
                }

                message.Server = null;
                message.UserAgent = null;

                // ParseErrorCode is still 0 at this point, so a version error on a request always
                // takes the code; a response with another version is accepted silently. 501 covers
                // a message whose type stayed Undetermined.
                if (msgType != RtspMessageType.Response && result == Result.UnsupportedRtspVersion)
                {
                    message.ParseErrorCode = 505;
                    message.ParseError = "RTSP Version Not Supported";
                }
                else if (msgType == RtspMessageType.Undetermined && message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 501;
                    message.ParseError = "Unsupported method";
                }

                // Splits the headers up to the blank line. Each line ends at CRLF, or at a bare LF
                // if one comes first. When CRLF is at index k, its LF is at k+1, which is not
                // below k+1, so the CRLF and a two-character step win; an earlier lone LF gives a
                // one-character step.
                while (p < headerEnd)
                {
                    int lineEnd = strBuffer.IndexOf(RtspGlobal.CRLF, p);
                    if (lineEnd < 0)
                        lineEnd = headerEnd;
                    int lineFeedSize = 2;

                    int lfPosition = strBuffer.IndexOf(RtspGlobal.LF, p, StringComparison.Ordinal);
                    if (lfPosition < lineEnd + 1)
                    {
                        lineEnd = lfPosition;
                        lineFeedSize = 1;
                    }
                
                    // parseHeader either stores the value or records an error code; failures to
                    // parse numbers inside it are caught.
                    parseHeader(message, strBuffer.Substring(p, lineEnd - p));

                    p = lineEnd + lineFeedSize;
                }

                // Body text starts after the four blank-line characters, and getBody cuts it to
                // ContentLength bytes.
                if (message.ContentLength > 0)
                {
                    // An application/sdp body is split into media descriptors. Each new
                    // SdpMediaDescriptor is built for the next index, and the first index that
                    // reports an empty MediaType ends the loop. If indexes 0 and 1 give media
                    // types, Sdp gets two entries, and Content stays null for such a body.
                    if (!string.IsNullOrEmpty(message.ContentType) &&
                        !string.IsNullOrEmpty(message.ContentSubtype) &&
                        message.ContentType == "application" &&
                        message.ContentSubtype == "sdp")
                    {
                        var media = default(SdpMediaDescriptor);
                        string sdp = getBody(strBuffer, headerEnd + 4, message.ContentLength);
                        int sdpId = 0;

                        for (;;)
                        {
                            media = new SdpMediaDescriptor(sdp, sdpId);

                            if (string.IsNullOrEmpty(media.MediaType))
                                break;

                            message.Sdp.Add(media);

                            ++sdpId;
                        }
                    }
                    else
                    {
                        message.Content = getBody(strBuffer, headerEnd + 4, message.ContentLength);
                    }

                    // The log shows the header block plus the body that was decoded; it is written
                    // only when EnableMessageLogging is set.
                    if (RtspGlobal.EnableMessageLogging)
                        Log.InfoFormat(objectId, "Received Rtsp message:\n{0}", strBuffer.Substring(0, headerEnd + 4) + getBody(strBuffer, headerEnd + 4, message.ContentLength));
                }
                else
                {
		            if (RtspGlobal.EnableMessageLogging)
			            Log.InfoFormat(objectId, "Received Rtsp message:\n{0}", strBuffer.Substring(0, headerEnd + 4));
                }        
                    
                // Responses may omit CSeq. A request whose CSeq is still the constructor's -1 gets
                // 400, unless an earlier error is already recorded.
                if (message.CSeq < 0 && message.Type != RtspMessageType.Response && message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Missing CSeq";
                }
            
                // PLAY, PAUSE and TEARDOWN act on an existing session, so a request of these types
                // without a Session header gets 454.
                if (string.IsNullOrEmpty(message.SessionId))
                {
                    if (message.Type == RtspMessageType.RequestPlay ||
                        message.Type == RtspMessageType.RequestPause ||
                        message.Type == RtspMessageType.RequestTeardown) 
                    {
                        if (message.ParseErrorCode < 400)
                        {
                            message.ParseErrorCode = 454;
                            message.ParseError = "Session Not Found";
                        }
                    }
                }
                
                // Chooses the first Transport entry that can be served and stores its index in
                // TransportSupported. An entry must be RTP/AVP, use a lower transport listed in
                // SupportedTransports and a cast listed in SupportedTransportCasts, and be
                // non-interleaved unless interleaving is enabled. It must also match
                // ForceRtpTransport unless that is Automatic. For example, with interleaving
                // disabled, an interleaved entry at index 0 is skipped, and an acceptable entry at
                // index 1 sets TransportSupported to 1.
                if (message.Transports != null && message.Transports.List.Count > 0)
                {
                    bool fTransportsSupported = false;
                    int transportId = -1;

                    foreach (RtspHeaderTransport transport in message.Transports.List)
                    {
                        // transportId is incremented before any continue, so it always equals the
                        // position of the current entry in the list.
                        ++transportId;

                        if (transport.TransportProtocol != "RTP" ||
                            transport.Profile != "AVP")
                        {
                            continue;   // if not "RTP/AVP"
                        }

                        // The RTP transport kind starts as UDP and becomes TCP for lower transport
                        // TCP. It becomes TcpInterleaved whenever interleaved channels are given,
                        // whatever the lower transport string.
                        var transportType = RtpTransportType.Udp;
                        bool supported = false;
                
                        for (int i = 0; i < RtspGlobal.SupportedTransports.Length; i++)
                        {
                            if (RtspGlobal.SupportedTransports[i] == transport.LowerTransport)
                            {
                                supported = true;
                                break;
                            }
                        }

                        if (!supported)
                            continue;   // if unsupported RTP transport

                        if (transport.LowerTransport == "TCP")
                            transportType = RtpTransportType.Tcp;

                        supported = false;

                        for (int i = 0; i < RtspGlobal.SupportedTransportCasts.Length; i++)
                        {
                            if (RtspGlobal.SupportedTransportCasts[i] == transport.Cast)
                            {
                                supported = true;
                                break;
                            }
                        }

                        if (!supported)
                            continue;   // if unsupported transport cast

                        if (transport.Interleaved.Count > 0)
                        {
                            if (!RtspGlobal.SupportedInterleavedTransport)
                                continue;   // if interleaved is unsupported

                            transportType = RtpTransportType.TcpInterleaved;
                        }

                        if (RtspGlobal.ForceRtpTransport != RtpTransportType.Automatic &&
                            RtspGlobal.ForceRtpTransport != transportType)
                        {
                            continue;   // if transport is not forced
                        }
                
                        fTransportsSupported = true;
                        message.TransportSupported = transportId;

                        break;
                    }
                    
                    // For requests, no usable entry means 461. A response keeps TransportSupported
                    // at -1 without an error.
                    if (!fTransportsSupported)
                    {
                        if (message.Type != RtspMessageType.Response && message.ParseErrorCode < 400)
                        {
                            message.ParseErrorCode = 461;
                            message.ParseError = "Unsupported Transport";
                        }
                    }
                }

                return message;
            }

            // Any failure rewinds to the start of the buffer so the next attempt rescans from byte
            // 0; bytes already dropped while resynchronizing stay dropped.
            packet.Position = 0;

            return null;
        }

        /// <summary>
        /// Builds the reply to this request. With code 0, the status comes from ParseErrorCode when
        /// Decode recorded one, and is 200 OK otherwise; an explicit code is used with the given
        /// reason text. CSeq, Session and Timestamp are copied into the reply, and OPTIONS and 405
        /// replies list the server or client method set depending on serverMode. The status goes
        /// into the response's ParseErrorCode and ParseError, which ToPacketBuffer writes as the
        /// status line.
        /// </summary>
        public RtspMessage GenerateResponse(bool serverMode, int code = 0, string message = "")
        {
            if (code == 0)
            {
                if (ParseErrorCode > 0)
                {
                    code = ParseErrorCode;
                    message = ParseError;
                }
                else
                {
                    code = 200;
                    message = "OK";
                }
            }

            RtspMessage response = new RtspMessage(RtspMessageType.Response);
            response.CSeq = CSeq;
            response.SessionId = SessionId;
            
            if (!string.IsNullOrEmpty(Timestamp))
                response.Timestamp = Timestamp;
            
            // For 405, the Allow header joins the methods with a comma and a space. It starts from
            // an empty string, so three methods give "A, B, C" with no leading separator.
            if (code == 405)
            {
                response.Allow = string.Empty;
                
                if (serverMode)
                {
                    for (int i = 0; i < RtspGlobal.SupportedServerMethods.Length; i++)
                    {
                        if (response.Allow.Length > 0)
                            response.Allow += ", ";
                            
                        response.Allow += RtspGlobal.SupportedServerMethods[i];
                    }
                }
                else
                {
                    for (int i = 0; i < RtspGlobal.SupportedClientMethods.Length; i++)
                    {
                        if (response.Allow.Length > 0)
                            response.Allow += ", ";
                            
                        response.Allow += RtspGlobal.SupportedClientMethods[i];
                    }
                }
            }
            
            // A Require header always leads to 551 in parseHeader, so returning its value as
            // Unsupported tells the client which option was refused.
            if (!string.IsNullOrEmpty(Require))
                response.Unsupported = Require;
            
            // Public is a sorted set, so adding the same method twice has no effect.
            if (Type == RtspMessageType.RequestOptions)
            {
                if (serverMode)
                {
                    for (int i = 0; i < RtspGlobal.SupportedServerMethods.Length; i++)
                        response.Public.Add(RtspGlobal.SupportedServerMethods[i]);
                }
                else
                {
                    for (int i = 0; i < RtspGlobal.SupportedClientMethods.Length; i++)
                        response.Public.Add(RtspGlobal.SupportedClientMethods[i]);
                }
            }
            
            response.ParseErrorCode = code;
            response.ParseError = message;
            
            // Only this request's state changes, and a request still NotInitialized is not
            // advanced.
            if (State >= State_t.Processed)
                State = State_t.ResponseProcessed;

            return response;
        }

        /// <summary>
        /// Writes the message as RTSP/1.0 text and encodes it as UTF-8 into a buffer from
        /// MediaGlobal.LockBuffer. Every message carries Date and CSeq. Optional headers are
        /// written only when their value is set, and the header block always ends with an empty
        /// line. Types the switch does not list, such as InterleavedRtp, produce an empty buffer.
        /// </summary>
        public PacketBuffer ToPacketBuffer()
        {
            StringBuilder buf = new StringBuilder();
            string msg;

            switch (Type)
            {
            case RtspMessageType.RequestOptions:
                buf.AppendFormat(
                    $"OPTIONS {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestDescribe:
                buf.AppendFormat(
                    $"DESCRIBE {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (Accept != null)
                    buf.AppendFormat($"Accept: {Accept}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            // SETUP always writes the Transport header from the string form of Transports; Session
            // is added only when SessionId is set.
            case RtspMessageType.RequestSetup:
                buf.AppendFormat(
                    $"SETUP {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Transport: {Transports}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");                    
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestPlay:
                buf.AppendFormat(
                    $"PLAY {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");
                if (Range != null && !Range.IsNull())
                    buf.AppendFormat($"Range: {Range}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestPause:
                buf.AppendFormat(
                    $"PAUSE {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");
                if (Range != null && !Range.IsNull())
                    buf.AppendFormat($"Range: {Range}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestTeardown:
                buf.AppendFormat(
                    $"TEARDOWN {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            // ANNOUNCE may carry a body. When ContentLength is above zero, the Content-Type and
            // Content-Length lines end the header block and Content follows directly after the
            // blank line.
            case RtspMessageType.RequestAnnounce:
                buf.AppendFormat(
                    $"ANNOUNCE {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                if (LastModified != null && !LastModified.IsEmpty())
                    buf.AppendFormat($"Last-Modified: {LastModified}\r\n");
                if (ContentLength > 0)
                {
                    buf.AppendFormat(
                        $"Content-Type: {ContentType}/{ContentSubtype}\r\n" +
                        $"Content-Length: {ContentLength}\r\n\r\n");
                    buf.Append(Content);
                }
                else
                    buf.Append(RtspGlobal.CRLF);
                break;

            // RECORD, GET_PARAMETER and SET_PARAMETER write Session without checking it, so the
            // line appears with an empty value when SessionId is not set.
            case RtspMessageType.RequestRecord:
                buf.AppendFormat(
                    $"RECORD {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Session: {SessionId}\r\n");
                if (Range != null && !Range.IsNull())
                    buf.AppendFormat($"Range: {Range}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestRedirect:
                buf.AppendFormat(
                    $"REDIRECT {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Location: {Location}\r\n");
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat("Session: " + SessionId + "\r\n");
                if (Range != null && !Range.IsNull())
                    buf.AppendFormat($"Range: {Range}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                buf.Append(RtspGlobal.CRLF);
                break;

            case RtspMessageType.RequestGetParameter:
                buf.AppendFormat(
                    $"GET_PARAMETER {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Session: {SessionId}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                if (ContentLength > 0)
                {
                    buf.AppendFormat(
                        $"Content-Type: {ContentType}/{ContentSubtype}\r\n" +
                        $"Content-Length: {ContentLength}\r\n\r\n");
                    buf.Append(Content);
                }
                else
                    buf.Append(RtspGlobal.CRLF);                    
                break;

            case RtspMessageType.RequestSetParameter:
                buf.AppendFormat(
                    $"SET_PARAMETER {Uri} RTSP/1.0\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Session: {SessionId}\r\n");
                if (!string.IsNullOrEmpty(UserAgent))
                    buf.AppendFormat("User-Agent: " + UserAgent + "\r\n");
                if (!string.IsNullOrEmpty(Authorization))
                    buf.AppendFormat("Authorization: " + Authorization + "\r\n");
                if (ContentLength > 0)
                {
                    buf.AppendFormat(
                        $"Content-Type: {ContentType}/{ContentSubtype}\r\n" +
                        $"Content-Length: {ContentLength}\r\n\r\n");
                    buf.Append(Content);
                }
                else
                    buf.Append(RtspGlobal.CRLF);                    
                break;

            // A response starts with the status line built from ParseErrorCode and ParseError,
            // always adds Cache-Control: no-cache, and writes optional headers only when they are
            // set.
            case RtspMessageType.Response:
                buf.AppendFormat(
                    $"RTSP/1.0 {ParseErrorCode} {ParseError}\r\n" +
                    $"Date: {Date}\r\n" +
                    $"CSeq: {CSeq}\r\n" +
                    $"Cache-Control: no-cache\r\n");
                if (!string.IsNullOrEmpty(Server))
                    buf.AppendFormat("Server: " + Server + "\r\n");
                // Methods are joined with a bare comma in the set's sorted order, for example
                // DESCRIBE,OPTIONS,PLAY.
                if (Public.Count > 0)
                {
                    buf.Append("Public: ");
                    bool first = true;
                    
                    foreach (string item in Public)
                    {
                        if (first)
                            first = false;
                        else
                            buf.Append(",");

                        buf.Append(item);
                    }
                    
                    buf.Append("\r\n");
                }
                if (!string.IsNullOrEmpty(Allow))
                    buf.AppendFormat("Allow: " + Allow + "\r\n");
                if (!string.IsNullOrEmpty(Unsupported))
                    buf.AppendFormat("Unsupported: " + Unsupported + "\r\n");
                // The Session header carries SessionTimeout as its timeout parameter; with the
                // default, this gives Session: 12345678;timeout=60.
                if (!string.IsNullOrEmpty(SessionId))
                    buf.AppendFormat($"Session: {SessionId};timeout={SessionTimeout}\r\n");
                if (Range != null && !Range.IsNull())
                    buf.AppendFormat($"Range: {Range}\r\n");               
                if (RtpInfos != null && RtpInfos.List.Count > 0)
                    buf.AppendFormat($"RTP-Info: {RtpInfos}\r\n");
                // Only the first entry of Transports is written; any others are not sent.
                if (Transports != null && Transports.List.Count > 0)
                {
                    RtspHeaderTransport t = Transports.List[0];
                    
                    buf.AppendFormat($"Transport: {t}\r\n");
                }
                if (LastModified != null && !LastModified.IsEmpty())
                    buf.AppendFormat($"Last-Modified: {LastModified}\r\n");
                // Each WWW-Authenticate value gets its own header line.
                if (WwwAuthenticate != null && WwwAuthenticate.Count > 0)
                {
                    foreach (string item in WwwAuthenticate)
                        buf.AppendFormat("WWW-Authenticate: " + item + "\r\n");
                }
                // The body is sent only when ContentLength is above zero, and Content is appended
                // as is after the blank line.
                if (ContentLength > 0)
                {
                    buf.AppendFormat(
                        $"Content-Type: {ContentType}/{ContentSubtype}\r\n" +
                        $"Content-Length: {ContentLength}\r\n\r\n");
                    buf.Append(Content);
                }
                else
                    buf.Append(RtspGlobal.CRLF);                    
                break;
            }
            
            msg = buf.ToString();

            if (RtspGlobal.EnableMessageLogging)
                Log.InfoFormat("Sending Rtsp message:\n{0}", msg);

            // The buffer is sized at two bytes per character. ActualSize is set to the number of
            // bytes UTF-8 actually produced, so for ASCII text it equals msg.Length. The caller
            // owns the returned buffer.
            PacketBuffer packet = MediaGlobal.LockBuffer(msg.Length * 2);
            packet.ActualSize = Encoding.UTF8.GetBytes(msg, 0, msg.Length, packet.Buffer, 0);

            return packet;
        }

	    #endregion public methods

        #region internal and private methods

        /// <summary>
        /// Checks whether the three bytes at offset begin a known method name or an RTSP status
        /// line. Only three letters are compared, so SET matches both SETUP and SET_PARAMETER. The
        /// caller must make sure offset + 2 is inside the buffer; parseMessageStart uses this check
        /// when resynchronizing and to look past an interleaved block.
        /// </summary>
        private static bool isCommandStart(byte[] buffer, int offset)
        {
            return (buffer[offset] == 'O' && buffer[offset + 1] == 'P' && buffer[offset + 2] == 'T') ||   // OPTIONS
                   (buffer[offset] == 'D' && buffer[offset + 1] == 'E' && buffer[offset + 2] == 'S') ||   // DESCRIBE
                   (buffer[offset] == 'S' && buffer[offset + 1] == 'E' && buffer[offset + 2] == 'T') ||   // SETUP, SET_PARAMETER
                   (buffer[offset] == 'P' && buffer[offset + 1] == 'L' && buffer[offset + 2] == 'A') ||   // PLAY
                   (buffer[offset] == 'P' && buffer[offset + 1] == 'A' && buffer[offset + 2] == 'U') ||   // PAUSE
                   (buffer[offset] == 'T' && buffer[offset + 1] == 'E' && buffer[offset + 2] == 'A') ||   // TEARDOWN
                   (buffer[offset] == 'A' && buffer[offset + 1] == 'N' && buffer[offset + 2] == 'N') ||   // ANNOUNCE
                   (buffer[offset] == 'R' && buffer[offset + 1] == 'E' && buffer[offset + 2] == 'C') ||   // RECORD
                   (buffer[offset] == 'G' && buffer[offset + 1] == 'E' && buffer[offset + 2] == 'T') ||   // GET_PARAMETER
                   (buffer[offset] == 'R' && buffer[offset + 1] == 'T' && buffer[offset + 2] == 'S');     // RTSP response
        }

        /// <summary>
        /// Returns at most byteCount bytes of text from bodyStart, counting UTF-8 bytes rather than
        /// characters, since Content-Length is a byte count. A body of é followed by a is three
        /// bytes, and with byteCount 2 only é comes back. A count that splits a multi-byte
        /// character leaves a replacement character for the partial bytes.
        /// </summary>
        private static string getBody(string strBuffer, int bodyStart, int byteCount)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(strBuffer.Substring(bodyStart));
            return Encoding.UTF8.GetString(bytes, 0, Math.Min(byteCount, bytes.Length));
        }

        /// <summary>
        /// Finds where the next message begins, works out its kind and checks it is complete. It
        /// first scans raw bytes for either a trusted interleaved marker or an uppercase letter
        /// starting a known command, and drops any bytes before it. For text, it reads the start
        /// line, locates the blank line ending the headers, and reads Content-Length, so
        /// NotEnoughData is returned until the whole body is buffered. On success packet.Position
        /// points at the first header line.
        /// </summary>
        private static Result parseMessageStart(Guid objectId, PacketBuffer packet, out string strBuffer, out int headerEnd, out RtspMessageType msgType, out string uri, out int contentLength, out int resultCode, out string resultDescription)
        {
            var result = Result.Success;
            var oldPosition = packet.Position;

            // outputs
            strBuffer = null;
            headerEnd = 0;
            msgType = RtspMessageType.Undetermined;
            uri = null;
            contentLength = 0;
            resultCode = 0;
            resultDescription = null;

            // local helpers
            string version = string.Empty;
            string tmp = string.Empty;
            int lineStart = 0;
            int messageStart = 0;
            int lineEnd = 0;

            try
            {
                // The scan below moves lineStart one byte at a time until it sits on something a
                // message can start with.
                int interleavedSize = 0;

                // looking for sync char
                while (lineStart < packet.ActualSize)
                {
                    // An interleaved marker is trusted only when the byte right after its block is
                    // another marker or a command start. Otherwise it is treated as one junk byte
                    // and the scan moves on.
                    if (packet.Buffer[lineStart] == RtspGlobal.INTERLEAVED_CHAR)
                    {
                        if (lineStart + RtspGlobal.INTERLEAVED_HEADER_SIZE < packet.ActualSize)
                        {
                            // Bytes 2 and 3 after the marker hold the payload length in big-endian
                            // order; 0x01 and 0x2C give 300.
                            interleavedSize = (packet.Buffer[lineStart + 2] << 8) | packet.Buffer[lineStart + 3];

                            // The byte after the block sits at size + 4, and isCommandStart reads
                            // two more bytes, so up to size + 6 must exist. A 300-byte block at
                            // offset 0 therefore needs at least 307 buffered bytes.
                            if (packet.ActualSize < lineStart + interleavedSize + 7)
                                return Result.NotEnoughData;

                            // next block or supported command
                            if (packet.Buffer[lineStart + interleavedSize + 4] == RtspGlobal.INTERLEAVED_CHAR ||
                                isCommandStart(packet.Buffer, lineStart + interleavedSize + 4))
                            {
                                break;
                            }
                            else
                            {
                                ++lineStart;
                                continue;
                            }
                        }
                        else
                            return Result.NotEnoughData;
                    }

                    // Only bytes in the ASCII range A to Z (65 to 90) can begin a method or RTSP,
                    // so any other byte is skipped without calling isCommandStart.
                    if (packet.Buffer[lineStart] >= 65 && packet.Buffer[lineStart] <= 90)
                    {
                        if (isCommandStart(packet.Buffer, lineStart))
                            break;

                        ++lineStart;
                    }
                    else
                        ++lineStart;
                }

                // If nothing usable was found, the whole buffer is junk, and setting ActualSize to
                // 0 discards it. Otherwise the bytes in front of the message are flushed so the
                // message now starts at offset 0.
                if (lineStart >= packet.ActualSize)
                {
                    Log.WarnFormat(objectId, "Lost synchronization, dropping {0} bytes (whole buffer)", packet.ActualSize);
                    packet.ActualSize = 0;
                    return Result.NotEnoughData;
                }
                else if (lineStart > 0)
                {
                    Log.WarnFormat(objectId, "Lost synchronization, dropping {0} bytes", lineStart);
                    packet.Flush(lineStart);
                    lineStart = 0;
                }

                // For an interleaved block, headerEnd is the full block length rather than a
                // header end; Decode uses it to copy the payload and skip the block.
                if (packet.Buffer[lineStart] == RtspGlobal.INTERLEAVED_CHAR)
                {
                    msgType = RtspMessageType.InterleavedRtp;
                    headerEnd = interleavedSize + RtspGlobal.INTERLEAVED_HEADER_SIZE;
                    return Result.Success;
                }
                else
                    strBuffer = Encoding.UTF8.GetString(packet.Buffer, packet.Position, packet.ActualSize - packet.Position);

                // Reads the start line. The loop repeats until the line ends with an
                // eight-character version beginning RTSP/, skipping lines without a space and
                // tokens that are not methods. A request whose version is HTTP/1.1 fails the test,
                // so scanning continues on the next line.
                do
                {
                    messageStart = lineStart;

                    int eolPosition = strBuffer.IndexOf(RtspGlobal.CRLF, messageStart);
                    int lineFeedPosition = strBuffer.IndexOf(RtspGlobal.LF, messageStart, StringComparison.Ordinal);
                    // Same line-end rule as in Decode: a bare LF wins only if it comes before the
                    // CRLF, and when no LF exists both positions are -1.
                    if (lineFeedPosition < eolPosition + 1)
                        eolPosition = lineFeedPosition;                        

                    int space1 = strBuffer.IndexOf(RtspGlobal.SPACE, messageStart);
                    if (eolPosition >= 0)
                    {
                        // A line with no space before its end cannot be a start line, for example
                        // an empty line left between messages, so scanning moves to the next line.
                        if (space1 < 0 || space1 > eolPosition)
                        {
                            lineStart = eolPosition + 1;

                            if (lineStart >= packet.ActualSize)
                                return Result.NotEnoughData;

                            continue;
                        }
                    }

                    // No space anywhere yet means the start line is still incomplete.
                    if (space1 < 0)
                        return Result.NotEnoughData;

                    tmp = strBuffer.Substring(messageStart, space1 - messageStart);

                    // Only exact method names and RTSP/1.0 are accepted. Anything else logs a
                    // warning, and scanning resumes right after the space, treating what follows
                    // as a possible start.
                    switch (tmp)
                    {
                        case "OPTIONS":
                        case "DESCRIBE":
                        case "TEARDOWN":
                        case "ANNOUNCE":
                        case "REDIRECT":
                        case "RTSP/1.0":
                        case "SETUP":
                        case "PAUSE":
                        case "PLAY":
                        case "RECORD":
                        case "GET_PARAMETER":
                        case "SET_PARAMETER":
                        break;

                    default:
                        Log.WarnFormat("RtspMessage parsing - corrupted data - attempt to resynchronize: \n{0}", strBuffer);
                        lineStart = space1 + 1;

                        if (lineStart >= packet.ActualSize)
                            return Result.NotEnoughData;

                        continue;
                    }

                    // Status line: RTSP/1.0, then a code, then a reason phrase up to the line end.
                    // RTSP/1.0 200 OK gives resultCode 200 and resultDescription OK, and a code
                    // that is not a number leaves resultCode at 0.
                    if (tmp == RtspGlobal.RTSP_VERSION)     // response
                    {
                        int space2 = space1 + 1;
                        if (space2 >= packet.ActualSize)
                            return Result.NotEnoughData;

                        int space3 = strBuffer.IndexOf(RtspGlobal.SPACE, space2);
                        if (space3 < 0)
                            return Result.NotEnoughData;

                        string statusCode = strBuffer.Substring(space2, space3 - space2);
                        if (statusCode.Length > 0)
                        {
                            try
                            {
                                resultCode = Int32.Parse(statusCode);
                            }
                            catch
                            {
                            }
                        }

                        int statusMessageStart = space3 + 1;
                        if (statusMessageStart < 0)
                            return Result.NotEnoughData;

                        lineEnd = strBuffer.IndexOf(RtspGlobal.CRLF, statusMessageStart);

                        lineFeedPosition = strBuffer.IndexOf(RtspGlobal.LF, statusMessageStart, StringComparison.Ordinal);
                        if (lineFeedPosition < lineEnd + 1)
                            lineEnd = lineFeedPosition;

                        if (lineEnd < 0)
                            return Result.NotEnoughData;

                        resultDescription = strBuffer.Substring(statusMessageStart, lineEnd - statusMessageStart);

                        // Setting version to the token itself satisfies the loop condition, so a
                        // status line is accepted on the first pass.
                        version = tmp;
                    }
                    else   // request
                    {
                        int space2 = space1 + 1;
                        if (space2 >= packet.ActualSize)
                            return Result.NotEnoughData;

                        int space3 = strBuffer.IndexOf(RtspGlobal.SPACE, space2);
                        if (space3 < 0)
                            return Result.NotEnoughData;

                        uri = strBuffer.Substring(space2, space3 - space2);
                        ++space3;
                        if (space3 >= packet.ActualSize)
                            return Result.NotEnoughData;

                        lineEnd = strBuffer.IndexOf(RtspGlobal.CRLF, space3);
                        int crLfCrLf = 2;
                        
                        lineFeedPosition = strBuffer.IndexOf(RtspGlobal.LF, space3, StringComparison.Ordinal);
                        if (lineFeedPosition < lineEnd + 1)
                        {
                            lineEnd = lineFeedPosition;
                            crLfCrLf = 1;
                        }
                        
                        if (lineEnd < 0)
                            return Result.NotEnoughData;

                        version = strBuffer.Substring(space3, lineEnd - space3);

                        lineStart = lineEnd + crLfCrLf;
                        // lineStart and Position move to the next line, in case the version check
                        // sends the loop round again.
                        packet.Position = Math.Min(lineStart, packet.ActualSize);
                    }
                }
                while (version.Length != 8 || version.Substring(0, 5) != "RTSP/");

                // A version of eight characters beginning RTSP/ but not equal to RTSP_VERSION,
                // such as RTSP/2.0, is still parsed but reported as UnsupportedRtspVersion.
                if (version != RtspGlobal.RTSP_VERSION)
                {
                    result = Result.UnsupportedRtspVersion;
                }

                // Position is parked at the start line and is moved to the first header line only
                // once the message is known to be complete.
                packet.Position = messageStart;

                // No blank line yet means the headers are still arriving.
                headerEnd = strBuffer.IndexOf(RtspGlobal.CR_LF_CR_LF, messageStart);
                if (headerEnd < 0)
                    return Result.NotEnoughData;

                // A case-insensitive search for the Content-Length line. A match past the header
                // end is ignored, so text inside a body is not taken as a header. The 17 skipped
                // characters are the leading CRLF plus Content-Length:.
                int contentLengthOffset = strBuffer.IndexOf("\r\nContent-Length:", messageStart, StringComparison.OrdinalIgnoreCase);
                if (contentLengthOffset >= 0 && contentLengthOffset > headerEnd)
                    contentLengthOffset = -1;

                contentLength = 0;
                
                if (contentLengthOffset >= 0)
                {
                    contentLengthOffset += 17;
                    int contentLengthEnd = strBuffer.IndexOf(RtspGlobal.CRLF, contentLengthOffset);

                    int contentLengthLineFeed = strBuffer.IndexOf(RtspGlobal.LF, contentLengthOffset, StringComparison.Ordinal);
                    if (contentLengthLineFeed < contentLengthEnd + 1)
                        contentLengthEnd = contentLengthLineFeed;

                    if (contentLengthEnd < 0)
                    {
                        packet.Position = headerEnd + RtspGlobal.CR_LF_CR_LF.Length;
                        return Result.Unparsable;
                    }

                    // Int32.Parse allows surrounding spaces, so " 42" gives 42. A value that is
                    // not a number leaves contentLength at 0, and a negative value is clamped to
                    // 0.
                    string contentLengthValue = strBuffer.Substring(contentLengthOffset, contentLengthEnd - contentLengthOffset);
                    
                    if (contentLengthValue.Length > 0)
                    {
                        try
                        {
                            contentLength = Int32.Parse(contentLengthValue);
                        }
                        catch
                        {
                        }
                    }

                    if (contentLength < 0)
                        contentLength = 0;
                    
                    // The body must be fully buffered. With ActualSize 500 and headerEnd 200, up
                    // to 296 body bytes are accepted, and 297 returns NotEnoughData.
                    if (contentLength > packet.ActualSize - headerEnd - RtspGlobal.CR_LF_CR_LF.Length)
                        return Result.NotEnoughData;
                }

                // Turns the accepted start token into the message type; the token set matches the
                // one checked in the scan loop.
                switch (tmp)
                {
                case "OPTIONS":
                    msgType = RtspMessageType.RequestOptions;
                    break;

                case "DESCRIBE":
                    msgType = RtspMessageType.RequestDescribe;
                    break;

                case "SETUP":
                    msgType = RtspMessageType.RequestSetup;
                    break;

                case "PLAY":
                    msgType = RtspMessageType.RequestPlay;
                    break;

                case "PAUSE":
                    msgType = RtspMessageType.RequestPause;
                    break;

                case "TEARDOWN":
                    msgType = RtspMessageType.RequestTeardown;
                    break;

                case "ANNOUNCE":
                    msgType = RtspMessageType.RequestAnnounce;
                    break;

                case "RECORD":
                    msgType = RtspMessageType.RequestRecord;
                    break;

                case "REDIRECT":
                    msgType = RtspMessageType.RequestRedirect;
                    break;

                case "GET_PARAMETER":
                    msgType = RtspMessageType.RequestGetParameter;
                    break;

                case "SET_PARAMETER":
                    msgType = RtspMessageType.RequestSetParameter;
                    break;

                // A status line becomes a Response and clears tmp.
                case "RTSP/1.0":
                    tmp = "";
                    msgType = RtspMessageType.Response;
                    break;
                }

                // Skips the start line's CRLF so that Decode begins header parsing on the first
                // header line.
                packet.Position = lineEnd + 2;

                return result;
            }
            catch (Exception ex)
            {
                // Logs the exception, the buffer size and position, and the buffer text, then
                // rethrows to the caller. A failure while logging is logged separately and does
                // not hide the original exception.
                try
                {
                    Log.ErrorFormat("RtspMessage.ParseMessageStart PARSING ERROR - Error is {0}", ex);
                    Log.ErrorFormat("RtspMessage.ParseMessageStart - Packet actual size: {0}, Packet Position: {1}", packet.ActualSize, packet.Position);

                    var myBuffer = Encoding.UTF8.GetString(packet.Buffer, 0, packet.ActualSize);
                    Log.ErrorFormat("RtspMessage.ParseMessageStart - Packet buffer: {0}", myBuffer);
                }
                catch (Exception ex2)
                {
                    Log.ErrorFormat("RtspMessage.ParseMessageStart - error logging packet: {0}", ex2.Message);
                }

                throw ex;
            }
        }

        /// <summary>
        /// Applies one header line to message. The name before the first colon is lowercased, and
        /// the trimmed rest is the value. Each known header is stored only on the message types it
        /// belongs to, and on other types records 400 Unexpected header; unknown header names are
        /// ignored. Every error assignment first checks ParseErrorCode &lt; 400, so the first error
        /// seen wins.
        /// </summary>
        private static void parseHeader(RtspMessage message, string line)
        {
            int colonPosition = line.IndexOf(RtspGlobal.COLON);
            // A line without a colon cannot be a header, so it gets 400.
            if (colonPosition < 0)
            {
                if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Header parse error";
                }
                return;
            }

            // Only the name is lowercased, and it is not trimmed: CSeq and cseq both match, but a
            // space before the colon makes the name unknown.
            string header = line.Substring(0, colonPosition).ToLower();
            string value = line.Substring(colonPosition + 1).Trim();

            // On DESCRIBE, Accept must allow at least one type pair from SupportedMediaTypes,
            // otherwise 415; on any other type the header itself is an error.
            if (header == "accept")
            {
                message.Accept = new MimeTypeList(value);

                if (message.Type == RtspMessageType.RequestDescribe)
                {
                    bool supported = false;
                    
                    foreach (var mediaType in RtspGlobal.SupportedMediaTypes)
                    {
                        if (message.Accept.IsSupported(mediaType.Key, mediaType.Value) != null)
                        {
                            supported = true;

                            break;
                        }
                    }

                    if (!supported && message.ParseErrorCode < 400)
                    {
                        message.ParseErrorCode = 415;
                        message.ParseError = "Unsupported Media Type";
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header Accept";
                }
            }

            else if (header == "allow")
            {
                if (message.Type == RtspMessageType.Response)
                {
                    message.Allow = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "authorization")
            {
                // Authorization is rejected on OPTIONS, DESCRIBE, REDIRECT and responses, and is
                // stored for every other request.
                if (message.Type != RtspMessageType.RequestOptions &&
                    message.Type != RtspMessageType.RequestDescribe &&
                    message.Type != RtspMessageType.RequestRedirect &&
                    message.Type != RtspMessageType.Response)
                {
                    message.Authorization = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "bandwidth")
            {
                // Numeric headers ignore values that fail to parse and keep the earlier value,
                // which here is 0.
                if (message.Type != RtspMessageType.Response)
                {
                    if (value.Length > 0)
                    {
                        try
                        {
                            message.Bandwidth = Int32.Parse(value);
                        }
                        catch
                        {
                        }
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "blocksize")
            {
                if (message.Type != RtspMessageType.RequestOptions &&
                    message.Type != RtspMessageType.RequestTeardown &&
                    message.Type != RtspMessageType.Response)
                {
                    if (value.Length > 0)
                    {
                        try
                        {
                            message.Blocksize = Int32.Parse(value);
                        }
                        catch
                        {
                        }
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "conference")
            {
                // Any Conference header is refused with 452.
                if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 452;
                    message.ParseError = "Conference Not Supported";
                }
            }

            else if (header == "connection")
            {
                // Only the exact lowercase value close is accepted; anything else, including
                // keep-alive, gives 400.
                if (value == "close")
                    message.ConnectionClose = true;
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unsupported Connection value";
                }
            }

            else if (header == "content-encoding")
            {
                // Content-Encoding is refused on responses and ignored on requests; its value is
                // never stored.
                if (message.Type == RtspMessageType.Response && message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unsupported header " + header;
                }
            }

            else if (header == "content-base")
            {
                if (message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.RequestSetParameter ||
                    message.Type == RtspMessageType.Response)
                {
                    message.ContentBase = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "content-language")
            {
                if (message.Type == RtspMessageType.RequestDescribe ||
                    message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.RequestGetParameter ||
                    message.Type == RtspMessageType.RequestSetParameter ||
                    message.Type == RtspMessageType.Response)
                {
                    message.ContentLanguage = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "content-length")
            {
                // Replaces the length found by parseMessageStart on the types allowed a body.
                // Negative or non-numeric values leave the earlier length in place.
                if (message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.RequestGetParameter ||
                    message.Type == RtspMessageType.RequestSetParameter ||
                    message.Type == RtspMessageType.Response)
                {
                    if (value.Length > 0)
                    {
                        try
                        {
                            int parsedLength = Int32.Parse(value);
                            if (parsedLength >= 0)
                                message.ContentLength = parsedLength;
                        }
                        catch
                        {
                        }
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "content-location")
            {
                if (message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.RequestSetParameter ||
                    message.Type == RtspMessageType.Response)
                {
                    message.ContentLocation = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "content-type")
            {
                if (message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.RequestGetParameter ||
                    message.Type == RtspMessageType.RequestSetParameter ||
                    message.Type == RtspMessageType.Response)
                {
                    // MimeType splits the value, so application/sdp becomes ContentType
                    // application and ContentSubtype sdp, which Decode checks to choose SDP
                    // parsing.
                    var mimeType = new MimeType(value);
                    message.ContentType = mimeType.MediaType;
                    message.ContentSubtype = mimeType.MediaSubType;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "cseq")
            {
                // A value that does not parse leaves CSeq at -1, and a value such as -5 is stored
                // as is; both give 400 Wrong CSeq. That error then stops Decode's Missing CSeq
                // check from replacing it.
                try
                {
                    message.CSeq = Int32.Parse(value);
                }
                catch
                {
                }

                if (message.CSeq < 0 && message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Wrong CSeq value";
                }
            }

            else if (header == "date")
            {
                // Replaces the current time set by the constructor.
                message.Date = new HttpDateTime(value);
            }

            else if (header == "from")
            {
                if (message.Type != RtspMessageType.Response)
                {
                    message.From = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "if-modified-since")
            {
                if (message.Type == RtspMessageType.RequestDescribe ||
                    message.Type == RtspMessageType.RequestSetup)
                {
                    message.IfModifiedSince = new HttpDateTime(value);
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "last-modified")
            {
                if (message.Type == RtspMessageType.RequestAnnounce ||
                    message.Type == RtspMessageType.Response)
                {
                    message.LastModified = new HttpDateTime(value);
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "location")
            {
                // Relies on StatusCode, which Decode sets before any header is parsed. Location is
                // accepted for 201 and for 300 to 399, for example a 302 response; otherwise it
                // gives 400.
                if (message.Type == RtspMessageType.Response &&
                    (message.StatusCode == 201 || (message.StatusCode >= 300 && message.StatusCode <= 399)))
                {
                    message.Location = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "public")
            {
                // Splits on commas and trims each part, so "OPTIONS, DESCRIBE,PLAY" gives three
                // entries. Setting offset to the -1 from the last search ends the loop after the
                // final part; a trailing comma adds an empty string.
                if (message.Type == RtspMessageType.Response)
                {
                    int commaPosition = 0;
                    int offset = 0;

                    while (offset >= 0)
                    {
                        commaPosition = value.IndexOf(RtspGlobal.COMMA, offset);
                        
                        string method;

                        if (commaPosition < 0)
                        {
                            method = value.Substring(offset).Trim();
                            offset = commaPosition;
                        }
                        else
                        {
                            method = value.Substring(offset, commaPosition - offset).Trim();
                            offset = commaPosition + 1;
                        }
                            
                        message.Public.Add(method);
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "range")
            {
                if (message.Type == RtspMessageType.RequestPlay ||
                    message.Type == RtspMessageType.RequestPause ||
                    message.Type == RtspMessageType.RequestRecord ||
                    message.Type == RtspMessageType.Response)
                {
                    message.Range = new RtspHeaderRange(value);

                    // When RtspHeaderRange reports the value as null, the message gets 457 Invalid
                    // Range; the object is kept either way.
                    if (message.Range.IsNull() && message.ParseErrorCode < 400)
                    {
                        message.ParseErrorCode = 457;
                        message.ParseError = "Invalid Range";
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header Range";
                }
            }

            else if (header == "referer")
            {
                if (message.Type != RtspMessageType.Response)
                {
                    message.Referer = value;
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "require")
            {
                // Every Require header is refused with 551, and its value is kept so
                // GenerateResponse can return it as Unsupported.
                message.Require = value;
                if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 551;
                    message.ParseError = "Option not supported";
                }
            }

            else if (header == "rtp-info")
            {
                if (message.Type == RtspMessageType.Response)
                {
                    message.RtpInfos = new RtspHeaderRtpInfoList(value);
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "scale")
            {
                // Scale and Speed are accepted only on PLAY and are parsed with the invariant
                // culture, so 1.5 reads the same in any locale; unparsable values keep 1.0.
                if (message.Type == RtspMessageType.RequestPlay)
                {
                    if (value.Length > 0)
                    {
                        try
                        {
                            message.Scale = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "server")
            {
                // Server, User-Agent, Via and Timestamp are accepted on any message type;
                // GenerateResponse copies Timestamp into the reply.
                message.Server = value;
            }

            else if (header == "session")
            {
                // Session is an error on OPTIONS and DESCRIBE. Elsewhere, a value with parameters
                // is accepted only on responses: 12345678;timeout=30 gives SessionId 12345678 and
                // SessionTimeout 30. Requests may send only the bare id, and anything after a
                // semicolon gives 400.
                if (message.Type == RtspMessageType.RequestOptions ||
                    message.Type == RtspMessageType.RequestDescribe)
                {
                    if (message.ParseErrorCode < 400)
                    {
                        message.ParseErrorCode = 400;
                        message.ParseError = "Unexpected header Session";
                    }
                }
                else
                {
                    colonPosition = value.IndexOf(RtspGlobal.SEMICOLON);
                    if (colonPosition >= 0)
                    {
                        if (message.Type == RtspMessageType.Response)
                        {
                            message.SessionId = value.Substring(0, colonPosition);
                            value = value.Substring(colonPosition + 1);

                            colonPosition = value.IndexOf(RtspGlobal.EQUAL);
                            if (colonPosition >= 0)
                            {
                                string paramName = value.Substring(0, colonPosition);
                                string paramValue = value.Substring(colonPosition + 1);

                                // Only a parameter named exactly timeout is read. The name is not
                                // trimmed, so a space after the semicolon leaves the timeout
                                // unchanged.
                                if (paramName == "timeout" && paramValue.Length > 0)
                                {
                                    try
                                    {
                                        message.SessionTimeout = Int32.Parse(paramValue);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        else if (message.ParseErrorCode < 400)
                        {
                            message.ParseErrorCode = 400;
                            message.ParseError = "Session parameters not allowed";
                        }
                    }
                    else
                        message.SessionId = value;
                }
            }

            else if (header == "speed")
            {
                if (message.Type == RtspMessageType.RequestPlay)
                {
                    if (value.Length > 0)
                    {
                        try
                        {
                            message.Speed = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch { }
                    }
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }

            else if (header == "timestamp")
            {
                message.Timestamp = value;
            }

            else if (header == "transport")
            {
                // Transport is parsed into a list only for SETUP and responses; Decode then
                // chooses a usable entry from that list.
                if (message.Type != RtspMessageType.RequestSetup &&
                    message.Type != RtspMessageType.Response)
                {
                    if (message.ParseErrorCode < 400)
                    {
                        message.ParseErrorCode = 400;
                        message.ParseError = "Unexpected header Transport";
                    }
                }
                else
                {
                    message.Transports = new RtspHeaderTransportList(value);
                }
            }

            else if (header == "user-agent")
            {
                message.UserAgent = value;
            }

            else if (header == "via")
            {
                message.Via = value;
            }

            else if (header == "www-authenticate")
            {
                // Each WWW-Authenticate line adds one challenge, and the list is created on first
                // use, so a response offering two schemes keeps both.
                if (message.Type == RtspMessageType.Response)
                {
                    if (message.WwwAuthenticate == null)
                        message.WwwAuthenticate = new List<string>();
                    
                    message.WwwAuthenticate.Add(value);
                }
                else if (message.ParseErrorCode < 400)
                {
                    message.ParseErrorCode = 400;
                    message.ParseError = "Unexpected header " + header;
                }
            }
        }

        #endregion internal and private methods
    }
}
