// Stand-in for the Android host API (Android.Views.Animations.Dimension): a plain replacement holding only what the app calls; it does no device work.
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

namespace Android.Views.Animations;

public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
