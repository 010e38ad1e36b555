// Stand-in for the Android host API (Android.Content.DialogButtonType): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content;

public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
