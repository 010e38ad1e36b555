using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.Media
{
	/// <summary>
	/// Provides static methods for logging the behavior of the media component.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Null until the application assigns ComponentLogger; every member below then turns into a
		/// no-op or reports LoggingLevel.None.
		/// </summary>
		private static IComponentLogger g_componentLogger;
        /// <summary>
        /// Passed through to every IComponentLogger call unchanged.
        /// </summary>
        private const int skipFramesCount = 0;

		/// <summary>
		/// The current logging level.
		/// </summary>
		public static LoggingLevel LoggingLevel
		{
			get
			{
				// With no logger attached, callers see None rather than a null reference.
				if (g_componentLogger == null)
					return LoggingLevel.None;
				return g_componentLogger.InternalLoggingLevel;
			}
		}

		/// <summary>
		/// The ComponentLogger set by the application.
		/// </summary>
		public static IComponentLogger ComponentLogger
		{
			get
			{
				return g_componentLogger;
			}
			set
			{
				g_componentLogger = value;
			}
		}

		/// <summary>
		/// Determines whether a message with the specified logging level will be logged.
		/// </summary>
		/// <param name="loggingLevel">The level of the message</param>
		/// <returns>True if the message will be logged, false otherwise</returns>
		public static bool MustLog(LoggingLevel loggingLevel)
		{
			// False without a logger, so callers can skip building messages that would be dropped.
			if (g_componentLogger == null)
				return false;
			// Filtering is delegated to LoggingLevelUtils against the logger's own level; this
			// class applies no threshold of its own.
			return LoggingLevelUtils.MustLog(loggingLevel, g_componentLogger.InternalLoggingLevel);
		}

        /// <summary>
        /// Logs a message of the specified severity.
        /// </summary>
        /// <param name="msg">The message</param>
        /// <param name="loggingLevel">The severity of the message</param>
        public static void Log(string msg, LoggingLevel loggingLevel)
		{
			if (g_componentLogger != null)
			{
				// Only Error, Warning, Info and Verbose are forwarded; any other level, None
				// included, is silently dropped.
				if (loggingLevel == LoggingLevel.Error)
					g_componentLogger.LogError(msg, skipFramesCount);
				else if (loggingLevel == LoggingLevel.Warning)
					g_componentLogger.LogWarning(msg, skipFramesCount);
				else if (loggingLevel == LoggingLevel.Info)
					g_componentLogger.LogInfo(msg, skipFramesCount);
				else if (loggingLevel == LoggingLevel.Verbose)
					g_componentLogger.LogVerbose(msg, skipFramesCount);
			}
		}

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="msg">The error message to log</param>
        public static void LogError(string msg)
		{
			if (g_componentLogger != null)
				g_componentLogger.LogError(msg, skipFramesCount);
		}

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="msg">The warning message to log</param>
        public static void LogWarning(string msg)
		{
			if (g_componentLogger != null)
				g_componentLogger.LogWarning(msg, skipFramesCount);
		}

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        /// <param name="msg">The informational message to log</param>
        public static void LogInfo(string msg)
		{
			if (g_componentLogger != null)
				g_componentLogger.LogInfo(msg, skipFramesCount);
		}

		/// <summary>
		/// Logs a verbose message
		/// </summary>
		/// <param name="msg">The verbose message to log</param>
		public static void Log(string msg)
		{
			// This overload without a level always logs as verbose.
			if (g_componentLogger != null)
				g_componentLogger.LogVerbose(msg, skipFramesCount);
		}
	}
}
