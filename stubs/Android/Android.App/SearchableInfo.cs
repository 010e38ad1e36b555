// Stand-in for the Android host API (Android.App.SearchableInfo): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public class SearchableInfo : Java.Lang.Object
{
}
