// Stand-in for the Android host API (Android.Text.IEditable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

public interface IEditable : Java.Lang.ICharSequence
{
}
