// Stand-in for the Android host API (Android.Views.KeyEvent): a plain replacement holding only what the app calls; it does no device work.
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

public sealed class KeyEvent : Java.Lang.Object
{
	public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
	public KeyEventActions Action { get; }
	public Keycode KeyCode { get; }
}
