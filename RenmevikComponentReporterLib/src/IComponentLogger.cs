namespace Renmevik.Component.ReporterLib
{
	/// <summary>
	/// A component's log sink. skipFramesCount tells how many caller frames to skip when the
	/// sink records where a message comes from.
	/// </summary>
	public interface IComponentLogger
	{
		/// <summary>
		/// The threshold of this logger.
		/// </summary>
		LoggingLevel InternalLoggingLevel { get; }

		void LogError(string message, int skipFramesCount);

		void LogWarning(string message, int skipFramesCount);

		void LogInfo(string message, int skipFramesCount);

		void LogVerbose(string message, int skipFramesCount);
	}
}
