// Stand-in for the Android host API (Android.Views.InputMethods.HideSoftInputFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views.InputMethods;

[Flags]
public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
