namespace Renmevik.Common
{
	/// <summary>
	/// Information about the device the application runs on.
	/// </summary>
	public interface IDeviceInfo
	{
		/// <summary>
		/// Gets the free space of the internal storage, in bytes.
		/// </summary>
		ulong InternalFreeDiskSpace { get; }
	}
}
