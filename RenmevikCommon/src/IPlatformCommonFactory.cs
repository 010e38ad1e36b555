namespace Renmevik.Common
{
	/// <summary>
	/// Creates the platform's implementations of the common services.
	/// </summary>
	public interface IPlatformCommonFactory
	{
		IDeviceInfo CreateDeviceInfo();
	}
}
