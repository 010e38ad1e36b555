// Stand-in for the Android host API (Android.Views.ShowAsAction): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
