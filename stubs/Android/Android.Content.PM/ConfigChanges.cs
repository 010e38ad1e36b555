// Stand-in for the Android host API (Android.Content.PM.ConfigChanges): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Content.PM;

[Flags]
public enum ConfigChanges { Orientation = 128, KeyboardHidden = 32, ScreenSize = 1024, ScreenLayout = 256, Keyboard = 16, UiMode = 512 }
