/*
 * Moves media and control traffic through an RTSP session that can pull, publish or serve streams.
 * decodeRtp either drains the outgoing packet queue, which is shared under the session lock, into
 * the RTP packetizers and then calls pushRtp, or, for receiving sessions, turns incoming RTP from
 * each active stream into frames handed to sendOutputSample. decodeRtcp feeds queued RTCP buffers
 * through each stream's parser into processRtcpPacket. processMessage checks each parsed RTSP
 * message against the session's mode, state, session id, sequence number, credentials and URI,
 * then dispatches it to a request or response handler. Failures set the Error state and return
 * false, or throw for stray interleaved RTP, so the caller can drop the session.
 */
using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.RTP;
using System.IO;
using System.Net;
using VAST.Transport;
using System.Linq;
using System.Text;
using VAST.Media;
using System.Net.Sockets;

namespace VAST.RTSP
{
    partial class RtspSession : IDisposable
    {
        /// <summary>
        /// Returns false only when an exception moved the session to the Error state. nothingToDo
        /// is cleared whenever a packet was taken from the queue or received, so the caller can
        /// shorten its sleep. Sending sessions (publishers, and servers not receiving a published
        /// stream) take the first branch. All other sessions decode incoming RTP in the else
        /// branch.
        /// </summary>
        private bool decodeRtp(ref bool nothingToDo)
        {
            if (mode == Mode.Publisher || (mode == Mode.Server && !isPublishing))
            { // only sending sessions should use this

                // During teardown nothing more is packetized. Queued packets stay in the queue,
                // and true keeps the session running so the teardown can finish.
                if (state == RtspSessionState.RequestTeardown || state == RtspSessionState.RequestingTeardown)
                {
                    return true;
                }

                // Each pass handles at most one queued packet. The loop ends only when the queue
                // is found empty (the break below) or when an error returns false.
                for (; ; )
                {
                    PacketBuffer encodedPacket = null;
                    List<MediaType> st = null;
                    Queue<IPEndPoint> dt = null;
                    // The lock is held only long enough to take over the shared fields. The
                    // descriptor and the disconnected-endpoint queue are swapped out whole, so
                    // producers keep writing to a fresh queue while this thread works on the old
                    // one without the lock.
                    lock (this)
                    {
                        // only transferring the descriptor, sdpStreams are
                        // handled by this thread only so nothing is needed
                        if (this.newStreamDescriptor != null)
                        {
                            st = this.newStreamDescriptor;
                            this.newStreamDescriptor = null;
                        }

                        if (this.disconnectedRtpTransports.Count > 0)
                        {
                            dt = this.disconnectedRtpTransports;
                            this.disconnectedRtpTransports = new Queue<IPEndPoint>();
                        }

                        // pop the packets
                        if (this.packetsToSend.Count > 0)
                        {
                            nothingToDo = false;
                            encodedPacket = this.packetsToSend.Dequeue();
                        }
                    }

                    // update the RTP streams
                    // no particular checks are required, because this always came from ANNOUNCE
                    if (st != null)
                    {
                        // The new descriptor is applied before the packet dequeued in the same
                        // pass is encoded, so that packet already sees the updated streams.
                        updateRtpStreams(st);
                    }

                    // remove/re-configure the streams pointing to empty endpoints
                    while (dt != null && dt.Count > 0)
                    {
                        IPEndPoint ep = dt.Dequeue();
                        foreach (RtpStream s in this.activeStreams.Values)
                        {

                            if (s.RtpEndPoint == ep)
                            {
                                rtpPorts.Remove(s.RtpPort);
                                s.RtpEndPoint = null;
                                s.RtpPort = 0;
                            }
                            else if (s.RtcpEndPoint == ep)
                            {
                                rtcpPorts.Remove(s.RtcpPort);
                                s.RtcpEndPoint = null;
                                s.RtcpPort = 0;
                            }

                        }
                    }

                    PacketBuffer packetToSend = null;

                    // if the packet is valid (= non abort type discontinuity)
                    if (encodedPacket != null)
                    {

                        int streamIndex = encodedPacket.StreamIndex;

                        // A packet is skipped when its index is past the SDP streams, its stream
                        // is discarded, or the stream has no SSRC of our own (zero). It is
                        // released, and the loop moves on to the next queued packet.
                        if (streamIndex >= sdpStreams.Count || this.sdpStreams[streamIndex].Discard || this.sdpStreams[streamIndex].OurSsrc == 0)
                        {
                            // this should never happen, unless we are buggy
                            if (encodedPacket != null)
                            {
                                encodedPacket.Release();
                                encodedPacket = null;
                            }
                            if (packetToSend != null)
                            {
                                packetToSend.Release();
                                packetToSend = null;
                            }
                            continue;
                        }

                        // A ConfirmedEos flag carried in the packet's extra data makes the target
                        // stream report its last sequence number.
                        if (encodedPacket.ExtraData != null && encodedPacket.ExtraData is PacketBufferFlag)
                        {
                            PacketBufferFlag flags = (PacketBufferFlag)encodedPacket.ExtraData;

                            if (flags.HasFlag(PacketBufferFlag.ConfirmedEos))
                            {
                                this.sdpStreams[streamIndex].ReportLastSequenceNo = true;
                            }
                        }

                        bool isException = false;
                        try
                        {
                            // A negative base means no packet has been seen yet, so the first
                            // packet's DTS becomes the base. For example, a first DTS of 5000 and
                            // a later DTS of 5400 give an event-mode DTS of 400.
                            if (this.baseTimestamp < 0)
                            {
                                this.baseTimestamp = encodedPacket.Dts;
                                Log.DebugFormat(UniqueId, "Base timestamp set to {0}", this.baseTimestamp);
                            }

                            long dts = encodedPacket.Dts;
                            long pts = encodedPacket.Pts;
                            // Event mode only rebases timestamps. Other modes gate packets on the
                            // discontinuity marker and the requested play ranges, with pts = -1
                            // meaning the packet is not encoded.
                            if (this.streamingMode == StreamingMode.Event)
                            {
                                dts -= this.baseTimestamp;
                                pts -= this.baseTimestamp;
                            }
                            else
                            {
                                // handle discontinuities
                                RtspHeaderRange firstRequestedRange = null;

                                if (this.ranges.Count > 0)
                                {
                                    firstRequestedRange = this.ranges[0];
                                }

                                // Once the marker has been seen, an empty range list means
                                // playback was stopped. The owner is asked to pause through
                                // ActionRequired, or, with no handler attached, the thrown
                                // exception ends the session through the catch below.
                                if (this.processedDiscontinuity)
                                {
                                    if (firstRequestedRange == null)
                                    {
                                        // no ranged to satisfy anymore, it means stop was requested
                                        // so the client had a way to be notified that the playback has stopped
                                        if (this.ActionRequired != null)
                                        {
                                            this.ActionRequired(this, new ActionRequiredEventArgs { Action = MediaAction.Pause });
                                        }
                                        else
                                        {
                                            throw new Exception("Interactive control is not available");
                                        }
                                        this.State = RtspSessionState.Paused;
                                        pts = -1;
                                    }
                                    else
                                    {
                                        // Reaching the end of the first range (for example pts
                                        // 10000 against a To of 10000) asks for a pause and drops
                                        // that range. The session then requests playback of the
                                        // next range, or goes to Paused when none is left. The
                                        // packet itself is not encoded.
                                        if (pts >= firstRequestedRange.To)
                                        {
                                            if (ActionRequired != null)
                                            {
                                                ActionRequired(this, new ActionRequiredEventArgs { Action = MediaAction.Pause });
                                            }
                                            else
                                            {
                                                throw new Exception("Interactive control is not available");
                                            }
                                            this.ranges.RemoveAt(0);
                                            if (this.ranges.Count > 0)
                                            {
                                                this.State = RtspSessionState.RequestingPlayback;
                                            }
                                            else
                                            {
                                                this.State = RtspSessionState.Paused;
                                            }
                                            pts = -1;
                                        }
                                    }
                                }
                                else
                                {
                                    // Every packet is dropped until the first zero-size packet,
                                    // the discontinuity marker, arrives. The marker starts the
                                    // push clock, moved back by a positive From of the first
                                    // range. For example, a From of 3000 makes the clock read as
                                    // if pushing began 3000 units earlier.
                                    if (encodedPacket.ActualSize == 0)
                                    {
                                        this.processedDiscontinuity = true;
                                        this.pushingStarted = MediaTime.Get();
                                        if (this.ranges.Count > 0)
                                        {
                                            firstRequestedRange = this.ranges[0];
                                            if (firstRequestedRange.From > 0)
                                            {
                                                this.pushingStarted -= firstRequestedRange.From;
                                            }
                                        }
                                        Log.DebugFormat(UniqueId, "Discontinuity processed");
                                    }
                                    pts = -1;
                                }
                            }

                            // Zero-size packets never reach the packetizer, so markers are only
                            // used for the gating above.
                            if (pts >= 0 && encodedPacket.ActualSize > 0)
                            {
                                // With outputRtspWrapTs set, the packet is encoded by the SDP
                                // stream one position after its own index. The bounds check below
                                // is repeated because the shifted index can run past the list.
                                if (outputRtspWrapTs)
                                {
                                    streamIndex++; // massive workaround, offset by 1 to use packetizer's output
                                }
                                if (streamIndex < this.sdpStreams.Count)
                                {
                                    RtpStream s = this.sdpStreams[streamIndex];
                                    int pt = (int)s.Packetizer.MediaType.CodecId;
                                    // Nothing is encoded for a stream until its first clean point
                                    // or key frame, so output starts on a frame that can be
                                    // decoded on its own. After that, FirstFrame stays false for
                                    // the stream.
                                    if (s.FirstFrame)
                                    {
                                        // slight difference for audio and video due to mixed-streams broadcasting
                                        if (encodedPacket.CleanPoint || encodedPacket.KeyFrame)
                                        {
                                            s.FirstFrame = false;
                                        }
                                    }
                                    // Encoding also waits until the packetizer has a start
                                    // timestamp, where long.MinValue means it is not set yet.
                                    if (!s.FirstFrame && s.OurSsrc != 0
                                        && s.Packetizer != null && s.Packetizer.StartTimestamp != long.MinValue)
                                    {
                                        s.Packetizer.Encode(encodedPacket, dts, pts);
                                    }
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // Any failure while encoding marks the session as failed. The packet
                            // is still released below before false is returned.
                            Log.ErrorFormat(UniqueId, "Session {0} encode exception: {1}, dropping session...", uri.ToString(), e.ToString());
                            this.ErrorDescription = "Exception: " + e.Message;
                            this.State = RtspSessionState.Error;
                            isException = true;
                        }
                        // The dequeued packet is released on every path through this block,
                        // including after an exception.
                        if (encodedPacket != null)
                        {
                            encodedPacket.Release();
                            encodedPacket = null;
                        }
                        if (packetToSend != null)
                        {
                            packetToSend.Release();
                            packetToSend = null;
                        }
                        if (isException)
                        {
                            return false; // processing the RTP was stopped due to an error
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // pushRtp runs once per call, after the outgoing queue has been drained.
                pushRtp();
            }
            else
            {
                // Receiving side. Every active stream is polled once per call, and s.Decode fills
                // the list with received RTP packets, returning false on failure.
                foreach (RtpStream s in activeStreams.Values)
                {
                    List<RtpPacket> packets = new List<RtpPacket>();
                    long timestamp = 0;
                    bool isException = !s.Decode(packets, ref timestamp);
                    if (!isException && packets.Count > 0)
                    {
                        // receiving data will keep session alive
                        if (state != RtspSessionState.RequestTeardown && state != RtspSessionState.RequestingTeardown)
                        {
                            lastPeerActivity = lastMediaActivity = DateTime.UtcNow;
                        }

                        nothingToDo = false; // this will cause reduction of sleep time in Receive() which is considered a good thing

                        PacketBuffer precodBuf = null;
                        try
                        {
                            if (s.Packetizer != null)
                            {
                                int counter = 0;
                                for (int i = 0; i < packets.Count; i++)
                                {
                                    RtpPacket p = packets[i];
                                    counter++;
                                    counter %= 100;
                                    // detect SSRC change
                                    if (s.Ssrc != p.Ssrc)
                                    {
                                        Log.WarnFormat(UniqueId, "RTP stream {0:x}, SSRC changed to {1:x}", s.Ssrc, p.Ssrc);
                                        s.Ssrc = p.Ssrc;
                                    }
                                    // add NTP timestamp round-up check
                                    bool encodePacket = timestampMode != TimestampMode.Ntp || s.NtpTimestampBase != long.MinValue;

                                    // One RTP packet can yield zero or more frames. Decode(p)
                                    // returns the first, and Decode(null) at the end of the loop
                                    // pulls any further ones until it returns null.
                                    precodBuf = s.Packetizer.Decode(p);

                                    while (precodBuf != null)
                                    {
                                        counter++;
                                        counter %= 100;
                                        if (encodePacket)
                                        {
                                            if (timestampMode == TimestampMode.Ntp)
                                            {
                                                precodBuf.Dts += s.NtpTimestampBase;
                                                precodBuf.Pts += s.NtpTimestampBase;
                                            }

                                            // check the interval with the previous decoded frame to see if there's anything weird
                                            if (s.Packetizer?.MediaType?.ContentType != null && s.Packetizer.MediaType.ContentType == ContentType.Video && this.lastDecodedVideoTimestamp != -1 && (p.Timestamp - this.lastDecodedVideoTimestamp) > 0.1 * 90000)
                                            {
                                                double videoInterval = (p.Timestamp - this.lastDecodedVideoTimestamp) / 90000.0;
                                                Log.WarnFormat(UniqueId, "RTSP session: excessive timestamp interval between decoded frame at timestamp: {0} (interval is {1:0.0000})", p.Timestamp, videoInterval);
                                                Log.WarnFormat(UniqueId, "RTSP session: excessive interval detected in batch of {0} packets SeqNo: {1} --> {2} and timestamp: {3} --> {4})",
                                                    packets.Count,
                                                    packets.First().SequenceNo,
                                                    packets.Last().SequenceNo,
                                                    packets.First().Timestamp,
                                                    packets.Last().Timestamp);
                                            }

                                            // The last pushed timestamps are recorded after the
                                            // NTP offset was applied, and before the frame is
                                            // sent.
                                            s.LastPushedDts = precodBuf.Dts;
                                            s.LastPushedPts = precodBuf.Pts;
                                            isException = !sendOutputSample(precodBuf);

                                            // Only video frames move the reference timestamp for
                                            // the gap check above. That field belongs to the
                                            // session, not to the stream.
                                            if (s.Packetizer?.MediaType?.ContentType != null && s.Packetizer.MediaType.ContentType == ContentType.Video)
                                                this.lastDecodedVideoTimestamp = p.Timestamp;
                                        }
                                        // Each frame is released once used, whether it was
                                        // forwarded or held back.
                                        precodBuf.Release();
                                        precodBuf = null; // not strictly needed, but better for code clarity

                                        if (isException)
                                        {
                                            // the sendOuputSample method is supposed to 
                                            // handle all reasons to break the loop early 
                                            // (state changes, end of playback, etc)
                                            Log.ErrorFormat("RTSP session: an error occured while sending the decoded frame with timestamp {0}", p.Timestamp);
                                            break;
                                        }

                                        // Pulls the next frame, if any, that the packetizer still
                                        // holds from the same RTP packet.
                                        precodBuf = s.Packetizer.Decode(null);
                                    }
                                    // An error while sending stops the remaining packets of this
                                    // batch.
                                    if (isException)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Releases a frame caught mid-flight before marking the session as
                            // failed.
                            if (precodBuf != null)
                            {
                                precodBuf.Release();
                                precodBuf = null;
                            }
                            Log.ErrorFormat(UniqueId, "Session {0} decode exception: {1}, dropping session...", uri.ToString(), e.ToString());
                            this.ErrorDescription = "Exception: " + e.Message;
                            this.State = RtspSessionState.Error;
                            isException = true;
                        }

                    }
                    // All RTP packets of this stream's batch are disposed, on success and on
                    // error, before the next stream is polled or false is returned.
                    foreach (RtpPacket p in packets)
                    {
                        p.Dispose();
                    }
                    if (isException)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Takes at most one queued RTCP buffer per active stream per call, decodes it with that
        /// stream's RTCP parser and hands the result to processRtcpPacket. Returns false only when
        /// decoding or processing threw, after setting the Error state.
        /// </summary>
        private bool decodeRtcp(ref bool nothingToDo)
        {
            foreach (RtpStream s in activeStreams.Values)
            {

                PacketBuffer received = null;

                RtcpPacket output = null;

                bool hasToExit = false, isOk = false;

                if (s.RtcpQueue.Count > 0)
                {
                    received = s.RtcpQueue.Dequeue();
                }

                if (received != null)
                {
                    try
                    {
                        do
                        {
                            output = s.RtcpParser.Decode(received);
                            // receiving data will keep session alive
                            if (output != null)
                            {
                                // As with RTP, the activity times are refreshed only outside
                                // teardown.
                                if (state != RtspSessionState.RequestTeardown && state != RtspSessionState.RequestingTeardown)
                                {
                                    lastPeerActivity = lastRtcpActivity = DateTime.UtcNow;
                                }

                                nothingToDo = false;
                                isOk = processRtcpPacket(s, output);
                                output.Dispose();
                                output = null;

                                // The input buffer is released as soon as a packet came out of it,
                                // so the cleanup below does not release it twice.
                                if (received != null)
                                {
                                    received.Release();
                                    received = null;
                                }
                            }
                        } while (output != null);
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat(UniqueId, "Session {0} decode exception: {1}, dropping session...", uri.ToString(), e.ToString());
                        this.ErrorDescription = "Exception: " + e.Message;
                        this.State = RtspSessionState.Error;
                        hasToExit = true;
                    }
                    // After an exception, whatever packet or buffer was still held is disposed or
                    // released here.
                    if (output != null)
                    {
                        output.Dispose();
                        output = null;
                    }
                    if (received != null)
                    {
                        received.Release();
                        received = null;
                    }
                    if (hasToExit)
                    {
                        return false;
                    }

                    // A false result from processRtcpPacket, including the case where nothing was
                    // decoded from the buffer, ends this call's walk over the streams. The
                    // remaining streams are polled on a later call.
                    if (!isOk)
                    {
                        break; // we're done with this one, move on
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Handles every parsed RTSP message. Interleaved RTP is routed first. Then a series of
        /// checks runs in a fixed order, and any failure answers with an error status and returns
        /// before dispatch: parse errors, server-side method, session id and CSeq checks, role
        /// marking, authentication, stream creation and URI validation. Client and publisher modes
        /// only refuse requests their peer must not send. The final switch dispatches to the
        /// request and response handlers.
        /// </summary>
        private void processMessage(RtspMessage msg)
        {
            if (msg.Type == RtspMessageType.InterleavedRtp)
            {
                // Interleaved RTP is valid only over TCP interleaved transport. Otherwise the
                // exception is left to the caller, which drops the session.
                if (rtpTransportType == RtpTransportType.TcpInterleaved)
                {
                    receiveRtpData(msg.InterleavedChannel, msg.InterleavedPacket);
                }
                else
                {
                    Log.WarnFormat(UniqueId, "Received unexpected interleaved RTP message, current transport type {0}, dropping session...", rtpTransportType);
                    throw new Exception("Unexpected RTP interleaved message");
                }
                return;
            }

            // this is an additional step to following intelligent heuristics
            // since according to the specification, UA-s are meant to report in UserAgent
            // header field their SW versions, we are going to compare both header
            // fields since the conventions seem to be different
            if (!string.IsNullOrEmpty(msg.UserAgent) && msg.UserAgent.Contains("TordeNex RTSP"))
            {
                if (peerType == PeerType.General)
                {
                    this.peerType = PeerType.TordeNex;
                    Log.DebugFormat(UniqueId, "Remote peer is using {0}", msg.UserAgent);
                }
            }
            else if (!string.IsNullOrEmpty(msg.Server) && msg.Server.Contains("TordeNex RTSP"))
            {
                if (peerType == PeerType.General)
                {
                    this.peerType = PeerType.TordeNex;
                    Log.DebugFormat(UniqueId, "Remote peer is using {0}", msg.Server);
                }
            }

            // Only requests get a parse-error reply. A response with a parse error goes on to the
            // checks below.
            if (msg.Type != RtspMessageType.Response && msg.ParseErrorCode >= 400)
            {
                Log.WarnFormat(UniqueId, "Message {0} parse error {1} {2}", msg.Type, msg.ParseErrorCode, msg.ParseError);
                sendResponse(msg, msg.ParseErrorCode, msg.ParseError);
                return;
            }

            // handle wrong states in server mode
            if (mode == Mode.Server)
            {
                if (msg.Type == RtspMessageType.RequestRedirect)
                {
                    Log.DebugFormat(UniqueId, "Received unexpected REDIRECT from the client");
                    sendResponse(msg, 405, "Method not allowed");
                    return;
                }

                // respond with 454 if we already established session but don't know it
                if (state >= RtspSessionState.Describing && msg.Type != RtspMessageType.Response)
                {
                    if (string.IsNullOrEmpty(msg.SessionId) || msg.SessionId != SessionId)
                    {
                        Log.WarnFormat(UniqueId, "Received unknown session id {0} (expected {1})", msg.SessionId, SessionId);
                        sendResponse(msg, 454, "Session Not Found");
                        return;
                    }
                }

                if (msg.Type != RtspMessageType.Response)
                {
                    // CSeq gaps are logged but not rejected. For example, after CSeq 4 a request
                    // with 6 logs "instead of 5", and 6 becomes the new reference. Zero means no
                    // request was seen yet, so the first one is never flagged.
                    if (receivedSequenceNo > 0 && msg.CSeq != receivedSequenceNo + 1)
                    {
                        Log.WarnFormat(UniqueId, "Received unexpected CSeq {0} instead of {1}", msg.CSeq, receivedSequenceNo + 1);
                    }
                    receivedSequenceNo = msg.CSeq;
                }

#pragma warning disable IDE0010
                // DESCRIBE marks the session as a pulling output, and as a real user session when
                // a user session id exists. ANNOUNCE marks it as publishing input. This has to run
                // before authentication, which picks its credential list by isPublishing.
                switch (msg.Type)
#pragma warning restore IDE0010
                {
                    case RtspMessageType.RequestDescribe:
                        this.isPublishing = false;
                        this.userSessionInformation.IsInput = false;
                        if (!string.IsNullOrEmpty(this.userSessionInformation.UserSessionId))
                            this.userSessionInformation.IsRealUserSession = true;
                        break;

                    case RtspMessageType.RequestAnnounce:
                        this.isPublishing = true;
                        this.userSessionInformation.IsInput = true;
                        break;

                    default:
                        break;
                }


                // handle authentication
                if (msg.Type != RtspMessageType.RequestOptions && msg.Type != RtspMessageType.RequestDescribe && msg.Type != RtspMessageType.Response)
                {
                    bool needsAuthentication = false;
                    SortedList<string, string> creds = null;

                    // Credentials are required when a non-empty list exists for the session's
                    // direction and the session either was authorized by an earlier challenge here
                    // or is not authorized at all. A session marked Authorized without
                    // InternallyAuthorized is not challenged again.
                    if (this.userSessionInformation.InternallyAuthorized || !this.userSessionInformation.Authorized)
                    {
                        if (this.isPublishing)
                        {
                            // check credentials for published stream(s)
                            if (PublisherAuthentication != null && PublisherAuthentication.Count > 0)
                            {
                                creds = PublisherAuthentication;
                                needsAuthentication = true;
                            }
                        }
                        else
                        {
                            // check credentials for pulled stream(s)
                            if (ClientAuthentication != null && ClientAuthentication.Count > 0)
                            {
                                creds = ClientAuthentication;
                                needsAuthentication = true;
                            }
                        }
                    }
                    if (needsAuthentication)
                    {
                        // only for describe/setup/etc (allow describe to have backwards compatibility for external credentials)
                        if (!string.IsNullOrEmpty(msg.Authorization) && auth != null)
                        {
                            int authResult = auth.Authenticate(msg.Method, msg.Uri.ToString(), msg.Authorization, creds);
                            // A result of 200 marks the session as authorized, and processing goes
                            // on. A result of 400 or 401 ends processing with a reply, and the 401
                            // reply repeats the challenge from the same auth object. Any other
                            // result falls through, and processing continues.
                            switch (authResult)
                            {
                                case 200:
                                    this.userSessionInformation.InternallyAuthorized = true;
                                    break;

                                case 400:
                                    Log.WarnFormat(UniqueId, "URI {0} authorization failed {1}", msg.Uri.ToString(), authResult);
                                    sendResponse(msg, 400, "Authorization header error");
                                    return;

                                case 401:
                                    Log.WarnFormat(UniqueId, "URI {0} authorization failed {1}", msg.Uri.ToString(), authResult);
                                    using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 401, "Unauthorized"))
                                    {
                                        outResponse.SessionId = SessionId;
                                        outResponse.SessionTimeout = this.sessionTimeout;
                                        outResponse.WwwAuthenticate = new List<string>();
                                        outResponse.WwwAuthenticate.Add(auth.GetServerHeader());
                                        parser.Encode(outResponse);
                                    }
                                    return;
                            }
                        }
                        else
                        {
                            // When the request has no header or no challenge was issued yet, a new
                            // HttpAuth with a random 16-byte nonce (32 hex characters) replaces
                            // any earlier one. The request is answered with a 401 carrying its
                            // challenge.
                            string authNonce = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16));
                            auth = new HttpAuth(computerName, authNonce);
                            using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 401, "Unauthorized"))
                            {
                                outResponse.SessionId = SessionId;
                                outResponse.SessionTimeout = this.sessionTimeout;
                                outResponse.WwwAuthenticate = new List<string>();
                                outResponse.WwwAuthenticate.Add(auth.GetServerHeader());
                                parser.Encode(outResponse);
                            }
                            return;
                        }
                    }
                }

#pragma warning disable IDE0010
                switch (msg.Type)
#pragma warning restore IDE0010
                {
                    // For a pulling SETUP, the state is raised to at least Describing. The RTP
                    // streams are created only once, from the client sink's descriptor, and an
                    // empty descriptor answers 500. Seek indices are passed along only when the
                    // sink can seek.
                    case RtspMessageType.RequestSetup:
                        if (!this.isPublishing)
                        {
                            if (state < RtspSessionState.Describing)
                            {
                                State = RtspSessionState.Describing;
                            }
                            if (sdpStreams.Count == 0)
                            {
                                this.userSessionInformation.StreamingMode = this.streamingMode;
                                List<MediaType> descriptor = this.clientSession.Streams;
                                if (descriptor == null || descriptor.Count == 0)
                                {
                                    Log.WarnFormat(UniqueId, "Stream descriptor is empty for {0}", uri.ToString());
                                    sendResponse(msg, 500, "Internal Error");
                                    return;
                                }
                                // process indices - need for seek implementation
                                List<SortedList<long, long>> indices = null;
                                if (this.clientSession.CanSeek)
                                {
                                    indices = this.clientSession.Indices;
                                }
                                createRtpStreams(descriptor, indices);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Every other request must target this session's URI, and a mismatch answers 404.
                if (msg.Type != RtspMessageType.RequestOptions && msg.Type != RtspMessageType.Response)
                {
                    // OPTIONS must support wild-card uri, so we can't verify it here
                    if (!validateMessageUri(msg.Uri))
                    {
                        validateMessageUri(msg.Uri);
                        Log.WarnFormat(UniqueId, "URI {0} validation failed", msg.Uri.ToString());
                        sendResponse(msg, 404, "Not Found");
                        return;
                    }
                }
            }
            else if (mode == Mode.Client)
            {
#pragma warning disable IDE0010
                // In client mode, requests that only a client sends are refused with 405. Every
                // other message type falls through to dispatch.
                switch (msg.Type)
#pragma warning restore IDE0010
                {
                    case RtspMessageType.RequestDescribe:
                    case RtspMessageType.RequestAnnounce:
                    case RtspMessageType.RequestSetup:
                    case RtspMessageType.RequestPlay:
                    case RtspMessageType.RequestPause:
                    case RtspMessageType.RequestRecord:
                        Log.WarnFormat(UniqueId, "Received unexpected message {0} from the server", msg.Type);
                        sendResponse(msg, 405, "Method not allowed");
                        return;

                    default:
                        break;
                }
            }
            else if (mode == Mode.Publisher)
            {
#pragma warning disable IDE0010
                // A publisher also refuses TEARDOWN, since only the publisher itself ends the
                // session.
                switch (msg.Type)
#pragma warning restore IDE0010
                {
                    case RtspMessageType.RequestDescribe:
                    case RtspMessageType.RequestAnnounce:
                    case RtspMessageType.RequestSetup:
                    case RtspMessageType.RequestPlay:
                    case RtspMessageType.RequestPause:
                    case RtspMessageType.RequestTeardown:
                    case RtspMessageType.RequestRecord:
                        Log.WarnFormat(UniqueId, "Received unexpected message {0} from the server", msg.Type);
                        sendResponse(msg, 405, "Method not allowed");
                        return;

                    default:
                        break;
                }
            }

#pragma warning disable IDE0010
            // Dispatch after all checks. Message types not listed here are ignored.
            switch (msg.Type)
#pragma warning restore IDE0010
            {
                case RtspMessageType.RequestOptions:
                    Log.InfoFormat(UniqueId, "Received in-session OPTIONS for {0}", msg.Uri.ToString());
                    sendResponse(msg, 0, "");
                    break;

                case RtspMessageType.RequestDescribe:
                    processRequestDescribe(msg);
                    break;

                case RtspMessageType.RequestAnnounce:
                    processRequestAnnounce(msg);
                    break;

                case RtspMessageType.RequestSetup:
                    processRequestSetup(msg);
                    break;

                case RtspMessageType.RequestPlay:
                    processRequestPlay(msg);
                    break;

                case RtspMessageType.RequestPause:
                    processRequestPause(msg);
                    break;

                case RtspMessageType.RequestTeardown:
                    processRequestTeardown(msg);
                    break;

                case RtspMessageType.RequestRecord:
                    // RECORD must be aggregate (no stream control part in the URI) and needs an
                    // absolute or SMPTE range. Otherwise the reply is 460 or 457.
                    if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
                    {
                        Log.WarnFormat(UniqueId, "Received non-aggregated RECORD for {0}", msg.Uri.ToString());
                        sendResponse(msg, 460, "Only Aggregate Operation Allowed");
                    }
                    else if (msg.Range == null || (msg.Range.Type != RtspHeaderRange.RangeType.Absolute && msg.Range.Type != RtspHeaderRange.RangeType.Smpte))
                    {
                        Log.WarnFormat(UniqueId, "Received RECORD for {0} with wrong range type {1}", msg.Uri.ToString(), msg.Range != null ? msg.Range.Type : RtspHeaderRange.RangeType.Smpte);
                        sendResponse(msg, 457, "Invalid Range");
                    }
                    else
                    {
                        Log.DebugFormat(UniqueId, "Received RECORD for {0}", msg.Uri.ToString());
                        // An accepted RECORD requests playback and refreshes the media activity
                        // time.
                        this.State = RtspSessionState.RequestingPlayback;

                        lastMediaActivity = DateTime.UtcNow;
                        using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 0, String.Empty))
                        {
                            outResponse.Range = msg.Range;
                            // An empty range is answered as NPT starting at -2. The echoed range
                            // replaces all pending ranges, and its start tick is stamped now.
                            if (outResponse.Range.IsNull())
                            {
                                outResponse.Range.Type = RtspHeaderRange.RangeType.Npt;
                                outResponse.Range.From = -2;
                            }
                            ranges.Clear();
                            ranges.Add(outResponse.Range);
                            ranges[0].TimerStarted = DateTime.UtcNow.Ticks;
                            parser.Encode(outResponse);
                        }
                    }

                    break;

                case RtspMessageType.RequestGetParameter:
                    // The GET_PARAMETER body is split on '&' and matched case-insensitively. Each
                    // "extensions" entry adds one "extensions=" pair to the reply, joined by '&'.
                    // With no recognized entry, the body is echoed back under 451. An empty body
                    // gets a plain 200.
                    if (msg.ContentLength > 0)
                    {
                        string[] parameters = msg.Content.Split('&');
                        StringBuilder sb = new StringBuilder();
                        foreach (string parameter in parameters)
                        {
                            // parameters are case incentive
                            string caseParameter = parameter.ToLower();
                            switch (caseParameter)
                            {
                                case "extensions":
                                    if (sb.Length > 0)
                                    {
                                        sb.Append("&");
                                    }
                                    sb.AppendFormat("extensions=vast");
                                    break;

                                default:
                                    Log.WarnFormat(UniqueId, "Received unsupported GET_PARAMETER parameter: {0}", parameter);
                                    break;
                            }
                        }
                        if (sb.Length > 0)
                        {
                            using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 200, "OK"))
                            {
                                outResponse.ContentType = "application";
                                outResponse.ContentSubtype = "x-www-form-urlencoded";
                                outResponse.Content = sb.ToString();
                                outResponse.ContentLength = outResponse.Content.Length;
                                parser.Encode(outResponse);
                            }
                        }
                        else
                        {
                            using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 451, "Unsupported Parameter"))
                            {
                                outResponse.ContentType = msg.ContentType;
                                outResponse.Content = msg.Content;
                                outResponse.ContentLength = outResponse.Content.Length;
                                parser.Encode(outResponse);
                            }
                        }
                    }
                    else
                    {
                        sendResponse(msg, 200, "OK");
                    }
                    break;

                case RtspMessageType.RequestSetParameter:
                    {
                        bool vastExtensionUsed = false;
                        uint ssrc = 0;
                        long lastSeqNo = 0;
                        // SET_PARAMETER names are matched case-sensitively, unlike GET_PARAMETER.
                        // Values follow '='. For example, "ssrc=1a2b" parses as hexadecimal 0x1A2B
                        // and "last-sequence-no=500" as decimal 500. A missing ssrc leaves it at
                        // 0.
                        string[] parameters = msg.Content.Split('&');
                        foreach (string parameter in parameters)
                        {
                            string[] nameValue = parameter.Split('=');
                            if (nameValue != null && nameValue.Length >= 1)
                            {
                                switch (nameValue[0])
                                {
                                    case "extension":
                                        if (nameValue.Length == 2 && nameValue[1] == "vast")
                                        {
                                            vastExtensionUsed = true;
                                        }
                                        break;

                                    case "ssrc":
                                        if (nameValue.Length == 2)
                                        {
                                            ssrc = uint.Parse(nameValue[1], System.Globalization.NumberStyles.HexNumber);
                                        }
                                        break;

                                    case "last-sequence-no":
                                        if (nameValue.Length == 2)
                                        {
                                            lastSeqNo = long.Parse(nameValue[1]);
                                        }
                                        break;

                                    default:
                                        Log.DebugFormat(UniqueId, "Unknown parameter: {0}", parameter);
                                        break;
                                }
                            }
                        }
                        // When the extension is present, the active stream with a matching SSRC
                        // gets its final expected sequence number and starts reporting it.
                        // finalizeStarted records only the first such request. The reply is 200
                        // even when no stream matched.
                        if (vastExtensionUsed)
                        {
                            // find the relevant stream
                            RtpStream foundStream = null;
                            foreach (RtpStream s in this.activeStreams.Values)
                            {
                                if (s.Ssrc == ssrc)
                                {
                                    foundStream = s;
                                    break;
                                }
                            }

                            if (foundStream != null)
                            {
                                foundStream.LastExpectedSequenceNo = lastSeqNo;
                                foundStream.ReportLastSequenceNo = true;
                                if (this.finalizeStarted == DateTime.MinValue)
                                {
                                    finalizeStarted = DateTime.Now;
                                }
                                Log.DebugFormat(UniqueId, "Received SSRC {0:x} last expected sequence no {1}", ssrc, lastSeqNo);
                            }
                            else
                            {
                                Log.WarnFormat(UniqueId, "Received parameters for unknown SSRC {0:x}: {1}", ssrc, msg.Content);
                            }
                            sendResponse(msg, 200, "OK");
                        }
                        else
                        {
                            // Without the extension, the reply is 451, with the request body
                            // echoed when there is one.
                            Log.WarnFormat(UniqueId, "Received unsupported SET_PARAMETER parameter(s): {0}", msg.Content);
                            using (RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 451, "Unsupported Parameter"))
                            {
                                if (msg.ContentLength > 0)
                                {
                                    outResponse.ContentType = msg.ContentType;
                                    outResponse.Content = msg.Content;
                                    outResponse.ContentLength = outResponse.Content.Length;
                                }
                                parser.Encode(outResponse);
                            }
                        }
                        break;
                    }

                case RtspMessageType.RequestRedirect:
                    // An absolute range with a positive From is read as UTC ticks for the redirect
                    // time. Otherwise the redirect time is now. The Location header becomes the
                    // redirect target.
                    if (msg.Range != null && msg.Range.Type == RtspHeaderRange.RangeType.Absolute
                        && msg.Range.From > 0)
                    {
                        this.redirectTime = new DateTime(msg.Range.From, DateTimeKind.Utc);
                    }
                    else
                    {
                        this.redirectTime = DateTime.UtcNow;
                    }
                    this.redirectUri = new Uri(msg.Location);
                    sendResponse(msg, 200, "OK");
                    break;

                case RtspMessageType.Response:
                    // Responses to this session's own requests go to processResponse.
                    processResponse(msg);
                    break;
            }
        }

        /// <summary>
        /// Handles DESCRIBE for a server session. The first DESCRIBE creates the client sink for
        /// the requested path and raises PeerModeDetermined, where the application can accept or
        /// refuse. The sink, and so the decision, is kept for later DESCRIBE requests, so a refusal
        /// answers 403 every time. An accepted request gets a response prepared for SDP and handed
        /// to sendResponseDescribe. The message is disposed here, so the caller must not use it
        /// afterwards.
        /// </summary>
        private void processRequestDescribe(RtspMessage msg)
        {
            // Only aggregate DESCRIBE is served. A URI with a stream control part gets 460.
            if (!string.IsNullOrEmpty(msg.Uri.StreamControl()))
            {
                Log.WarnFormat(UniqueId, "Received non-aggregated DESCRIBE for {0}", msg.Uri.ToString());
                sendResponse(this.transport, this.controlEndPoint, this.parser, msg, 460, "Only Aggregate Operation Allowed");
                return;
            }

            if (this.clientSession == null)
            {
                // create a session, but do not do anything yet

                string publishingPoint = msg.Uri.LocalPath;
                // The leading slash is stripped, so "/live/cam" becomes the publishing point
                // "live/cam".
                if (!string.IsNullOrEmpty(publishingPoint) && publishingPoint.Length > 0 && publishingPoint[0] == '/')
                {
                    publishingPoint = publishingPoint.Substring(1);
                }

                this.clientSession = new RtspClientSink()
                {
                    PublishingPoint = publishingPoint,
                    ReceivedUri = msg.Uri.ToString(),
                    EndPoint = this.controlEndPoint
                };
                clientSession.UniqueId = UniqueId;

                // fire the event, give opportunity to client program to accept or refuse the connection
                if (PeerModeDetermined != null)
                {
                    PeerModeDetermined(this, this.clientSession);
                }

                // The force handlers are attached only on acceptance, and only once, because this
                // block runs only while no sink exists.
                if (this.clientSession.Accept)
                {
                    clientSession.ForceStart += new EventHandler(peer_ForceStart);
                    clientSession.ForceDisconnect += new EventHandler(peer_ForceDisconnect);
                    clientSession.Session = this;
                }
            }

            if (!this.clientSession.Accept)
            {
                sendResponse(this.transport, this.controlEndPoint, this.parser, msg, 403, "Forbidden");
                return;
            }

            DateTime lastModified = DateTime.MinValue;

            Log.DebugFormat(UniqueId, "Received DESCRIBE for {0}", msg.Uri.ToString());
            // The prepared response declares application/sdp content and keeps the request URI.
            // sendResponseDescribe takes over from here.
            RtspMessage outResponse = msg.GenerateResponse(mode == Mode.Server, 0, string.Empty);
            if (outResponse != null)
            {
                if (lastModified != DateTime.MinValue)
                {
                    outResponse.LastModified = new HttpDateTime(lastModified.Ticks);
                }
                outResponse.ContentType = "application";
                outResponse.ContentSubtype = "sdp";
                outResponse.Uri = msg.Uri;

                sendResponseDescribe(outResponse);
            }
            if (msg != null)
            {
                msg.Dispose();
                msg = null;
            }
        }
    }
}
