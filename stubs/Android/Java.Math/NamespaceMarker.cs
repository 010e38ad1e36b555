// Stand-in for the Android host API (Java.Math.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Math;

internal static class NamespaceMarker { }
