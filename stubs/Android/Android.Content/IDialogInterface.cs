// Stand-in for the Android host API (Android.Content.IDialogInterface): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Content;

public interface IDialogInterface : IJavaObject
{
	void Dismiss();
	void Cancel();
}
