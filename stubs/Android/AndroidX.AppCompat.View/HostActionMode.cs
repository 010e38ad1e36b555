// Stand-in for the Android host API (AndroidX.AppCompat.View.HostActionMode): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.View;

/// <summary>The action mode an activity starts: a menu and a title; Finish ends it.</summary>
public sealed class HostActionMode : ActionMode
{
	readonly ICallback m_callback;
	public HostActionMode(Context context, ICallback callback) { m_callback = callback; Menu = new Android.Views.Menu(context); }
	public override string Title { get; set; }
	public override IMenu Menu { get; }
	public bool IsFinished { get; private set; }
	public bool ClickItem(int itemId) { var item = Menu.FindItem(itemId); return item != null && m_callback.OnActionItemClicked(this, item); }
	public override void Finish() { if (IsFinished) return; IsFinished = true; m_callback.OnDestroyActionMode(this); }
}
