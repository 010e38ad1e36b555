// Stand-in for the Android host API (Android.Views.Animations.Dimension): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views.Animations;

public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
