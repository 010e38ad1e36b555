// Stand-in for the Android host API (Android.Views.SystemUiFlags): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views;

[Flags]
public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096 }
