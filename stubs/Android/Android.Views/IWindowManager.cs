// Stand-in for the Android host API (Android.Views.IWindowManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

public interface IWindowManager : IJavaObject
{
	Display DefaultDisplay { get; }
}
