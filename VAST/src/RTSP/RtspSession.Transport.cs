/*
 * Covers what an RTSP session puts on the wire and hands on. Responses and requests are encoded
 * into the parser, which queues them; the static sendResponse drains that queue itself, while the
 * instance methods leave it to the control loop. buildSdp feeds both the DESCRIBE response and
 * ANNOUNCE. createRtpTransport opens each stream's UDP pair through bindRtpClient, and
 * cleanupRtpStreams tears the pairs down. pushRtp drains the packetizers, sendRtcp paces the
 * reports by their own average size, and sendOutputSample passes received media onward.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VAST.Common;
using VAST.Media;
using VAST.RTP;
using VAST.Transport;

namespace VAST.RTSP
{
    /// <summary>
    /// RTSP session: transports, responses, RTCP reports and media hand-over.
    /// </summary>
    internal partial class RtspSession : IDisposable
    {
        #region Responses

        /// <summary>
        /// Answers a request on a connection that has no session (or outside the control loop):
        /// the response goes out at once, after anything the parser still holds.
        /// </summary>
        private static void sendResponse(SocketTransport transport, IPEndPoint endPoint, RtspProtocolParser parser, RtspMessage msg, int code, string description)
        {
            // The first argument is fixed to true here, whereas the instance overload passes it
            // only in server mode; the response is disposed as soon as it is encoded, and its
            // bytes wait in the parser.
            using (RtspMessage response = msg.GenerateResponse(true, code, description))
            {
                parser.Encode(response);
            }
            PacketBuffer packet;
            // Drains everything the parser has queued, older packets included, in order. Each
            // packet is released even if Send throws, in which case the exception escapes and
            // later packets stay queued.
            while ((packet = parser.GetSendPacket()) != null)
            {
                try
                {
                    transport.Send(endPoint, packet);
                }
                finally
                {
                    packet.Release();
                }
            }
        }

        /// <summary>
        /// Queues the response to a request; the control loop sends it.
        /// </summary>
        private void sendResponse(RtspMessage msg, int code, string description)
        {
            using (RtspMessage response = msg.GenerateResponse(mode == Mode.Server, code, description))
            {
                // No Session header is added until a session id exists, for example before SETUP
                // has assigned one.
                if (!string.IsNullOrEmpty(SessionId))
                {
                    response.SessionId = SessionId;
                }
                // The timeout goes on every response, with or without a session id.
                response.SessionTimeout = sessionTimeout;
                parser.Encode(response);
            }
        }

        /// <summary>
        /// Queues the DESCRIBE response with the session description of the streams.
        /// </summary>
        private void sendResponseDescribe(RtspMessage response)
        {
            // A null response queues nothing, so the request gets no reply.
            if (response == null)
            {
                return;
            }
            response.ContentType = "application";
            response.ContentSubtype = "sdp";
            response.Content = buildSdp();
            // The length is counted in UTF-8 bytes, not characters; for an all-ASCII SDP the two
            // are equal.
            response.ContentLength = Encoding.UTF8.GetByteCount(response.Content);
            if (response.Uri != null)
            {
                // Content-Base is written without user info, so credentials in the request URI are
                // not echoed back.
                response.ContentBase = response.Uri.ToStringWithoutCredentials();
            }
            parser.Encode(response);
        }

        /// <summary>
        /// The session description: session lines, then one media section per stream.
        /// </summary>
        private string buildSdp()
        {
            var sb = new StringBuilder();
            sb.Append("v=0\r\n");
            // The origin line's session id is the absolute hash of UniqueId, and its address is
            // the host of the session URI.
            sb.AppendFormat("o=- {0} 1 IN IP4 {1}\r\n", Math.Abs(UniqueId.GetHashCode()), uri.Host);
            sb.AppendFormat("s={0}\r\n", RtspGlobal.LibraryName);
            sb.Append("c=IN IP4 0.0.0.0\r\n");
            sb.Append("t=0 0\r\n");
            sb.Append("a=control:*\r\n");
            // Only the session-level lines are written here; each stream appends its own media
            // section after them.
            foreach (RtpStream stream in sdpStreams)
            {
                // Streams without a packetizer or SDP add nothing, so the description can end up
                // with no media sections at all.
                if (stream.Packetizer != null && stream.Packetizer.Sdp != null)
                {
                    sb.Append(stream.Packetizer.Sdp.ToString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A request URI belongs to this session when it names the same host and path, or a
        /// stream below it.
        /// </summary>
        private bool validateMessageUri(Uri requestUri)
        {
            if (requestUri == null)
            {
                return false;
            }
            // Trailing slashes are trimmed, so "/live/" and "/live" compare equal.
            string path = uri.AbsolutePath.TrimEnd('/');
            string requestPath = requestUri.AbsolutePath.TrimEnd('/');
            string control = requestUri.StreamControl();
            // Example: session path "/live", request "/live/track1" with StreamControl() returning
            // "track1" gives "/live", a match; the comparison ignores letter case.
            if (!string.IsNullOrEmpty(control) && requestPath.EndsWith("/" + control))
            {
                requestPath = requestPath.Substring(0, requestPath.Length - control.Length - 1);
            }
            return string.Equals(path, requestPath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Client requests

        /// <summary>
        /// ANNOUNCE of the publisher's streams.
        /// </summary>
        private void requestAnnounce(bool aggregate)
        {
            var req = new RtspMessage(RtspMessageType.RequestAnnounce);
            // Post-increment gives every request its own CSeq.
            req.CSeq = this.sequenceNo++;
            req.SessionId = this.SessionId;
            req.UserAgent = RtspGlobal.LibraryName;
            req.Uri = uri.RemoveCredentials();
            req.ContentType = "application";
            req.ContentSubtype = "sdp";
            req.Content = buildSdp();
            req.ContentLength = Encoding.UTF8.GetByteCount(req.Content);
            if (this.auth != null)
            {
                // The digest covers the method and the credential-free URI that is actually sent.
                req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
            }
            // Recorded under its CSeq so that the response can be matched to this request.
            expectingResponse.Add(req.CSeq, req);
            parser.Encode(req);
        }

        #endregion

        #region Transport

        private IPEndPoint resolve(string host, int port)
        {
            IPAddress address;
            // A literal address skips DNS. Otherwise the first IPv4 result is preferred, falling
            // back to the first address of any family.
            if (!IPAddress.TryParse(host, out address))
            {
                IPAddress[] addresses = Dns.GetHostAddresses(host);
                address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
            }
            return new IPEndPoint(address, port);
        }

        /// <summary>
        /// Opens the RTSP control connection; NotifyNewConnection takes it as controlEndPoint.
        /// </summary>
        private void establishControlConnection(Uri target)
        {
            // Any port not above zero, such as an absent one, falls back to the default RTSP TCP
            // port.
            int port = target.Port > 0 ? target.Port : RtspGlobal.DefaultTcpPort;
            Log.InfoFormat(UniqueId, "Connecting to {0}:{1}", target.Host, port);
            transport.Connect(resolve(target.Host, port), this);
        }

        /// <summary>
        /// Opens the UDP sockets of a stream: RTP on an even port (the one given, or a free one)
        /// and RTCP on the next, joining the stream's multicast group if it has one.
        /// </summary>
        private void createRtpTransport(RtpStream stream, int port)
        {
            // With a given port there is a single try. With reserved ports, attempts 0 to 10 make
            // up to eleven tries before the exception is rethrown.
            for (int attempt = 0; ; attempt++)
            {
                // Each retry reserves a fresh pair; for example, 5000 gives RTP on 5000 and RTCP
                // on 5001.
                int rtpPort = port > 0 ? port : RtspGlobal.ReserveRtpPorts(2);
                IPEndPoint rtp = null;
                // The flag is set only while binding and is cleared in finally, even when a bind
                // throws.
                creatingTransport = true;
                try
                {
                    rtp = bindRtpClient(rtpPort, stream.MulticastAddress);
                    IPEndPoint rtcp = bindRtpClient(rtpPort + 1, stream.MulticastAddress);
                    // The stream's endpoints and ports are assigned only after both binds succeed,
                    // so a failure leaves them unchanged.
                    stream.RtpEndPoint = rtp;
                    stream.RtpPort = rtpPort;
                    stream.RtcpEndPoint = rtcp;
                    stream.RtcpPort = rtpPort + 1;
                    return;
                }
                catch (SocketException e)
                {
                    // When only the RTCP bind failed, the RTP socket already opened is
                    // disconnected before the next try.
                    if (rtp != null)
                    {
                        transport.Disconnect(rtp);
                    }
                    if (port > 0 || attempt >= 10)
                    {
                        Log.ErrorFormat(UniqueId, "Cannot open RTP ports {0}-{1}: {2}", rtpPort, rtpPort + 1, e.Message);
                        throw;
                    }
                }
                finally
                {
                    creatingTransport = false;
                }
            }
        }

        private IPEndPoint bindRtpClient(int port, IPAddress multicastAddress)
        {
            // Both fields are reset before Bind; if createdRtpClientId is set while Bind runs,
            // that value is returned in place of Bind's result.
            rtpClientCreationFinished = false;
            createdRtpClientId = null;
            IPEndPoint endPoint = transport.Bind(port, this, multicastAddress);
            creatingRtpClientId = endPoint;
            return createdRtpClientId ?? endPoint;
        }

        private void cleanupRtpStreams()
        {
            foreach (RtpStream stream in sdpStreams)
            {
                // Sockets are disconnected only in automated or client mode; otherwise the streams
                // are disposed without closing their endpoints.
                if (automatedMode || mode == Mode.Client)
                {
                    // These are reference comparisons. An endpoint that is the control endpoint is
                    // left open so the control connection survives, and an RTCP endpoint that is
                    // the RTP one is not disconnected twice.
                    if (stream.RtpEndPoint != null && stream.RtpEndPoint != controlEndPoint)
                    {
                        transport?.Disconnect(stream.RtpEndPoint);
                    }
                    if (stream.RtcpEndPoint != null && stream.RtcpEndPoint != controlEndPoint && stream.RtcpEndPoint != stream.RtpEndPoint)
                    {
                        transport?.Disconnect(stream.RtcpEndPoint);
                    }
                }
                stream.Dispose();
            }
            // All four collections are emptied, so the session has no streams left afterwards.
            sdpStreams.Clear();
            activeStreams.Clear();
            rtpPorts.Clear();
            rtcpPorts.Clear();
        }

        #endregion

        #region RTP and RTCP sending

        /// <summary>
        /// Sends the RTP packets the packetizers have made.
        /// </summary>
        private void pushRtp()
        {
            foreach (RtpStream stream in activeStreams.Values)
            {
                // Streams without a packetizer or endpoint are skipped, and their packets stay
                // queued in the packetizer.
                if (stream.Packetizer == null || stream.RtpEndPoint == null)
                {
                    continue;
                }
                PacketBuffer packet;
                while ((packet = stream.Packetizer.GetEncodedPacket()) != null)
                {
                    try
                    {
                        // Counters are updated only after a successful send. A failed send is
                        // logged and the loop goes on to the next packet, and each packet is
                        // released either way.
                        transport.Send(stream.RtpEndPoint, packet);
                        stream.CurrentSentPackets++;
                        stream.CurrentSentBytes += packet.ActualSize;
                        stream.LastSentTimestamp = stream.Packetizer.Timestamp;
                        // Bytes count towards Transferred only when the session is not an input.
                        if (!userSessionInformation.IsInput)
                        {
                            userSessionInformation.Transferred += packet.ActualSize;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.WarnFormat(UniqueId, "RTP send to {0} failed: {1}", stream.RtpEndPoint, e.Message);
                    }
                    finally
                    {
                        packet.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Sends a receiver report (a sender report once this side has sent media), with a BYE
        /// if asked, and schedules the next one.
        /// </summary>
        private void sendRtcp(RtpStream stream, bool bye)
        {
            DateTime now = DateTime.UtcNow;
            double interval = minRtcpSendIntervalSec;
            if (maxRtcpBandwidth > 0 && rtcpTotalSentCount > 0)
            {
                // The interval is the average report size divided by the bandwidth limit, but
                // never below the minimum. Example: 10 reports totalling 1000 bytes with a limit
                // of 50 give 100 / 50 = 2 s; a minimum of 5 s would win.
                interval = Math.Max(interval, rtcpTotalSentSize / (double)rtcpTotalSentCount / maxRtcpBandwidth);
            }
            // The next report is scheduled before the checks below, so a stream that cannot send
            // is still pushed forward rather than retried at once.
            stream.NextRtcpSend = now.AddSeconds(interval);

            if (stream.RtcpEndPoint == null || stream.OurSsrc == 0)
            {
                return;
            }

            // NTP format: whole seconds since 1900 go in the upper 32 bits and the fraction in the
            // lower 32. Example: half a second is 5,000,000 ticks × 2^32 / 10,000,000 =
            // 2,147,483,648.
            TimeSpan sinceNtpEpoch = now - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            ulong ntp = ((ulong)sinceNtpEpoch.TotalSeconds << 32) |
                ((ulong)(sinceNtpEpoch.Ticks % TimeSpan.TicksPerSecond) * (1UL << 32) / (ulong)TimeSpan.TicksPerSecond);
            // The third argument is true once packets have been sent, which makes this a sender
            // report.
            PacketBuffer packet = stream.RtcpParser.Encode(stream.OurSsrc, computerName, stream.CurrentSentPackets > 0,
                ntp, stream.LastSentTimestamp, stream.CurrentSentPackets, stream.CurrentSentBytes, bye);
            try
            {
                transport.Send(stream.RtcpEndPoint, packet);
                // Totals grow only on a successful send, and they feed the interval computed
                // above.
                rtcpTotalSentSize += packet.ActualSize;
                rtcpTotalSentCount++;
            }
            catch (Exception e)
            {
                Log.WarnFormat(UniqueId, "RTCP send to {0} failed: {1}", stream.RtcpEndPoint, e.Message);
            }
            finally
            {
                packet.Release();
            }
        }

        /// <summary>
        /// Hands a received media sample on: to the publisher source when a peer publishes to
        /// this server, else to the NewSample handlers. Returns false once the session is ending.
        /// </summary>
        private bool sendOutputSample(PacketBuffer sample)
        {
            // Expired and every later state stop the hand-over.
            if (state >= RtspSessionState.Expired)
            {
                return false;
            }
            // A publisher session takes precedence; with no publisher and no NewSample handlers,
            // the sample is dropped but true is still returned.
            if (publisherSession != null)
            {
                publisherSession.OnSample(sample);
            }
            else
            {
                NewSample?.Invoke(this, new NewSampleEventArgs() { Sample = sample });
            }
            return true;
        }

        #endregion
    }
}
