// Stand-in for the Android host API (Android.Text.ITextWatcher): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Text;

public interface ITextWatcher : IJavaObject
{
	void AfterTextChanged(IEditable s);
	void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
	void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
}
