// Stand-in for the Android host API (Android.Content.IDialogInterfaceOnClickListener): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Content;

public interface IDialogInterfaceOnClickListener : IJavaObject
{
	void OnClick(IDialogInterface dialog, int which);
}
