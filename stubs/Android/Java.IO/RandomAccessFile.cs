// Stand-in for the Android host API (Java.IO.RandomAccessFile): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.IO;

public class RandomAccessFile : Java.Lang.Object
{
	readonly FileStream m_stream;
	/// <summary>
	/// Any mode string is accepted, and one containing w opens the file read-write; Java throws
	/// IllegalArgumentException for modes other than r, rw, rws and rwd.
	/// </summary>
	public RandomAccessFile(File file, string mode) { m_stream = new FileStream(file.Path, mode.Contains('w') ? FileMode.OpenOrCreate : FileMode.Open, mode.Contains('w') ? FileAccess.ReadWrite : FileAccess.Read); FD = new FileDescriptor(m_stream); }
	public FileDescriptor FD { get; }
	public long Length() => m_stream.Length;
	public long FilePointer => m_stream.Position;
	public void Seek(long pos) => m_stream.Position = pos;
	public int SkipBytes(int n) { long k = System.Math.Min(n, System.Math.Max(0, m_stream.Length - m_stream.Position)); m_stream.Position += k; return (int)k; }
	public int Read(byte[] b) => Read(b, 0, b.Length);
	public int Read(byte[] b, int off, int len) { int n = m_stream.Read(b, off, len); return n == 0 && len > 0 ? -1 : n; }
	/// <summary>Reads a big-endian int; EOFException at the end.</summary>
	public int ReadInt() { var b = new byte[4]; if (m_stream.Read(b, 0, 4) != 4) throw new EOFException(); return System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(b); }
	public void Write(byte[] b) => m_stream.Write(b, 0, b.Length);
	public void Write(byte[] b, int off, int len) => m_stream.Write(b, off, len);
	public void WriteInt(int v) { var b = new byte[4]; System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(b, v); m_stream.Write(b, 0, 4); }
	public void Close() => m_stream.Dispose();
	protected override void Dispose(bool disposing) { if (disposing) Close(); }
}
