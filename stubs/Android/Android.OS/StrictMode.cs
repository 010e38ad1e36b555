// Stand-in for the Android host API (Android.OS.StrictMode): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

/// <summary>Developer checks: accepted, nothing is checked.</summary>
public static class StrictMode
{
	public static void SetVmPolicy(VmPolicy policy) { }
	public sealed class VmPolicy : Java.Lang.Object
	{
		public sealed class Builder : Java.Lang.Object
		{
			public Builder DetectActivityLeaks() => this;
			public Builder DetectAll() => this;
			public Builder PenaltyLog() => this;
			public VmPolicy Build() => new VmPolicy();
		}
	}
}
