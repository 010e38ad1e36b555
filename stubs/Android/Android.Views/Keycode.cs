// Stand-in for the Android host API (Android.Views.Keycode): a plain replacement holding only what the app calls; it does no device work.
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

public enum Keycode { Back = 4, Enter = 66, Del = 67, Menu = 82, Search = 84, VolumeUp = 24, VolumeDown = 25 }
