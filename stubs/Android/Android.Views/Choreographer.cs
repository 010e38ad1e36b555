// Stand-in for the Android host API (Android.Views.Choreographer): a plain replacement holding only what the app calls; it does no device work.

using Android.OS;
using Android.Runtime;

namespace Android.Views;

/// <summary>Runs frame callbacks on the UI thread at about 60 frames a second.</summary>
public sealed class Choreographer : Java.Lang.Object
{
	static readonly Choreographer s_instance = new Choreographer();
	public static Choreographer Instance => s_instance;
	public void PostFrameCallback(IFrameCallback callback) => new Handler(Looper.MainLooper).PostDelayed(() => callback.DoFrame(JavaSystemNanos()), 16);
	public void RemoveFrameCallback(IFrameCallback callback) { }
	static long JavaSystemNanos() => Java.Lang.JavaSystem.NanoTime();
	public interface IFrameCallback : IJavaObject { void DoFrame(long frameTimeNanos); }
}
