// Stand-in for the Android host API (Android.Text.ISpanned): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

public interface ISpanned : Java.Lang.ICharSequence
{
}
