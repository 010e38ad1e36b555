// Stand-in for the Android host API (Android.Content.PM.Permission): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Content.PM;

public enum Permission { Granted = 0, Denied = -1 }
