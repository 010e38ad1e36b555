// Stand-in for the Android host API (AndroidX.AppCompat.View.ActionMode): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using Android.Views;

namespace AndroidX.AppCompat.View;

/// <summary>A contextual action mode of the support library.</summary>
public abstract class ActionMode : Java.Lang.Object
{
	public abstract string Title { get; set; }
	public abstract void Finish();
	public abstract IMenu Menu { get; }
	public interface ICallback : IJavaObject
	{
		bool OnCreateActionMode(ActionMode mode, IMenu menu);
		bool OnPrepareActionMode(ActionMode mode, IMenu menu);
		bool OnActionItemClicked(ActionMode mode, IMenuItem item);
		void OnDestroyActionMode(ActionMode mode);
	}
}
