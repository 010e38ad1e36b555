// Stand-in for the Android host API (AndroidX.Lifecycle.ProcessLifecycleOwner): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.Lifecycle;

/// <summary>The whole app's life cycle.</summary>
public sealed class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
{
	static readonly ProcessLifecycleOwner s_instance = new ProcessLifecycleOwner();
	public static ILifecycleOwner Get() => s_instance;
	public Lifecycle Lifecycle { get; } = new Lifecycle();
	int m_resumed;
	/// <summary>The app is resumed while any of its activities is.</summary>
	internal static void ActivityResumed() { lock (s_instance) if (++s_instance.m_resumed == 1) s_instance.Lifecycle.Set(Lifecycle.State.Resumed); }
	internal static void ActivityPaused() { lock (s_instance) if (s_instance.m_resumed > 0 && --s_instance.m_resumed == 0) s_instance.Lifecycle.Set(Lifecycle.State.Started); }
}
