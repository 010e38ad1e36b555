using System;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The logger of the tagging session client and service
    /// </summary>
    public interface ILogger
    {
        /// <summary> Logs an error with its exception </summary>
        void LogError(string message, Exception exception);

        /// <summary> Logs an exception </summary>
        void LogError(Exception exception);

        /// <summary> Logs an error </summary>
        void LogError(string message);

        /// <summary> Logs a warning </summary>
        void LogWarning(string message);

        /// <summary> Logs a detail </summary>
        void LogVerbose(string message);

        /// <summary> Logs an information </summary>
        void LogInfo(string message);
    }
}
