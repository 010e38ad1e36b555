// Stand-in for the Android host API (Android.Views.KeyEvent): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public sealed class KeyEvent : Java.Lang.Object
{
	public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
	public KeyEventActions Action { get; }
	public Keycode KeyCode { get; }
}
