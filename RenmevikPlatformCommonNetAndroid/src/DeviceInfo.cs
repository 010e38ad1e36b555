using Android.Content;
using Renmevik.Common;
using System.IO;

namespace Renmevik.Platform.Common.NetAndroid
{
	/// <summary>
	/// The device's storage as the app sees it: the free space of the volume holding its files.
	/// </summary>
	public class DeviceInfo : IDeviceInfo
	{
		readonly Context m_context;

		public DeviceInfo(Context context)
		{
			m_context = context;
		}

		public ulong InternalFreeDiskSpace
		{
			get { return (ulong)new DriveInfo(Path.GetPathRoot(Path.GetFullPath(m_context.FilesDir.AbsolutePath))).AvailableFreeSpace; }
		}
	}
}
