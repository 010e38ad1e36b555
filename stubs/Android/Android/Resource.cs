// Stand-in for the Android host API (Android.Resource): a plain replacement holding only what the app calls; it does no device work.

namespace Android;

/// <summary>The platform's own resource ids.</summary>
public sealed class Resource
{
	public sealed class Id
	{
		public const int Home = 16908332;
		public const int Summary = 16908304;
		public const int Title = 16908310;
		public const int Text1 = 16908308;
	}
	public sealed class Attribute
	{
		public const int ListPreferredItemHeight = 16842829;
		public const int WindowBackground = 16842836;
	}
}
