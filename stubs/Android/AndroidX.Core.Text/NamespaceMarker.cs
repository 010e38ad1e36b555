// Stand-in for the Android host API (AndroidX.Core.Text.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.Core.Text;

internal static class NamespaceMarker { }
