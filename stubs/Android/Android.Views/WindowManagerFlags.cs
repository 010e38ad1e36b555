// Stand-in for the Android host API (Android.Views.WindowManagerFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views;

[Flags]
public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, Secure = 8192 }
