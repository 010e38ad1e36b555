/*
 * Keeps bytes in a ring with no fill counter, so ReadPos equal to WritePos means empty and fill is
 * worked out from the two positions. Write appends a whole array and, once the bytes written since
 * Reset reach a threshold, sets an event a consumer can block on. The Read overloads copy into a
 * managed array or into a Java ByteBuffer, either exactly or as much as is available. Reset
 * attaches that event and threshold and rewinds positions and totals. Close marks that no more
 * data will come, and IsClosedAndDrained tells a reader once the rest has been consumed.
 */
using System;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia
{
	public class CircularBuffer2
	{
		object m_lockObject = new object();

		byte[] m_buffer;

		public int ReadPos;
		public int WritePos;

		/// <summary>
		/// Running byte totals since the last Reset; they keep growing across wraps.
		/// </summary>
		public int TotalBytesRead;
		public int TotalBytesWritten;

		public int Size;

		/// <summary>
		/// Null until Reset supplies one, and while it is null Write signals nothing.
		/// </summary>
		System.Threading.AutoResetEvent m_dataAvailableEvent;
		int m_dataAvailableCount;
		int m_dataAvailableSize;

		public bool IsClosed;

		public CircularBuffer2(int size)
		{
			m_buffer = new Byte[size];
			Size = size;
		}

		public void Reset(System.Threading.AutoResetEvent dataAvailableEvent, int dataAvailableSize)
		{
			lock (m_lockObject)
			{
				ReadPos = 0;
				WritePos = 0;
				TotalBytesRead = 0;
				TotalBytesWritten = 0;
				IsClosed = false;
				m_dataAvailableEvent = dataAvailableEvent;
				m_dataAvailableSize = dataAvailableSize;
				m_dataAvailableCount = 0;
			}
		}

		public void Close()
		{
			IsClosed = true;
		}

		public bool IsClosedAndDrained
		{
			get
			{
				lock (m_lockObject)
				{
					return IsClosed && AvailableReadSize == 0;
				}
			}
		}

		public int AvailableWriteSize
		{
			get
			{
				lock (m_lockObject)
				{
					// Example: Size 10, ReadPos 7, WritePos 3 gives 7 - 3 - 1 = 3 bytes free.
					if (ReadPos > WritePos)
						return ReadPos - WritePos - 1;
					else
						// In this case we always leave 1 byte free so that Read() and Write() can differentiate between an
						// empty buffer and a full buffer.
						return Size - WritePos + ReadPos - 1;
				}
			}
		}

		public int AvailableReadSize
		{
			get
			{
				lock (m_lockObject)
				{
					// Example: Size 10, ReadPos 7, WritePos 3 is the wrapped case, 10 - 7 + 3 = 6
					// bytes, which with the 3 free and 1 held back adds up to 10.
					if (WritePos >= ReadPos)
						return WritePos - ReadPos;
					else
						return Size - ReadPos + WritePos;
				}
			}
		}

		public void Write(byte[] data)
		{
			lock (m_lockObject)
			{
				int len = data.Length;

				// A write ending exactly at Size takes this branch and leaves WritePos equal to
				// Size; the next write then takes the split branch with an empty first section and
				// starts at 0.
				if (WritePos + len <= Size)
				{
					Array.Copy(data, 0, m_buffer, WritePos, len);
					WritePos += len;
				}
				else
				{
					int firstSection = Size - WritePos;
					int secondSection = len - firstSection;
					Array.Copy(data, 0, m_buffer, WritePos, firstSection);
					Array.Copy(data, firstSection, m_buffer, 0, secondSection);
					WritePos = secondSection;
				}

				TotalBytesWritten += len;

				// This count only grows until the next Reset, so once it reaches the threshold
				// every later Write sets the event again.
				m_dataAvailableCount += len;
				if (m_dataAvailableEvent != null && m_dataAvailableCount >= m_dataAvailableSize)
					m_dataAvailableEvent.Set();
				}
		}

		public void Read(byte[] data)
		{
			lock (m_lockObject)
			{
				int len = data.Length;
				int availableReadSize = AvailableReadSize;
				// Fills the whole array or throws OverflowException, never returning part of the
				// data.
				if (len > availableReadSize)
					throw new OverflowException();

				if (ReadPos + len <= Size)
				{
					Array.Copy(m_buffer, ReadPos, data, 0, len);
					ReadPos += len;
				}
				else
				{
					int firstSection = Size - ReadPos;
					int secondSection = len - firstSection;
					Array.Copy(m_buffer, ReadPos, data, 0, firstSection);
					Array.Copy(m_buffer, 0, data, firstSection, secondSection);
					ReadPos = secondSection;
				}

				TotalBytesRead += len;
			}
		}

		/// <summary>
		/// Copies as much as the ByteBuffer's capacity allows, starting at its current position,
		/// and returns the count. With zero-fill on, the rest is padded and the full capacity
		/// returned. Example: capacity 4096 with 1000 available copies 1000, pads 3096 zeros and
		/// returns 4096; with zero-fill off and nothing available it returns 0 untouched.
		/// </summary>
		public int Read(ByteBuffer destBuffer, bool zeroOutRemainderOfDestBuffer)
		{
			lock (m_lockObject)
			{
				int destBufferLen = destBuffer.Capacity();
				int len = destBufferLen;
				int availableReadSize = AvailableReadSize;
				if (availableReadSize == 0 && !zeroOutRemainderOfDestBuffer)
					return 0;
				
				if (len > availableReadSize)
					len = availableReadSize;

				if (ReadPos + len <= Size)
				{
					destBuffer.Put(m_buffer, ReadPos, len);
					ReadPos += len;
				}
				else
				{
					int firstSection = Size - ReadPos;
					int secondSection = len - firstSection;
					destBuffer.Put(m_buffer, ReadPos, firstSection);
					destBuffer.Put(m_buffer, 0, secondSection);
					ReadPos = secondSection;
				}

				TotalBytesRead += len;

				if (len < destBufferLen && zeroOutRemainderOfDestBuffer)
				{
					// zero-out remaining area
					byte[] zeros = new byte[destBufferLen - len];
					destBuffer.Put(zeros, 0, zeros.Length);

					len = destBufferLen;
				}

				return len;
			}
		}

		/// <summary>
		/// Unlike the other ByteBuffer overload, copies an exact count and throws OverflowException
		/// rather than copying less.
		/// </summary>
		public void Read(ByteBuffer destBuffer, int dataLen)
		{
			lock (m_lockObject)
			{
				int availableReadSize = AvailableReadSize;
				if (dataLen > availableReadSize)
					throw new OverflowException();

				if (ReadPos + dataLen <= Size)
				{
					destBuffer.Put(m_buffer, ReadPos, dataLen);
					ReadPos += dataLen;
				}
				else
				{
					int firstSection = Size - ReadPos;
					int secondSection = dataLen - firstSection;
					destBuffer.Put(m_buffer, ReadPos, firstSection);
					destBuffer.Put(m_buffer, 0, secondSection);
					ReadPos = secondSection;
				}

				TotalBytesRead += dataLen;
			}
		}

		public override string ToString()
		{
			return string.Format("TW={0} TR={1} WP={2} RP={3} AW={4} AR={5} {6}",
				TotalBytesWritten, TotalBytesRead,
				WritePos, ReadPos,
				AvailableWriteSize, AvailableReadSize,
				IsClosed ? "CLOSED" : ""
				);
		}
	}
}
