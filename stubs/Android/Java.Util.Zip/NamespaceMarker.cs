// Stand-in for the Android host API (Java.Util.Zip.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Util.Zip;

internal static class NamespaceMarker { }
