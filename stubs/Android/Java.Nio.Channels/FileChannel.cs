// Stand-in for the Android host API (Java.Nio.Channels.FileChannel): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.Nio.Channels;

public sealed class FileChannel : Java.Lang.Object
{
	readonly Stream m_stream;
	internal FileChannel(Stream stream) { m_stream = stream; }
	public long Size() => m_stream.Length;
	public long Position() => m_stream.Position;
}
