// Stand-in for the Android host API (Android.Widget.ChoiceMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }
