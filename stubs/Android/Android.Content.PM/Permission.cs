// Stand-in for the Android host API (Android.Content.PM.Permission): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content.PM;

public enum Permission { Granted = 0, Denied = -1 }
