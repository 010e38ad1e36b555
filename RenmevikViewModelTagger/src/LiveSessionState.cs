namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// This enum defines the state of the LiveSession.
	/// </summary>
	public enum LiveSessionState
	{
		/// <summary>
		/// No valid collaboration settings or data source were specified
		/// </summary>
		NotConfigured,

		/// <summary>
		/// A valid collaboration settings and data source were specified
		/// </summary>
		Configured,

		/// <summary>
		/// Connecting to the specified data source
		/// </summary>
		Connecting,

		/// <summary>
		/// Connected to the specified data source
		/// </summary>
		Connected,

		/// <summary>
		/// Starting live session
		/// </summary>
		SessionStarting,

		/// <summary>
		/// Running live session
		/// </summary>
		SessionRunning,

		/// <summary>
		/// Completing live session
		/// </summary>
		SessionCompleting
	}
}
