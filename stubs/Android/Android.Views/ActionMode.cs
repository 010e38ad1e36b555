// Stand-in for the Android host API (Android.Views.ActionMode): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

/// <summary>A contextual action mode (the host only records it).</summary>
public abstract class ActionMode : Java.Lang.Object
{
	public interface ICallback : IJavaObject
	{
		bool OnCreateActionMode(ActionMode mode, IMenu menu);
		bool OnPrepareActionMode(ActionMode mode, IMenu menu);
		bool OnActionItemClicked(ActionMode mode, IMenuItem item);
		void OnDestroyActionMode(ActionMode mode);
	}
	public abstract IMenu Menu { get; }
	public abstract string Title { get; set; }
	public abstract void Finish();
}
