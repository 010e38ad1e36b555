/*
 * Converts H.264 video between whole access units and RTP payloads in both directions. On receive,
 * Decode checks sequence continuity and hands each payload to depacketize. That method sorts
 * single NAL units, STAP-A/B, MTAP16/24 and FU-A/B fragments into PacketInfo pieces keyed by
 * decoding order number (DON). getNextFrame then merges the pieces that share a timestamp into one
 * Annex B frame, with SPS/PPS put in front at clean points. Parameter sets seen in-band are kept
 * per timestamp in initializationPackets, which feeds both that insertion and the completion of
 * the media type. On send, Encode brings the input to Annex B form, maps its start codes to
 * offsets, and queues single-NAL, STAP-A or FU-A packets, led by an access unit delimiter.
 */
using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.Codecs.H264;
using VAST.Codecs;
using VAST.Media;
using VAST.Collections;
using VAST.RTSP;
using System.Linq;
using System.IO;

namespace VAST.RTP
{
    /// <summary>
    /// Both directions share the sequence number, timestamp and media type state held by the base.
    /// The receive side works on the assembling and initialization maps below, and the send side on
    /// the input format it detects.
    /// </summary>
    internal class RtpH264Packetizer : IRtpPacketizer
    {
#region Private definitions
        /// <summary>
        /// Four-byte Annex B start code written before every NAL unit placed in an assembling
        /// buffer. POI entries record its length so offsets can be turned back into NAL boundaries.
        /// </summary>
        private static readonly byte[] AnnexBNalUnitStartCode = { 0x00, 0x00, 0x00, 0x01 };
        /// <summary>
        /// DONs arrive as 16-bit values. extendDon lifts them by this period across wraparound, and
        /// getNextFrame lowers the remaining keys again once all of them are at or above it.
        /// </summary>
        private static readonly int DonPeriod = 65536;
        /// <summary>
        /// Size of the one-byte NAL unit header that comes before each unit's payload.
        /// </summary>
        private const int NalUnitHeaderSize = 1;
        /// <summary>
        /// FU indicator plus FU header; FU-B adds a further two-byte DON on top of this.
        /// </summary>
        private const int FuHeaderSize = 2;

        /// <summary>
        /// One partly assembled piece of an access unit for a single DON, holding its Annex B
        /// buffer and the flags that depacketizing has derived for it. It owns one reference to
        /// AssemblingPacket.
        /// </summary>
        private class PacketInfo : IDisposable
        {
            public PacketInfo(int streamIndex, int initialSize)
            {
                AssemblingPacket = MediaGlobal.LockBuffer(initialSize);
                AssemblingPacket.StreamIndex = streamIndex;
            }
            /// <summary>
            /// The finalizer calls Dispose so that a lost entry still releases its buffer
            /// reference. Dispose nulls the buffer, so a second call does nothing.
            /// </summary>
            ~PacketInfo()
            {
                Dispose();
            }
            public void Dispose()
            {
                if (AssemblingPacket != null)
                {
                    AssemblingPacket.Release();
                    AssemblingPacket = null;
                }
            }
            /// <summary>
            /// Resets content and flags for reuse, and puts back the stream index that was saved
            /// before the buffer's own CleanUp.
            /// </summary>
            public void CleanUp()
            {
                int streamIndex = AssemblingPacket.StreamIndex;
                AssemblingPacket.CleanUp();
                AssemblingPacket.StreamIndex = streamIndex;
                Don = 0;
                HaveVisualData = false;
                AssemblingNalUnitType = NalUnitTypes.Unspecified;
                AssemblingSliceType = 0;
            }
            /// <summary>
            /// Grows the buffer to exactly the current content plus requiredSize when that would
            /// exceed its capacity. For example, 1000 bytes used of 1024 with 100 required gives a
            /// new 1100-byte buffer holding the old 1000 bytes and attributes, and the old
            /// reference is released. Callers must read AssemblingPacket again afterwards, because
            /// the object changes.
            /// </summary>
            public void EnsureSize(int requiredSize)
            {
                if (AssemblingPacket.ActualSize + requiredSize > AssemblingPacket.Size)
                {
                    PacketBuffer old_buffer = MediaGlobal.LockBuffer(AssemblingPacket.ActualSize + requiredSize);
                    old_buffer.Append(AssemblingPacket.Buffer, 0, AssemblingPacket.ActualSize);
                    AssemblingPacket.CopyAttributes(old_buffer);
                    AssemblingPacket.Release();
                    AssemblingPacket = old_buffer;
                }
            }
            /// <summary>
            /// Key under which the entry sits in assemblingPackets. It must change together with
            /// the map key whenever DONs are shifted.
            /// </summary>
            public int Don { get; set; }
            /// <summary>
            /// Set once any slice NAL unit lands here. getNextFrame outputs only entries with
            /// visual data, and counts only these for the interleaving thresholds.
            /// </summary>
            public bool HaveVisualData { get; set; }
            public PacketBuffer AssemblingPacket { get; set; }
            /// <summary>
            /// NAL type of the FU being reassembled, used to reject fragments of another type.
            /// </summary>
            public NalUnitTypes AssemblingNalUnitType { get; set; }
            /// <summary>
            /// slice_type parsed from the first fragment of a non-IDR slice, checked again when the
            /// end fragment arrives.
            /// </summary>
            public int AssemblingSliceType { get; set; }
        }

        /// <summary>
        /// Parameter sets valid from one timestamp on. Each non-null buffer holds its own
        /// reference, possibly shared with the previous entry, so Dispose releases each one once.
        /// </summary>
        private class InitializationInfo : IDisposable
        {
            ~InitializationInfo()
            {
                Dispose();
            }
            public void Dispose()
            {
                if (Sps != null)
                {
                    Sps.Release();
                    Sps = null;
                }
                if (Pps != null)
                {
                    Pps.Release();
                    Pps = null;
                }
                if (Sei != null)
                {
                    Sei.Release();
                    Sei = null;
                }
            }
            public PacketBuffer Sps { get; set; }
            public PacketBuffer Pps { get; set; }
            public PacketBuffer Sei { get; set; }
        }
#endregion

#region Private data
        /// <summary>
        /// When true, SPS/PPS insertion at clean points is skipped, and fragmented SPS/PPS are
        /// dropped.
        /// </summary>
        private bool stripBitstream;
        /// <summary>
        /// Set by the first Encode call and fixed afterwards: whether the input already uses start
        /// codes and, for length-prefixed input, how many bytes each length field takes.
        /// </summary>
        private bool isH264AnnexB;
        private bool isH264BitstreamFormatDetected;
        private int nalUnitSize;

        /// <summary>
        /// Stays non-interleaved when the SDP gives no packetization-mode. Interleaved mode changes
        /// DON handling and delays output until the sprop thresholds below are reached.
        /// </summary>
        private RtpH264PacketizationMode packetizationMode = RtpH264PacketizationMode.NonInterleaved;
        /// <summary>
        /// sprop values from the SDP, where zero means absent. A non-zero interleaving depth makes
        /// getNextDon hand out fresh DONs and makes getNextFrame buffer several pieces before
        /// emitting.
        /// </summary>
        private int parInterleavingDepth;
        private int parMaxDonDiff;
        private long parInitBufTime;

        /// <summary>
        /// Receive-side pieces keyed by extended DON. In non-interleaved mode the keys are
        /// consecutive, and the last key is the piece currently being filled.
        /// </summary>
        private SortedList<int, PacketInfo> assemblingPackets = new SortedList<int, PacketInfo>();
        /// <summary>
        /// Parameter sets keyed by RTP timestamp, with key 0 holding those from codec private data.
        /// The list is kept sorted so that a frame can find the latest entry at or before its PTS.
        /// </summary>
        private SortedList<long, InitializationInfo> initializationPackets = new SortedList<long, InitializationInfo>();
        
        /// <summary>
        /// DON of the FU currently being reassembled, or -1 between fragmented units so that the
        /// next FU-A start picks a new one.
        /// </summary>
        private int lastFuDon = -1;

        /// <summary>
        /// Limits the warning about fragments with both start and end flags to once per 60 seconds.
        /// </summary>
        private DateTime lastFuErrorLogged = DateTime.MinValue;
#endregion

#region Constructors
        /// <summary>
        /// Checks codec and SDP payload, seeds initialization data from codec private data, and
        /// reads the packetization parameters. Malformed numeric fmtp values are swallowed and
        /// leave the earlier value in place.
        /// </summary>
        public RtpH264Packetizer(int streamIndex, MediaType mediaType, SdpMediaDescriptor sdp, byte[] decryptionKey = null)
            : base(streamIndex, mediaType, sdp, decryptionKey)
        {
            Log.InfoFormat(UniqueId, "Timescale {0}/{1}", mediaType.Timescale.Num, mediaType.Timescale.Den);
            if (MediaType.ReorderingQueueDepth > 0)
            {
                Log.InfoFormat(UniqueId, "B frames re-order queue depth {0}", MediaType.ReorderingQueueDepth);
            }

            if (MediaType.CodecId != Codec.H264)
            {
                throw new Exception("Unsupported codec");
            }

            if (Sdp.Payloads.Count == 0)
            {
                throw new Exception("Payload info not found");
            }

            // A missing bitrate marks the media type incomplete so that Decode keeps trying to
            // complete it, and bitrate calculation is switched on to supply the value.
            if (MediaType.Bitrate == 0)
            {
                Log.DebugFormat(UniqueId, "Bitrate missing");
                mediaTypeComplete = false;
                bitrateCalculationActive = true;
            }

            byte[] sps = null;
            byte[] pps = null;
            // Parse failures are ignored; sps and pps then stay null and the warning below is
            // logged.
            try
            {
                if (MediaType.CodecPrivateData != null)
                {
                    ConfigurationParser.FindSpsPps(MediaType.CodecPrivateData, out sps, out pps);
                }
            }
            catch
            {
            }
            // Codec private data becomes the entry at timestamp 0, so insertSpsPps finds it for
            // any frame that comes before in-band parameter sets arrive.
            if (sps != null && pps != null)
            {
                InitializationInfo info = new InitializationInfo();
                info.Sps = MediaGlobal.LockBuffer(sps.Length);
                info.Sps.Append(sps);
                info.Pps = MediaGlobal.LockBuffer(pps.Length);
                info.Pps.Append(pps);
                initializationPackets.Add(0, info);
            }
            else
            {
                Log.WarnFormat(UniqueId, "Initialization data missing");
                mediaTypeComplete = false;
            }

            SdpMediaDescriptor.Payload payload = Sdp.Payloads[payloadType];
            // The codec name is compared after lower-casing, so any letter case of h264 is
            // accepted.
            string encoder_name = payload.CodecName.ToLower();
            if (encoder_name != "h264")
            {
                throw new Exception("Unsupported codec");
            }
            if (payload.CodecSpecific.ContainsKey("packetization-mode"))
            {
                try
                {
                    packetizationMode = (RtpH264PacketizationMode)int.Parse(payload.CodecSpecific["packetization-mode"]);
                } 
                catch
                {
                }
                Log.WarnFormat(UniqueId, "Packetization {0}", packetizationMode);
            }
            // Rejects values below zero or above Interleaved. The cast from the parsed integer
            // accepts any number, so this is where unknown modes stop.
            if ((int)packetizationMode < 0 ||
                packetizationMode > RtpH264PacketizationMode.Interleaved)
            {
                Log.ErrorFormat(UniqueId, "Unknown packetization {0}", packetizationMode);
                throw new Exception("Unknown packetization");
            }

            if (payload.CodecSpecific.ContainsKey("sprop-interleaving-depth"))
            {
                try
                {
                    parInterleavingDepth = int.Parse(payload.CodecSpecific["sprop-interleaving-depth"]);
                }
                catch
                {
                }
                Log.InfoFormat(UniqueId, "sprop-interleaving-depth={0}", parInterleavingDepth);
            }

            if (payload.CodecSpecific.ContainsKey("sprop-max-don-diff"))
            {
                try
                {
                    parMaxDonDiff = int.Parse(payload.CodecSpecific["sprop-max-don-diff"]);
                }
                catch
                {
                }
                Log.InfoFormat(UniqueId, "sprop-max-don-diff={0}", parMaxDonDiff);
            }

            if (payload.CodecSpecific.ContainsKey("sprop-init-buf-time"))
            {
                try
                {
                    parInitBufTime = int.Parse(payload.CodecSpecific["sprop-init-buf-time"]);
                }
                catch
                {
                }
                Log.InfoFormat(UniqueId, "sprop-init-buf-time={0}", parInitBufTime);
            }
        }
#endregion

        /// <summary>
        /// Runs one RTP packet through the continuity checks and depacketizing, and returns a
        /// completed frame or null. A null packet asks getNextFrame to emit whatever is complete
        /// without a marker.
        /// </summary>
        public override PacketBuffer Decode(RtpPacket rtpPacket)
        {
            if (rtpPacket == null)
            {
                return getNextFrame(null);
            }

            base.Decode(rtpPacket);

            // While aligning, every packet is dropped until one carries the marker bit. Its
            // sequence number then becomes the base, so the next packet, which starts a new frame,
            // passes the continuity check.
            if (aligning)
            {
                if (rtpPacket.Marker)
                {
                    aligning = false;
                    SequenceNo = rtpPacket.SequenceNo;
                    Log.DebugFormat(UniqueId, "Re-alignment finished at seq no {0}", SequenceNo);
                }
                return null;
            }

            // A gap or a reordering discards all partial pieces. A negative SequenceNo skips this
            // check.
            if (SequenceNo >= 0 && rtpPacket.SequenceNo != SequenceNo + 1)
            {
                Log.WarnFormat(UniqueId, "Starting re-alignment: current seq no {0}, received seq no {1}", SequenceNo, rtpPacket.SequenceNo);
                cleanupAssemblingPackets();
                errorSinceLastKeyframe = true;
                if (rtpPacket.Marker)
                {
                    SequenceNo = rtpPacket.SequenceNo;
                    // We have the last packet of the frame. High chance that the remaining packets will follow in-sequence.
                    // No need to go into aligning.
                }
                else
                {
                    aligning = true;
                    discontinuity = true;
                    SequenceNo = -1;
                }
                return null;
            }

            // Decryption happens before depacketize reads the NAL header.
            if (Encrypter != null)
            {
                decrypt(rtpPacket);
            }

            // On a malformed payload the partial pieces are thrown away. If the frame has not
            // ended, aligning skips its remaining packets.
            if (!depacketize(rtpPacket))
            {
                cleanupAssemblingPackets();
                errorSinceLastKeyframe = true;
                if (!rtpPacket.Marker)
                {
                    aligning = true;
                    discontinuity = true;
                    SequenceNo = -1;
                }
                return null;
            }

            // Completes the media type once SPS/PPS are known and bitrate and framerate are set.
            // The loop keeps the last entry that has both sets, which is the one with the highest
            // timestamp because the list is sorted.
            if (!mediaTypeComplete)
            {
                byte[] sps = null;
                byte[] pps = null;
                foreach (InitializationInfo info in initializationPackets.Values)
                {
                    if (info.Sps != null && info.Pps != null)
                    {
                        sps = new byte[info.Sps.ActualSize];
                        Array.Copy(info.Sps.Buffer, sps, info.Sps.ActualSize);
                        pps = new byte[info.Pps.ActualSize];
                        Array.Copy(info.Pps.Buffer, pps, info.Pps.ActualSize);
                    }
                }
                if (sps != null && pps != null &&
                    MediaType.Bitrate > 0 &&
                    !MediaType.Framerate.IsNull())
                {
                    // Codec private data is rebuilt from the chosen SPS/PPS and parsed back to
                    // fill in resolution, profile, aspect ratio and reorder depth. Framerate and
                    // bitrate are overwritten only when the parser yields values.
                    ConfigurationParser.GenerateCodecPrivateData(MediaType, sps, pps);
                    ConfigurationParser parser = new ConfigurationParser();
                    if (parser.Parse(MediaType.CodecPrivateData) >= 0)
                    {
                        MediaType.ProfileLevel = parser.ProfileLevel;
                        MediaType.Width = parser.Width;
                        MediaType.Height = parser.Height;
                        MediaType.PixelAspectRatio = parser.AspectRatio;
                        MediaType.ReorderingQueueDepth = parser.ReorderingQueueDepth;
                        if (!parser.FrameRate.IsNull())
                        {
                            MediaType.Framerate = parser.FrameRate;
                        }
                        if (parser.Bitrate > 0)
                        {
                            MediaType.Bitrate = parser.Bitrate;
                        }
                    }

                    mediaTypeComplete = true;
                    Log.DebugFormat(UniqueId, "Media type is complete: {0}", MediaType);
                }
            }

            return getNextFrame(rtpPacket);
        }
        
        /// <summary>
        /// Turns one access unit into Annex B form if needed, maps its NAL boundaries, and splits
        /// it into RTP packets queued on outputQueue. Every packet reuses encodeRtpPacket and the
        /// shared assemblingPacket scratch buffer, so each one is serialised before the next is
        /// built.
        /// </summary>
        public override void Encode(PacketBuffer mediaData, long dts, long pts)
        {
            PacketBuffer data = null;
            // The bitstream format is detected on the first call only and reused afterwards.
            if (isH264BitstreamFormatDetected)
            {
                if (isH264AnnexB)
                {
                    data = mediaData;
                    // AddRef balances the Release at the end of the method, so the caller's buffer
                    // survives on either path.
                    data.AddRef();
                }
                else
                {
                    // Length-prefixed input is rewritten into a new buffer with 100 bytes of
                    // headroom beyond the source size. nalUnitSize tells the converter how wide
                    // each length field is.
                    data = MediaGlobal.LockBuffer(mediaData.ActualSize + 100);
                    ConfigurationParser.ConvertToAnnexBBitstream(mediaData, data, nalUnitSize);
                    mediaData.CopyAttributes(data);
                    mediaData.POIs = new SortedDictionary<int, long>();
                }
            }
            else
            {
                // IsAvc metadata of 1 means length-prefixed input. Its prefix size comes from
                // NalUnitSize metadata, or else from an avcC record whose first byte is 1, or else
                // defaults to 4.
                if (MediaType.Metadata.ContainsKey("IsAvc"))
                {
                    if (MediaType.Metadata["IsAvc"] == "1")
                    {
                        isH264AnnexB = false;
                        if (MediaType.Metadata.ContainsKey("NalUnitSize"))
                        {
                            nalUnitSize = int.Parse(MediaType.Metadata["NalUnitSize"]);
                        }
                        else if (MediaType.CodecPrivateData != null && MediaType.CodecPrivateData.Length > 4 && MediaType.CodecPrivateData[0] == 0x01)
                        {
                            // The low two bits of avcC byte 4 hold the length size minus one; for
                            // example 0xFF gives 3 + 1 = 4 bytes.
                            nalUnitSize = (MediaType.CodecPrivateData[4] & 0x03) + 1;
                        }
                        else
                        {
                            nalUnitSize = 4;
                        }
                    }
                    else
                    {
                        isH264AnnexB = true;
                    }
                }
                else
                {
                    // Without metadata, the input is taken as Annex B only when a start code
                    // begins at offset 0. Otherwise it is handled as length-prefixed with the
                    // current nalUnitSize.
                    int start_code_length;
                    int start_code_position = ConfigurationParser.FindNextStartCode(mediaData.Buffer, 0, mediaData.ActualSize, out start_code_length);
                    if (start_code_position == 0)
                    {
                        isH264AnnexB = true;
                    }
                }
                isH264BitstreamFormatDetected = true;
                if (isH264AnnexB)
                {
                    data = mediaData;
                    data.AddRef();
                }
                else
                {
                    data = MediaGlobal.LockBuffer(mediaData.ActualSize + 100);
                    ConfigurationParser.ConvertToAnnexBBitstream(mediaData, data, nalUnitSize);
                    mediaData.CopyAttributes(data);
                    mediaData.POIs = new SortedDictionary<int, long>();
                }
            }

            // Calculate POIs
            SortedDictionary<int, long> pois = null;
            // POIs map each start code's offset to its length. They are rebuilt by scanning when
            // the buffer carries none, or copied so that the additions below do not change the
            // buffer's own map.
            if (data.POIs == null || data.POIs.Count == 0)
            {
                pois = new SortedDictionary<int, long>();
                int start = 0;
                int start_code_length;
                // For example, a 4-byte start code at 0 and a 3-byte one at 30 give {0:4, 30:3},
                // and each search resumes just after the start code it found.
                while ((start = ConfigurationParser.FindNextStartCode(data.Buffer, start, data.ActualSize - start, out start_code_length)) >= 0)
                {
                    pois.Add(start, start_code_length);
                    start += start_code_length;
                }
            }
            else
            {
                pois = new SortedDictionary<int, long>();
                foreach(var poi in data.POIs)
                {
                    pois.Add(poi.Key, poi.Value);
                }
            }
            
            base.Encode(data, dts, pts);
            
            // The scratch buffer is emptied before this unit's packets are built.
            assemblingPacket.CleanUp();
            // Key -6 with length 4 puts the delimiter's payload at offset -2. packetizeSingle and
            // packetizeStapA treat that negative start as the two-byte access unit delimiter. With
            // a real NAL at offset 0, its size works out to 0 - (-2) = 2.
            pois.Add(-6, 4); // A fake item standing for the access unit delimiter
            // If only the delimiter entry is present, no start code was found. The delimiter's
            // length 4 is then used as the start offset, so the unit is sent from byte 4 to the
            // end, fragmented if it exceeds the UDP packet size, and no delimiter is sent.
            if (pois.Count == 1)
            {
                // No start code found. We have a single NAL unit without HRD.
                int nal_start = (int)pois.First().Value;
                if (data.ActualSize - nal_start > RtspGlobal.UdpPacketSize)
                {
                    packetizeFuA(data, dts, nal_start, data.ActualSize - nal_start, true);
                }
                else
                {
                    packetizeSingle(data, dts, nal_start, data.ActualSize - nal_start, true);
                }
            }
            else
            {
                // A sentinel at ActualSize with length 0 closes the last NAL. Each pass sends
                // either one oversize NAL as FU-A or a run of NALs that fit together.
                // start_code_index counts entries, and key_i is the matching index in keys.
                int start_code_index = 0;
                pois.Add(data.ActualSize, 0);
                var keys = pois.Keys.ToList();
                int key_i = 0;
                while (start_code_index < pois.Count - 1)
                {
                    int first_nal_start = keys[key_i];
                    int first_nal_length = (int)pois[first_nal_start];
                    int key_j = key_i + 1;
                    int next_poi = keys[key_j];

                    // Payload size is the gap from the end of this start code to the next entry.
                    // Only the last real NAL, at index Count - 2 just before the sentinel, may set
                    // the marker.
                    if (next_poi - first_nal_length - first_nal_start > RtspGlobal.UdpPacketSize)
                    {
                        packetizeFuA(data, dts, first_nal_start + first_nal_length, next_poi - first_nal_length - first_nal_start, start_code_index == pois.Count - 2);
                        start_code_index++;
                        key_i = key_j;
                    }
                    else
                    {
                        // Adds following NALs one by one while the STAP-A size stays within the
                        // UDP packet size. The first adds the one-byte STAP-A header plus a
                        // two-byte size field, and later ones add two bytes each.
                        int total_size = 0;
                        int nal_end = first_nal_start + first_nal_length;
                        int last_index = -1;
                        int index = start_code_index + 1;
                        // Example with packet size 1400 and entries {-6:4, 0:4, 20:4, 1000:0}: the
                        // delimiter adds 2+3 = 5, the NAL at 0 adds 16+2 = 18, and the NAL at 20
                        // adds 976+2 = 978, for a total of 1001. The loop ends with no overflow,
                        // so one STAP-A carries three units and sets the marker.
                        while (index < pois.Count)
                        {
                            int additional_size = keys[key_j] - nal_end;
                            if (index - start_code_index == 1)
                            {
                                additional_size += 2 + 1;
                            }
                            else if (index - start_code_index > 1)
                            {
                                additional_size += 2;
                            }
                            if (total_size + additional_size > RtspGlobal.UdpPacketSize)
                            {
                                // Overflow at index means the NAL of entry index-1 does not fit.
                                // Entries before it are sent, entry index-1 starts the next pass,
                                // and key_j is stepped back to that entry.
                                last_index = index - 1;
                                key_j--;
                                break;
                            }
                            total_size += additional_size;
                            int key = keys[key_j];
                            nal_end = key + (int)pois[key];
                            index++;
                            key_j++;
                        }
                        // With no overflow, everything up to the sentinel goes into this packet.
                        // If not even the first NAL fit, which happens when its size is within
                        // three bytes of the limit, it is sent alone.
                        if (last_index == -1)
                        {
                            last_index = pois.Count - 1;
                            key_j = pois.Count;
                        }
                        else if (last_index == start_code_index)
                        {
                            last_index++;
                            key_j++;
                        }
                        // One entry goes out as a single NAL unit packet, and more go out as a
                        // STAP-A. The marker is set when this batch reaches the sentinel.
                        if (last_index - start_code_index == 1)
                        {
                            packetizeSingle(data, dts, first_nal_start + first_nal_length, next_poi - first_nal_length - first_nal_start, last_index == pois.Count - 1);
                        }
                        else
                        {
                            packetizeStapA(data, dts, start_code_index, last_index - start_code_index, pois, last_index == pois.Count - 1);
                        }
                        start_code_index = last_index;
                        key_i = key_j;
                    }
                }
            }

            // Releases the reference taken or created at the top of the method.
            data.Release();
        }

        /// <summary>
        /// Drops all partial receive pieces after the base flush; initialization data is kept.
        /// </summary>
        public override void Flush()
        {
            base.Flush();
            if (assemblingPackets != null)
            {
                cleanupAssemblingPackets();
            }
        }

#region Private methods
        /// <summary>
        /// Sorts one RTP payload by its NAL type and returns false to make Decode discard the
        /// partial pieces. Aggregation and fragmentation types outside their packetization mode are
        /// logged but still processed.
        /// </summary>
        private bool depacketize(RtpPacket rtpPacket)
        {
            // The forbidden bit (0x80) must be zero, and the low five bits give the type.
            if ((rtpPacket.Payload.Buffer[rtpPacket.PayloadPosition] & 0x80) != 0)
            {
                Log.WarnFormat(UniqueId, "Forbidden bit is not zero, dropping packet");
                return false;
            }

            NalUnitTypes packet_type = (NalUnitTypes)(rtpPacket.Payload.Buffer[rtpPacket.PayloadPosition] & 0x1f);
            if ((int)packet_type >= 32)
            {
                Log.WarnFormat(UniqueId, "NAL unit type {0} is out of bound, dropping packet", packet_type);
                return false;
            }

            switch (packet_type)
            {
            case NalUnitTypes.Unspecified:
            case NalUnitTypes.Reserved1:
            case NalUnitTypes.Reserved2:
            case NalUnitTypes.Reserved3:
            case NalUnitTypes.Reserved4:
            case NalUnitTypes.Reserved5:
            case NalUnitTypes.Reserved6:
            case NalUnitTypes.Reserved7:
                Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0}, dropping packet", packet_type);
                return false;
            case NalUnitTypes.StapA:
                if (packetizationMode == RtpH264PacketizationMode.Interleaved)
                {
                    Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0} in current packetization mode {1}", packet_type, packetizationMode);
                }
                if (!depacketizeStap(packet_type, rtpPacket))
                {
                    return false;
                }
                break;
            case NalUnitTypes.StapB:
                if (packetizationMode != RtpH264PacketizationMode.Interleaved)
                {
                    Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0} in current packetization mode {1}", packet_type, packetizationMode);
                }
                if (!depacketizeStap(packet_type, rtpPacket))
                {
                    return false;
                }
                break;
            case NalUnitTypes.Mtap16:
            case NalUnitTypes.Mtap24:
                if (packetizationMode != RtpH264PacketizationMode.Interleaved)
                {
                    Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0} in current packetization mode {1}", packet_type, packetizationMode);
                }
                if (!depacketizeMtap(packet_type, rtpPacket))
                {
                    return false;
                }
                break;
            case NalUnitTypes.FuA:
                if (!depacketizeFu(packet_type, rtpPacket))
                {
                    return false;
                }
                break;
            case NalUnitTypes.FuB:
                if (packetizationMode != RtpH264PacketizationMode.Interleaved)
                {
                    Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0} in current packetization mode {1}", packet_type, packetizationMode);
                }
                if (!depacketizeFu(packet_type, rtpPacket))
                {
                    return false;
                }
                break;
            // Single NAL unit packet; the do/while(false) only scopes the locals. In
            // non-interleaved mode getNextDon returns the current last DON, so NALs with the same
            // timestamp collect in one piece, and getPacket opens a new piece when the timestamp
            // changes.
            default:
                do
                {
                    int don = getNextDon();
                    PacketInfo packet = getPacket(don, rtpPacket.Timestamp, MediaGlobal.Allocator.BufferSize);

                    bool append_packet = true;
                    switch (packet_type)
                    {
                    // Delimiters are dropped. SPS, PPS and SEI go to initializationPackets and are
                    // put back in at clean points rather than kept in the frame.
                    case NalUnitTypes.AccessUnitDelimiter:
                        append_packet = false;
                        break;
                    case NalUnitTypes.Sps:
                    case NalUnitTypes.Pps:
                    case NalUnitTypes.Sei:
                        append_packet = false;
                        addInitializationData(packet_type, rtpPacket.Timestamp, rtpPacket.Payload.Buffer, rtpPacket.PayloadPosition, rtpPacket.PayloadLength);
                        break;
                    // IDR slices make the frame both a key frame and a clean point.
                    case NalUnitTypes.SliceIdr:
                        packet.HaveVisualData = true;
                        packet.AssemblingPacket.KeyFrame = true;
                        packet.AssemblingPacket.CleanPoint = true;
                        cleanPointReceived = true;
                        break;
                    case NalUnitTypes.SliceNonIdr:
                        packet.HaveVisualData = true;
                        using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(
                            rtpPacket.Payload, rtpPacket.PayloadPosition + NalUnitHeaderSize, rtpPacket.Payload.ActualSize - rtpPacket.PayloadPosition - NalUnitHeaderSize)))
                        {
                            uint first_mb_in_slice = reader.ReadExpGolomb();
                            packet.AssemblingSliceType = (int)reader.ReadExpGolomb();
                            switch (packet.AssemblingSliceType)
                            {
                            case 2:
                            case 4:
                            case 7:
                            case 9:
                                packet.AssemblingPacket.CleanPoint = true;
                                cleanPointReceived = true;
                                break;
                            }
                        }
                        break;
                    // Other slice kinds only count as visual data.
                    case NalUnitTypes.SliceDataPartA:
                    case NalUnitTypes.SliceDataPartB:
                    case NalUnitTypes.SliceDataPartC:
                    case NalUnitTypes.SliceAuxPicture:
                    case NalUnitTypes.SliceExtension:
                    case NalUnitTypes.SliceExtensionForDepthView:
                        packet.HaveVisualData = true;
                        break;
                    }
                    // SPS/PPS may be put in front here only outside interleaved mode; interleaved
                    // frames get them in getNextFrame.
                    if (append_packet)
                    {
                        appendAssemblingPacket(packet, packet.AssemblingPacket.CleanPoint,
                            packetizationMode != RtpH264PacketizationMode.Interleaved, rtpPacket.Payload.Buffer, rtpPacket.PayloadPosition, rtpPacket.PayloadLength);
                    }
                } while (false);
                break;
            }
            // The sequence number advances only after a payload was accepted.
            SequenceNo = rtpPacket.SequenceNo;

            return true;
        }

        /// <summary>
        /// Splits a STAP-A or STAP-B into its NAL units, each preceded by a 16-bit size. STAP-B
        /// carries a 16-bit DON right after the header, while STAP-A units take the next DON from
        /// getNextDon.
        /// </summary>
        private bool depacketizeStap(NalUnitTypes packetType, RtpPacket rtpPacket)
        {
            using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(rtpPacket.Payload)))
            {
                reader.Seek(rtpPacket.PayloadPosition + NalUnitHeaderSize, SeekOrigin.Begin);
                int firstDon = getNextDon();
                if (packetType == NalUnitTypes.StapB)
                {
                    firstDon = extendDon(reader.ReadUInt16());
                }
                while (reader.Position < reader.Length)
                {
                    ushort unit_size = reader.ReadUInt16();
                    // A zero size, or one that runs past the payload end, rejects the whole
                    // packet. Units already appended stay in their pieces until Decode cleans up.
                    if (unit_size <= 0)
                    {
                        Log.DebugFormat(UniqueId, "Packet unit size is 0");
                        return false;
                    }
                    if (unit_size > reader.Length - reader.Position)
                    {
                        Log.WarnFormat(UniqueId, "Fragment size is bigger than payload size");
                        return false;
                    }
                    // With interleaving, each unit gets its own DON and a buffer sized to the
                    // unit. Otherwise all units share one piece sized to the whole payload.
                    PacketInfo packet = getPacket(firstDon, rtpPacket.Timestamp, parInterleavingDepth > 0 ? unit_size : rtpPacket.PayloadLength);

                    byte nal_unit_header = reader.ReadByte();
                    NalUnitTypes packet_type = (NalUnitTypes)(nal_unit_header & 0x1f);

                    bool append_packet = true;
                    switch (packet_type)
                    {
                    case NalUnitTypes.AccessUnitDelimiter:
                        append_packet = false;
                        break;
                    case NalUnitTypes.Sps:
                    case NalUnitTypes.Pps:
                    case NalUnitTypes.Sei:
                        append_packet = false;
                        addInitializationData(packet_type, rtpPacket.Timestamp, rtpPacket.Payload.Buffer, (int)(reader.Position - NalUnitHeaderSize), unit_size);
                        break;
                    case NalUnitTypes.SliceIdr:
                        packet.HaveVisualData = true;
                        packet.AssemblingPacket.KeyFrame = true;
                        packet.AssemblingPacket.CleanPoint = true;
                        cleanPointReceived = true;
                        break;
                    case NalUnitTypes.SliceNonIdr:
                        packet.HaveVisualData = true;
                        // The bit position is restored after slice_type is parsed. This keeps the
                        // Seek below, which is relative to just after the NAL header, landing on
                        // the next size field.
                        long first_mb_in_slice_position = reader.FullBitPosition;
                        uint first_mb_in_slice = reader.ReadExpGolomb();
                        packet.AssemblingSliceType = (int)reader.ReadExpGolomb();
                        reader.SeekBits(first_mb_in_slice_position, SeekOrigin.Begin);
                        switch (packet.AssemblingSliceType)
                        {
                        case 2:
                        case 4:
                        case 7:
                        case 9:
                            packet.AssemblingPacket.CleanPoint = true;
                            cleanPointReceived = true;
                            break;
                        }
                        break;
                    case NalUnitTypes.SliceDataPartA:
                    case NalUnitTypes.SliceDataPartB:
                    case NalUnitTypes.SliceDataPartC:
                    case NalUnitTypes.SliceAuxPicture:
                    case NalUnitTypes.SliceExtension:
                    case NalUnitTypes.SliceExtensionForDepthView:
                        packet.HaveVisualData = true;
                        break;
                    }
                    if (append_packet)
                    {
                        // reader.Position minus the header size is where this unit's NAL header
                        // starts, so the unit is copied together with its header.
                        appendAssemblingPacket(packet, packet.AssemblingPacket.CleanPoint,
                            packetizationMode != RtpH264PacketizationMode.Interleaved, rtpPacket.Payload.Buffer, (int)reader.Position - NalUnitHeaderSize, unit_size);
                    }
                    reader.Seek(unit_size - NalUnitHeaderSize, SeekOrigin.Current);

                    // Successive STAP-B units get successive DONs; without interleaving all units
                    // stay on firstDon.
                    if (parInterleavingDepth > 0)
                    {
                        firstDon++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Splits an MTAP16 or MTAP24 that starts with a 16-bit base DON. Each unit has a 16-bit
        /// size, an 8-bit DON difference and a 16- or 24-bit timestamp offset added to the RTP
        /// timestamp. Each unit lands in the piece for its own DON and timestamp; for example, base
        /// 100 with difference 3 and offset 3000 on timestamp 90000 gives DON 103 at 93000.
        /// </summary>
        private bool depacketizeMtap(NalUnitTypes packetType, RtpPacket rtpPacket)
        {
            using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(rtpPacket.Payload)))
            {
                reader.Seek(rtpPacket.PayloadPosition + NalUnitHeaderSize, SeekOrigin.Begin);
                int firstDon = extendDon(reader.ReadUInt16());
                while (reader.Position < reader.Length)
                {
                    ushort unit_size = reader.ReadUInt16();
                    int don = firstDon + reader.ReadByte();
                    long timestamp = rtpPacket.Timestamp;
                    switch (packetType)
                    {
                    case NalUnitTypes.Mtap16:
                        timestamp += reader.ReadUInt16();
                        break;
                    case NalUnitTypes.Mtap24:
                        timestamp += reader.ReadUInt32(3);
                        break;
                    }
                    // The size is checked only after the per-unit header fields have been read.
                    if (unit_size <= 0)
                    {
                        Log.DebugFormat(UniqueId, "Packet unit size is 0");
                        return false;
                    }
                    if (unit_size > reader.Length - reader.Position)
                    {
                        Log.WarnFormat(UniqueId, "Fragment size is bigger than payload size");
                        return false;
                    }
                    PacketInfo packet = getPacket(don, timestamp, unit_size);

                    byte nal_unit_header = reader.ReadByte();
                    NalUnitTypes packet_type = (NalUnitTypes)(nal_unit_header & 0x1f);

                    bool append_packet = true;
                    switch (packet_type)
                    {
                    case NalUnitTypes.AccessUnitDelimiter:
                        append_packet = false;
                        break;
                    case NalUnitTypes.Sps:
                    case NalUnitTypes.Pps:
                    case NalUnitTypes.Sei:
                        append_packet = false;
                        addInitializationData(packet_type, timestamp, rtpPacket.Payload.Buffer, (int)(reader.Position - NalUnitHeaderSize), unit_size);
                        break;
                    case NalUnitTypes.SliceIdr:
                        packet.HaveVisualData = true;
                        packet.AssemblingPacket.KeyFrame = true;
                        packet.AssemblingPacket.CleanPoint = true;
                        cleanPointReceived = true;
                        break;
                    case NalUnitTypes.SliceNonIdr:
                        packet.HaveVisualData = true;
                        long first_mb_in_slice_position = reader.FullBitPosition;
                        uint first_mb_in_slice = reader.ReadExpGolomb();
                        packet.AssemblingSliceType = (int)reader.ReadExpGolomb();
                        reader.SeekBits(first_mb_in_slice_position, SeekOrigin.Begin);
                        switch (packet.AssemblingSliceType)
                        {
                        case 2:
                        case 4:
                        case 7:
                        case 9:
                            packet.AssemblingPacket.CleanPoint = true;
                            cleanPointReceived = true;
                            break;
                        }
                        break;
                    case NalUnitTypes.SliceDataPartA:
                    case NalUnitTypes.SliceDataPartB:
                    case NalUnitTypes.SliceDataPartC:
                    case NalUnitTypes.SliceAuxPicture:
                    case NalUnitTypes.SliceExtension:
                    case NalUnitTypes.SliceExtensionForDepthView:
                        packet.HaveVisualData = true;
                        break;
                    }
                    if (append_packet)
                    {
                        appendAssemblingPacket(packet, packet.AssemblingPacket.CleanPoint,
                            packetizationMode != RtpH264PacketizationMode.Interleaved, rtpPacket.Payload.Buffer, (int)reader.Position - NalUnitHeaderSize, unit_size);
                    }
                    reader.Seek(unit_size - NalUnitHeaderSize, SeekOrigin.Current);
                }
            }

            return true;
        }

        /// <summary>
        /// Reassembles FU-A/FU-B fragments into one NAL unit. Its header is rebuilt from the upper
        /// three bits of the FU indicator and the type in the FU header. lastFuDon carries the
        /// target piece across packets until the end fragment clears it.
        /// </summary>
        private bool depacketizeFu(NalUnitTypes packetType, RtpPacket rtpPacket)
        {
            // FU-B has a two-byte DON after the FU header, so its minimum length is four bytes.
            int fu_header_length = packetType == NalUnitTypes.FuB ? FuHeaderSize + 2 : FuHeaderSize;
            if (rtpPacket.PayloadLength < fu_header_length ||
                rtpPacket.Payload.Position < 0 ||
                rtpPacket.Payload.Position + fu_header_length > rtpPacket.Payload.Buffer.Length)
            {
                Log.WarnFormat(UniqueId, "Fragment payload too short, dropping packet");
                return false;
            }
            byte fu_indicator = rtpPacket.Payload.Buffer[rtpPacket.Payload.Position];
            byte fu_header = rtpPacket.Payload.Buffer[rtpPacket.Payload.Position + 1];
            int packet_position = rtpPacket.Payload.Position + FuHeaderSize;
            int packet_length = rtpPacket.PayloadLength - FuHeaderSize;
            switch (packetType)
            {
            case NalUnitTypes.FuA:
                // The first FU-A fragment of a unit fixes the DON, and later fragments reuse it.
                if (lastFuDon < 0)
                {
                    lastFuDon = getNextDon();
                }
                break;
            case NalUnitTypes.FuB:
                // The big-endian DON of each FU-B fragment is extended and replaces the stored
                // one.
                int fu_don = extendDon(rtpPacket.Payload.Buffer[rtpPacket.Payload.Position + 2] << 8 | rtpPacket.Payload.Buffer[rtpPacket.Payload.Position + 3]);
                packet_position += 2;
                packet_length -= 2;
                lastFuDon = fu_don;
                break;
            }
            PacketInfo packet = getPacket(lastFuDon, rtpPacket.Timestamp, MediaGlobal.Allocator.BufferSize);

            // Bit 0x80 marks the first fragment and 0x40 the last.
            bool fu_start = (fu_header & 0x80) != 0;
            bool fu_end = (fu_header & 0x40) != 0;
            NalUnitTypes nalu_type = (NalUnitTypes)(fu_header & 0x1f);
            switch (nalu_type)
            {
            // Fragmented SPS/PPS are skipped only when stripping. Delimiters are always skipped
            // while still reporting success.
            case NalUnitTypes.Sps:
            case NalUnitTypes.Pps:
                if (stripBitstream) return true;
                break;
            case NalUnitTypes.AccessUnitDelimiter:
                return true;
            }
            // Types from Reserved5 onward, in enum order, are rejected.
            if (nalu_type >= NalUnitTypes.Reserved5)
            {
                Log.WarnFormat(UniqueId, "Unexpected NAL unit type {0}, dropping packet", nalu_type);
                return false;
            }
            if (fu_start && fu_end)
            {
                if ((DateTime.Now - lastFuErrorLogged).TotalSeconds >= 60)
                {
                    Log.WarnFormat(UniqueId, "Both fragment start and end flags set");
                    lastFuErrorLogged = DateTime.Now;
                }
            }
            // A continuation arriving with nothing assembled means the start fragment was lost.
            if (!fu_start && packet.AssemblingPacket.ActualSize == 0)
            {
                Log.WarnFormat(UniqueId, "Expected fragment start flag not set, dropping packet");
                return false;
            }
            // On the start fragment the start code is appended, with SPS/PPS before it at clean
            // points. The rebuilt NAL header byte, F and NRI from the indicator plus the
            // fragment's type, is then written right after.
            if (fu_start)
            {
                packet.AssemblingNalUnitType = nalu_type;
                bool clean_point = false;
                switch (packet.AssemblingNalUnitType)
                {
                case NalUnitTypes.SliceIdr:
                    packet.HaveVisualData = true;
                    clean_point = true;
                    break;
                case NalUnitTypes.SliceNonIdr:
                    packet.HaveVisualData = true;
                    using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(
                        rtpPacket.Payload, packet_position, packet_length)))
                    {
                        uint first_mb_in_slice = reader.ReadExpGolomb();
                        packet.AssemblingSliceType = (int)reader.ReadExpGolomb();
                        switch (packet.AssemblingSliceType)
                        {
                        case 2:
                        case 4:
                        case 7:
                        case 9:
                            clean_point = true;
                            break;
                        }
                    }
                    break;
                case NalUnitTypes.SliceDataPartA:
                case NalUnitTypes.SliceDataPartB:
                case NalUnitTypes.SliceDataPartC:
                case NalUnitTypes.SliceAuxPicture:
                case NalUnitTypes.SliceExtension:
                case NalUnitTypes.SliceExtensionForDepthView:
                    packet.HaveVisualData = true;
                    break;
                }
                appendAssemblingPacket(packet, clean_point, packetizationMode != RtpH264PacketizationMode.Interleaved, null, 0, 0);
                packet.AssemblingPacket.Buffer[packet.AssemblingPacket.ActualSize++] = (byte)((fu_indicator & 0xe0) | (byte)nalu_type);
            }
            // Fragments whose type differs from the one started are rejected.
            if (packet.AssemblingNalUnitType != nalu_type)
            {
                Log.WarnFormat(UniqueId, "NAL unit type {0} different to assembling one {1}, dropping packet", nalu_type, packet.AssemblingNalUnitType);
                return false;
            }
            // The end fragment sets the key-frame and clean-point flags, using the slice_type
            // saved at the start for non-IDR slices, and clears lastFuDon.
            if (fu_end)
            {
                switch (packet.AssemblingNalUnitType)
                {
                case NalUnitTypes.SliceIdr:
                    packet.HaveVisualData = true;
                    packet.AssemblingPacket.KeyFrame = true;
                    packet.AssemblingPacket.CleanPoint = true;
                    cleanPointReceived = true;
                    break;
                case NalUnitTypes.SliceNonIdr:
                    packet.HaveVisualData = true;
                    switch (packet.AssemblingSliceType)
                    {
                    case 2:
                    case 4:
                    case 7:
                    case 9:
                        packet.AssemblingPacket.CleanPoint = true;
                        cleanPointReceived = true;
                        break;
                    }
                    break;
                case NalUnitTypes.SliceDataPartA:
                case NalUnitTypes.SliceDataPartB:
                case NalUnitTypes.SliceDataPartC:
                case NalUnitTypes.SliceAuxPicture:
                case NalUnitTypes.SliceExtension:
                case NalUnitTypes.SliceExtensionForDepthView:
                    packet.HaveVisualData = true;
                    break;
                }
                lastFuDon = -1;
            }
            // The fragment payload is appended after the buffer is grown as needed.
            if (packet_length > 0)
            {
                packet.EnsureSize(packet_length);
                packet.AssemblingPacket.Append(rtpPacket.Payload.Buffer, packet_position, packet_length);
            }
            // A completed unit of type Unspecified, SPS, PPS or SEI is checked for another start
            // code past its first four bytes, which would mean Annex B data carried inside the
            // unit.
            if (fu_end)
            {
                switch (packet.AssemblingNalUnitType)
                {
                case NalUnitTypes.Unspecified:
                case NalUnitTypes.Sps:
                case NalUnitTypes.Pps:
                case NalUnitTypes.Sei:
                    int nal_start = 0;
                    int nal_start_len = ConfigurationParser.FindNextStartCode(packet.AssemblingPacket.Buffer, 4, packet.AssemblingPacket.ActualSize - 4, out nal_start);
                    if (nal_start_len > 0)
                    {
                        int slice_start = 0;
                        // When such data exists, the parameter sets before the first slice are
                        // stored as initialization data. poi_end is the slice start, or the buffer
                        // end when no slice is found.
                        int video_start = ConfigurationParser.FindVideoStart(packet.AssemblingPacket.Buffer, 0, packet.AssemblingPacket.ActualSize, out slice_start);
                        int poi_end = video_start >= 0 ? video_start : packet.AssemblingPacket.ActualSize;
                        int i = 0;
                        int poi = 0;
                        // Walks the start codes. The first pass only skips the leading start code,
                        // and each later pass classifies the NAL between i and the next start
                        // code. A missing next start code counts as one at the buffer end, after
                        // which i reaches the end and the loop stops.
                        while ((poi = ConfigurationParser.FindNextStartCode(packet.AssemblingPacket.Buffer, i, packet.AssemblingPacket.ActualSize - i, out nal_start_len)) <= poi_end)
                        {
                            if (poi < 0)
                            {
                                poi = packet.AssemblingPacket.ActualSize;
                            }
                            if (i > 0)
                            {
                                NalUnitTypes nalType = (NalUnitTypes)(packet.AssemblingPacket.Buffer[i] & 0x1f);
                                switch (nalType)
                                {
                                case NalUnitTypes.Sps:
                                case NalUnitTypes.Pps:
                                case NalUnitTypes.Sei:
                                    addInitializationData(nalType, packet.AssemblingPacket.Pts, packet.AssemblingPacket.Buffer, i, poi - i);
                                    break;
                                }
                            }
                            i = poi + nal_start_len;
                            if (i >= packet.AssemblingPacket.ActualSize)
                            {
                                break;
                            }
                        }
                        // With a slice present, Flush(video_start) is applied and the piece takes
                        // the type of the slice at slice_start, which also sets its key-frame or
                        // clean-point flags.
                        if (video_start >= 0)
                        {
                            packet.AssemblingPacket.Flush(video_start);
                            packet.AssemblingNalUnitType = (NalUnitTypes)(packet.AssemblingPacket.Buffer[slice_start] & 0x1f);
                            packet.HaveVisualData = true;
                            switch (packet.AssemblingNalUnitType)
                            {
                            case NalUnitTypes.SliceIdr:
                                packet.AssemblingPacket.KeyFrame = true;
                                packet.AssemblingPacket.CleanPoint = true;
                                cleanPointReceived = true;
                               break;
                            case NalUnitTypes.SliceNonIdr:
                                if (ConfigurationParser.IsISlice(packet.AssemblingPacket.Buffer, slice_start + NalUnitHeaderSize, packet.AssemblingPacket.ActualSize - slice_start - NalUnitHeaderSize))
                                {
                                    packet.AssemblingPacket.CleanPoint = true;
                                    cleanPointReceived = true;
                                }
                               break;
                            }
                        }
                    }
                    else
                    {
                        // A plain parameter set unit is stored without its leading four-byte start
                        // code, and the piece is emptied so that getNextFrame drops it.
                        addInitializationData(packet.AssemblingNalUnitType, packet.AssemblingPacket.Pts, packet.AssemblingPacket.Buffer, 4, packet.AssemblingPacket.ActualSize - 4);
                        packet.AssemblingPacket.ActualSize = 0;
                    }
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores a copy of an SPS, PPS or SEI under its timestamp, replacing and releasing any of
        /// the same kind already there. Other types only create the entry.
        /// </summary>
        private void addInitializationData(NalUnitTypes nalUnitType, long timestamp, byte[] payload, int offset, int length)
        {
            InitializationInfo info = null;
            if (!initializationPackets.TryGetValue(timestamp, out info))
            {
                info = new InitializationInfo();
                initializationPackets.Add(timestamp, info);
            }
            switch (nalUnitType)
            {
            case NalUnitTypes.Sps:
                if (info.Sps != null)
                {
                    info.Sps.Release();
                }
                info.Sps = MediaGlobal.LockBuffer(length);
                info.Sps.Append(payload, offset, length);
                break;
            case NalUnitTypes.Pps:
                if (info.Pps != null)
                {
                    info.Pps.Release();
                }
                info.Pps = MediaGlobal.LockBuffer(length);
                info.Pps.Append(payload, offset, length);
                break;
            case NalUnitTypes.Sei:
                if (info.Sei != null)
                {
                    info.Sei.Release();
                }
                info.Sei = MediaGlobal.LockBuffer(length);
                info.Sei.Append(payload, offset, length);
                break;
            }
            // An entry lacking SPS or PPS borrows them from the previous timestamp, adding a
            // reference. For example, an SPS at 100 followed by a PPS at 200 leaves entry 200 with
            // its own PPS and the SPS from 100.
            if (info.Sps == null || info.Pps == null)
            {
                int idx = initializationPackets.IndexOfKey(timestamp);
                if (idx > 0)
                {
                    InitializationInfo previous_info = initializationPackets.Values[idx - 1];
                    if (info.Sps == null && previous_info.Sps != null)
                    {
                        info.Sps = previous_info.Sps;
                        info.Sps.AddRef();
                    }
                    if (info.Pps == null && previous_info.Pps != null)
                    {
                        info.Pps = previous_info.Pps;
                        info.Pps.AddRef();
                    }
                }
            }
        }

        /// <summary>
        /// Puts a start code plus SPS, PPS and any SEI from the chosen initialization entry in
        /// front of the piece, unless its buffer already holds SPS/PPS. additionalLength reserves
        /// room for what the caller appends next.
        /// </summary>
        private void insertSpsPps(PacketInfo packet, int additionalLength)
        {
            bool handle_sps_pps = true;
            if (packet.AssemblingPacket.ActualSize > 0 &&
                ConfigurationParser.HaveSpsPps(packet.AssemblingPacket.Buffer, 0, packet.AssemblingPacket.ActualSize))
            {
                handle_sps_pps = false;
            }
            if (handle_sps_pps)
            {
                // The entry index is looked up for the piece's PTS; a negative index means no
                // entry applies.
                int index = initializationPackets.FindFirstIndexLessThanOrEqualTo(packet.AssemblingPacket.Pts);
                if (index >= 0)
                {
                    InitializationInfo info = initializationPackets.Values[index];
                    // Nothing is inserted unless the entry has both SPS and PPS.
                    if (info.Sps == null || info.Pps == null)
                    {
                        return;
                    }

                    PacketBuffer old_packet = null;
                    // Example: a 20-byte SPS, a 5-byte PPS, no SEI and additionalLength 4 + 1000
                    // give 8 + 25 + 1004 = 1037.
                    int required_size = AnnexBNalUnitStartCode.Length * 2 + info.Sps.ActualSize + info.Pps.ActualSize + (info.Sei != null ? AnnexBNalUnitStartCode.Length + info.Sei.ActualSize : 0) + additionalLength;

                    // An empty buffer is grown in place. Otherwise a new buffer is built so that
                    // the parameter sets come first, with attributes copied and a fresh POI map.
                    if (packet.AssemblingPacket.ActualSize == 0)
                    {
                        packet.EnsureSize(required_size);
                    }
                    else
                    {
                        old_packet = packet.AssemblingPacket;
                        packet.AssemblingPacket = MediaGlobal.LockBuffer(required_size + old_packet.ActualSize);
                        old_packet.CopyAttributes(packet.AssemblingPacket);
                        packet.AssemblingPacket.POIs = new SortedDictionary<int, long>();
                    }
                    packet.AssemblingPacket.POIs.Add(packet.AssemblingPacket.ActualSize, AnnexBNalUnitStartCode.Length);
                    packet.AssemblingPacket.Append(AnnexBNalUnitStartCode);
                    packet.AssemblingPacket.Append(info.Sps.Buffer, 0, info.Sps.ActualSize);
                    packet.AssemblingPacket.POIs.Add(packet.AssemblingPacket.ActualSize, AnnexBNalUnitStartCode.Length);
                    packet.AssemblingPacket.Append(AnnexBNalUnitStartCode);
                    packet.AssemblingPacket.Append(info.Pps.Buffer, 0, info.Pps.ActualSize);
                    if (info.Sei != null)
                    {
                        packet.AssemblingPacket.POIs.Add(packet.AssemblingPacket.ActualSize, AnnexBNalUnitStartCode.Length);
                        packet.AssemblingPacket.Append(AnnexBNalUnitStartCode);
                        packet.AssemblingPacket.Append(info.Sei.Buffer, 0, info.Sei.ActualSize);
                    }

                    // Old POIs are shifted by the size of the inserted sets before the old content
                    // is appended. After 4 + 20 + 4 + 5 = 33 bytes of sets, a start code at 0
                    // moves to 33.
                    if (old_packet != null)
                    {
                        foreach (var poi in old_packet.POIs)
                        {
                            packet.AssemblingPacket.POIs.Add(poi.Key + packet.AssemblingPacket.ActualSize, poi.Value);
                        }
                        packet.AssemblingPacket.Append(old_packet.Buffer, 0, old_packet.ActualSize);
                        old_packet.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Appends a start code, recorded as a POI, and then the given NAL bytes. A null payload
        /// writes only the start code so the caller can fill in the rest, and at clean points
        /// SPS/PPS may go first.
        /// </summary>
        private void appendAssemblingPacket(PacketInfo packet, bool cleanPoint, bool allowInsertSpsPps, byte[] payload, int offset, int length)
        {
            if (packet.AssemblingPacket.POIs == null)
            {
                packet.AssemblingPacket.POIs = new SortedDictionary<int, long>();
            }
            if (!stripBitstream && cleanPoint && allowInsertSpsPps)
            {
                insertSpsPps(packet, AnnexBNalUnitStartCode.Length + length);
            }
            packet.AssemblingPacket.POIs.Add(packet.AssemblingPacket.ActualSize, AnnexBNalUnitStartCode.Length);
            packet.EnsureSize(AnnexBNalUnitStartCode.Length + length);
            packet.AssemblingPacket.Append(AnnexBNalUnitStartCode);
            if (payload != null && length > 0)
            {
                packet.AssemblingPacket.Append(payload, offset, length);
            }
        }
        
        /// <summary>
        /// Releases every partial piece and empties the map; lastFuDon is left as it is.
        /// </summary>
        private void cleanupAssemblingPackets()
        {
            foreach (PacketInfo packet in assemblingPackets.Values)
            {
                packet.Dispose();
            }
            assemblingPackets.Clear();
        }

        /// <summary>
        /// Without interleaving, returns the last DON so new data joins the current piece; with
        /// interleaving, returns one past it. Keys {5, 6} give 6 or 7, and an empty map gives 0.
        /// </summary>
        private int getNextDon()
        {
            if (assemblingPackets.Count == 0) return 0;
            if (parInterleavingDepth == 0)
            {
                // NOTE: We cannot use packets.First because the enumerator is unstable.
                // https://msdn.microsoft.com/en-us/library/estebsd0(v=vs.110).aspx
                return assemblingPackets.Keys[assemblingPackets.Count - 1];
            }
            return assemblingPackets.Keys[assemblingPackets.Count - 1] + 1;
        }

        /// <summary>
        /// Lifts a 16-bit DON into the range of the existing keys. When it is at least half a
        /// period above the highest key, all pieces are rekeyed up by 65536 instead. When it is
        /// below the lowest key plus half a period, it is raised by 65536. For example, keys
        /// {65530} and DON 3 give 65539.
        /// </summary>
        private int extendDon(int don)
        {
            if (assemblingPackets.Count > 0)
            {
                if (don >= assemblingPackets.Keys[assemblingPackets.Count - 1] + DonPeriod / 2)
                {
                    List<PacketInfo> packets = new List<PacketInfo>(assemblingPackets.Values);
                    assemblingPackets.Clear();
                    foreach (PacketInfo packet in packets)
                    {
                        packet.Don += DonPeriod;
                        assemblingPackets.Add(packet.Don, packet);
                    }
                }
                else if (don < assemblingPackets.Keys[0] + DonPeriod / 2)
                {
                    don += DonPeriod;
                }
            }
            return don;
        }

        /// <summary>
        /// Returns the piece for a DON, creating it with the timestamp as its PTS. If the DON
        /// exists with another timestamp, non-interleaved mode opens a new piece after the last key
        /// (keys {4} and a new timestamp give DON 5). Interleaved mode logs the mismatch and
        /// returns the existing piece.
        /// </summary>
        private PacketInfo getPacket(int don, long timestamp, int initialSize)
        {
            PacketInfo packet = null;
            if (assemblingPackets.TryGetValue(don, out packet))
            {
                if (packet.AssemblingPacket.Pts != timestamp)
                {
                    if (parInterleavingDepth == 0)
                    {
                        packet = new PacketInfo(streamIndex, initialSize);
                        packet.Don = assemblingPackets.Keys[assemblingPackets.Count - 1] + 1;
                        packet.AssemblingPacket.Pts = timestamp;
                        assemblingPackets.Add(packet.Don, packet);
                    }
                    else
                    {
                        Log.WarnFormat(UniqueId, "Mismatch between existing assembling packet timestamp {0} (don {1}) and new timestamp {2}",
                            packet.AssemblingPacket.Pts, packet.Don, timestamp);
                    }
                }
            }
            else
            {
                packet = new PacketInfo(streamIndex, initialSize);
                packet.Don = don;
                packet.AssemblingPacket.Pts = timestamp;
                assemblingPackets.Add(don, packet);
            }
            return packet;
        }

        /// <summary>
        /// Picks the pieces that make a complete frame, merges those with the matching PTS, and
        /// returns an output buffer or null.
        /// </summary>
        private PacketBuffer getNextFrame(RtpPacket rtpPacket)
        {
            if (assemblingPackets.Count == 0)
            {
                return null;
            }

            int firstIndex = 0;
            int lastIndex = 0;
            long expectedTimestamp = long.MinValue;
            if (parInterleavingDepth == 0)
            {
                // A marker completes the frame. lastIndex then covers all pieces and
                // expectedTimestamp stays at MinValue, so every piece is merged whatever its PTS.
                if (rtpPacket != null && rtpPacket.Marker)
                {
                    lastIndex = assemblingPackets.Count;
                }
                else
                {
                    // Without a marker, pieces are complete only up to the first one with a
                    // different PTS. If all share one PTS, lastIndex stays 0 and nothing is
                    // emitted.
                    expectedTimestamp = assemblingPackets.Values[0].AssemblingPacket.Pts;
                    for (int i = 1; i < assemblingPackets.Count; i++)
                    {
                        if (expectedTimestamp != assemblingPackets.Values[i].AssemblingPacket.Pts)
                        {
                            // No equal points of interest, this frame is complete
                            lastIndex = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                // In interleaved mode, figures over the pieces with visual data decide whether
                // enough has been buffered.
                int visual_count = 0;
                int don_min = int.MaxValue;
                int don_max = int.MinValue;
                long pts_min = long.MaxValue;
                long pts_max = long.MinValue;
                for (int i = 0; i < assemblingPackets.Count; i++)
                {
                    PacketInfo packet = assemblingPackets.Values[i];
                    if (packet.HaveVisualData)
                    {
                        visual_count++;
                        if (packet.Don < don_min)
                        {
                            don_min = packet.Don;
                        }
                        if (packet.Don > don_max)
                        {
                            don_max = packet.Don;
                        }
                        if (packet.AssemblingPacket.Pts < pts_min)
                        {
                            pts_min = packet.AssemblingPacket.Pts;
                        }
                        if (packet.AssemblingPacket.Pts > pts_max)
                        {
                            pts_max = packet.AssemblingPacket.Pts;
                        }
                    }
                }
                // Output starts when more visual pieces than the interleaving depth are held, the
                // DON span exceeds sprop-max-don-diff, or the PTS span reaches
                // sprop-init-buf-time, and only when at least two PTS values are present. The
                // pieces sharing the PTS of the lowest-DON visual piece are then merged.
                if (visual_count > parInterleavingDepth ||
                    (parMaxDonDiff > 0 && don_max - don_min > parMaxDonDiff) ||
                    (parInitBufTime > 0 && pts_max - pts_min >= parInitBufTime))
                {
                    if (pts_min < pts_max)
                    {
                        expectedTimestamp = assemblingPackets[don_min].AssemblingPacket.Pts;
                        lastIndex = assemblingPackets.Count;
                    }
                }
            }

            PacketInfo piClean = null; // The packet info to push to output
            int equalIndex = firstIndex; // Points to the first packet with equal timestamp
            // Step 1: Go through all assembling packets (if any) until we find the end of this finished frame
            for (int i = firstIndex; i < lastIndex;++i )
            {
                // Drop the empty packets
                if (assemblingPackets.Values[equalIndex].AssemblingPacket.ActualSize == 0)
                {
                    // Removal shifts the next piece into equalIndex, so equalIndex moves on only
                    // when a piece is skipped.
                    assemblingPackets.Values[equalIndex].Dispose();
                    assemblingPackets.RemoveAt(equalIndex);
                }
                // Only packets with the same timestamps could be considered for merging
                else if (expectedTimestamp != long.MinValue && expectedTimestamp != assemblingPackets.Values[equalIndex].AssemblingPacket.Pts)
                {
                    ++equalIndex;
                    continue;
                }
                // Aggregate all the packets, with the same timestamps, into a single one (stored in piClean)
                else
                {
                    if (piClean == null)
                    {
                        // The first matching piece becomes the merge target, and at a clean point
                        // its parameter sets are put in front first.
                        piClean = assemblingPackets.Values[equalIndex];
                        if (!stripBitstream && piClean.AssemblingPacket.CleanPoint)
                        {
                            insertSpsPps(piClean, 0);
                        }
                    }
                    else
                    {
                        PacketInfo piDirty = assemblingPackets.Values[equalIndex];

                        if (piDirty.HaveVisualData)
                        {
                            piClean.HaveVisualData = true;
                        }

                        // Copy POI's from dirty to clean
                        if (piDirty.AssemblingPacket.POIs != null)
                        {
                            if (piClean.AssemblingPacket.POIs == null)
                            {
                                piClean.AssemblingPacket.POIs = new SortedDictionary<int, long>();
                            }
                            foreach (var poi in piDirty.AssemblingPacket.POIs)
                            {
                                // The dirty POIs are offset by the clean buffer's size before its
                                // bytes are appended, which keeps the offsets valid.
                                piClean.AssemblingPacket.POIs.Add(poi.Key + piClean.AssemblingPacket.ActualSize, poi.Value);
                            }
                        }

                        // Merge dirty packet buffer into the clean one
                        if (piDirty.AssemblingPacket.ActualSize > 0)
                        {
                            piClean.EnsureSize(piDirty.AssemblingPacket.ActualSize);
                            piClean.AssemblingPacket.Append(piDirty.AssemblingPacket.Buffer, 0, piDirty.AssemblingPacket.ActualSize);
                        }

                        // Clenup the dirty handling
                        piDirty.Dispose();
                    }
                    // The target is removed from the map as well, but disposed only after the
                    // output is built.
                    assemblingPackets.RemoveAt(equalIndex);
                }
            }

            // Step 2: normalize DON of the remaining packets
            if ( assemblingPackets.Count > 0 && assemblingPackets.Keys[0] >= DonPeriod )
            {
                // For example, keys {65540, 65541} become {4, 5}.
                for ( int i = 0; i < assemblingPackets.Count; i++ )
                {
                    PacketInfo piTmp = assemblingPackets.Values[i];
                    assemblingPackets.RemoveAt(i);
                    piTmp.Don -= DonPeriod;
                    assemblingPackets.Add( piTmp.Don, piTmp );
                }
            }

            // Step 3: Finalize the packet, compose the output PacketBuffer
            PacketBuffer output = null;
            if ( piClean != null )
            {
                // Throw away the Initialization Packets
                if ( piClean.AssemblingPacket.CleanPoint )
                {
                    // detect framerate only on clean points
                    monitorFramerate();
                    // At a clean point, initialization entries with timestamps below the frame's
                    // PTS are released from the front while more than one remains.
                    while (initializationPackets != null && initializationPackets.Count > 1)
                    {
                        if (initializationPackets.Keys[0] >= piClean.AssemblingPacket.Pts)
                        {
                            break;
                        }
                        initializationPackets.Values[0].Dispose();
                        initializationPackets.RemoveAt(0);
                    }
                }

                // Frames are emitted only once the media type is complete and the piece holds
                // non-empty visual data; otherwise the piece is discarded.
                if ( mediaTypeComplete && piClean.HaveVisualData && piClean.AssemblingPacket.ActualSize != 0 )
                {
                    // Calculate timestamps
                    bool is_frame_dropped = !calculateTimestamps(piClean.AssemblingPacket.Pts, piClean.AssemblingPacket);
                    // A false result from calculateTimestamps drops the frame.
                    if (is_frame_dropped)
                    {
                        Log.WarnFormat("RtpH264Packetizer: A frame shall be dropped. " +
                            "Assembled new frame DTS {0:0.000}, PTS {1:0.000}, size {2}{3}{4}",
                            piClean.AssemblingPacket.Dts / (double)MediaTime.DefaultResolution, piClean.AssemblingPacket.Pts / (double)MediaTime.DefaultResolution, piClean.AssemblingPacket.ActualSize,
                            piClean.AssemblingPacket.KeyFrame ? ", keyframe" : "", is_frame_dropped ? ", dropping" : "");
                    }
                    if (!is_frame_dropped)
                    {
                        // Duration
                        if (!MediaType.Framerate.IsNull())
                        {
                            // Duration is BitrateCalculationInterval times the framerate's Den
                            // divided by its Num.
                            piClean.AssemblingPacket.Duration = BitrateCalculationInterval * MediaType.Framerate.Den / MediaType.Framerate.Num;
                        }

                        // New packet for output
                        if ( piClean.AssemblingPacket.ActualSize <= MediaGlobal.Allocator.BufferSize )
                        {
                            // Frames that fit an allocator buffer are copied out. Larger ones are
                            // handed over with an extra reference, so the Dispose below leaves
                            // them alive.
                            output = MediaGlobal.LockBuffer(piClean.AssemblingPacket.ActualSize);
                            output.Append(piClean.AssemblingPacket.Buffer, 0, piClean.AssemblingPacket.ActualSize);
                            // CopyAttributes will replace the buffer, so this cannot be done before.
                            piClean.AssemblingPacket.CopyAttributes(output);
                        }
                        else
                        {
                            output = piClean.AssemblingPacket;
                            output.AddRef();
                        }
                        // A pending media type change and a pending discontinuity are each
                        // attached to a single frame and then cleared.
                        if (mediaTypeDirty)
                        {
                            output.NewMediaType = MediaType.Clone();
                            mediaTypeDirty = false;
                        }
                        if (discontinuity)
                        {
                            Log.WarnFormat(UniqueId, "Discontinuity in frame DTS {0:0.000}, PTS {1:0.000}, size {2}{3}", 
                                output.Dts / (double)MediaTime.DefaultResolution, output.Pts / (double)MediaTime.DefaultResolution, 
                                output.ActualSize, output.KeyFrame ? ", keyframe" : "");
                            output.Discontinuity = true;
                            discontinuity = false;
                        }
                    }
                }

                // Releases the merge target's own reference in every case.
                piClean.Dispose();
            }

            // Return the assembled packet
            return output;
        }

        /// <summary>
        /// Sends one NAL unit as one RTP packet, or the two-byte access unit delimiter when
        /// mediaStart is negative. Sequence numbers wrap at 65536 and timestamps at 2^32, and the
        /// CRC32 header extension is added when enabled.
        /// </summary>
        private void packetizeSingle(PacketBuffer mediaData, long dts,
            int mediaStart, int mediaSize, bool allowMarker)
        {
            RtpPacket packet = encodeRtpPacket;

            packet.Payload = mediaStart < 0 ? assemblingPacket : mediaData;
            packet.Marker = allowMarker;
            packet.PayloadType = (byte)payloadType;
            packet.SequenceNo = SequenceNo++ % 65536L;
            packet.Timestamp = Timestamp % 4294967296L;
            packet.Ssrc = Ssrc;

            // Support for Access Unit Delimiter (AUD) insertion
            if (mediaStart < 0)
            {
                // NAL header byte 9 is the access unit delimiter type, with F and NRI zero.
                assemblingPacket.Buffer[0] = 9;
                assemblingPacket.Buffer[1] = (byte)0xf0; // primary_pic_type = 7, 3 MSBits == 111b, 5 LSBits are unused.
                assemblingPacket.ActualSize = 2;
                packet.PayloadPosition = 0;
                packet.PayloadLength = 2;
            }
            else
            {
                packet.PayloadPosition = mediaStart;
                packet.PayloadLength = mediaSize;
            }
            
            if (RtspGlobal.EnableRtpHeaderExtensions)
            {
                packet.Extension = true;
                packet.InternalExtensions = RtpHeaderExtension.Crc32;
            }

            Log.TraceFormat(UniqueId, "Packetized single packet DTS {0}, output size {1}", dts, packet.PayloadLength);

            // Encryption runs after the payload is final and before serialisation.
            if (Encrypter != null)
            {
                encrypt(packet);
            }

            // The RTP timestamp becomes the PTS, and the caller's DTS is kept.
            PacketBuffer outBuffer = packet.ToPacketBuffer();
            outBuffer.Dts = dts;
            outBuffer.Pts = packet.Timestamp;
            if (mediaTypeDirty)
            {
                outBuffer.NewMediaType = MediaType.Clone();
                mediaTypeDirty = false;
            }
            outputQueue.Enqueue(outBuffer);
            // outputQueueSize keeps a running total of queued bytes.
            outputQueueSize += outBuffer.ActualSize;

            // Handle the packet's payload buffer explicitly
            // It may be used after the packet instance is used to form more packets (improve memory management in this case)
            packet.Payload = null;
            packet.Clear();
        }

        /// <summary>
        /// Builds one STAP-A from poiCount entries starting at index poiStartIndex. Each entry is
        /// written as a big-endian 16-bit size followed by the NAL bytes.
        /// </summary>
        private void packetizeStapA(PacketBuffer mediaData, long dts, 
            int poiStartIndex, int poiCount, SortedDictionary<int, long> pois, bool allowMarker)
        {
            assemblingPacket.Buffer[0] = (byte)NalUnitTypes.StapA;
            assemblingPacket.ActualSize = 1;
            var keys = pois.Keys.ToList();
            int keyIndex = 0;

            // Walks the keys from the start so that keyIndex stays in step with i, writing only
            // from poiStartIndex on. Each NAL runs from the end of its start code to the next key,
            // or to the data end for the last entry.
            for (int i = 0; i < poiStartIndex + poiCount; i++)
            {
                if (i >= poiStartIndex)
                {
                    int poiStart = keys[keyIndex];
                    int nalStart = poiStart + (int)pois[poiStart];
                    int nalSize = 0;
                    if (i + 1 < pois.Count)
                    {
                        int nextPoiIndex = keyIndex + 1;
                        nalSize = keys[nextPoiIndex] - nalStart;
                    }
                    else
                    {
                        nalSize = mediaData.ActualSize - nalStart;
                    }
                    // Example: a 976-byte NAL writes 3 and 208, since 3 * 256 + 208 = 976.
                    assemblingPacket.Buffer[assemblingPacket.ActualSize + 0] = (byte)(nalSize / 256);
                    assemblingPacket.Buffer[assemblingPacket.ActualSize + 1] = (byte)(nalSize % 256);
                    assemblingPacket.ActualSize += 2;
                    // The negative start of the delimiter entry writes the two delimiter bytes
                    // instead of copying data.
                    if (nalStart < 0)
                    {
                        assemblingPacket.Buffer[assemblingPacket.ActualSize] = 9;
                        assemblingPacket.Buffer[assemblingPacket.ActualSize + 1] = 0xf0;
                        assemblingPacket.ActualSize += 2;
                    }
                    else
                    {
                        assemblingPacket.Append(mediaData.Buffer, nalStart, nalSize);
                    }
                }
                ++keyIndex;
            }

            RtpPacket packet = encodeRtpPacket;

            packet.Payload = assemblingPacket;
            packet.Marker = allowMarker;
            packet.PayloadType = (byte)payloadType;
            packet.SequenceNo = SequenceNo++ % 65536L;
            packet.Timestamp = Timestamp % 4294967296L;
            packet.Ssrc = Ssrc;
            packet.PayloadPosition = 0;
            packet.PayloadLength = assemblingPacket.ActualSize;

            if (RtspGlobal.EnableRtpHeaderExtensions)
            {
                packet.Extension = true;
                packet.InternalExtensions = RtpHeaderExtension.Crc32;
            }

            Log.TraceFormat(UniqueId, "Packetized multi-NAL packet DTS {0}, output size {1}", dts, packet.PayloadLength);

            if (Encrypter != null)
            {
                encrypt(packet);
            }
            
            PacketBuffer outBuffer = packet.ToPacketBuffer();
            outBuffer.Dts = dts;
            outBuffer.Pts = packet.Timestamp;
            if (mediaTypeDirty)
            {
                outBuffer.NewMediaType = MediaType.Clone();
                mediaTypeDirty = false;
            }
            outputQueue.Enqueue(outBuffer);
            outputQueueSize += outBuffer.ActualSize;

            // Handle the packet's payload buffer explicitly
            // It may be used after the packet instance is used to form more packets (improve memory management in this case)
            packet.Payload = null;
            packet.Clear();
        }

        /// <summary>
        /// Splits one NAL unit into FU-A fragments. The original header byte is not sent: its F/NRI
        /// bits go into the FU indicator and its type into each FU header.
        /// </summary>
        private void packetizeFuA(PacketBuffer mediaData, long dts,
            int mediaStart, int mediaSize, bool allowMarker)
        {
            // The fragment count is the ceiling of (mediaSize - 1) over the room per fragment
            // (UdpPacketSize - 2). With 1400 and a 3000-byte NAL, (2999 + 1397) / 1398 = 3.
            // Callers pass only units larger than UdpPacketSize, so there are at least two
            // fragments and the start and end flags land on different ones.
            int fragNum = (mediaSize - NalUnitHeaderSize + RtspGlobal.UdpPacketSize - FuHeaderSize - 1 /* safety */) / (RtspGlobal.UdpPacketSize - FuHeaderSize);
            byte fu_indicator = (byte)((mediaData.Buffer[mediaStart] & 0xe0) | (byte)NalUnitTypes.FuA);
            int naluType = mediaData.Buffer[mediaStart] & 0x1f;
            int mediaOffset = mediaStart + NalUnitHeaderSize;
            for (int i = 0; i < fragNum; i++)
            {
                int fuHeader = naluType;
                bool isLastFragment = false;
                if (i == 0)
                {
                    fuHeader |= 0x80;
                }
                else if (i == fragNum - 1)
                {
                    fuHeader |= 0x40;
                    if (allowMarker)
                    {
                        isLastFragment = true;
                    }
                }

                // Each fragment takes the full room or the remainder, for example 1398, 1398 and
                // 203 for 2999 bytes.
                int fragSize = System.Math.Min(RtspGlobal.UdpPacketSize - FuHeaderSize, mediaStart + mediaSize - mediaOffset);
                assemblingPacket.Buffer[0] = fu_indicator;
                assemblingPacket.Buffer[1] = (byte)fuHeader;
                assemblingPacket.ActualSize = FuHeaderSize;
                assemblingPacket.Append(mediaData.Buffer, mediaOffset, fragSize);
                mediaOffset += fragSize;
                RtpPacket packet = encodeRtpPacket;

                packet.Payload = assemblingPacket;
                // The marker goes only on the last fragment of the last NAL unit.
                packet.Marker = isLastFragment;
                packet.PayloadType = (byte)payloadType;
                packet.SequenceNo = SequenceNo++ % 65536L;
                packet.Timestamp = Timestamp % 4294967296L;
                packet.Ssrc = Ssrc;
                packet.PayloadPosition = 0;
                packet.PayloadLength = assemblingPacket.ActualSize;

                if (RtspGlobal.EnableRtpHeaderExtensions)
                {
                    packet.Extension = true;
                    packet.InternalExtensions = RtpHeaderExtension.Crc32;
                }

                Log.TraceFormat(UniqueId, "Packetized fragment packet DTS {0}, output size {1}", dts, packet.PayloadLength);

                if (Encrypter != null)
                {
                    encrypt(packet);
                }

                PacketBuffer outBuffer = packet.ToPacketBuffer();
                outBuffer.Dts = dts;
                outBuffer.Pts = packet.Timestamp;
                if (mediaTypeDirty)
                {
                    outBuffer.NewMediaType = MediaType.Clone();
                    mediaTypeDirty = false;
                }
                outputQueue.Enqueue(outBuffer);
                outputQueueSize += outBuffer.ActualSize;

                // Handle the packet's payload buffer explicitly
                // It may be used after the packet instance is used to form more packets (improve memory management in this case)
                packet.Payload = null;
                packet.Clear();
            }
        }

        /// <summary>
        /// After the base close, releases all initialization entries and sets the map to null,
        /// which the clean-point loop in getNextFrame checks for.
        /// </summary>
        protected override void close()
        {
            base.close();
            if (initializationPackets != null)
            {
                foreach (InitializationInfo init in initializationPackets.Values)
                {
                    init.Dispose();
                }
                initializationPackets.Clear();
                initializationPackets = null;
            }
        }
#endregion
    }
}
