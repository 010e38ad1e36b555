// Stand-in for the Android host API (Android.Content.ClipData): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Content;

/// <summary>Several items handed over at once (the uris a picker answers with, several allowed).</summary>
public class ClipData : Java.Lang.Object
{
	readonly List<Item> m_items = new List<Item>();
	ClipData() { }
	public static ClipData NewRawUri(string label, Android.Net.Uri uri) { var c = new ClipData(); c.AddItem(new Item(uri)); return c; }
	public int ItemCount => m_items.Count;
	public Item GetItemAt(int index) => m_items[index];
	public void AddItem(Item item) => m_items.Add(item);

	/// <summary>One item: a uri.</summary>
	public class Item : Java.Lang.Object
	{
		public Item(Android.Net.Uri uri) { Uri = uri; }
		public Android.Net.Uri Uri { get; }
	}
}
