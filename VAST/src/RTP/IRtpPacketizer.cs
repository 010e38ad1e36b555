/*
 * Converts one RTP stream between RTP packets and media samples, keeping its clock and statistics
 * state. CreatePacketizer builds the H.264 packetizer, the only codec IsPacketizerSupported
 * accepts. The base Decode only measures bitrate and frame interval and returns null. The base
 * Encode fixes StartTimestamp, SequenceNo and the RTP Timestamp, and the protected helpers serve
 * derived classes. Encoded packets wait in outputQueue until GetEncodedPacket takes them, and
 * Dispose runs close once to release the held buffers and the Encrypter.
 */
using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.Media;

namespace VAST.RTP
{
    /// <summary>
    /// Base of the RTP payload packetizers: one per stream, turning RTP packets into media samples
    /// (Decode) and samples into RTP packets (Encode). It keeps the RTP clock: sample timestamps
    /// are in OutputTimescale, RTP timestamps in the payload clock (MediaType.Timescale), counted
    /// from StartTimestamp; a StartTimestamp of long.MinValue is taken from the first packet.
    /// </summary>
    internal abstract class IRtpPacketizer : IDisposable
    {
        /// <summary>
        /// One second in sample duration units (100 ns).
        /// </summary>
        protected static readonly long BitrateCalculationInterval = 10000000;

        protected int streamIndex;
        protected int payloadType;
        protected bool mediaTypeComplete = true;
        protected bool mediaTypeDirty = false;
        protected bool bitrateCalculationActive = false;
        protected bool aligning = false;
        protected bool discontinuity = false;
        protected bool errorSinceLastKeyframe = false;
        protected bool cleanPointReceived = false;
        protected PacketBuffer assemblingPacket;
        protected RtpPacket encodeRtpPacket = new RtpPacket();
        protected Queue<PacketBuffer> outputQueue = new Queue<PacketBuffer>();
        /// <summary>
        /// Total ActualSize of the packets in outputQueue; GetEncodedPacket subtracts each packet
        /// it hands out and Flush resets it to zero.
        /// </summary>
        protected long outputQueueSize = 0;

        /// <summary>
        /// Bitrate window: RTP timestamp of its first packet and the payload bytes counted since;
        /// long.MinValue means no packet yet.
        /// </summary>
        private long bitrateStartTimestamp = long.MinValue;
        private long bitrateBytes = 0;
        /// <summary>
        /// RTP timestamp of the last marker packet and the shortest gap between marker packets so
        /// far, in RTP ticks; 0 means no gap measured.
        /// </summary>
        private long lastFrameTimestamp = long.MinValue;
        private long frameInterval = 0;
        /// <summary>
        /// State of calculateTimestamps: the last RTP timestamp seen and how often the 32-bit RTP
        /// clock has wrapped.
        /// </summary>
        private long lastTimestamp = long.MinValue;
        private long wrapAroundCount = 0;
        private bool disposed = false;

        /// <summary>
        /// StartTimestamp long.MinValue and SequenceNo -1 mean not yet known, to be filled by the
        /// first decoded frame or Encode; the assembling buffer locked here is released in close.
        /// </summary>
        protected IRtpPacketizer(int streamIndex, MediaType mediaType, SdpMediaDescriptor sdp, byte[] decryptionKey = null)
        {
            this.streamIndex = streamIndex;
            MediaType = mediaType;
            Sdp = sdp;
            payloadType = sdp.MainPayload;
            OutputTimescale = MediaType.InternalTimescale;
            StartTimestamp = long.MinValue;
            SequenceNo = -1;
            if (decryptionKey != null)
            {
                Encrypter = new Encrypter(decryptionKey);
            }
            assemblingPacket = MediaGlobal.LockBuffer(RtspGlobalPacketSize);
        }

        #region Factory

        public static bool IsPacketizerSupported(MediaType mediaType)
        {
            return mediaType != null && mediaType.CodecId == Codec.H264;
        }

        /// <summary>
        /// Returns the packetizer for the stream's codec, or null if there is none.
        /// </summary>
        public static IRtpPacketizer CreatePacketizer(Guid uniqueId, int streamIndex, MediaType mediaType, SdpMediaDescriptor sdp)
        {
            if (!IsPacketizerSupported(mediaType))
            {
                return null;
            }
            // A constructor failure is logged and becomes null, so callers see it like an
            // unsupported codec.
            try
            {
                var packetizer = new RtpH264Packetizer(streamIndex, mediaType, sdp);
                packetizer.UniqueId = uniqueId;
                return packetizer;
            }
            catch (Exception e)
            {
                Log.WarnFormat(uniqueId, "Packetizer for {0} not created: {1}", mediaType, e.Message);
                return null;
            }
        }

        #endregion

        #region Properties

        public Guid UniqueId { get; set; }
        public MediaType MediaType { get; set; }
        public SdpMediaDescriptor Sdp { get; set; }
        public Rational OutputTimescale { get; set; }
        /// <summary>
        /// When set, a start timestamp announced in RTP-Info is not taken over.
        /// </summary>
        public bool IgnoreStartTimestamp { get; set; }
        /// <summary>
        /// long.MinValue until known; calculateTimestamps takes the first frame's extended
        /// timestamp, Encode uses 0.
        /// </summary>
        public long StartTimestamp { get; set; }
        public long StartSequenceNo { get; set; }
        /// <summary>
        /// Last received sequence number (-1 before any), or the next one to send.
        /// </summary>
        public long SequenceNo { get; set; }
        /// <summary>
        /// RTP timestamp of the sample being encoded.
        /// </summary>
        public long Timestamp { get; protected set; }
        public uint Ssrc { get; set; }
        public RtpTransportType TransportType { get; set; }
        public int InterleavedChannel { get; set; }
        public Encrypter Encrypter { get; set; }

        public bool IsMediaTypeComplete
        {
            get { return mediaTypeComplete; }
        }

        private static int RtspGlobalPacketSize
        {
            get { return VAST.RTSP.RtspGlobal.UdpPacketSize + 16; }
        }

        #endregion

        #region Decoding and encoding

        /// <summary>
        /// Measures bitrate and frame interval while the media type lacks them.
        /// </summary>
        public virtual PacketBuffer Decode(RtpPacket rtpPacket)
        {
            // RTP ticks per second from the Timescale fraction: Num 1 and Den 90000 give 90000;
            // Math.Max keeps a zero Num from dividing by zero.
            long clockRate = MediaType.Timescale.Den / Math.Max(1, MediaType.Timescale.Num);
            if (bitrateCalculationActive)
            {
                if (bitrateStartTimestamp == long.MinValue)
                {
                    bitrateStartTimestamp = rtpPacket.Timestamp;
                }
                bitrateBytes += rtpPacket.PayloadLength;
                // Masking to 32 bits keeps the difference right across a wrap: start 0xFFFFFF00
                // and now 0x100 give 0x200.
                long elapsed = (rtpPacket.Timestamp - bitrateStartTimestamp) & 0xFFFFFFFFL;
                // Once the window spans a second of RTP clock the bitrate is set once and
                // measuring stops: 125000 bytes over 90000 ticks at 90 kHz give 1000000 bit/s.
                if (elapsed >= clockRate)
                {
                    MediaType.Bitrate = (int)(bitrateBytes * 8 * clockRate / elapsed);
                    bitrateCalculationActive = false;
                    mediaTypeDirty = true;
                    Log.DebugFormat(UniqueId, "Measured bitrate {0}", MediaType.Bitrate);
                }
            }
            // A gap between marker packets is kept only if positive, under one second and shorter
            // than any earlier one, so the minimum tracks one frame period, e.g. 3000 ticks at 90
            // kHz.
            if (rtpPacket.Marker)
            {
                if (lastFrameTimestamp != long.MinValue)
                {
                    long interval = (rtpPacket.Timestamp - lastFrameTimestamp) & 0xFFFFFFFFL;
                    if (interval > 0 && interval < clockRate && (frameInterval == 0 || interval < frameInterval))
                    {
                        frameInterval = interval;
                    }
                }
                lastFrameTimestamp = rtpPacket.Timestamp;
            }
            return null;
        }

        /// <summary>
        /// Sets the RTP timestamp for the sample (pts in OutputTimescale).
        /// </summary>
        public virtual void Encode(PacketBuffer mediaData, long dts, long pts)
        {
            // Without a start, RTP timestamps begin at zero plus the converted pts; the sequence
            // counter is taken from StartSequenceNo only once.
            if (StartTimestamp == long.MinValue)
            {
                StartTimestamp = 0;
            }
            if (SequenceNo < 0)
            {
                SequenceNo = StartSequenceNo;
            }
            // With 100 ns OutputTimescale units, pts 10000000 becomes 90000 ticks at 90 kHz, added
            // to StartTimestamp.
            Timestamp = StartTimestamp + MediaTime.Convert(pts, OutputTimescale, MediaType.Timescale);
        }

        /// <summary>
        /// Drops the queued packets unsent, releasing each.
        /// </summary>
        public virtual void Flush()
        {
            while (outputQueue.Count > 0)
            {
                outputQueue.Dequeue().Release();
            }
            outputQueueSize = 0;
        }

        /// <summary>
        /// Takes the next encoded RTP packet, framed for interleaved TCP if the stream uses it.
        /// The caller owns it; null when none is waiting.
        /// </summary>
        public PacketBuffer GetEncodedPacket()
        {
            if (outputQueue.Count == 0)
            {
                return null;
            }
            PacketBuffer packet = outputQueue.Dequeue();
            outputQueueSize -= packet.ActualSize;
            // Interleaved framing puts '$', the channel and the big-endian length before the
            // packet, so 1400 bytes on channel 0 get 0x24 0x00 0x05 0x78; the unframed packet is
            // released and the caller owns the copy.
            if (TransportType == RtpTransportType.TcpInterleaved)
            {
                PacketBuffer framed = MediaGlobal.LockBuffer(packet.ActualSize + 4);
                packet.CopyAttributes(framed);
                framed.Position = 0;
                framed.Append(new byte[] { (byte)'$', (byte)InterleavedChannel, (byte)(packet.ActualSize >> 8), (byte)packet.ActualSize });
                framed.Append(packet.Buffer, 0, packet.ActualSize);
                packet.Release();
                packet = framed;
            }
            return packet;
        }

        public int GetUsedPacketBufferCount()
        {
            return outputQueue.Count;
        }

        #endregion

        #region Helpers for the payload packetizers

        /// <summary>
        /// Turns the frame's RTP timestamp into Pts and Dts in OutputTimescale, following RTP
        /// timestamp wrap-around. Returns false (drop the frame) for a frame before the start.
        /// </summary>
        protected bool calculateTimestamps(long rtpTimestamp, PacketBuffer packet)
        {
            // A fall of more than 2^31 counts as a forward wrap: last 0xFFFFFF00, now 0x100 raises
            // the count to 1 and extends to 0x100000100; a rise of more than 2^31 after a wrap
            // steps the count back.
            if (lastTimestamp != long.MinValue)
            {
                if (rtpTimestamp < lastTimestamp - 0x80000000L)
                {
                    wrapAroundCount++;
                }
                else if (rtpTimestamp > lastTimestamp + 0x80000000L && wrapAroundCount > 0)
                {
                    wrapAroundCount--;
                }
            }
            lastTimestamp = rtpTimestamp;

            long extended = wrapAroundCount * 0x100000000L + rtpTimestamp;
            // The first frame becomes time zero unless a start was already set.
            if (StartTimestamp == long.MinValue)
            {
                StartTimestamp = extended;
            }

            // Frames before the start are refused: start 1000 and extended 900 give -100.
            long relative = extended - StartTimestamp;
            if (relative < 0)
            {
                return false;
            }
            packet.Pts = MediaTime.Convert(relative, MediaType.Timescale, OutputTimescale);
            // Dts equals Pts, as the RTP timestamp alone gives no decode order.
            packet.Dts = packet.Pts;
            packet.StreamIndex = streamIndex;
            return true;
        }

        /// <summary>
        /// Sets the frame rate from the shortest interval between frames, if the media type has
        /// none.
        /// </summary>
        protected void monitorFramerate()
        {
            // Fills only an unknown frame rate, once a gap exists: 90000 ticks per second over a
            // 3000-tick gap gives 30, passed to GetWellKnownFramerate; mediaTypeDirty marks the
            // change.
            if (MediaType.Framerate.IsNull() && frameInterval > 0)
            {
                long clockRate = MediaType.Timescale.Den / Math.Max(1, MediaType.Timescale.Num);
                MediaType.Framerate = MediaType.GetWellKnownFramerate((double)clockRate / frameInterval);
                mediaTypeDirty = true;
                Log.DebugFormat(UniqueId, "Detected frame rate {0}", MediaType.Framerate);
            }
        }

        /// <summary>
        /// Builds a new buffer with the header bytes unchanged and the decrypted payload after
        /// them, releases the old Payload, and sets Position to the payload start as RtpPacket
        /// expects; Encrypter must be set.
        /// </summary>
        protected void decrypt(RtpPacket rtpPacket)
        {
            PacketBuffer output = MediaGlobal.LockBuffer(rtpPacket.Payload.ActualSize);
            output.Append(rtpPacket.Payload.Buffer, 0, rtpPacket.PayloadPosition);
            int length = Encrypter.DecryptFinal(rtpPacket.Payload.Buffer, rtpPacket.PayloadPosition, rtpPacket.PayloadLength, output);
            output.Position = rtpPacket.PayloadPosition;
            rtpPacket.Payload.Release();
            rtpPacket.Payload = output;
            rtpPacket.PayloadLength = length;
        }

        /// <summary>
        /// The encrypted payload sits alone at offset 0 of a new buffer, which encryptedPayload
        /// holds until the next encrypt or close, so rtpPacket.Payload stays valid without the
        /// caller releasing it.
        /// </summary>
        protected void encrypt(RtpPacket rtpPacket)
        {
            PacketBuffer output = MediaGlobal.LockBuffer(rtpPacket.PayloadLength + 32);
            int length = Encrypter.EncryptFinal(rtpPacket.Payload.Buffer, rtpPacket.PayloadPosition, rtpPacket.PayloadLength, output);
            if (encryptedPayload != null)
            {
                encryptedPayload.Release();
            }
            encryptedPayload = output;
            rtpPacket.Payload = output;
            rtpPacket.PayloadPosition = 0;
            rtpPacket.PayloadLength = length;
        }

        private PacketBuffer encryptedPayload;

        /// <summary>
        /// Flushes first so queued packets are released, then frees the held buffers and the
        /// Encrypter, nulling each so nothing is released twice.
        /// </summary>
        protected virtual void close()
        {
            Flush();
            if (assemblingPacket != null)
            {
                assemblingPacket.Release();
                assemblingPacket = null;
            }
            if (encryptedPayload != null)
            {
                encryptedPayload.Release();
                encryptedPayload = null;
            }
            if (Encrypter != null)
            {
                Encrypter.Dispose();
                Encrypter = null;
            }
        }

        public void Dispose()
        {
            // The disposed flag turns later calls into no-ops.
            if (!disposed)
            {
                disposed = true;
                close();
            }
        }

        #endregion
    }
}
