// Stand-in for the Android host API (Android.Views.MenuInflater): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using System.Linq;

namespace Android.Views;

/// <summary>Fills a menu from menu XML (Resources/menu/NAME.xml: item elements with id, title, icon).</summary>
public class MenuInflater : Java.Lang.Object
{
	readonly Context m_context;
	public MenuInflater(Context context) { m_context = context; }
	public void Inflate(int menuRes, IMenu menu)
	{
		var doc = m_context.Resources.GetLayout(menuRes);
		foreach (var e in doc.Root.Descendants().Where(x => x.Name.LocalName == "item"))
		{
			var a = new AttributeSet(e, m_context);
			menu.Add(0, a.GetIdResourceValue(0), 0, a.GetText("title") ?? "");
		}
	}
}
