// Stand-in for the Android host API (Android.Widget.ISpinnerAdapter): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public interface ISpinnerAdapter : IAdapter
{
}
