// Stand-in for the Android host API (Android.Hardware.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Hardware;

internal static class NamespaceMarker { }
