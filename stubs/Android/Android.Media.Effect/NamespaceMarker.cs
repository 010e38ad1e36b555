// Stand-in for the Android host API (Android.Media.Effect.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media.Effect;

internal static class NamespaceMarker { }
