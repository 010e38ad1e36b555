// Stand-in for the Android host API (Android.Views.InputMethods.InputMethodManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;

namespace Android.Views.InputMethods;

/// <summary>The soft keyboard: whether it is shown is kept.</summary>
public class InputMethodManager : Java.Lang.Object
{
	public static bool KeyboardShown { get; private set; }
	public static InputMethodManager FromContext(Context context) => new InputMethodManager();
	public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, [GeneratedEnum] HideSoftInputFlags flags) { KeyboardShown = false; return true; }
	public bool ShowSoftInput(View view, [GeneratedEnum] ShowFlags flags) { KeyboardShown = true; return true; }
	public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => KeyboardShown = !KeyboardShown;
}
