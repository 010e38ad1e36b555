// Stand-in for the Android host API (Java.Security.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Security;

internal static class NamespaceMarker { }
