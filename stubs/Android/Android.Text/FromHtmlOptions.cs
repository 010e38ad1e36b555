// Stand-in for the Android host API (Android.Text.FromHtmlOptions): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }
