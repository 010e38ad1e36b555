// Stand-in for the Android host API (Android.OS.ParcelFileDescriptor): a plain replacement holding only what the app calls; it does no device work.

using System.IO;

namespace Android.OS;

/// <summary>An open file (by content uri) and its descriptor.</summary>
public sealed class ParcelFileDescriptor : Java.Lang.Object
{
	internal ParcelFileDescriptor(Stream stream) { FileDescriptor = new Java.IO.FileDescriptor(stream); }
	public Java.IO.FileDescriptor FileDescriptor { get; }
	public long StatSize => FileDescriptor.Stream.Length;
	public void Close() => FileDescriptor.Stream.Dispose();
	protected override void Dispose(bool disposing) { if (disposing) Close(); }
}
