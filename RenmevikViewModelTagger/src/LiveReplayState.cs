namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// State of the main player during the live session.
	/// </summary>
	public enum LiveReplayState
	{
		/// <summary>
		/// Neither buffering nor recording is running.
		/// </summary>
		Idle,
		/// <summary>
		/// Buffering is running but no combined recording is active.
		/// </summary>
		Preview,
		/// <summary>
		/// Combined recording is running and mainplayer displays the active source.
		/// </summary>
		Session,
		/// <summary>
		/// Session is still running and the mainplayer can play back recorded video while the session is not stopped.
		/// </summary>
		SessionCompletion,
		/// <summary>
		/// Session is finished and the mainplayer can play back recorded video.
		/// </summary>
		Review,
		/// <summary>
		/// The name the live replay screen gives the Idle state (no document in the tagger).
		/// </summary>
		Undefined = Idle
	}
}
