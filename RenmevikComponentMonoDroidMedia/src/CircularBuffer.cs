/*
 * Keeps bytes in a fixed-size ring: writes append at the write position and reads consume from the
 * read position, and each wraps to index zero at the end of the array. Each public method except
 * MaxLength takes the same lock, so producer and consumer threads can call in any order. The
 * private helpers assume that lock is already held. A byte count tracks how full the ring is, so
 * the whole array is usable and full is told apart from empty without a spare byte. Reads can
 * first throw away a leading run of bytes, and Advance drops bytes without copying them.
 */
using System;
using System.Linq;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia
{
	public class CircularBuffer
	{
		readonly byte[] m_buffer;
		readonly object m_lockObject;
		int m_writePosition;
		int m_readPosition;
		/// <summary>
		/// Bytes stored, from 0 to the array length; the two positions are equal both when empty
		/// and when full, so only this count tells those states apart.
		/// </summary>
		int m_byteCount;

		public CircularBuffer(int size)
		{
			m_buffer = new byte[size];
			
			m_lockObject = new object();
		}

		/// <summary>
		/// Returns false and changes nothing when the data would not fit, instead of letting
		/// WritePrivate throw; e.g. size 8 holding 5 bytes has 3 free, so a count of 4 fails.
		/// </summary>
		public bool TryWrite(byte[] data, int offset, int count)
		{
			lock (m_lockObject)
			{
				int space = m_buffer.Length - m_byteCount;

				if (count > space)
					return false;
				
				WritePrivate(data, offset, count);
				return true;
			}
		}

		/// <summary>
		/// Throws through WritePrivate when count exceeds free space; callers that may overfill use
		/// TryWrite instead.
		/// </summary>
		public int Write(byte[] data, int offset, int count)
		{
			lock (m_lockObject)
			{				
				return WritePrivate(data, offset, count);
			}
		}

		/// <summary>
		/// Copies in at most two pieces: up to the array end, then the rest from index zero.
		/// Example: size 8, write position 6, count 5 copies 2 bytes to 6..7, wraps to 0, copies 3
		/// bytes to 0..2, and leaves the write position at 3.
		/// </summary>
		int WritePrivate(byte[] data, int offset, int count)
		{
			if (offset + count > data.Length)
				throw new System.Exception("CircularBuffer.Write: offset + count > data.Length");
			if (count > m_buffer.Length)
				throw new System.Exception("CircularBuffer.Write: count > m_buffer.Length");

			int totalCopied = 0;

			if (count > m_buffer.Length - m_byteCount)
				throw new System.Exception("CircularBuffer.Write: count > m_buffer.Length - m_byteCount");

			int toCopy = System.Math.Min(m_buffer.Length - m_writePosition, count);

			Array.Copy(data, offset, m_buffer, m_writePosition, toCopy);

			m_writePosition += toCopy;
			// Modulo brings a write that ended exactly at the array end back to 0.
			m_writePosition %= m_buffer.Length;

			totalCopied += toCopy;

			if (totalCopied < count)
			{
				// A partial first copy can only happen when the copy reached the array end, so the
				// position must have wrapped to 0 here.
				if (m_writePosition != 0)
					throw new System.Exception("CircularBuffer.Write: m_writePosition != 0");

				Array.Copy(data, offset + totalCopied, m_buffer, m_writePosition, count - totalCopied);

				m_writePosition += count - totalCopied;
				totalCopied = count;
			}

			m_byteCount += totalCopied;

			return totalCopied;
		}

		/// <summary>
		/// Skips by reading skipCount bytes into null, then copies count bytes; either step throws
		/// if too few bytes are stored, and a skip that succeeded stays done even if the copy then
		/// throws.
		/// </summary>
		public int Read(byte[] data, int offset, int count, int skipCount)
		{
			lock (m_lockObject)
			{
				if (skipCount > 0)
					ReadPrivate(null, 0, skipCount);

				return ReadPrivate(data, offset, count);
			}
		}

		/// <summary>
		/// Checks skip and copy together against the stored count, so it either does both or
		/// changes nothing.
		/// </summary>
		public bool TryRead(byte[] data, int offset, int count, int skipCount)
		{
			lock (m_lockObject)
			{
				int totalCount = skipCount + count;
				if (totalCount > m_byteCount)
					return false;

				if (skipCount > 0)
					ReadPrivate(null, 0, skipCount);

				ReadPrivate(data, offset, count);

				return true;
			}
		}

		/// <summary>
		/// A null data array moves the read position and count forward without copying, which is
		/// how skips work, and the offset check is then bypassed. The wrap split mirrors
		/// WritePrivate.
		/// </summary>
		int ReadPrivate(byte[] data, int offset, int count)
		{
			if (data != null && offset + count > data.Length)
				throw new System.Exception("CircularBuffer.Read: offset + count > data.Length");
			if (count > m_buffer.Length)
				throw new System.Exception("CircularBuffer.Read: count > m_buffer.Length");
			if (count > m_byteCount)
				throw new System.Exception("CircularBuffer.Read: count > m_byteCount");

			int totalCopied = 0;

			int toCopy = System.Math.Min(m_buffer.Length - m_readPosition, count);

			if (data != null)
				Array.Copy(m_buffer, m_readPosition, data, offset, toCopy);
			
			totalCopied += toCopy;
			m_readPosition += toCopy;
			m_readPosition %= m_buffer.Length;

			if (totalCopied < count)
			{
				if (m_readPosition != 0)
					throw new System.Exception("CircularBuffer.Read: m_readPosition != 0");
					
				if (data != null)
					Array.Copy(m_buffer, m_readPosition, data, offset + totalCopied, count - totalCopied);

				m_readPosition += count - totalCopied;
				totalCopied = count;
			}
			
			m_byteCount -= totalCopied;

			if (m_byteCount < 0)
				throw new System.Exception("CircularBuffer.Read: m_byteCount < 0");

			return totalCopied;
		}

		public int MaxLength
		{
			get
			{
				return m_buffer.Length;
			}
		}

		public int Count
		{
			get
			{
				lock (m_lockObject)
				{
					return m_byteCount;
				}
			}
		}

		public void Reset()
		{
			lock (m_lockObject)
			{
				ResetInner();
			}
		}

		void ResetInner()
		{
			m_byteCount = 0;
			m_readPosition = 0;
			m_writePosition = 0;
		}

		/// <summary>
		/// Asking for all stored bytes or more empties the buffer and rewinds both positions to 0.
		/// Example: size 8, read position 6, 4 stored, Advance(3) leaves 1 stored and read position
		/// (6 + 3) % 8 = 1.
		/// </summary>
		public void Advance(int count)
		{
			lock (m_lockObject)
			{
				if (count >= m_byteCount)
				{
					ResetInner();
					return;
				}

				m_byteCount -= count;
				m_readPosition += count;

				m_readPosition %= this.MaxLength;
			}
		}
	}
}
