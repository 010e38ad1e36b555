// Stand-in for the Android host API (AndroidX.ViewPager.Widget.NamespaceMarker): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.ViewPager.Widget;

internal static class NamespaceMarker { }
