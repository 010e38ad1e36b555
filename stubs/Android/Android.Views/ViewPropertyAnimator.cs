// Stand-in for the Android host API (Android.Views.ViewPropertyAnimator): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views;

/// <summary>Animates nothing: it sets the end values at once.</summary>
public class ViewPropertyAnimator : Java.Lang.Object
{
	readonly View m_view;
	Action m_end;
	public ViewPropertyAnimator(View view) { m_view = view; }
	public ViewPropertyAnimator Alpha(float value) { m_view.Alpha = value; return this; }
	public ViewPropertyAnimator TranslationX(float value) { m_view.TranslationX = value; return this; }
	public ViewPropertyAnimator TranslationY(float value) { m_view.TranslationY = value; return this; }
	public ViewPropertyAnimator SetDuration(long duration) => this;
	public ViewPropertyAnimator WithEndAction(Action action) { m_end = action; return this; }
	public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable action) { m_end = action.Run; return this; }
	public void Start() => m_end?.Invoke();
}
