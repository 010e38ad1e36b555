namespace Renmevik.Component.Media
{
	/// <summary>
	/// Carries the video positions before and after a frame step.
	/// </summary>
	public class VideoFrameSteppedEventArgs : VideoEventArgs
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="oldVideoPosition">The position on the video before stepping.</param>
		/// <param name="newVideoPosition">The position on the video after stepping.</param>
		public VideoFrameSteppedEventArgs( long oldVideoPosition,
										   long newVideoPosition )
		{
			OldVideoPosition = oldVideoPosition;
			NewVideoPosition = newVideoPosition;
		}

		/// <summary>
		/// The position on the video before stepping.
		/// If forward stepping, this is the old position.
		/// If backward stepping, this is the new position 
		/// (video position changes to a greater time in both cases).
		/// </summary>
		public long OldVideoPosition { get; set; }

		/// <summary>
		/// The position on the video after stepping.
		/// If forward stepping, this is the new position.
		/// If backward stepping, this is the old position 
		/// (video position changes to a greater time in both cases).
		/// </summary>
		public long NewVideoPosition { get; set; }
	}
}
