// Stand-in for the Android host API (Android.Content.PM.ScreenOrientation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content.PM;

public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }
