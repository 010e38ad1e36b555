// Stand-in for the Android host API (Android.Views.InflateException): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System;

namespace Android.Views;

public class InflateException : Java.Lang.RuntimeException
{
	public InflateException(string message) : base(message) { }
	public InflateException(string message, System.Exception inner) : base(message, inner) { }
}
