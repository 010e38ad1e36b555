// Stand-in for the Android host API (Android.Icu.Util.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Icu.Util;

internal static class NamespaceMarker { }
