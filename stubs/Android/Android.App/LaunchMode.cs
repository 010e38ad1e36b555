// Stand-in for the Android host API (Android.App.LaunchMode): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.App;

public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
