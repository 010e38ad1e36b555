// Stand-in for the Android host API (Android.Views.Animations.AnimationSet): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System;

namespace Android.Views.Animations;

/// <summary>Animations run together; started ones end at once (nothing moves).</summary>
public class AnimationSet : Animation
{
	public AnimationSet(bool shareInterpolator) { }
	public List<Animation> Animations { get; } = new List<Animation>();
	public void AddAnimation(Animation a) => Animations.Add(a);
}
