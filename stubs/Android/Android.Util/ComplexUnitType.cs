// Stand-in for the Android host API (Android.Util.ComplexUnitType): a plain replacement holding only what the app calls; it does no device work.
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

namespace Android.Util;

public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }
