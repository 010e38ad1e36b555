// Stand-in for the Android host API (Android.App.SearchManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace Android.App;

public class SearchManager : Java.Lang.Object
{
	public const string Query = "query";
	public SearchableInfo GetSearchableInfo(ComponentName componentName) => new SearchableInfo();
}
