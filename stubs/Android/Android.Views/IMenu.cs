// Stand-in for the Android host API (Android.Views.IMenu): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

public interface IMenu : IJavaObject
{
	int Size();
	IMenuItem GetItem(int index);
	IMenuItem FindItem(int id);
	IMenuItem Add(int groupId, int itemId, int order, string title);
	IMenuItem Add(int groupId, int itemId, int order, int titleRes);
	IMenuItem Add(string title);
	ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
	void RemoveItem(int id);
	void RemoveGroup(int groupId);
	void SetGroupCheckable(int group, bool checkable, bool exclusive);
	void SetGroupVisible(int group, bool visible);
	void Clear();
}
