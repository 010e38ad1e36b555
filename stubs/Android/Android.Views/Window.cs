// Stand-in for the Android host API (Android.Views.Window): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace Android.Views;

/// <summary>An activity's or dialog's window: flags and soft input mode are kept.</summary>
public class Window : Java.Lang.Object
{
	public WindowManagerFlags Flags { get; private set; }
	public SoftInput SoftInputMode { get; private set; }
	public View DecorView { get; } = new View(null);
	public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
	public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
	public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
	public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
	public void SetLayout(int width, int height) { }
	public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
	public void SetStatusBarColor(Color color) { }
}
