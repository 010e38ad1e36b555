// Stand-in for the Android host API (Android.Views.LayerType): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum LayerType { None = 0, Software = 1, Hardware = 2 }
