// Stand-in for the Android host API (Java.IO.FileDescriptor): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Java.IO;

/// <summary>An open file's descriptor: the stream it stands for.</summary>
public sealed class FileDescriptor : Java.Lang.Object
{
	public FileDescriptor() { }
	public FileDescriptor(Stream stream) { Stream = stream; }
	public Stream Stream { get; }
	public bool Valid() => Stream != null;
}
