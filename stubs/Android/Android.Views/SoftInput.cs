// Stand-in for the Android host API (Android.Views.SoftInput): a plain replacement holding only what the app calls; it does no device work.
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
public enum SoftInput { StateUnspecified = 0, StateAlwaysVisible = 5, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48, StateHidden = 2, StateAlwaysHidden = 3 }
