namespace Renmevik.Common
{
	/// <summary>
	/// Holds the platform's factory of common services; the application sets it at start.
	/// </summary>
	public static class PlatformCommonFactorySupplier
	{
		/// <summary>
		/// Gets or sets the platform's factory.
		/// </summary>
		public static IPlatformCommonFactory Factory { get; set; }
	}
}
