namespace Renmevik.Component.ReporterLib
{
	/// <summary>
	/// Compares a message's level against a logger's threshold.
	/// </summary>
	public static class LoggingLevelUtils
	{
		/// <summary>
		/// Determines whether a message of <paramref name="messageLevel"/> passes a logger set to
		/// <paramref name="loggerLevel"/>.
		/// </summary>
		public static bool MustLog(LoggingLevel messageLevel, LoggingLevel loggerLevel)
		{
			if (messageLevel == LoggingLevel.None || loggerLevel == LoggingLevel.None)
				return false;
			return messageLevel <= loggerLevel;
		}
	}
}
