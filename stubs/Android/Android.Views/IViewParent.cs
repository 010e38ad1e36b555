// Stand-in for the Android host API (Android.Views.IViewParent): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

public interface IViewParent : IJavaObject
{
	IViewParent Parent { get; }
}
