// Stand-in for the Android host API (Android.Views.SoftInput): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views;

[Flags]
public enum SoftInput { StateUnspecified = 0, StateAlwaysVisible = 5, StateVisible = 4, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48, StateHidden = 2, StateAlwaysHidden = 3 }
