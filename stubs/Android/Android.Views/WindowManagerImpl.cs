// Stand-in for the Android host API (Android.Views.WindowManagerImpl): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
{
	public Display DefaultDisplay { get; } = new Display();
}
