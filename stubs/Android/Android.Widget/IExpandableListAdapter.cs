// Stand-in for the Android host API (Android.Widget.IExpandableListAdapter): a plain replacement holding only what the app calls; it does no device work.

using Android.Database;
using Android.Runtime;
using Android.Views;

namespace Android.Widget;

public interface IExpandableListAdapter : IJavaObject
{
	int GroupCount { get; }
	int GetChildrenCount(int groupPosition);
	Java.Lang.Object GetGroup(int groupPosition);
	Java.Lang.Object GetChild(int groupPosition, int childPosition);
	long GetGroupId(int groupPosition);
	long GetChildId(int groupPosition, int childPosition);
	View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
	View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
	bool IsChildSelectable(int groupPosition, int childPosition);
	void RegisterDataSetObserver(DataSetObserver observer);
	void UnregisterDataSetObserver(DataSetObserver observer);
}
