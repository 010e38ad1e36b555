using System;
using System.IO;

namespace VAST.Common
{
    /// <summary>
    /// Writes big-endian (network order) values and single bits to a stream. Bits are gathered
    /// most significant first; a partly filled byte is written, padded with zero bits, before
    /// the next byte-wise write, a seek or disposal.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        #region Variables

        private Stream stream;
        private bool leaveOpen;
        private int bitBuffer;
        private int bitCount;

        #endregion

        public EndianBinaryWriter(Stream stream, bool leaveOpen = false)
        {
            this.stream = stream;
            this.leaveOpen = leaveOpen;
        }

        #region Properties

        public Stream BaseStream
        {
            get { return stream; }
        }

        public long Position
        {
            get { return stream.Position; }
        }

        #endregion

        #region Methods

        public long Seek(long offset, SeekOrigin origin)
        {
            flushBits();
            return stream.Seek(offset, origin);
        }

        public void WriteBits(long value, int count)
        {
            WriteBits((ulong)value, count);
        }

        public void WriteBits(ulong value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bitBuffer = (bitBuffer << 1) | (int)((value >> i) & 1);
                if (++bitCount == 8)
                {
                    stream.WriteByte((byte)bitBuffer);
                    bitBuffer = 0;
                    bitCount = 0;
                }
            }
        }

        /// <summary>
        /// Writes the low byteCount bytes of value, e.g. Write(0xFFF1, 2) writes FF F1.
        /// </summary>
        public void Write(long value, int byteCount)
        {
            flushBits();
            for (int i = byteCount - 1; i >= 0; i--)
            {
                stream.WriteByte((byte)(value >> (i * 8)));
            }
        }

        public void Write(byte value)
        {
            Write(value, 1);
        }

        public void Write(bool value)
        {
            Write(value ? 1 : 0, 1);
        }

        public void Write(ushort value)
        {
            Write(value, 2);
        }

        public void Write(int value)
        {
            Write(value, 4);
        }

        public void Write(uint value)
        {
            Write(value, 4);
        }

        public void Write(long value)
        {
            Write(value, 8);
        }

        public void Write(byte[] buffer)
        {
            Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            flushBits();
            stream.Write(buffer, offset, count);
        }

        public void Flush()
        {
            flushBits();
            stream.Flush();
        }

        public void Dispose()
        {
            flushBits();
            if (!leaveOpen)
            {
                stream.Dispose();
            }
        }

        private void flushBits()
        {
            if (bitCount > 0)
            {
                stream.WriteByte((byte)(bitBuffer << (8 - bitCount)));
                bitBuffer = 0;
                bitCount = 0;
            }
        }

        #endregion
    }
}
