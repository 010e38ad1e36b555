// Stand-in for the Android host API (Android.Widget.IAdapter): a plain replacement holding only what the app calls; it does no device work.

using Android.Database;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

public interface IAdapter : IJavaObject
{
	int Count { get; }
	Java.Lang.Object GetItem(int position);
	long GetItemId(int position);
	View GetView(int position, View convertView, ViewGroup parent);
	void RegisterDataSetObserver(DataSetObserver observer);
	void UnregisterDataSetObserver(DataSetObserver observer);
}
