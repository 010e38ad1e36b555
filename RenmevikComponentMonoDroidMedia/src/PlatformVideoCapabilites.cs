/*
 * Reports the Android platform's video playback capabilities to the media core. Most answers are
 * fixed constants. Several depend on the static VideoPlayerType: the basic player reports no exact
 * positioning or native stepping, one connected player, a positioning correction, a required seek
 * to the end, and a cue-out offset. Other player types get false or zero for these. The values are
 * static, so changing them affects every instance at once.
 */
namespace Renmevik.Component.MonoDroidMedia
{
	public class PlatformVideoCapabilites : Renmevik.Component.MediaCore.IPlatformVideoCapabilities
	{
		public static long StaticVideoTruncation = Renmevik.Common.TimeConversion.SecondsToReferenceTime(0);
		/// <summary>
		/// 0.15 seconds, converted to reference time by TimeConversion; CueOutReachedOffset returns
		/// it only for the basic player.
		/// </summary>
		public static long StaticCueOutReachedOffset = Renmevik.Common.TimeConversion.SecondsToReferenceTime(0.15);

		public static VideoPlayerType VideoPlayerType = VideoPlayerType.BasicVideoPlayer;
		public static VideoSurfaceType VideoSurfaceType = VideoSurfaceType.SurfaceView;
		
		public bool RequiresInitialPlay
		{
			get { return false; }
		}

		public bool SupportsInPlacePlayback
		{
			get { return true; }
		}

		public bool SupportsMediaReady
		{
			get { return false; }
		}

		public bool SupportsExactPositioning
		{
			get
			{
				if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return false; 
				else return true;
			}
		}

		public bool SupportsNativeStepping
		{
			get
			{
				if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return false; 
				else return true;
			}
		}

		public bool SupportsPreloading
		{
			get { return false; }
		}

		public bool SupportsAdvancedProgressiveDownload
		{
			get { return true; }
		}

		public bool SupportsPreviewImage
		{
			get { return true; }
		}

		public bool IsSingleton
		{
			get { return false; }
		}

		public int MaxConnectedCount
		{
			get 
			{ 
				// The basic player allows one connected player; any other type reports 0.
				if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return 1; else return 0;
			}
		}

		public int MaxIncompleteCount
		{
			get { return 2; }
		}

		public long CorrectionForPositioning
		{
			get { 
				// The basic player is given a correction of 50000; other types get none.
				if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return 50000; else return 0;
			} 
		}

		public bool MustSeekToEnd
		{
			get { if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return true; else return false; }
		}

		public bool MustStepAfterPause
		{
			get { return false; }
		}

		public int NativeSteppingVideoPositionDelayMS
		{
			get
			{
				return 0;
			}
		}

		public long VideoTruncation
		{
			get { return StaticVideoTruncation; }
		}

		public long CueOutReachedOffset
		{
			get
			{
				if (VideoPlayerType == VideoPlayerType.BasicVideoPlayer) return StaticCueOutReachedOffset; else return 0;
			}
		}

		public int UpdateToFillBufferRatio
		{
			get { return 1; }
		}
	}
}
