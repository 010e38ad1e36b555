// Stand-in for the Android host API (Android.Views.MotionEventActions): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255 }
