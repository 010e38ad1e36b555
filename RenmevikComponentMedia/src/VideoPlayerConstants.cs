namespace Renmevik.Component.Media
{
	/// <summary>
	/// This class contains constants for video parameters computation.
	/// </summary>
	public class VideoPlayerConstants
	{
		/// <summary>
		/// Video position to be used when there is no video.
		/// </summary>
		public const long NoVideoPosition = ( -1L );
	}
}
