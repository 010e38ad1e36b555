/*
 * Holds the fixed port and path of the built-in camera's RTSP stream and builds an rtsp URI from
 * an IP address with port 10554 and path "stream".
 */
namespace Renmevik.Component.Media
{
	public static class NetworkStreamerConstants
	{
		public const string BuiltInCameraPath = "stream";
		public const int BuiltInCameraPort = 10554;

		public static string BuiltInCameraUri(System.Net.IPAddress ip)
		{
			return string.Format("rtsp://{0}:{1}/{2}", ip.ToString(), BuiltInCameraPort, BuiltInCameraPath);
		}
	}
}
