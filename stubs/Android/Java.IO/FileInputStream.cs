// Stand-in for the Android host API (Java.IO.FileInputStream): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.IO;

/// <summary>Reads a file: Read gives -1 at its end.</summary>
public class FileInputStream : Java.Lang.Object
{
	readonly Stream m_stream;
	public FileInputStream(string path) { if (!System.IO.File.Exists(path)) throw new FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)"); m_stream = System.IO.File.OpenRead(path); FD = new FileDescriptor(m_stream); }
	public FileInputStream(File file) : this(file.Path) { }
	public FileInputStream(FileDescriptor fd) { m_stream = fd.Stream; FD = fd; }
	public FileDescriptor FD { get; }
	public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(m_stream);
	public int Read(byte[] buffer, int offset, int count) { int n = m_stream.Read(buffer, offset, count); return n == 0 && count > 0 ? -1 : n; }
	public void Close() => m_stream.Dispose();
	protected override void Dispose(bool disposing) { if (disposing) Close(); }
}
