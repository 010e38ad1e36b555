using System;
using System.Collections.Generic;
using System.IO;

namespace Renmevik.Common
{
	/// <summary>
	/// Keeps memory blocks (media sample payloads) in a temporary file instead of in memory.
	/// PushMemoryBlock appends a block and returns its index (0, 1, 2...); PopMemoryBlock reads a
	/// block back into a pooled buffer. Each consumer, named by its token, reads through a stream of
	/// its own so consumers on different threads do not share a file position. The file lives in a
	/// repository folder of the temporary folder and is deleted on Dispose; CleanRepository deletes
	/// the files a previous run left behind.
	/// </summary>
	public class FileBackedMemory : DisposableObject
	{
		#region Static functions
		/// <summary>
		/// Deletes the files of the repository which no instance of this or another process uses.
		/// </summary>
		public static void CleanRepository()
		{
			if (!Directory.Exists(RepositoryPath))
				return;
			foreach (string file in Directory.GetFiles(RepositoryPath))
			{
				lock (g_livePaths)
				{
					if (g_livePaths.Contains(file))
						continue;
					// The repository is shared by the processes of the machine: a file another one
					// has open holds its lock, so only a file that can be opened alone is deleted.
					try
					{
						using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
							File.Delete(file);
					}
					catch (IOException)
					{
					}
				}
			}
		}

		private static string RepositoryPath
		{
			get { return Path.Combine(Path.GetTempPath(), "Renmevik.FileBackedMemory"); }
		}

		private static readonly HashSet<string> g_livePaths = new HashSet<string>();
		#endregion

		#region Public functions
		/// <summary>
		/// Appends a block made of the first length bytes of a buffer.
		/// </summary>
		/// <returns>The index of the block.</returns>
		public long PushMemoryBlock(byte[] buffer, int length)
		{
			lock (m_lock)
			{
				if (m_disposed)
					throw new ObjectDisposedException("FileBackedMemory");
				if (m_writer == null)
				{
					Directory.CreateDirectory(RepositoryPath);
					m_path = Path.Combine(RepositoryPath, Guid.NewGuid().ToString("N") + ".tmp");
					lock (g_livePaths)
						g_livePaths.Add(m_path);
					m_writer = new FileStream(m_path, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
				}
				long offset = m_writer.Position;
				m_writer.Write(buffer, 0, length);
				m_writer.Flush();
				m_blocks.Add(new KeyValuePair<long, int>(offset, length));
				return m_blocks.Count - 1;
			}
		}

		/// <summary>
		/// Reads a block back into a buffer of the pool; the buffer may be larger than the block.
		/// </summary>
		/// <param name="index">The index PushMemoryBlock returned.</param>
		/// <param name="consumerToken">The consumer reading the block.</param>
		/// <param name="pool">The pool the buffer comes from.</param>
		/// <param name="usedSize">The size of the block.</param>
		/// <returns>The buffer holding the block.</returns>
		public byte[] PopMemoryBlock(long index, Guid consumerToken, ByteBufferPool pool, out int usedSize)
		{
			KeyValuePair<long, int> block;
			FileStream reader;
			lock (m_lock)
			{
				if (m_disposed)
					throw new ObjectDisposedException("FileBackedMemory");
				if (index < 0 || index >= m_blocks.Count)
					throw new ArgumentOutOfRangeException("index");
				block = m_blocks[(int)index];
				if (!m_readers.TryGetValue(consumerToken, out reader))
				{
					reader = new FileStream(m_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
					m_readers.Add(consumerToken, reader);
				}
			}
			byte[] buffer = pool.RequestBuffer(block.Value);
			lock (reader)
			{
				reader.Position = block.Key;
				int read = 0;
				while (read < block.Value)
				{
					int count = reader.Read(buffer, read, block.Value - read);
					if (count == 0)
						throw new EndOfStreamException();
					read += count;
				}
			}
			usedSize = block.Value;
			return buffer;
		}

		/// <summary>
		/// Closes the stream of a consumer which reads no more.
		/// </summary>
		public void ReleaseConsumerToken(Guid consumerToken)
		{
			lock (m_lock)
			{
				FileStream reader;
				if (m_readers.TryGetValue(consumerToken, out reader))
				{
					m_readers.Remove(consumerToken);
					reader.Dispose();
				}
			}
		}
		#endregion

		#region DisposableObject implementation
		protected override void DisposeDerived()
		{
			lock (m_lock)
			{
				foreach (FileStream reader in m_readers.Values)
					reader.Dispose();
				m_readers.Clear();
				m_blocks.Clear();
				if (m_writer != null)
				{
					m_writer.Dispose();
					m_writer = null;
					File.Delete(m_path);
					lock (g_livePaths)
						g_livePaths.Remove(m_path);
				}
			}
		}
		#endregion

		#region Private attributes
		private readonly object m_lock = new object();
		private readonly List<KeyValuePair<long, int>> m_blocks = new List<KeyValuePair<long, int>>();
		private readonly Dictionary<Guid, FileStream> m_readers = new Dictionary<Guid, FileStream>();
		private FileStream m_writer;
		private string m_path;
		#endregion
	}
}
