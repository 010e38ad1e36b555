using System;
using System.Collections.Generic;

namespace Renmevik.Common
{
	/// <summary>
	/// A pool of byte buffers: RequestBuffer hands out a pooled buffer at least as large as asked
	/// (or a new one of exactly that size when none fits) and ReleaseBuffer gives it back. The pool
	/// is thread safe.
	/// </summary>
	public class ByteBufferPool
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of ByteBufferPool.
		/// </summary>
		/// <param name="trivialImplementation">When true nothing is pooled: every request allocates and released buffers are dropped.</param>
		public ByteBufferPool(bool trivialImplementation)
		{
			m_trivialImplementation = trivialImplementation;
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Hands out the smallest pooled buffer of at least the given size, or a new one.
		/// </summary>
		public byte[] RequestBuffer(int size)
		{
			if (!m_trivialImplementation)
			{
				lock (m_pool)
				{
					int best = -1;
					for (int i = 0; i < m_pool.Count; i++)
					{
						if (m_pool[i].Length >= size && (best == -1 || m_pool[i].Length < m_pool[best].Length))
							best = i;
					}
					if (best != -1)
					{
						byte[] buffer = m_pool[best];
						m_pool.RemoveAt(best);
						return buffer;
					}
				}
			}
			return new byte[size];
		}

		/// <summary>
		/// Gives a buffer back to the pool.
		/// </summary>
		public void ReleaseBuffer(byte[] buffer)
		{
			if (m_trivialImplementation || buffer == null)
				return;
			lock (m_pool)
				m_pool.Add(buffer);
		}

		/// <summary>
		/// Drops every pooled buffer.
		/// </summary>
		public void Clear()
		{
			lock (m_pool)
				m_pool.Clear();
		}
		#endregion

		#region Private attributes
		private readonly bool m_trivialImplementation;
		private readonly List<byte[]> m_pool = new List<byte[]>();
		#endregion
	}
}
