// Stand-in for the Android host API (Java.IO.FileNotFoundException): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using System.Globalization;
using System.IO;
using System;

namespace Java.IO;

public class FileNotFoundException : IOException
{
	public FileNotFoundException() { }
	public FileNotFoundException(string message) : base(message) { }
}
