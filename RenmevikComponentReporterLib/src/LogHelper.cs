using System;

namespace Renmevik.Component.ReporterLib
{
	/// <summary>
	/// Logs through a component logger that may be null: with no logger, every call does nothing.
	/// </summary>
	public static class LogHelper
	{
		public static void LogError(IComponentLogger logger, string message, int skipFramesCount = 0)
		{
			if (logger != null)
				logger.LogError(message, skipFramesCount + 1);
		}

		public static void LogWarning(IComponentLogger logger, string message, int skipFramesCount = 0)
		{
			if (logger != null)
				logger.LogWarning(message, skipFramesCount + 1);
		}

		public static void LogInfo(IComponentLogger logger, string message, int skipFramesCount = 0)
		{
			if (logger != null)
				logger.LogInfo(message, skipFramesCount + 1);
		}

		public static void LogVerbose(IComponentLogger logger, string message, int skipFramesCount = 0)
		{
			if (logger != null)
				logger.LogVerbose(message, skipFramesCount + 1);
		}

		public static void LogException(IComponentLogger logger, Exception exception)
		{
			LogException(logger, null, exception);
		}

		/// <summary>
		/// Logs an error made of the message (if any) and the exception with its inner exceptions.
		/// </summary>
		public static void LogException(IComponentLogger logger, string message, Exception exception)
		{
			if (logger == null)
				return;
			string text = exception == null ? string.Empty : exception.ToString();
			if (!string.IsNullOrEmpty(message))
				text = message + Environment.NewLine + text;
			logger.LogError(text, 1);
		}
	}
}
