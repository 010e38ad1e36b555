// Stand-in for the Android host API (Android.Views.Keycode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum Keycode { Back = 4, Enter = 66, Del = 67, Menu = 82, Search = 84, VolumeUp = 24, VolumeDown = 25 }
