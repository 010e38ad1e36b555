// Stand-in for the Android host API (Android.Widget.IListAdapter): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Widget;

public interface IListAdapter : IAdapter
{
}
