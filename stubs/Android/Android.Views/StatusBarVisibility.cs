// Stand-in for the Android host API (Android.Views.StatusBarVisibility): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Android.Views;

[Flags]
public enum StatusBarVisibility { Visible = 0, LowProfile = 1, Hidden = 4 }
