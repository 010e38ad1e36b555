using System;
using System.IO;

namespace VAST.Common
{
    /// <summary>
    /// Reads big-endian (network order) values, single bits and Exp-Golomb codes from a stream.
    /// Byte values read from a position that is not byte-aligned are taken bit by bit.
    /// </summary>
    public class EndianBinaryReader : IDisposable
    {
        #region Variables

        private BitStream stream;

        #endregion

        public EndianBinaryReader(Stream stream, bool leaveOpen = false)
        {
            this.stream = new BitStream(stream, leaveOpen);
        }

        #region Properties

        public BitStream BaseStream
        {
            get { return stream; }
        }

        public long Position
        {
            get { return stream.Position; }
        }

        public long Length
        {
            get { return stream.Length; }
        }

        public int BitPosition
        {
            get { return stream.BitPosition; }
        }

        /// <summary>
        /// Position counted in bits from the start of the stream.
        /// </summary>
        public long FullBitPosition
        {
            get { return stream.Position * 8 + stream.BitPosition; }
        }

        #endregion

        #region Methods

        public long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }

        /// <summary>
        /// Moves by bits. From the end, offset counts back: SeekBits(1, SeekOrigin.End) stands on
        /// the last bit.
        /// </summary>
        public void SeekBits(long offset, SeekOrigin origin)
        {
            long bits = offset;
            switch (origin)
            {
                case SeekOrigin.Current:
                    bits = FullBitPosition + offset;
                    break;
                case SeekOrigin.End:
                    bits = stream.Length * 8 - offset;
                    break;
            }
            stream.Position = bits / 8;
            stream.BitPosition = (int)(bits % 8);
        }

        /// <summary>
        /// Reads up to 64 bits, most significant first.
        /// </summary>
        public ulong ReadBits(int count)
        {
            ulong result = 0;
            for (int i = 0; i < count; i++)
            {
                result = (result << 1) | (uint)stream.ReadBit();
            }
            return result;
        }

        /// <summary>
        /// Unsigned Exp-Golomb code ue(v).
        /// </summary>
        public uint ReadExpGolomb()
        {
            int leadingZeroBits = 0;
            while (stream.ReadBit() == 0)
            {
                if (++leadingZeroBits > 31)
                {
                    throw new InvalidDataException("Invalid Exp-Golomb code");
                }
            }
            return (uint)((1UL << leadingZeroBits) - 1 + ReadBits(leadingZeroBits));
        }

        /// <summary>
        /// Signed Exp-Golomb code se(v): 1, 2, 3, 4 map to 1, -1, 2, -2.
        /// </summary>
        public int ReadSignedExpGolomb()
        {
            uint k = ReadExpGolomb();
            return (k & 1) != 0 ? (int)((k + 1) / 2) : -(int)(k / 2);
        }

        public byte ReadByte()
        {
            return (byte)readValue(1);
        }

        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        public ushort ReadUInt16()
        {
            return (ushort)readValue(2);
        }

        public uint ReadUInt32()
        {
            return (uint)readValue(4);
        }

        /// <summary>
        /// Reads an unsigned value stored in the given number of bytes.
        /// </summary>
        public uint ReadUInt32(int byteCount)
        {
            return (uint)readValue(byteCount);
        }

        public int ReadInt32()
        {
            return (int)readValue(4);
        }

        /// <summary>
        /// Reads a value stored in the given number of bytes, e.g. a NAL unit length of 1 to 4 bytes.
        /// </summary>
        public int ReadInt32(int byteCount)
        {
            return (int)readValue(byteCount);
        }

        public long ReadInt64()
        {
            return (long)readValue(8);
        }

        public byte[] ReadBytes(int count)
        {
            byte[] result = new byte[count];
            int read = Read(result, 0, count);
            if (read < count)
            {
                Array.Resize(ref result, read);
            }
            return result;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            return total;
        }

        public void Dispose()
        {
            stream.Dispose();
        }

        private ulong readValue(int byteCount)
        {
            byte[] bytes = new byte[byteCount];
            if (Read(bytes, 0, byteCount) < byteCount)
            {
                throw new EndOfStreamException();
            }
            ulong result = 0;
            for (int i = 0; i < byteCount; i++)
            {
                result = (result << 8) | bytes[i];
            }
            return result;
        }

        #endregion
    }
}
