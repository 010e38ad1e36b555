using System;
using System.Collections.Generic;
using System.IO;
using VAST.Media;

namespace VAST.Common
{
    /// <summary>
    /// A stream over one or more packet buffers. Each buffer given holds a reference until the
    /// stream is disposed. Writing past the end grows the stream by buffers from the shared pool.
    /// </summary>
    public class PacketBufferStream : Stream
    {
        #region Types

        private class Segment
        {
            public PacketBuffer Buffer;
            public int Offset;
            public int Length;
        }

        #endregion

        #region Variables

        private List<Segment> segments = new List<Segment>();
        private long capacity = 0;
        private long length = 0;
        private long position = 0;

        #endregion

        /// <summary>
        /// A stream over the filled part of the buffer, from 0 to ActualSize.
        /// </summary>
        public PacketBufferStream(PacketBuffer packet)
            : this(packet, 0, packet.ActualSize)
        {
        }

        public PacketBufferStream(PacketBuffer packet, int offset, int length)
        {
            Append(packet, offset, length);
        }

        #region Properties

        public bool IsDisposed { get; private set; }

        public override bool CanRead { get { return !IsDisposed; } }

        public override bool CanSeek { get { return !IsDisposed; } }

        public override bool CanWrite { get { return !IsDisposed; } }

        public override long Length { get { return length; } }

        public override long Position
        {
            get { return position; }
            set { position = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a region of the buffer to the end of the stream.
        /// </summary>
        public void Append(PacketBuffer packet, int offset, int count)
        {
            packet.AddRef();
            segments.Add(new Segment() { Buffer = packet, Offset = offset, Length = count });
            capacity += count;
            length = capacity;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int total = copy(buffer, offset, (int)Math.Max(0, Math.Min(count, length - position)), false);
            position += total;
            return total;
        }

        public override int ReadByte()
        {
            byte[] one = new byte[1];
            return Read(one, 0, 1) == 1 ? one[0] : -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (position + count > capacity)
            {
                int needed = (int)(position + count - capacity);
                PacketBuffer packet = MediaGlobal.LockBuffer(needed);
                packet.ActualSize = packet.Size;
                Append(packet, 0, packet.Size);
                packet.Release();
            }
            copy(buffer, offset, count, true);
            position += count;
            if (position > length)
            {
                length = position;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    position = length + offset;
                    break;
            }
            return position;
        }

        /// <summary>
        /// Sets the used length within the buffers held; a longer length than they cover grows
        /// the stream.
        /// </summary>
        public override void SetLength(long value)
        {
            if (value > capacity)
            {
                long keep = position;
                position = capacity;
                Write(new byte[value - capacity], 0, (int)(value - capacity));
                position = keep;
            }
            length = value;
            if (position > length)
            {
                position = length;
            }
        }

        public override void Flush()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                foreach (Segment segment in segments)
                {
                    segment.Buffer.Release();
                }
                segments.Clear();
                capacity = length = position = 0;
                IsDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies between the array and the segments from the current position.
        /// </summary>
        private int copy(byte[] buffer, int offset, int count, bool toSegments)
        {
            int done = 0;
            long segmentStart = 0;
            foreach (Segment segment in segments)
            {
                if (done == count)
                {
                    break;
                }
                long at = position + done;
                if (at < segmentStart + segment.Length)
                {
                    int inSegment = (int)(at - segmentStart);
                    int n = Math.Min(count - done, segment.Length - inSegment);
                    if (toSegments)
                    {
                        Array.Copy(buffer, offset + done, segment.Buffer.Buffer, segment.Offset + inSegment, n);
                    }
                    else
                    {
                        Array.Copy(segment.Buffer.Buffer, segment.Offset + inSegment, buffer, offset + done, n);
                    }
                    done += n;
                }
                segmentStart += segment.Length;
            }
            return done;
        }

        #endregion
    }
}
