/*
 * Handles the RTSP requests a peer sends to this session: SETUP, PLAY, PAUSE, TEARDOWN and
 * ANNOUNCE. SETUP binds one SDP stream to UDP, separate TCP or interleaved TCP delivery, gives it
 * a fresh random SSRC and registers it in activeStreams, rtpPorts and rtcpPorts. PLAY and PAUSE
 * then work on those active streams and keep the shared ranges list of playback intervals. PAUSE
 * and TEARDOWN refuse per-stream URIs, and PLAY acknowledges one only while playback is already
 * underway. Handlers drive the rest of the session through the State property and ActionRequired
 * events, and send replies through parser.Encode or sendResponse.
 */
using System.Net;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using VAST.Common;
using VAST.Collections;
using VAST.Transport;
using VAST.RTP;
using VAST.Media;
using System.Net.Sockets;

namespace VAST.RTSP
{
    /// <summary>
    /// Represents session controls server-client connection.
    /// </summary>
    internal partial class RtspSession : IDisposable
    {
        #region Request handlers

        /// <summary>
        /// Processes SETUP request.
        /// </summary>
        /// <param name="msg">Parsed RTSP request message.</param>
        private void processRequestSetup(RtspMessage msg)
        {
            // An empty stream control part means the client addressed the whole presentation
            // rather than one of its streams.
            if (string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                // An aggregate SETUP can only be resolved when there is a single stream to pick,
                // or when output is wrapped in TS; in both cases the first SDP stream is taken.
                if (outputRtspWrapTs || sdpStreams.Count == 1)
                {
                    string control = sdpStreams[0].Packetizer.Sdp.Control;
                    string str = uri.ToStringWithoutCredentials();
                    // The control name goes in before any query string. For a session URI ending
                    // in live?token=1 and control trackID=0 the result is live/trackID=0?token=1.
                    // Without a '?' the control name is simply appended after a slash.
                    int pos = str.IndexOf('?');
                    if (pos < 0)
                    {
                        str += "/" + control;
                    }
                    else
                    {
                        str = str.Substring(0, pos) + "/" + control + str.Substring(pos);
                    }
                    Log.DebugFormat(UniqueId, "Aggregated SETUP {0}, adjusted to {1}", msg.Uri.ToString(), str);
                    // Replacing msg.Uri lets the stream lookup below match on the adjusted control
                    // part, and the adjusted URI is what gets stored on the stream.
                    msg.Uri = new Uri(str);
                }
                else
                {
                    Log.WarnFormat(UniqueId, "Received aggregated SETUP for {0}", msg.Uri.ToString());
                    sendResponse(msg, (int)RtspStatusCode.AggregateOperationNotAllowed, "Aggregate Operation Not Allowed");
                    return;
                }
            }
            // A SETUP with no Transport header entries cannot be answered, so it gets 451 Invalid
            // Parameter before any stream is touched.
            if (msg.Transports == null || msg.Transports.List.Count == 0)
            {
                Log.ErrorFormat(UniqueId, "Message type {0}, no transport specified", msg.Type);
                sendResponse(msg, (int)RtspStatusCode.InvalidParameter, "Invalid Parameter");
                return;
            }
            // We use the transport chosen as supported from those specified by a client.
            RtspHeaderTransport rtspTransport = msg.Transports.List[msg.TransportSupported];
            // UDP is the default. A TCP lower transport with no interleaved channels selects plain
            // TCP, and one with channels selects interleaving over the RTSP connection.
            rtpTransportType = RtpTransportType.Udp;
            if (rtspTransport.LowerTransport == "TCP")
            {
                if (rtspTransport.Interleaved.Count == 0)
                {
                    rtpTransportType = RtpTransportType.Tcp;
                }
                else
                {
                    rtpTransportType = RtpTransportType.TcpInterleaved;
                }
            }
            else if (rtspTransport.ClientPorts.Count == 0)
            {
                // Only the UDP branch needs a client port to send to; both TCP variants skip this
                // check.
                Log.ErrorFormat(UniqueId, "Message type {0}, client port(s) not specified", msg.Type);
                sendResponse(msg, (int)RtspStatusCode.InvalidParameter, "Invalid Parameter");
                return;
            }
            // A negative controlMaxSendQueueLength marks the queue size as not yet chosen. It
            // changes only when the computed limit passes the threshold below; otherwise this
            // sizing runs again on the next interleaved SETUP.
            if (
                (rtpTransportType == RtpTransportType.TcpInterleaved) &&
                (controlMaxSendQueueLength < 0))
            {
                // Automatically set control queue length and media queue length to 
                // some reasonable limit to let TCP congestion crontrol work.
                int bitrate = 0;
                // Bitrates of every stream with a packetizer and a known media type are summed;
                // other streams add nothing.
                foreach (var s in sdpStreams)
                {
                    if ((s.Packetizer != null) && (s.Packetizer.MediaType != null))
                    {
                        bitrate += s.Packetizer.MediaType.Bitrate;
                    }
                }
                // Limit queue length to amount of data for 1/2 seconds of average transfer rate.
                int queueLimit = 0;
                if (enableSendControl)
                {
                    // Half the summed bitrate becomes the limit, tripled in client mode. For
                    // example, a total of 4,000,000 gives 2,000,000 in server mode and 6,000,000
                    // in client mode.
                    queueLimit = bitrate / 2;
                    if (mode == Mode.Client)
                    {
                        queueLimit *= 3;
                    }
                }
                else
                {
                    // With send control disabled the limit is int.MaxValue, which always clears
                    // the threshold below.
                    queueLimit = int.MaxValue;
                }
                // Limits of 1048576 or less leave both the field and the control connection's
                // queue setting unchanged.
                if (queueLimit > 1048576)
                {
                    controlMaxSendQueueLength = queueLimit;
                    transport.Update(
                        controlEndPoint,
                        new ConnectionParameters { MaxSendQueueSize = controlMaxSendQueueLength });
                }
            }
            // Find stream by Uri.
            RtpStream stream = null;
            // The first stream whose SDP control name equals the control part of the request URI,
            // after any adjustment above, is taken.
            foreach (var s in sdpStreams)
            {
                if ((s.Packetizer != null) &&
                    (s.Packetizer.Sdp.Control == msg.Uri.StreamControl()))
                {
                    stream = s;
                    break;
                }
            }
            if (stream == null)
            {
                // Reached when no control name matches, or when every stream lacks a packetizer;
                // the reply is 451.
                Log.WarnFormat(UniqueId, "URI {0} payload type is not supported", msg.Uri.ToString());
                sendResponse(msg, (int)RtspStatusCode.InvalidParameter, "Invalid Parameter");
                return;
            }
            // If the If-Modified-Since request is included with a Range header that specifies
            // a start point (e.g., "clock=20030213T081500Z-") and the resource has not been modified,
            // the server SHOULD return "304 Not Modified" if it does not support seeking backwards;
            // i.e., if the start specified is before the start of the stream. 
            // [VAST] We support seeking to previous positions.
            if ((msg.IfModifiedSince != null) &&
                (!msg.IfModifiedSince.IsEmpty()) &&
                (msg.IfModifiedSince.ToUnixTime() >= lastStreamDescriptorModified.Ticks))
            {
                // When the If-Modified-Since value, taken as Unix time, is at least
                // lastStreamDescriptorModified.Ticks, the reply is 304 and no stream is set up.
                Log.WarnFormat(UniqueId, "URI {0} stream descriptor is not changed since {1}", msg.Uri.ToString(), msg.IfModifiedSince.ToString());
                sendResponse(msg, (int)RtspStatusCode.NotModified, "Not Modified");
                return;
            }
            if (
                allowSetup ||
                (!activeStreams.ContainsKey(stream.OurSsrc)))
            {
                // A stream is configured when allowSetup permits repeated SETUPs, or when its
                // OurSsrc is not yet a key in activeStreams. Otherwise this block is skipped and
                // only a response describing the existing setup is produced.
                Log.DebugFormat(UniqueId, "Received SETUP for {0}", msg.Uri.ToString());
                // The first SETUP of a new round, with allowSetup on and firstSetup still false,
                // tears down every active stream. It disconnects the RTP endpoint, and the RTCP
                // endpoint only when it is a different one, then clears the stream. It then
                // empties all three lookup maps and returns the session to Describing. Setting
                // firstSetup keeps later SETUPs in the same round from wiping streams set up just
                // before them; PLAY and PAUSE reset it.
                if (allowSetup && (!firstSetup))
                {
                    // For RFC-compliant periodic SETUP on live streams.
                    foreach (var s in activeStreams.Values)
                    {
                        if (s.RtpEndPoint != null)
                        {
                            transport.Disconnect(s.RtpEndPoint);
                        }
                        if ((s.RtcpEndPoint != null) &&
                            (s.RtcpEndPoint != s.RtpEndPoint))
                        {
                            transport.Disconnect(s.RtcpEndPoint);
                        }
                        s.Clear();
                    }
                    activeStreams.Clear();
                    rtpPorts.Clear();
                    rtcpPorts.Clear();
                    firstSetup = true;
                    State = RtspSessionState.Describing;
                }
                // In interleaved mode both endpoints are the control endpoint, and RtpPort and
                // RtcpPort hold channel numbers, not UDP ports. When only one channel is given,
                // RTCP reuses the RTP channel number.
                if (rtpTransportType == RtpTransportType.TcpInterleaved)
                {
                    // RTP over TCP. Control and media streams are over RTSP socket.
                    stream.RtpEndPoint = controlEndPoint;
                    stream.RtpPort = rtspTransport.Interleaved[0];
                    stream.RtcpEndPoint = controlEndPoint;
                    stream.RtcpPort = (rtspTransport.Interleaved.Count > 1) ?
                        rtspTransport.Interleaved[1] : rtspTransport.Interleaved[0];
                }
                else
                {
                    // For UDP and plain TCP the stream gets its own transport. The code below
                    // reads RtpPort, RtcpPort and the endpoints that this call leaves on the
                    // stream.
                    createRtpTransport(stream, 0);
                }
                // Parse SSRC
                uint ssrc = 0;
                // The client's SSRC is read as hexadecimal. A missing or unparsable value leaves
                // it at 0, because the parse exception is swallowed.
                if (!string.IsNullOrEmpty(rtspTransport.Ssrc))
                {
                    try
                    {
                        ssrc = uint.Parse(rtspTransport.Ssrc, System.Globalization.NumberStyles.HexNumber);
                    }
                    catch
                    {
                    }
                }
                // Generate new SSRC.
                uint newSsrc = 0;
                Random r = new Random();
                do
                {
                    // Random.Next yields a non-negative value below int.MaxValue. The loop draws
                    // again until the value is not already a key of activeStreams.
                    newSsrc = (uint)r.Next();
                }
                while (activeStreams.ContainsKey(newSsrc));
                // The stream is registered under the new SSRC, and its RTP and RTCP ports or
                // channels are mapped back to that SSRC.
                activeStreams.Add(newSsrc, stream);
                rtpPorts.Add(stream.RtpPort, newSsrc);
                rtcpPorts.Add(stream.RtcpPort, newSsrc);
                // Ssrc keeps the peer's value and OurSsrc keeps the generated one. The sent-packet
                // and sent-byte counters restart at zero for this setup.
                stream.Ssrc = ssrc;
                stream.OurSsrc = newSsrc;
                stream.Uri = msg.Uri.ToString();
                stream.CurrentSentPackets = 0;
                stream.CurrentSentBytes = 0;
                // The packetizer and the RTCP parser receive the chosen transport type, with
                // RtpPort and RtcpPort as their interleaved channels.
                stream.Packetizer.TransportType = rtpTransportType;
                stream.Packetizer.InterleavedChannel = stream.RtpPort;
                stream.RtcpParser.TransportType = rtpTransportType;
                stream.RtcpParser.InterleavedChannel = stream.RtcpPort;
            }
            // Generate response.
            using (RtspMessage response = msg.GenerateResponse(
                (mode == Mode.Server),
                0,
                ""))
            {
                // The reply carries the session ID and a single unicast transport entry that
                // describes what was actually chosen, not what the client offered.
                response.SessionId = SessionId;
                response.Transports = new RtspHeaderTransportList();
                // This local named transport hides the transport field, which is why the field is
                // reached through this.transport further down.
                RtspHeaderTransport transport = new RtspHeaderTransport();
                response.Transports.List.Add(transport);
                // Both TCP variants are reported as TCP. The mode is copied from the client's
                // transport, and the source address is the session URI's host.
                transport.LowerTransport = (rtpTransportType == RtpTransportType.Udp) ? "UDP" : "TCP";
                transport.Cast = RtspTransportCast.Unicast;
                transport.Mode = rtspTransport.Mode;
                transport.SourceAddress = uri.Host;
                if (rtpTransportType == RtpTransportType.TcpInterleaved)
                {
                    // RTP and RTCP over TCP.
                    transport.Interleaved = rtspTransport.Interleaved;
                }
                else
                {
                    // RTP over UDP.
                    transport.ServerPorts.Add(stream.RtpPort);
                    transport.ServerPorts.Add(stream.RtcpPort);
                    // Media goes to the source address the client supplied, as long as it is not
                    // empty or a wildcard address; otherwise it goes to the address the request
                    // came from.
                    string remoteAddr = msg.RemoteAddr.Address.ToString();
                    if ((!string.IsNullOrEmpty(rtspTransport.SourceAddress)) &&
                        (rtspTransport.SourceAddress != "0.0.0.0") &&
                        (rtspTransport.SourceAddress != "::0"))
                    {
                        remoteAddr = rtspTransport.SourceAddress;
                    }
                    var port = rtspTransport.ClientPorts[0];
                    transport.ClientPorts.Add(port);
                    var remoteEndPoint = resolve(
                        remoteAddr,
                        port);
                    // If the resolved address differs from the requester's address, after
                    // unmapping IPv4-mapped IPv6 forms, the requester's address is used with the
                    // same client port.
                    if (!isSameAddress(remoteEndPoint.Address, msg.RemoteAddr.Address))
                    {
                        // Media is only sent to the host that requested it.
                        Log.WarnFormat(UniqueId, "Transport address {0} differs from peer address {1}, using peer address", remoteAddr, msg.RemoteAddr.Address.ToString());
                        remoteEndPoint = new IPEndPoint(msg.RemoteAddr.Address, port);
                    }
                    // The RTP endpoint is pointed at the first client port. The RTCP endpoint is
                    // updated only when a second client port was given, and then uses the same
                    // address.
                    this.transport.Update(
                        stream.RtpEndPoint,
                        new VAST.Transport.ConnectionParameters { RemoteEndPoint = remoteEndPoint });
                    if (rtspTransport.ClientPorts.Count > 1)
                    {
                        port = rtspTransport.ClientPorts[1];
                        transport.ClientPorts.Add(port);
                        remoteEndPoint = new IPEndPoint(remoteEndPoint.Address, port);
                        this.transport.Update(
                            stream.RtcpEndPoint,
                            new VAST.Transport.ConnectionParameters { RemoteEndPoint = remoteEndPoint });
                    }
                }
                // Our SSRC is written as eight hex digits, e.g. 1A2B3C4D, only when this side
                // sends the media. While the peer is publishing it is left out.
                if (!isPublishing)
                {
                    transport.Ssrc = stream.OurSsrc.ToString("X8");
                }
                // Send response.
                parser.Encode(response);
            }
            // The logged ports are channel numbers in interleaved mode and socket ports otherwise.
            Log.DebugFormat(UniqueId, "Stream {0} is using ports {1}-{2}", uri.ToString(), stream.RtpPort, stream.RtcpPort);
        }

        private static bool isSameAddress(IPAddress a, IPAddress b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            if (a.IsIPv4MappedToIPv6)
            {
                a = a.MapToIPv4();
            }
            if (b.IsIPv4MappedToIPv6)
            {
                b = b.MapToIPv4();
            }
            return a.Equals(b);
        }
        /// <summary>
        /// Processes PLAY request.
        /// </summary>
        /// <param name="msg">Parsed RTSP request message.</param>
        private void processRequestPlay(RtspMessage msg)
        {
            // PLAY closes the SETUP phase: later SETUPs no longer reset the active streams until
            // allowSetup is turned on again.
            allowSetup = false;
            firstSetup = false;
            if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                // A per-stream PLAY gets a plain OK only while playback is requested or running.
                // In any other state it gets 460.
                if (
                    (state == RtspSessionState.RequestingPlayback) ||
                    (state == RtspSessionState.Playing))
                {
                    // If a media server receives a media state manipulation method on a media
                    // joined via Multicast, it MAY return method 451 (invalid parameter) to the
                    // requester.
                    // [VAST] Respond with OK, since if no packets were lost during setup, the
                    // request can be safely allowed.
                    using (RtspMessage response = msg.GenerateResponse(
                        mode == Mode.Server,
                        0,
                        ""))
                    {
                        parser.Encode(response);
                    }
                    return;
                }
                else
                {
                    Log.WarnFormat(UniqueId, "Received non-aggregated PLAY for {0}", msg.Uri.ToString());
                    sendResponse(msg, (int)RtspStatusCode.OnlyAggregateOperationAllowed, "Only Aggregate Operation Allowed");
                    return;
                }
            }
            // If no Range header is present on PLAY, presentation MUST be resumed from its latest point.
            // Otherwise, ambiguity occurs if client speed is not 1.0
            if (streamingMode == StreamingMode.Live)
            {
                // Live sources accept only absolute or NPT ranges, while other sources reject only
                // absolute ranges. A missing Range header passes both checks.
                if (
                    (msg.Range != null) &&
                    (msg.Range.Type != RtspHeaderRange.RangeType.Absolute) &&
                    (msg.Range.Type != RtspHeaderRange.RangeType.Npt))
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with wrong range type {1}", msg.Uri.ToString(), msg.Range.Type);
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
            }
            else
            {
                if (
                    (msg.Range != null) &&
                    (msg.Range.Type == RtspHeaderRange.RangeType.Absolute))
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with wrong range type {1}", msg.Uri.ToString(), msg.Range.Type);
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
            }
            if (
                (msg.Range == null) ||
                (msg.Range.IsNull()))
            {
                // No Range: resume playback.
                // [VAST] Seek to live position. Also, trigger stream state update.
                if (
                    (state == RtspSessionState.RequestingPlayback) ||
                    (state == RtspSessionState.Playing))
                {
                    // With no usable range while playback is already requested or running, queued
                    // ranges are dropped, a Pause action is raised and the state becomes Paused.
                    // The code below then moves it back to RequestingPlayback. Without an
                    // ActionRequired handler this throws, and no reply is sent.
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} without range while we're in playing state already", msg.Uri.ToString());
                    ranges.Clear();
                    if (ActionRequired != null)
                    {
                        ActionRequired(this, new ActionRequiredEventArgs { Action = MediaAction.Pause });
                    }
                    else
                    {
                        throw new Exception("Interactive control is not available");
                    }
                    State = RtspSessionState.Paused;
                }
            }
            if (msg.Range == null)
            {
                // A missing Range is replaced by an empty one so the response always has a range
                // object to fill in.
                msg.Range = new RtspHeaderRange();
            }
            Log.WarnFormat(UniqueId, "Received PLAY for {0}, range {1}-{2}", msg.Uri.ToString(), msg.Range.From, msg.Range.To);

            // Generate RTSP response.
            using (RtspMessage response = msg.GenerateResponse(
                mode == Mode.Server,
                0,
                ""))
            {
                // If GenerateResponse gives null, nothing is sent and the session state is not
                // updated, because this return also skips the state changes at the end.
                if (response == null)
                {
                    return;
                }
                // forceZeroTimestamps is set only when the start is derived from the streams' last
                // sent timestamps, and it makes the sent range carry From = -1.
                bool forceZeroTimestamps = false;
                response.Range = msg.Range;
                if (streamingMode == StreamingMode.Live)
                {
                    // A live stream with an empty range gets an NPT range with From = -2; a range
                    // the client supplied is passed through as is.
                    if (response.Range.IsNull())
                    {
                        response.Range.Type = RtspHeaderRange.RangeType.Npt;
                        response.Range.From = -2;
                    }
                }
                else
                {
                    // Check if timestamps are within media range.
                    // [VAST] Find indices with timestamps. For example, timestamp 200 may occur
                    // between indices; in this case we correct playback range to first index
                    // before requested time.
                    if ((response.Range.From > 0) || (response.Range.To > 0))
                    {
                        // Find first video index (at least one must be available to FIX PLAY range).
                        foreach (var s in activeStreams.Values)
                        {
                            // Only the first active video stream with indices is used to adjust
                            // the range. From and To are each replaced by the index value that
                            // FindFirstIndexGreaterThan locates, and are left unchanged when it
                            // returns a negative index.
                            if (!s.Discard &&
                                (s.RtpEndPoint != null) &&
                                (s.Packetizer != null) &&
                                (s.Packetizer.MediaType.ContentType == ContentType.Video) &&
                                (s.Indices.Count > 0))
                            {
                                int index = 0;
                                if (response.Range.From > 0)
                                {
                                    index = s.Indices.FindFirstIndexGreaterThan(response.Range.From);
                                    if (index >= 0)
                                    {
                                        response.Range.From = s.Indices.Values[index];
                                    }
                                }
                                if (response.Range.To > 0)
                                {
                                    index = s.Indices.FindFirstIndexGreaterThan(response.Range.To);
                                    if (index >= 0)
                                    {
                                        response.Range.To = s.Indices.Values[index];
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // A negative From means no start was given. The start then becomes the
                    // smallest last sent timestamp among the active streams that have an endpoint
                    // and a packetizer, converted to the internal timescale. If no stream
                    // qualifies, it falls back to 0 and timestamps are not forced.
                    if (response.Range.From < 0)
                    {
                        // Seek to specified position.
                        long firstPosition = long.MaxValue;
                        foreach (var s in activeStreams.Values)
                        {
                            // In batch mode we must align streams by their last sent timestamps.
                            if ((!s.Discard) &&
                                (s.RtpEndPoint != null) &&
                                (s.Packetizer != null))
                            {
                                long currentPosition = MediaTime.Convert(
                                    s.LastSentTimestamp,
                                    s.Packetizer.MediaType.Timescale,
                                    MediaType.InternalTimescale);
                                if (currentPosition < firstPosition)
                                {
                                    firstPosition = currentPosition;
                                }
                            }
                        }
                        if (firstPosition == long.MaxValue)
                        {
                            response.Range.From = 0;
                        }
                        else
                        {
                            response.Range.From = firstPosition;
                            forceZeroTimestamps = true;
                        }
                    }
                    // A negative To is replaced by the whole duration, so the range ends at the
                    // end of the media.
                    if (response.Range.To < 0)
                    {
                        response.Range.To = this.duration;
                    }
                }

                // Generate RTP info.
                response.RtpInfos = new RtspHeaderRtpInfoList();
                // Each active stream gets an RTP-Info entry with its stored URI. A packetizer with
                // no start sequence number yet (negative) gets a random one from 0 to 65534, also
                // kept as our sequence number; otherwise its current sequence number is reported.
                Random r = new Random();
                foreach (var s in activeStreams.Values)
                {
                    RtspHeaderRtpInfo info = new RtspHeaderRtpInfo();
                    response.RtpInfos.List.Add(info);
                    info.Uri = s.Uri;
                    if (s.Packetizer != null)
                    {
                        if (s.Packetizer.StartSequenceNo < 0)
                        {
                            s.OurSequenceNo = (ushort)r.Next(65535);
                            s.Packetizer.StartSequenceNo = s.OurSequenceNo;
                            info.Seq = s.OurSequenceNo;
                        }
                        else
                        {
                            info.Seq = (ushort)s.Packetizer.SequenceNo;
                        }
                        // A packetizer with no start timestamp (long.MinValue) starts at 0. A live
                        // stream reports its current packetizer timestamp. In other cases the
                        // range start is converted from the internal timescale to the stream's own
                        // timescale, so a From of one second in internal units becomes 90000 for a
                        // stream with timescale 90000.
                        if (s.Packetizer.StartTimestamp == long.MinValue)
                        {
                            s.StartTimestamp = 0;
                            s.Packetizer.StartTimestamp = s.StartTimestamp;
                            info.RtpTime = (uint)s.StartTimestamp;
                        }
                        else if (streamingMode == StreamingMode.Live)
                        {
                            info.RtpTime = (uint)s.Packetizer.Timestamp;
                        }
                        else
                        {
                            info.RtpTime = (uint)MediaTime.Convert(
                                response.Range.From,
                                MediaType.InternalTimescale,
                                s.Packetizer.MediaType.Timescale);
                        }
                        // From here on each packetizer stamps packets with the SSRC generated
                        // during SETUP.
                        s.Packetizer.Ssrc = s.OurSsrc;
                    }
                }

                // Update playback range.
                if (streamingMode == StreamingMode.Live)
                {
                    // A live session keeps only the newest range; other modes append it after the
                    // ranges already queued.
                    ranges.Clear();
                }
                RtspHeaderRange rangeCopy = response.Range;

                ranges.Add(rangeCopy);

                // Send RTSP response with playback marker.
                rangeCopy.Speed = msg.Speed;
                // Speed comes from the Speed header unless Scale differs from 1.0 by more than
                // 0.01. For example, Scale 2.0 sets speed 2.0, while Scale 1.005 leaves the Speed
                // value.
                if (Math.Abs(msg.Scale - 1.0) > 0.01)
                {
                    rangeCopy.Speed = msg.Scale;
                }
                // [VAST] Server timestamp of current time.
                rangeCopy.TimerStarted = DateTime.UtcNow.Ticks;
                if (forceZeroTimestamps)
                {
                    rangeCopy.From = -1;
                }
                parser.Encode(response);
            }

            // If the session is already Playing, a Pause action is raised and the state stays
            // Playing. In any other state the session moves to RequestingPlayback. A missing
            // ActionRequired handler throws here, after the reply has been sent.
            if (state == RtspSessionState.Playing)
            {
                if (ActionRequired != null)
                {
                    ActionRequired(this, new ActionRequiredEventArgs { Action = MediaAction.Pause });
                }
                else
                {
                    throw new Exception("Interactive control is not available");
                }
            }
            if (state != RtspSessionState.Playing)
            {
                State = RtspSessionState.RequestingPlayback;
            }
        }

        /// <summary>
        /// Processes PAUSE request.
        /// </summary>
        /// <param name="msg">Parsed RTSP request message.</param>
        private void processRequestPause(RtspMessage msg)
        {
            // PAUSE, like PLAY, closes the SETUP phase, so later SETUPs no longer reset the active
            // streams.
            allowSetup = false;
            firstSetup = false;
            if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                Log.WarnFormat(UniqueId, "Received non-aggregated PAUSE for {0}", msg.Uri.ToString());
                sendResponse(msg, (int)RtspStatusCode.OnlyAggregateOperationAllowed, "Only Aggregate Operation Allowed");
                return;
            }
            if (streamingMode == StreamingMode.Live)
            {
                // Live sources cannot be paused, so the reply is 400 Bad Request.
                Log.WarnFormat(UniqueId, "Received PAUSE for live source {0}", msg.Uri.ToString());
                sendResponse(msg, (int)RtspStatusCode.BadRequest, "Bad Request");
                return;
            }
            bool newTime = false;
            if (
                (msg.Range != null) &&
                (!msg.Range.IsNull()))
            {
                // A range in PAUSE must be non-absolute, have StartTime 0 and a negative To, and
                // its From must lie between 0 and duration; anything else gets 457. A valid From
                // counts as a new time only when no ranges are queued.
                if (msg.Range.Type == RtspHeaderRange.RangeType.Absolute)
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with wrong range type {1}", msg.Uri.ToString(), msg.Range.Type);
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
                else if (msg.Range.StartTime != 0)
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with specified start time", msg.Uri.ToString());
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
                else if (msg.Range.To >= 0)
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with specified \'to\' {1}", msg.Uri.ToString(), msg.Range.To);
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
                else if ((msg.Range.From < 0) ||
                    (msg.Range.From > duration))
                {
                    Log.WarnFormat(UniqueId, "Received PLAY for {0} with wrong timestamp {1}", msg.Uri.ToString(), msg.Range.From);
                    sendResponse(msg, (int)RtspStatusCode.InvalidRange, "Invalid Range");
                    return;
                }
                else if (ranges.Count == 0)
                {
                    newTime = true;
                }
            }
            else
            {
                // No Range: resume playback
                newTime = true;
            }
            Log.DebugFormat(UniqueId, "Received PAUSE for {0}, time {1}", msg.Uri.ToString(), msg.Range != null ? msg.Range.From : 0);
            // A new time, including a PAUSE without range, clears every queued range, raises a
            // Pause action and moves the session to Paused. Without an ActionRequired handler this
            // throws and no reply is sent.
            if (newTime)
            {
                // Request new position.
                ranges.Clear();
                if (ActionRequired != null)
                {
                    ActionRequired(this, new ActionRequiredEventArgs { Action = MediaAction.Pause });
                }
                else
                {
                    throw new Exception("Interactive control is not available");
                }
                State = RtspSessionState.Paused;
            }
            else
            {
                // Delete playback range.
                long time = msg.Range != null ? msg.Range.From : 0;
                // Otherwise the first queued range containing the pause time is cut at that time,
                // and every later range is dropped. If the cut leaves the range empty, it is
                // removed too. Example: with [0-10] and [20-30], a pause at 25 leaves [0-10] and
                // [20-25], while a pause at 20 leaves only [0-10]. If no range contains the time,
                // the list stays unchanged.
                int i = 0;
                foreach (var range in ranges)
                {
                    if ((range.From <= time) && (range.To >= time))
                    {
                        range.To = time;
                        if (range.From >= range.To)
                        {
                            // Zero length, delete range.
                            if (i < (ranges.Count - 1))
                            {
                                ranges.RemoveAt(i);
                                while (ranges.Count > i)
                                {
                                    ranges.RemoveAt(ranges.Count - 1);
                                }
                            }
                            else
                            {
                                ranges.RemoveAt(i);
                            }
                        }
                        else
                        {
                            // Shorten range.
                            while (ranges.Count > (i + 1))
                            {
                                ranges.RemoveAt(ranges.Count - 1);
                            }
                        }
                        break;
                    }
                    i++;
                }
            }
            using (RtspMessage response = msg.GenerateResponse(
                mode == Mode.Server,
                0,
                ""))
            {
                if (response == null)
                {
                    return;
                }
                // Send RTSP response with playback marker.
                response.Range = msg.Range;
                parser.Encode(response);
            }
        }

        /// <summary>
        /// Processes TEARDOWN request.
        /// </summary>
        /// <param name="msg">Parsed RTSP request message.</param>
        private void processRequestTeardown(RtspMessage msg)
        {
            if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                // A TEARDOWN naming a single stream gets 460; only the whole session can be torn
                // down.
                Log.WarnFormat(UniqueId, "Received non-aggregated TEARDOWN for {0}", msg.Uri.ToString());
                sendResponse(msg, (int)RtspStatusCode.OnlyAggregateOperationAllowed, "Only Aggregate Operation Allowed");
                return;
            }
            // The session enters RequestingTeardown before replying. Without a control endpoint it
            // is marked Expired at once and no reply is sent.
            State = RtspSessionState.RequestingTeardown;
            Log.WarnFormat(UniqueId, "Received TEARDOWN for {0}", msg.Uri.ToString());
            // Send reply and send RTCP BYE.
            if (controlEndPoint != null)
            {
                sendResponse(msg, 0, "");
                foreach (var stream in activeStreams.Values)
                {
                    sendRtcp(stream, true);
                }
                // After the reply and an RTCP packet (sendRtcp with true) for each active stream,
                // lastPeerActivity is moved sessionTimeout + 10 seconds into the future.
                lastPeerActivity = DateTime.UtcNow.AddSeconds(
                    sessionTimeout + 10);
            }
            else
            {
                // [VAST] Destroy session.
                State = RtspSessionState.Expired;
            }
        }
        /// <summary>
        /// Processes ANNOUNCE request.
        /// </summary>
        /// <param name="msg">Parsed RTSP request message.</param>
        private void processRequestAnnounce(RtspMessage msg)
        {
            // Only server mode supports this request.
            if (mode == Mode.Client)
            {
                // A client-mode session answers ANNOUNCE with 405 and creates nothing.
                Log.WarnFormat(UniqueId, "Received ANNOUNCE, ignoring it");
                sendResponse(msg, (int)RtspStatusCode.MethodNotAllowed, "Method not allowed");
                return;
            }
            // Setup context object with remote client URI.
            // Send announce only once.
            if (publisherSession == null)
            {
                // Only the first ANNOUNCE builds the publisher context. The publishing point is
                // the session URI's path without its leading slash, so /live/cam1 becomes
                // live/cam1.
                string publishingPoint = uri.LocalPath;
                if (!string.IsNullOrEmpty(publishingPoint) &&
                    publishingPoint.Length > 0 &&
                    publishingPoint[0] == '/')
                {
                    publishingPoint = publishingPoint.Substring(1);
                }
                publisherSession = new RtspPublisherSource
                {
                    PublishingPoint = publishingPoint,
                    ReceivedUri = uri.ToString(),
                    EndPoint = controlEndPoint
                };
                // Pass own ID to publisher context for logging purposes.
                publisherSession.UniqueId = UniqueId;
                // Ask source if we can publish on this publishing point.
                if (PeerModeDetermined != null) PeerModeDetermined(this, publisherSession);
                // Accept is read after any PeerModeDetermined handlers have run. A rejected
                // publisher gets 403, and no streams are created.
                if (!publisherSession.Accept)
                {
                    Log.WarnFormat(UniqueId, "Publisher {0} has been rejected", msg.Uri.ToString());
                    sendResponse(msg, (int)RtspStatusCode.Forbidden, "Forbidden");
                    return;
                }
            }
            // This check runs after acceptance, so a per-stream ANNOUNCE from a new publisher is
            // first offered to PeerModeDetermined and only then refused with 460.
            if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                Log.WarnFormat(UniqueId, "Received non-aggregated ANNOUNCE for {0}", msg.Uri.ToString());
                sendResponse(msg, (int)RtspStatusCode.OnlyAggregateOperationAllowed, "Only Aggregate Operation Allowed");
                return;
            }
            Log.DebugFormat(UniqueId, "Received ANNOUNCE for {0}", msg.Uri.ToString());
            // The session goes back to Describing, and streams are built from the announced SDP
            // before the reply is sent.
            State = RtspSessionState.Describing;

            // Treat SDP as a SETUP request.
            createRtpStreams(msg, msg.Sdp);

            // Response with SessionId and SessionTimeout.
            using (RtspMessage response = msg.GenerateResponse(
                mode == Mode.Server,
                0,
                ""))
            {
                // The reply carries the session ID and timeout, the same session ID that later
                // SETUP replies include.
                response.SessionId = SessionId;
                response.SessionTimeout = sessionTimeout;
                parser.Encode(response);
            }
        }
        #endregion
    }
}
