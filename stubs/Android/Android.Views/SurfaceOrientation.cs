// Stand-in for the Android host API (Android.Views.SurfaceOrientation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }
