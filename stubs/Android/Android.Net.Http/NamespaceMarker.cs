// Stand-in for the Android host API (Android.Net.Http.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Net.Http;

internal static class NamespaceMarker { }
