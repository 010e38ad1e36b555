// Stand-in for the Android host API (Android.Content.Res.Orientation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content.Res;

public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
