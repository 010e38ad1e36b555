// Stand-in for the Android host API (Android.Views.Animations.TranslateAnimation): a plain replacement holding only what the app calls; it does no device work.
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

public class TranslateAnimation : Animation
{
	public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { ToXDelta = toXDelta; ToYDelta = toYDelta; }
	public float ToXDelta { get; }
	public float ToYDelta { get; }
}
