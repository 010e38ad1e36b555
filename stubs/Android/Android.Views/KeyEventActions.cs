// Stand-in for the Android host API (Android.Views.KeyEventActions): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum KeyEventActions { Down = 0, Up = 1 }
