// Stand-in for the Android host API (Android.Views.Animations.Animation): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views.Animations;

/// <summary>An animation: it is set on views and started; nothing moves.</summary>
public class Animation : Java.Lang.Object
{
	public long Duration { get; set; }
	public bool FillAfter { get; set; }
	public int RepeatCount { get; set; }
	public long StartOffset { get; set; }
	public IInterpolator Interpolator { get; set; }
	public event EventHandler<AnimationEndEventArgs> AnimationEnd;
	/// <summary>Starts the animation: it ends at once.</summary>
	public void Start() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
	public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation animation) { Animation = animation; } public Animation Animation { get; } }
	public void Cancel() { }
	public void Reset() { }
}
