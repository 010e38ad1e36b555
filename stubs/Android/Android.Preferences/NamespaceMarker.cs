// Stand-in for the Android host API (Android.Preferences.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Preferences;

internal static class NamespaceMarker { }
