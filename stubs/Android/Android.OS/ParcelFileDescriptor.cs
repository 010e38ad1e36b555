// Stand-in for the Android host API (Android.OS.ParcelFileDescriptor): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System;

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
