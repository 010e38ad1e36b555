using Android.Content;
using Renmevik.Common;

namespace Renmevik.Platform.Common.NetAndroid
{
	/// <summary>
	/// The Android implementations of the common platform services.
	/// </summary>
	public class PlatformCommonFactory : IPlatformCommonFactory
	{
		readonly Context m_context;

		public PlatformCommonFactory(Context context)
		{
			m_context = context;
		}

		public IDeviceInfo CreateDeviceInfo()
		{
			return new DeviceInfo(m_context);
		}
	}
}
