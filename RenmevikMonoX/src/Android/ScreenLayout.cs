using Android.Content.Res;
using System;

namespace Renmevik.MonoX
{
	/// <summary>
	/// The screen size class of the device, as Android's size buckets give it (in dp: large from
	/// 480x640, extra large from 720x960).
	/// </summary>
	public static class ScreenLayout
	{
		/// <summary>True on a phone-sized screen (small or normal), false on a tablet (large or extra large).</summary>
		public static bool IsSmallOrNormal(Resources resources)
		{
			var configuration = resources.Configuration;
			int shortSide = System.Math.Min(configuration.ScreenWidthDp, configuration.ScreenHeightDp);
			int longSide = System.Math.Max(configuration.ScreenWidthDp, configuration.ScreenHeightDp);
			return shortSide < 480 || longSide < 640;
		}
	}
}
