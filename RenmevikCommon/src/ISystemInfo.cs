namespace Renmevik.Common
{
	/// <summary>
	/// Information about the system the application runs on.
	/// </summary>
	public interface ISystemInfo
	{
	}
}
