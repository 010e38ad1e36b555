using System;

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

		void LogError(string message, int skipFramesCount = 0);

		void LogError(string message, Exception exception);

		void LogError(Exception exception);

		void LogWarning(string message, int skipFramesCount = 0);

		void LogInfo(string message, int skipFramesCount = 0);

		void LogVerbose(string message, int skipFramesCount = 0);
	}
}
