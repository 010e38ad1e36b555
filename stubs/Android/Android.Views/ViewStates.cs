// Stand-in for the Android host API (Android.Views.ViewStates): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
