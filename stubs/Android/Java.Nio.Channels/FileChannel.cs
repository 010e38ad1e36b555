// Stand-in for the Android host API (Java.Nio.Channels.FileChannel): a plain replacement holding only what the app calls; it does no device work.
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

namespace Java.Nio.Channels;

public sealed class FileChannel : Java.Lang.Object
{
	readonly Stream m_stream;
	internal FileChannel(Stream stream) { m_stream = stream; }
	public long Size() => m_stream.Length;
	public long Position() => m_stream.Position;
}
