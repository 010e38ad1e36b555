using System;
using System.Collections.Generic;
using System.Net;
using VAST.Common;
using VAST.RTSP;

namespace VAST.RTP
{
    /// <summary>
    /// One RTP stream of an RTSP session: its transport endpoints and ports, SSRCs, packetizer,
    /// RTCP state and the queues of received packets. Decode hands the received RTP packets on in
    /// sequence-number order, holding up to RtspGlobal.MaxRtpReorderingQueueSize packets back to
    /// put reordered ones in place.
    /// </summary>
    internal class RtpStream : IDisposable
    {
        private RtspSession session;
        private long expectedSequenceNo = -1;

        public RtpStream(RtspSession session, Guid uniqueId)
        {
            this.session = session;
            UniqueId = uniqueId;
            RtcpParser = new RtcpParser();
            Clear();
        }

        #region Properties

        public Guid UniqueId { get; private set; }
        public int Index { get; set; }
        public bool Discard { get; set; }
        public bool IsError { get; set; }
        public IRtpPacketizer Packetizer { get; set; }
        public RtcpParser RtcpParser { get; private set; }
        public string Uri { get; set; }
        public int SetupCSeq { get; set; }
        public IPAddress MulticastAddress { get; set; }
        public long AntiBurstDelayMs { get; set; }
        public SortedList<long, long> Indices { get; set; } = new SortedList<long, long>();

        public IPEndPoint RtpEndPoint { get; set; }
        public IPEndPoint RtcpEndPoint { get; set; }
        /// <summary>
        /// Local UDP ports, or interleaved channel numbers over TCP.
        /// </summary>
        public int RtpPort { get; set; }
        public int RtcpPort { get; set; }

        /// <summary>
        /// The peer's SSRC, and the one this side uses.
        /// </summary>
        public uint Ssrc { get; set; }
        public uint OurSsrc { get; set; }
        public int OurSequenceNo { get; set; }

        public long StartTimestamp { get; set; }
        public long PrevStartTimestamp { get; set; }
        public long TimestampWrapAroundCount { get; set; }
        public long NtpTimestampBase { get; set; }
        /// <summary>
        /// Sequence number given by RTP-Info for the first packet after PLAY; -1 if none.
        /// </summary>
        public long ProcessSequenceNo { get; set; }

        public long LastRecvTimestamp { get; set; }
        public long LastRecvSequenceNo { get; set; }
        public long LastExpectedSequenceNo { get; set; }
        public bool ReportLastSequenceNo { get; set; }
        public long LastPushedDts { get; set; }
        public long LastPushedPts { get; set; }
        public long LastSentTimestamp { get; set; }
        public long CurrentSentPackets { get; set; }
        public long CurrentSentBytes { get; set; }
        public bool FirstFrame { get; set; }

        public ulong LastSrNtp { get; set; }
        public long LastSrNtpReceived { get; set; }
        public DateTime NextRtcpSend { get; set; }

        public Queue<PacketBuffer> RtpQueue { get; } = new Queue<PacketBuffer>();
        public Queue<PacketBuffer> RtcpQueue { get; } = new Queue<PacketBuffer>();
        public SortedList<long, RtpPacket> RtpReorderingQueue { get; } = new SortedList<long, RtpPacket>();

        #endregion

        #region Methods

        /// <summary>
        /// Parses the queued RTP datagrams and adds the packets now in order to the list.
        /// Returns false on an error that ends the session.
        /// </summary>
        public bool Decode(List<RtpPacket> packets, ref long timestamp)
        {
            try
            {
                while (RtpQueue.Count > 0)
                {
                    PacketBuffer buffer = RtpQueue.Dequeue();
                    RtpPacket packet = RtpPacket.Parse(buffer);
                    buffer.Release();
                    if (packet == null)
                    {
                        continue;
                    }

                    if (expectedSequenceNo < 0)
                    {
                        expectedSequenceNo = ProcessSequenceNo >= 0 ? ProcessSequenceNo : packet.SequenceNo;
                    }

                    // Sequence numbers are 16 bits; place this one nearest the expected one.
                    long delta = (short)(ushort)(packet.SequenceNo - expectedSequenceNo);
                    long key = expectedSequenceNo + delta;
                    if (delta < 0 || RtpReorderingQueue.ContainsKey(key))
                    {
                        // Late or repeated
                        packet.Dispose();
                        continue;
                    }
                    RtpReorderingQueue.Add(key, packet);

                    while (RtpReorderingQueue.Count > 0 &&
                        (RtpReorderingQueue.Keys[0] == expectedSequenceNo || RtpReorderingQueue.Count > RtspGlobal.MaxRtpReorderingQueueSize))
                    {
                        long first = RtpReorderingQueue.Keys[0];
                        RtpPacket next = RtpReorderingQueue.Values[0];
                        RtpReorderingQueue.RemoveAt(0);
                        expectedSequenceNo = first + 1;
                        LastRecvSequenceNo = next.SequenceNo;
                        LastRecvTimestamp = next.Timestamp;
                        timestamp = next.Timestamp;
                        packets.Add(next);
                    }
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat(UniqueId, "RTP stream {0:x} decode exception: {1}", Ssrc, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Forgets the transport and the received data, ready for a new SETUP.
        /// </summary>
        public void Clear()
        {
            releaseQueues();
            RtpEndPoint = null;
            RtcpEndPoint = null;
            RtpPort = 0;
            RtcpPort = 0;
            Ssrc = 0;
            OurSsrc = 0;
            SetupCSeq = 0;
            IsError = false;
            StartTimestamp = 0;
            TimestampWrapAroundCount = 0;
            NtpTimestampBase = long.MinValue;
            ProcessSequenceNo = -1;
            LastRecvTimestamp = 0;
            LastRecvSequenceNo = 0;
            LastExpectedSequenceNo = 0;
            ReportLastSequenceNo = false;
            LastSentTimestamp = 0;
            FirstFrame = true;
            LastSrNtp = 0;
            LastSrNtpReceived = 0;
            NextRtcpSend = DateTime.MinValue;
            expectedSequenceNo = -1;
        }

        public void Dispose()
        {
            releaseQueues();
            if (Packetizer != null)
            {
                Packetizer.Dispose();
                Packetizer = null;
            }
            RtcpParser.Dispose();
        }

        private void releaseQueues()
        {
            while (RtpQueue.Count > 0)
            {
                RtpQueue.Dequeue().Release();
            }
            while (RtcpQueue.Count > 0)
            {
                RtcpQueue.Dequeue().Release();
            }
            foreach (RtpPacket packet in RtpReorderingQueue.Values)
            {
                packet.Dispose();
            }
            RtpReorderingQueue.Clear();
        }

        #endregion
    }
}
