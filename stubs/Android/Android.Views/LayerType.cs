// Stand-in for the Android host API (Android.Views.LayerType): a plain replacement holding only what the app calls; it does no device work.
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

public enum LayerType { None = 0, Software = 1, Hardware = 2 }
