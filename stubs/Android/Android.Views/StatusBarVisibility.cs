// Stand-in for the Android host API (Android.Views.StatusBarVisibility): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views;

[Flags]
public enum StatusBarVisibility { Visible = 0, LowProfile = 1, Hidden = 4 }
