// Stand-in for the Android host API (Android.Widget.GravityFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Widget;

[Flags]
public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112 }
