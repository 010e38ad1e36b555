// Stand-in for the Android host API (Android.Views.Animations.AnimationSet): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Views.Animations;

/// <summary>Animations run together; started ones end at once (nothing moves).</summary>
public class AnimationSet : Animation
{
	public AnimationSet(bool shareInterpolator) { }
	public List<Animation> Animations { get; } = new List<Animation>();
	public void AddAnimation(Animation a) => Animations.Add(a);
}
