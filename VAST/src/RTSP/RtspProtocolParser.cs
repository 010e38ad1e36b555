using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.Media;

namespace VAST.RTSP
{
    /// <summary>
    /// The RTSP byte stream of one control connection: Decode gathers received data and returns
    /// each complete message (or interleaved RTP/RTCP block) in turn; Encode queues messages to
    /// send, taken out with GetSendPacket.
    /// </summary>
    internal class RtspProtocolParser : IDisposable
    {
        private object syncObject = new object();
        private Guid objectId;
        private PacketBuffer receiveBuffer;
        private RtspMessage interleavedMessage = new RtspMessage(RtspMessageType.InterleavedRtp);
        private LinkedList<PacketBuffer> sendQueue = new LinkedList<PacketBuffer>();

        public RtspProtocolParser(Guid objectId)
        {
            this.objectId = objectId;
        }

        /// <summary>
        /// Adds the received data (if any) and returns the next complete message, or null when
        /// more data is needed. An interleaved block comes in the same message object each time,
        /// its packet owned by the caller.
        /// </summary>
        public RtspMessage Decode(PacketBuffer packet)
        {
            lock (syncObject)
            {
                if (packet != null && packet.ActualSize > 0)
                {
                    append(packet.Buffer, 0, packet.ActualSize);
                    receiveBuffer.RemoteAddr = packet.RemoteAddr;
                }
                if (receiveBuffer == null || receiveBuffer.ActualSize == 0)
                {
                    return null;
                }

                receiveBuffer.Position = 0;
                RtspMessage message = RtspMessage.Decode(objectId, receiveBuffer, interleavedMessage);
                if (message != null)
                {
                    // Drop what the message took.
                    receiveBuffer.Flush(Math.Min(receiveBuffer.Position, receiveBuffer.ActualSize));
                }
                return message;
            }
        }

        /// <summary>
        /// Moves the data not yet decoded into the buffer given.
        /// </summary>
        public void GetRemainingReceivePacket(PacketBuffer buffer)
        {
            lock (syncObject)
            {
                if (receiveBuffer != null && receiveBuffer.ActualSize > 0)
                {
                    buffer.Append(receiveBuffer.Buffer, 0, receiveBuffer.ActualSize);
                    receiveBuffer.ActualSize = 0;
                }
            }
        }

        public void Encode(RtspMessage message)
        {
            PacketBuffer packet = message.ToPacketBuffer();
            lock (syncObject)
            {
                sendQueue.AddLast(packet);
            }
        }

        /// <summary>
        /// The next packet to send, owned by the caller; null when none is queued.
        /// </summary>
        public PacketBuffer GetSendPacket()
        {
            lock (syncObject)
            {
                if (sendQueue.Count == 0)
                {
                    return null;
                }
                PacketBuffer packet = sendQueue.First.Value;
                sendQueue.RemoveFirst();
                return packet;
            }
        }

        /// <summary>
        /// Puts a packet that could not be sent back in front of the queue; the parser takes
        /// its own reference.
        /// </summary>
        public void ReInsertSendPacket(PacketBuffer packet)
        {
            packet.AddRef();
            lock (syncObject)
            {
                sendQueue.AddFirst(packet);
            }
        }

        public int GetSendPacketCount()
        {
            lock (syncObject)
            {
                return sendQueue.Count;
            }
        }

        public void Dispose()
        {
            lock (syncObject)
            {
                foreach (PacketBuffer packet in sendQueue)
                {
                    packet.Release();
                }
                sendQueue.Clear();
                if (receiveBuffer != null)
                {
                    receiveBuffer.Release();
                    receiveBuffer = null;
                }
                interleavedMessage.Dispose();
            }
        }

        private void append(byte[] data, int offset, int count)
        {
            if (receiveBuffer == null)
            {
                receiveBuffer = MediaGlobal.LockBuffer(count);
            }
            else if (receiveBuffer.ActualSize + count > receiveBuffer.Size)
            {
                PacketBuffer bigger = MediaGlobal.LockBuffer(receiveBuffer.ActualSize + count);
                bigger.Append(receiveBuffer.Buffer, 0, receiveBuffer.ActualSize);
                receiveBuffer.Release();
                receiveBuffer = bigger;
            }
            receiveBuffer.Append(data, offset, count);
        }
    }
}
