// Stand-in for the Android host API (Java.IO.FileOutputStream): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.IO;

public class FileOutputStream : Java.Lang.Object
{
	readonly Stream m_stream;
	public FileOutputStream(string path) { m_stream = System.IO.File.Create(path); FD = new FileDescriptor(m_stream); }
	public FileOutputStream(File file) : this(file.Path) { }
	public FileDescriptor FD { get; }
	public void Write(byte[] buffer, int offset, int count) => m_stream.Write(buffer, offset, count);
	public void Flush() => m_stream.Flush();
	public void Close() => m_stream.Dispose();
	protected override void Dispose(bool disposing) { if (disposing) Close(); }
}
