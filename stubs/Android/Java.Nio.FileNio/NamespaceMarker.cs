// Stand-in for the Android host API (Java.Nio.FileNio.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Nio.FileNio;

internal static class NamespaceMarker { }
