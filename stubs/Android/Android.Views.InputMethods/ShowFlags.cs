// Stand-in for the Android host API (Android.Views.InputMethods.ShowFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views.InputMethods;

[Flags]
public enum ShowFlags { Implicit = 1, Forced = 2 }
