// Stand-in for the Android host API (Android.Views.DescendantFocusability): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }
