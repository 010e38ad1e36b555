// Stand-in for the Android host API (Android.Views.Menu): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using System.Collections.Generic;
using System.Linq;

namespace Android.Views;

/// <summary>A menu holding its items in order.</summary>
public class Menu : Java.Lang.Object, ISubMenu
{
	readonly List<MenuItem> m_items = new List<MenuItem>();
	readonly Context m_context;
	public Menu(Context context) { m_context = context; }
	internal Menu(Context context, MenuItem item) : this(context) { Item = item; }
	public IMenuItem Item { get; }
	public IReadOnlyList<IMenuItem> Items => m_items;
	public int Size() => m_items.Count;
	public IMenuItem GetItem(int index) => m_items[index];
	public IMenuItem FindItem(int id)
	{
		foreach (var i in m_items)
		{
			if (i.ItemId == id) return i;
			var sub = i.SubMenu?.FindItem(id);
			if (sub != null) return sub;
		}
		return null;
	}
	/// <summary>
	/// The order argument is ignored and items stay in insertion order, unlike Android, which sorts
	/// them by order.
	/// </summary>
	public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItem(m_context, groupId, itemId, title); m_items.Add(i); return i; }
	public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(groupId, itemId, order, m_context.GetString(titleRes));
	public IMenuItem Add(string title) => Add(0, 0, 0, title);
	public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
	{
		var i = (MenuItem)Add(groupId, itemId, order, title);
		return i.MakeSubMenu();
	}
	public void RemoveItem(int id) => m_items.RemoveAll(i => i.ItemId == id);
	public void RemoveGroup(int groupId) => m_items.RemoveAll(i => i.GroupId == groupId);
	/// <summary>
	/// Exclusive is ignored, so checking one item of a group leaves the others checked.
	/// </summary>
	public void SetGroupCheckable(int group, bool checkable, bool exclusive) { foreach (var i in m_items.Where(i => i.GroupId == group)) i.SetCheckable(checkable); }
	public void SetGroupVisible(int group, bool visible) { foreach (var i in m_items.Where(i => i.GroupId == group)) i.SetVisible(visible); }
	public void Clear() => m_items.Clear();
}
