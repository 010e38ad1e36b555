/*
 * Builds and maintains the per-stream RTP state of an RTSP session, and sends the client-side RTSP
 * requests that drive it. Streams come from one of two places: a peer's SDP media descriptions
 * (the first createRtpStreams overload), or a local stream descriptor when the session serves
 * media (the second overload). updateRtpStreams later reconciles an existing list after the media
 * changes. All three fill the shared sdpStreams list, whose order defines stream positions, and
 * recompute currentBandwidth and maxRtcpBandwidth. Once streams exist, requestSetup sends SETUPs
 * one at a time, and the PLAY, RECORD and TEARDOWN requests follow; each request takes the next
 * sequenceNo as its CSeq and is stored in expectingResponse under it. processRtcpPacket updates
 * stream timing from sender reports and releases a stream's transport on BYE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VAST.Common;
using VAST.RTP;
using VAST.Transport;

namespace VAST.RTSP
{
    using StreamDescriptor = List<MediaType>;
    using StreamIndices = List<SortedList<long, long>>;

    internal partial class RtspSession : IDisposable
    {
        /// <summary>
        /// Turns the SDP media descriptions of a received message into RtpStream entries and
        /// collects the accepted media types into a descriptor. It returns without change unless
        /// the session is in the Describing state, and on success it moves the session to Describe.
        /// Client sessions carry each old stream's last received timestamp over, by position, into
        /// PrevStartTimestamp of the rebuilt stream.
        /// </summary>
        private void createRtpStreams(RtspMessage msg, List<SdpMediaDescriptor> sdps)
        {
            if (state != RtspSessionState.Describing)
            {
                Log.ErrorFormat(UniqueId, "Message type {0}, unexpected state {1}", msg.Type, state);
                return;
            }

            // Captured before cleanupRtpStreams runs; the list is indexed by old stream position
            // and is only read back where a new stream lands at the same position.
            var lastRxTimestamps = new List<long>();
            if (mode == Mode.Client)
            {
                foreach (var rtpStream in sdpStreams)
                {
                    lastRxTimestamps.Add(rtpStream.LastRecvTimestamp);
                }
            }
            cleanupRtpStreams();
            bool isOurSub = false;
            if (mode == Mode.Client)
            {
                // The first session id seen is kept; a later message never replaces an existing
                // one.
                if (string.IsNullOrEmpty(this.SessionId) && !string.IsNullOrEmpty(msg.SessionId))
                {
                    this.SessionId = msg.SessionId;
                }
                // A timeout of zero or less leaves the previous sessionTimeout in place.
                if (msg.SessionTimeout > 0)
                {
                    this.sessionTimeout = msg.SessionTimeout;
                }
                // The peer is marked when its Server header (client side) or User-Agent header
                // (publishing server side) contains a fixed marker string; its media types then
                // carry the TrustworthyPeer=1 metadata.
                if (!string.IsNullOrEmpty(msg.Server) && msg.Server.Contains("TordeNex RTSP"))
                {
                    isOurSub = true;
                }
            }
            else if (mode == Mode.Server && isPublishing)
            {
                // A publishing server takes the stream URI from the incoming message.
                uri = msg.Uri;
                if (!string.IsNullOrEmpty(msg.UserAgent) && msg.UserAgent.Contains("TordeNex RTSP"))
                {
                    isOurSub = true;
                }
            }

            currentBandwidth = 0;
            // i counts every SDP media line, skipped ones included, and appears only in logs;
            // stream positions come from sdpStreams.Count instead.
            int i = -1;
            var streamDescriptor = new StreamDescriptor();
            bool packetizersAreComplete = true;
            foreach (SdpMediaDescriptor sdp in sdps)
            {
                ++i;
                if (sdp.Payloads.Count == 0)
                {
                    Log.WarnFormat(UniqueId, "Stream {0} payloads count is 0", i);
                    // On the sending sides (publisher, or a server that is not publishing), a
                    // discarded placeholder keeps sdpStreams aligned with the SDP order. Client
                    // and publishing-server sessions skip the line entirely, so their later
                    // streams shift down one position.
                    if (mode == Mode.Publisher || (mode == Mode.Server && !isPublishing))
                    {
                        RtpStream rtpStream = new RtpStream(this, UniqueId);
                        rtpStream.Index = sdpStreams.Count;
                        rtpStream.Discard = true;
                        this.sdpStreams.Add(rtpStream);
                    }
                    continue;
                }
                if (string.IsNullOrEmpty(sdp.Control))
                {
                    Log.WarnFormat(UniqueId, "Stream {0} control length is 0", i);
                    // A null control becomes empty because requestSetup later calls StartsWith on
                    // it; an empty control still yields a stream.
                    if (sdp.Control == null)
                    {
                        sdp.Control = string.Empty;
                    }
                }
                var mediaType = sdp.ToMediaType();
                if (isOurSub)
                {
                    mediaType.Metadata.Add("TrustworthyPeer", "1");
                }
                // Pid records the stream's position in sdpStreams, which is where it is added
                // below.
                mediaType.Metadata.Add("Pid", sdpStreams.Count.ToString());
                // When overrideH264PacketizationMode is zero or more, the chosen payload's
                // packetization-mode parameter is replaced or added before the packetizer is
                // created, so the packetizer sees the forced mode. The payload chosen is the first
                // entry of PayloadPriority, or else the first key of Payloads; for example,
                // priority [97, 96] forces the mode on payload 97.
                if ((mediaType.CodecId == Codec.H264) && (overrideH264PacketizationMode >= 0) && (sdp.Payloads.Count > 0))
                {
                    int firstPriorityPayload = 0;
                    if (sdp.PayloadPriority.Count > 0)
                    {
                        firstPriorityPayload = sdp.PayloadPriority[0];
                    }
                    else if (sdp.Payloads.Count > 0)
                    {
                        firstPriorityPayload = sdp.Payloads.First().Key;
                    }
                    var payload = sdp.Payloads[firstPriorityPayload];
                    if (payload.CodecSpecific.ContainsKey("packetization-mode"))
                    {
                        payload.CodecSpecific["packetization-mode"] = overrideH264PacketizationMode.ToString();
                    }
                    else
                    {
                        payload.CodecSpecific.Add("packetization-mode", overrideH264PacketizationMode.ToString());
                    }
                }
                // A null packetizer means the codec can't be carried, and the line is then skipped
                // just like one without payloads.
                var packetizer = IRtpPacketizer.CreatePacketizer(UniqueId, sdpStreams.Count, mediaType, sdp);
                if (packetizer == null)
                {
                    Log.WarnFormat(UniqueId, "Stream {0}, {1} requires unsupported packetizer", i, mediaType.ToString());
                    if ((mode == Mode.Publisher) || (mode == Mode.Server && !isPublishing))
                    {
                        RtpStream rtpStream = new RtpStream(this, UniqueId);
                        rtpStream.Index = sdpStreams.Count;
                        rtpStream.Discard = true;
                        this.sdpStreams.Add(rtpStream);
                    }
                    continue;
                }
                // In Rtp mode, output timestamps use the media's own clock and start from zero
                // whatever the first RTP timestamp is. In Ntp mode the start is ignored too;
                // processRtcpPacket later sets it from RTCP sender reports.
                if (timestampMode == TimestampMode.Rtp)
                {
                    packetizer.OutputTimescale = mediaType.Timescale;
                    packetizer.IgnoreStartTimestamp = true;      // First RTP timestamp may be non-zero
                    packetizer.StartTimestamp = 0;
                }
                else if (timestampMode == TimestampMode.Ntp)
                {
                    packetizer.IgnoreStartTimestamp = true;
                }

                // A single packetizer whose media type is not complete holds back the reporting of
                // the whole descriptor below.
                packetizersAreComplete &= packetizer.IsMediaTypeComplete;

                var rtpStreamFinal = new RtpStream(this, UniqueId);
                // Index is the position among accepted media types, which differs from the
                // sdpStreams position when discarded placeholders come before it.
                rtpStreamFinal.Index = streamDescriptor.Count;
                rtpStreamFinal.Packetizer = packetizer;
                // Only an address whose first byte is 224 to 239, the IPv4 multicast range, sets
                // MulticastAddress. An address that fails to parse is ignored, and the stream
                // stays unicast.
                if (!string.IsNullOrEmpty(sdp.ConnectionAddress))
                {
                    try
                    {
                        IPAddress addr = IPAddress.Parse(sdp.ConnectionAddress);
                        byte[] bytes = addr.GetAddressBytes();
                        if ((bytes[0] >= 224) && (bytes[0] <= 239))
                        {
                            rtpStreamFinal.MulticastAddress = addr;
                        }
                    }
                    catch
                    { }
                }
                // The anti-burst delay is 10 ms for audio, 8 ms for video without a frame rate,
                // and otherwise half a frame period in integer milliseconds. For example, 25/1 fps
                // gives 1000*1/25/2 = 20 ms, and 30000/1001 fps gives 1001000/30000 = 33, then 16
                // ms.
                if (mediaType.ContentType == ContentType.Audio)
                {
                    rtpStreamFinal.AntiBurstDelayMs = 10;
                }
                else if (mediaType.Framerate.IsNull())
                {
                    rtpStreamFinal.AntiBurstDelayMs = 8;
                }
                else
                {
                    rtpStreamFinal.AntiBurstDelayMs = 1000L * mediaType.Framerate.Den / mediaType.Framerate.Num / 2;
                }
                this.sdpStreams.Add(rtpStreamFinal);
                // The previous start timestamp is restored only if an old stream existed at this
                // same sdpStreams position.
                if (lastRxTimestamps.Count >= sdpStreams.Count)
                {
                    rtpStreamFinal.PrevStartTimestamp = lastRxTimestamps[sdpStreams.Count - 1];
                }
                this.currentBandwidth += mediaType.Bitrate;
                // The reported media type takes the packetizer's output timescale, which in Rtp
                // mode is the media timescale set above.
                mediaType.Timescale = packetizer.OutputTimescale;
                streamDescriptor.Add(mediaType);
                Log.DebugFormat(UniqueId, "Stream {0}, {1} added", i, mediaType.ToString());
            }

            // currentBandwidth is the sum of the media Bitrate values. Dividing by 8 and then by
            // 20 gives 5% in bytes; for example, 2,000,000 gives 12,500. With no bitrate
            // information the cap falls back to 10240.
            maxRtcpBandwidth = currentBandwidth / 8.0 / 20; // RTCP should take 5% of media bandwidth
            if (maxRtcpBandwidth == 0)
            {
                maxRtcpBandwidth = 10240;
            }

            // Only client sessions and publishing servers report their streams, and only when
            // every packetizer is complete; otherwise streamDescriptorReported stays unchanged.
            // With no publisherSession, the NewStreams event carries the descriptor. With one, the
            // streams are handed over directly, with OnNewStream called for each in index order
            // and then OnStart.
            if (packetizersAreComplete)
            {
                if ((mode == Mode.Client) || (mode == Mode.Server && this.isPublishing))
                {
                    if (publisherSession == null)
                    {
                        NewStreams?.Invoke(this, streamDescriptor);
                    }
                    else
                    {
                        publisherSession.Streams = streamDescriptor;
                        for (int p = 0; p < streamDescriptor.Count; p++)
                        {
                            publisherSession.OnNewStream(p, streamDescriptor[p]);
                        }
                        publisherSession.OnStart();
                    }
                    this.streamDescriptorReported = true;
                }
            }

            State = RtspSessionState.Describe;
        }

        /// <summary>
        /// Builds streams for a server that serves media to a player, from a local descriptor
        /// rather than a peer's SDP. It has the same Describing-state precondition and Describe end
        /// state as the other overload, and it rejects any other mode, and a publishing server,
        /// with an error. Each media type gets an SDP description generated here, and its RTP clock
        /// is set in place on the caller's MediaType objects.
        /// </summary>
        private void createRtpStreams(StreamDescriptor streamDescriptor, StreamIndices streamIndices)
        {
            if (state != RtspSessionState.Describing)
            {
                Log.ErrorFormat(UniqueId, "Unexpected state {0}", state);
                return;
            }
            if ((mode != Mode.Server) || isPublishing)
            {
                Log.ErrorFormat(UniqueId, "Unexpected mode {0}, publishing {1}", mode, isPublishing ? 1 : 0);
                return;
            }
            cleanupRtpStreams();

            int i = -1;
            // Dynamic RTP payload types start at 96. The base moves up by one only when a stream's
            // SDP actually took it, so two dynamic streams get 96 and 97, while a stream with a
            // static type leaves the base unchanged.
            int payloadTypeBase = 96;
            currentBandwidth = 0;
            int j = -1;
            foreach (var mediaType in streamDescriptor)
            {
                ++i;
                ++j;
                // RTP clocks: audio runs at its sample rate, video at 90 kHz and binary data at 1
                // kHz; other content types keep their existing timescale.
                if (mediaType.ContentType == ContentType.Audio)
                {
                    mediaType.Timescale = new Rational(1, mediaType.SampleRate);
                }
                else if (mediaType.ContentType == ContentType.Video)
                {
                    mediaType.Timescale = new Rational(1, 90000);
                }
                else if (mediaType.ContentType == ContentType.Binary)
                {
                    mediaType.Timescale = new Rational(1, 1000);
                }
                var sdp = new SdpMediaDescriptor(mediaType, sdpStreams.Count, payloadTypeBase);
                // With outputRtspWrapTs set, every stream's control is left empty.
                if (outputRtspWrapTs)
                {
                    sdp.Control = "";
                }
                var transcodedMediaType = sdp.ToMediaType();
                var packetizer = IRtpPacketizer.CreatePacketizer(UniqueId, sdpStreams.Count, transcodedMediaType, sdp);
                if (packetizer == null)
                {
                    Log.WarnFormat(UniqueId, "Stream {0}, content {1}, codec {2} requires unsupported packetizer", i, mediaType.ContentType, mediaType.CodecId);
                    // Given the mode check at the top, this condition always holds here, so an
                    // unsupported codec always leaves a discarded placeholder and later streams
                    // keep their positions.
                    if ((mode == Mode.Publisher) || (mode == Mode.Server && !isPublishing))
                    {
                        RtpStream rtpStream = new RtpStream(this, UniqueId);
                        rtpStream.Index = sdpStreams.Count;
                        rtpStream.Discard = true;
                        this.sdpStreams.Add(rtpStream);
                    }
                    continue;
                }
                if (sdp.PayloadPriority.Count > 0)
                {
                    if (sdp.PayloadPriority[0] == payloadTypeBase)
                    {
                        payloadTypeBase++;
                    }
                }
                var rtpStreamFinal = new RtpStream(this, UniqueId);
                rtpStreamFinal.Index = sdpStreams.Count;
                rtpStreamFinal.Packetizer = packetizer;
                // When streamIndices is given, it is indexed like streamDescriptor, with j
                // counting every entry including skipped ones. If duration is still zero, it is
                // taken from the last value of the first non-empty index list.
                if (streamIndices != null)
                {
                    rtpStreamFinal.Indices = streamIndices[j];
                    if ((duration == 0) && (rtpStreamFinal.Indices.Count > 0))
                    {
                        duration = rtpStreamFinal.Indices.Last().Value;
                    }
                }
                if (mediaType.ContentType == ContentType.Audio)
                {
                    rtpStreamFinal.AntiBurstDelayMs = 10;
                }
                else if (mediaType.Framerate.IsNull())
                {
                    rtpStreamFinal.AntiBurstDelayMs = 8;
                }
                else
                {
                    rtpStreamFinal.AntiBurstDelayMs = 1000L * mediaType.Framerate.Den / mediaType.Framerate.Num / 2;
                }
                this.sdpStreams.Add(rtpStreamFinal);
                this.currentBandwidth += mediaType.Bitrate;
            }
            // In wrap mode, the first stream's packetizer media type carries the total bitrate of
            // all streams.
            if (outputRtspWrapTs && sdpStreams.Count > 0)
            {
                sdpStreams[0].Packetizer.MediaType.Bitrate = currentBandwidth;
            }

            // Same 5% rule and 10240 fallback as the SDP overload.
            maxRtcpBandwidth = currentBandwidth / 8.0 / 20; // RTCP should take 5% of media bandwidth
            if (maxRtcpBandwidth == 0)
            {
                maxRtcpBandwidth = 10240;
            }

            State = RtspSessionState.Describe;
        }

        /// <summary>
        /// Reconciles sdpStreams with a changed local descriptor for publisher and non-publishing
        /// server sessions, keeping existing transports, SSRCs and timestamps where it can; client
        /// and publishing-server sessions are rejected. It throws when a media type can no longer
        /// be packetized, so the caller must recreate the session instead. It ends by calling
        /// requestAnnounce(false) after every stream has been rebuilt.
        /// </summary>
        private void updateRtpStreams(StreamDescriptor streamDescriptor)
        {
            if (mode == Mode.Server && isPublishing || mode == Mode.Client)
            {
                Log.ErrorFormat(UniqueId, "Unexpected mode {0}, publishing {1}", mode, isPublishing ? 1 : 0);
                return;
            }
            // In wrap mode slot 0 is reserved and the media streams occupy positions 1 to n, so
            // n+1 slots are needed; for example, 2 media types need 3.
            int requiredSdpStreamsCount = streamDescriptor.Count;
            if (outputRtspWrapTs)
            {
                requiredSdpStreamsCount += 1;
            }
            // Surplus streams are removed from the end of the list. Those with a transport are
            // disconnected, and their SSRC and port entries are released before the stream is
            // disposed.
            if (requiredSdpStreamsCount < sdpStreams.Count)
            {
                while (requiredSdpStreamsCount < sdpStreams.Count)
                {
                    var rtpStream = sdpStreams[sdpStreams.Count - 1];
                    if (rtpStream.RtpEndPoint != null)
                    {
                        this.transport.Disconnect(rtpStream.RtpEndPoint);
                        this.transport.Disconnect(rtpStream.RtcpEndPoint);
                        this.activeStreams.Remove(rtpStream.OurSsrc);
                        this.rtpPorts.Remove(rtpStream.RtpPort);
                        this.rtcpPorts.Remove(rtpStream.RtcpPort);
                    }
                    sdpStreams.RemoveAt(sdpStreams.Count - 1);
                    rtpStream.Dispose();
                }
            }
            int payloadTypeBase = 96;
            currentBandwidth = 0;
            int streamStartId = outputRtspWrapTs ? 1 : 0;
            for (int i = 0; i < streamDescriptor.Count; ++i)
            {
                RtpStream oldRtpStream = null;
                if (i + streamStartId < sdpStreams.Count)
                {
                    oldRtpStream = sdpStreams[i + streamStartId];
                }
                // Cloned so that the timescale and codec data conversions below leave the caller's
                // descriptor untouched.
                var mediaType = streamDescriptor[i].Clone();
                if (mediaType.ContentType == ContentType.Audio)
                {
                    mediaType.Timescale = new Rational(1, mediaType.SampleRate);
                }
                else if (mediaType.ContentType == ContentType.Video)
                {
                    mediaType.Timescale = new Rational(1, 90000);
                }
                else if (mediaType.ContentType == ContentType.Binary)
                {
                    mediaType.Timescale = new Rational(1, 1000);
                }

                // H.264 and H.265 codec private data go through the codec configuration parsers
                // before the SDP is generated from the media type.
                if (mediaType.CodecId == Codec.H264)
                {
                    Codecs.H264.ConfigurationParser.ConvertCodecPrivateDataToAvc(mediaType);
                }
                else if (mediaType.CodecId == Codec.H265)
                {
                    Codecs.H265.ConfigurationParser.ConvertCodecPrivateDataToHevc(mediaType);
                }

                var sdp = new SdpMediaDescriptor(mediaType, i + streamStartId, payloadTypeBase);
                if (outputRtspWrapTs)
                {
                    sdp.Control = "";
                }

                // Publisher streams get the control streamId=i, counting from zero without the
                // wrap offset; this overrides the empty control set in wrap mode.
                if (mode == Mode.Publisher)
                {
                    sdp.Control = string.Format("streamId={0}", i);
                }
                // Later comparisons and the packetizer use the media type as re-derived from the
                // generated SDP.
                mediaType = sdp.ToMediaType();

                // Any unsupported type aborts the whole update with an exception.
                bool isPacketizerSupported = IRtpPacketizer.IsPacketizerSupported(mediaType);
                if (!isPacketizerSupported)
                {
                    Log.ErrorFormat(UniqueId, "Stream {0} has unsupported packetizer, dropping session...", i + streamStartId);
                    throw new Exception("Session must be re-created due to media type change");
                }

                // A new packetizer is built when this slot has no stream or no packetizer, or when
                // the RtpPacketizerType metadata differs. Otherwise the existing packetizer is
                // kept and only its media type and SDP are swapped.
                if (oldRtpStream == null || oldRtpStream.Packetizer == null || mediaType.Metadata["RtpPacketizerType"] != oldRtpStream.Packetizer.MediaType.Metadata["RtpPacketizerType"])
                {
                    var packetizer = IRtpPacketizer.CreatePacketizer(UniqueId, sdpStreams.Count, mediaType, sdp);
                    if (packetizer == null)
                    {
                        Log.ErrorFormat(UniqueId, "Stream {0} failed to re-create packetizer, dropping session...", i + streamStartId);
                        throw new Exception("Session must be re-created due to media type change");
                    }
                    // A descriptor longer than sdpStreams grows the list, and the new stream's
                    // delay follows the same 10 ms, 8 ms or half-frame rule used at creation.
                    if (oldRtpStream == null)
                    {
                        oldRtpStream = new RtpStream(this, UniqueId);
                        oldRtpStream.Index = sdpStreams.Count;
                        if (mediaType.ContentType == ContentType.Audio)
                        {
                            oldRtpStream.AntiBurstDelayMs = 10;
                        }
                        else if (mediaType.Framerate.IsNull())
                        {
                            oldRtpStream.AntiBurstDelayMs = 8;
                        }
                        else
                        {
                            oldRtpStream.AntiBurstDelayMs = 1000L * mediaType.Framerate.Den / mediaType.Framerate.Num / 2;
                        }
                        this.sdpStreams.Add(oldRtpStream);
                    }
                    // The new packetizer continues from the old stream's start timestamp and SSRC,
                    // so the RTP stream keeps its identity across the change. The old packetizer
                    // is disposed only after these values have been copied.
                    packetizer.StartSequenceNo = packetizer.SequenceNo + 1;
                    packetizer.StartTimestamp = oldRtpStream.StartTimestamp;
                    packetizer.Ssrc = oldRtpStream.OurSsrc;
                    if (oldRtpStream.Packetizer != null) oldRtpStream.Packetizer.Dispose();
                    oldRtpStream.Packetizer = packetizer;
                    Log.DebugFormat(UniqueId, "Stream {0} packetizer (re)created", i + streamStartId);
                }
                else
                {
                    oldRtpStream.Packetizer.MediaType = mediaType;
                    oldRtpStream.Packetizer.Sdp = sdp;
                }
                // The next stream's base follows this stream's main payload when that payload is
                // dynamic; for example, 97 makes the next base 98. Static payload types below 96
                // leave the base unchanged.
                if ((oldRtpStream.Packetizer != null) && (oldRtpStream.Packetizer.Sdp.MainPayload >= 96))
                {
                    payloadTypeBase = oldRtpStream.Packetizer.Sdp.MainPayload + 1;
                }
                this.currentBandwidth += mediaType.Bitrate;
            }
            // At 10240 or below the previous maxRtcpBandwidth is kept; unlike at creation, there
            // is no fallback value.
            if (currentBandwidth > 10240)
            {
                maxRtcpBandwidth = currentBandwidth / 8.0 / 20; // RTCP should take 5% of media bandwidth
            }

            requestAnnounce(false);
        }

        /// <summary>
        /// Applies one received RTCP packet to its stream. It returns false only for BYE, after
        /// which the stream has no transport; every other packet type returns true, and only sender
        /// reports change state.
        /// </summary>
        private bool processRtcpPacket(RtpStream rtpStream, RtcpPacket rtcpPacket)
        {
            bool result = true;
            switch (rtcpPacket.PacketType)
            {
                case RtcpPacketType.RtcpPacketTypeSR:
                    {
                        RtcpPacketSR rtcpPacketSR = (RtcpPacketSR)rtcpPacket;
                        rtpStream.LastSrNtp = rtcpPacketSR.NtpTimestamp;
                        rtpStream.LastSrNtpReceived = DateTime.UtcNow.Ticks;
                        // The SR's NTP time becomes the stream's base on the first SR (while the
                        // base is still long.MinValue) and, in Ntp mode, on every SR. Each rebase
                        // also resets wrap-around counting and the last received RTP timestamp.
                        if ((rtpStream.NtpTimestampBase == long.MinValue) || (timestampMode == TimestampMode.Ntp))
                        {
                            // The NTP timestamp is 32.32 fixed point: whole seconds since the NTP
                            // epoch built below in the high half, and the fraction of a second in
                            // the low half.
                            UInt32 seconds = (UInt32)((rtpStream.LastSrNtp >> 32) & UInt32.MaxValue);
                            UInt32 fraction = (UInt32)(rtpStream.LastSrNtp & UInt32.MaxValue);
                            var dt = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                            dt = dt.AddSeconds(seconds);
                            // The fraction scales to 100 ns ticks as fraction * 10^7 / 2^32; for
                            // example, 0x80000000 gives 5,000,000 ticks, half a second. The
                            // product fits in UInt64 because the two factors fit in 32 and 24
                            // bits.
                            var ntpDateTimeStart = dt.AddTicks((UInt32)((fraction * (UInt64)10000000) / ((UInt64)1 << 32)));
                            rtpStream.NtpTimestampBase = ntpDateTimeStart.Ticks;
                            rtpStream.TimestampWrapAroundCount = 0;
                            rtpStream.LastRecvTimestamp = 0;
                            // In Ntp mode, the packetizer's start is tied to the RTP timestamp
                            // that the SR pairs with this NTP time. The debug line is written only
                            // when no start had been set before.
                            if ((rtpStream.Packetizer != null) && (timestampMode == TimestampMode.Ntp))
                            {
                                if (rtpStream.Packetizer.StartTimestamp == long.MinValue)
                                {
                                    Log.DebugFormat(UniqueId, "Stream {0:X} NTP timestamp base {1:HH:mm:ss.fff} SR timestamp {2}",
                                        rtpStream.Ssrc, ntpDateTimeStart, rtcpPacketSR.RtpTimestamp);
                                }
                                rtpStream.Packetizer.StartTimestamp = rtcpPacketSR.RtpTimestamp;
                            }
                        }
                    }
                    break;
                case RtcpPacketType.RtcpPacketTypeBYE:
                    // BYE releases the stream's endpoints, its SSRC entry and its port entries,
                    // then zeroes them, so the stream has no transport afterwards.
                    Log.DebugFormat(UniqueId, "Stream {0:X} received BYE, dropping transport", rtpStream.Ssrc);
                    transport.Disconnect(rtpStream.RtpEndPoint);
                    transport.Disconnect(rtpStream.RtcpEndPoint);
                    activeStreams.Remove(rtpStream.OurSsrc);
                    rtpPorts.Remove(rtpStream.RtpPort);
                    rtcpPorts.Remove(rtpStream.RtcpPort);
                    rtpStream.RtpEndPoint = null;
                    rtpStream.RtcpEndPoint = null;
                    rtpStream.RtpPort = 0;
                    rtpStream.RtcpPort = 0;
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends a SETUP for the first stream that is usable (not discarded and with a packetizer)
        /// and not yet set up (no SetupCSeq and no SSRC), then returns. The SetupCSeq it records
        /// excludes that stream from later calls, and the method does nothing when no stream
        /// qualifies.
        /// </summary>
        private void requestSetup()
        {
            // setupRetryNo selects the transport: 0 is UDP, 1 is interleaved TCP, and anything
            // else throws below. A negative value starts at 0, or at 1 when TCP is forced. On
            // later calls, a forced transport that doesn't match the current value moves it to 2,
            // so forced UDP with setupRetryNo 1 ends in the exception rather than falling back;
            // with no forced type, the value is left as it is.
            if (setupRetryNo < 0)
            {
                switch (forceRtpTransportType)
                {
                    case RtpTransportType.Unknown:
                    case RtpTransportType.Udp:
                        setupRetryNo = 0;
                        break;
                    case RtpTransportType.Tcp:
                        setupRetryNo = 1;
                        break;
                }
            }
            else
            {
                switch (forceRtpTransportType)
                {
                    case RtpTransportType.Udp:
                        if (setupRetryNo != 0)
                        {
                            setupRetryNo = 2;
                        }
                        break;
                    case RtpTransportType.Tcp:
                        if (setupRetryNo != 1)
                        {
                            setupRetryNo = 2;
                        }
                        break;
                }
            }

            foreach (var rtpStream in sdpStreams)
            {
                if (!rtpStream.Discard && rtpStream.Packetizer != null && rtpStream.SetupCSeq == 0 && rtpStream.Ssrc == 0)
                {
                    List<int> ports = new List<int>();
                    List<int> interleaved = new List<int>();
                    switch (setupRetryNo)
                    {
                        case 0:
                            rtpTransportType = RtpTransportType.Udp;
                            // Multicast is requested when the SDP gave a multicast connection
                            // address. The port pair sent is the RtpPort and RtcpPort read after
                            // createRtpTransport.
                            rtpTransportCast = rtpStream.MulticastAddress == null ? RtspTransportCast.Unicast : RtspTransportCast.Multicast;
                            createRtpTransport(rtpStream, 0);
                            ports.Add(rtpStream.RtpPort);
                            ports.Add(rtpStream.RtcpPort);
                            Log.InfoFormat(UniqueId, "Stream {0}, requesting {1} UDP transport, client ports {2}-{3}", rtpStream.Index, rtpTransportCast.ToString().ToLower(), rtpStream.RtpPort, rtpStream.RtcpPort);
                            break;
                        case 1:
                            // Switching to TCP first drops any UDP endpoints left from an earlier
                            // attempt. A multicast stream can't be carried interleaved, so it
                            // throws.
                            if (rtpStream.RtpEndPoint != null)
                            {
                                transport.Disconnect(rtpStream.RtpEndPoint);
                            }
                            if (rtpStream.RtcpEndPoint != null)
                            {
                                transport.Disconnect(rtpStream.RtcpEndPoint);
                            }
                            if (rtpStream.MulticastAddress != null)
                            {
                                Log.ErrorFormat(UniqueId, "No compatible RTP transport");
                                throw new Exception("No compatible RTP transport");
                            }
                            rtpTransportType = RtpTransportType.TcpInterleaved;
                            rtpTransportCast = RtspTransportCast.Unicast;
                            // Both channels use the RTSP control connection. Channel numbers come
                            // from a session-wide counter, two per stream; for example, 0-1 for
                            // the first stream and 2-3 for the second.
                            rtpStream.RtpEndPoint = this.controlEndPoint;
                            rtpStream.RtpPort = interleavedChannelCounter++;
                            interleaved.Add(rtpStream.RtpPort);
                            rtpStream.RtcpEndPoint = this.controlEndPoint;
                            rtpStream.RtcpPort = interleavedChannelCounter++;
                            interleaved.Add(rtpStream.RtcpPort);
                            Log.InfoFormat(UniqueId, "Stream {0}, requesting interleaved TCP transport, interleave channels {1}-{2}", rtpStream.Index, rtpStream.RtpPort, rtpStream.RtcpPort);
                            break;
                        default:
                            Log.ErrorFormat(UniqueId, "No compatible RTP transport");
                            throw new Exception("No compatible RTP transport");
                    }
                    // SetupCSeq is recorded before sequenceNo is incremented, so it equals
                    // req.CSeq.
                    rtpStream.SetupCSeq = this.sequenceNo;
                    var req = new RtspMessage(RtspMessageType.RequestSetup);
                    req.CSeq = this.sequenceNo++;
                    req.SessionId = this.SessionId;
                    req.UserAgent = RtspGlobal.LibraryName;
                    Uri setupReqUri = null;
                    string control = rtpStream.Packetizer.Sdp.Control;
                    if (control.StartsWith("rtsp") || control.StartsWith("rtspu"))
                    {
                        setupReqUri = new Uri(control);
                    }
                    else     //append stream control to session uri
                    {
                        var uriString = uri.ToStringWithoutCredentials();
                        int queryCharPos = uriString.IndexOf('?');
                        if (control.StartsWith("/"))
                        {
                            int absPathPos = uriString.IndexOf(uri.AbsolutePath, uriString.IndexOf("//") + 2);
                            if (queryCharPos < 0)
                            {
                                uriString = uriString.Substring(0, absPathPos) + control;
                            }
                            else
                            {
                                uriString = uriString.Substring(0, absPathPos) + control + uriString.Substring(queryCharPos);
                            }
                            
                        }
                        else
                        {
                            if (queryCharPos < 0)
                            {
                                uriString = uriString + "/" + control;
                            }
                            else
                            {
                                uriString = uriString.Substring(0, queryCharPos) + "/" + control + uriString.Substring(queryCharPos);
                            }
                        }
                        setupReqUri = new Uri(uriString);
                    }
                    req.Uri = setupReqUri;
                    // The stream keeps the resolved URI for later per-stream PLAY, RECORD and
                    // TEARDOWN requests.
                    rtpStream.Uri = setupReqUri.ToString();
                    if (this.auth != null)
                    {
                        req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                    }
                    req.Transports = new RtspHeaderTransportList();
                    var transportHeader = new RtspHeaderTransport();
                    req.Transports.List.Add(transportHeader);
                    // A multicast request puts the port pair in Ports, and a unicast one puts it
                    // in ClientPorts; the interleaved list is filled only in the TCP case.
                    // Publisher sessions add mode=record.
                    transportHeader.LowerTransport = (rtpTransportType == RtpTransportType.Udp) ? "UDP" : "TCP";
                    transportHeader.Cast = rtpTransportCast;
                    transportHeader.Interleaved = interleaved;
                    if (rtpTransportCast == RtspTransportCast.Multicast)
                    {
                        transportHeader.Ports = ports;
                    }
                    else
                    {
                        transportHeader.ClientPorts = ports;
                    }
                    if (mode == Mode.Publisher)
                    {
                        transportHeader.Mode = "record";
                    }
                    // Each request is stored under its CSeq so that its response can be matched;
                    // every request below follows the same pattern.
                    expectingResponse.Add(req.CSeq, req);
                    parser.Encode(req);
                    return;
                }
            }
        }

        /// <summary>
        /// Clears allowSetup, then sends one PLAY for the whole session URI, or with aggregate set
        /// to false, one PLAY per active stream using the URI saved at SETUP. Every PLAY asks for a
        /// range starting at 0.
        /// </summary>
        private void requestPlay(bool aggregate = true)
        {
            allowSetup = false;
            if (aggregate)
            {
                var req = new RtspMessage(RtspMessageType.RequestPlay);
                req.CSeq = this.sequenceNo++;
                req.SessionId = this.SessionId;
                req.UserAgent = RtspGlobal.LibraryName;
                req.Range = new RtspHeaderRange();
                req.Range.From = 0;
                Uri requestUri = uri.RemoveCredentials();
                req.Uri = requestUri;
                if (this.auth != null)
                {
                    req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                }
                expectingResponse.Add(req.CSeq, req);
                parser.Encode(req);
            }
            else
            {
                foreach (var rtpStream in activeStreams.Values)
                {
                    var req = new RtspMessage(RtspMessageType.RequestPlay);
                    req.Uri = new Uri(rtpStream.Uri);
                    req.CSeq = this.sequenceNo++;
                    req.SessionId = this.SessionId;
                    req.UserAgent = RtspGlobal.LibraryName;
                    req.Range = new RtspHeaderRange();
                    req.Range.From = 0;
                    if (this.auth != null)
                    {
                        req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                    }
                    expectingResponse.Add(req.CSeq, req);
                    parser.Encode(req);
                }
            }
        }

        /// <summary>
        /// Does nothing when the peer didn't list PAUSE; otherwise it only clears allowSetup, and
        /// the aggregate flag is not used.
        /// </summary>
        private void requestPause(bool aggregate = true)
        {
            if (!supportedMethods.Contains("PAUSE"))
            {
                return;
            }
            allowSetup = false;
        }

        /// <summary>
        /// Same flow as requestPlay but with RECORD requests: either one for the session URI or one
        /// per active stream, each ranged from 0.
        /// </summary>
        private void requestRecord(bool aggregate = true)
        {
            allowSetup = false;
            if (aggregate)
            {
                var req = new RtspMessage(RtspMessageType.RequestRecord);
                req.CSeq = this.sequenceNo++;
                req.SessionId = this.SessionId;
                req.UserAgent = RtspGlobal.LibraryName;
                req.Range = new RtspHeaderRange();
                req.Range.From = 0;
                Uri requestUri = uri.RemoveCredentials();
                req.Uri = requestUri;
                if (this.auth != null)
                {
                    req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                }
                expectingResponse.Add(req.CSeq, req);
                parser.Encode(req);
            }
            else
            {
                foreach (var rtpStream in activeStreams.Values)
                {
                    var req = new RtspMessage(RtspMessageType.RequestRecord);
                    req.Uri = new Uri(rtpStream.Uri);
                    req.CSeq = this.sequenceNo++;
                    req.SessionId = this.SessionId;
                    req.UserAgent = RtspGlobal.LibraryName;
                    req.Range = new RtspHeaderRange();
                    req.Range.From = 0;
                    if (this.auth != null)
                    {
                        req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                    }
                    expectingResponse.Add(req.CSeq, req);
                    parser.Encode(req);
                }
            }
        }

        /// <summary>
        /// Calls sendRtcp with true on every active stream before anything else, even when the
        /// session then expires without a request. A peer that didn't list TEARDOWN gets no
        /// request, and the session goes straight to Expired.
        /// </summary>
        private void requestTeardown(bool aggregate = true)
        {
            foreach (var rtpStream in activeStreams.Values)
            {
                sendRtcp(rtpStream, true);
            }
            if (!this.supportedMethods.Contains("TEARDOWN"))
            {
                this.State = RtspSessionState.Expired;
                return;
            }
            if (aggregate)
            {
                var req = new RtspMessage(RtspMessageType.RequestTeardown);
                req.CSeq = this.sequenceNo++;
                req.SessionId = this.SessionId;
                req.UserAgent = RtspGlobal.LibraryName;
                string uriString = uri.ToStringWithoutCredentials();
                int queryCharPos = uriString.IndexOf('?');
                if (queryCharPos < 0)
                {
                    uriString = uriString + "/";
                }
                else
                {
                    uriString = uriString.Substring(0, queryCharPos) + "/" + uriString.Substring(queryCharPos);
                }
                req.Uri = new Uri(uriString);
                if (this.auth != null)
                {
                    req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                }
                expectingResponse.Add(req.CSeq, req);
                parser.Encode(req);
                Log.DebugFormat(UniqueId, "Requested aggregate TEARDOWN {0}", uriString);
            }
            else
            {
                // A per-stream teardown uses each stream's URI saved at SETUP.
                foreach (var rtpStream in activeStreams.Values)
                {
                    var req = new RtspMessage(RtspMessageType.RequestTeardown);
                    req.Uri = new Uri(rtpStream.Uri);
                    req.CSeq = this.sequenceNo++;
                    req.SessionId = this.SessionId;
                    req.UserAgent = RtspGlobal.LibraryName;
                    if (this.auth != null)
                    {
                        req.Authorization = auth.GetClientHeader(req.Method, req.Uri.ToStringWithoutCredentials());
                    }
                    expectingResponse.Add(req.CSeq, req);
                    parser.Encode(req);
                    Log.DebugFormat(UniqueId, "requestTeardown: requested stream TEARDOWN {0}", req.Uri.ToString());
                }
            }
        }
    }
}
