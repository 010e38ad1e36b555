/*
 * Forwards the tagging session's error, warning, verbose and info messages to a component logger,
 * each overload to the matching call.
 */
using System;
using Renmevik.Component;

namespace Renmevik.ViewModel.Tagger
{
    public class TaggingSessionLogger : Component.TaggingSession.ILogger
    {
        /// <summary>
        /// May be null; every method then does nothing, so the session can log without a logger
        /// attached.
        /// </summary>
        private Component.ReporterLib.IComponentLogger m_componentLogger;

        public TaggingSessionLogger(Component.ReporterLib.IComponentLogger componentLogger)
        {
            m_componentLogger = componentLogger;
        }

        /// <summary>
        /// The three LogError overloads map one-to-one onto the logger's overloads for message with
        /// exception, exception only and message only.
        /// </summary>
        public void LogError(string message, Exception exception)
        {
            if(m_componentLogger != null)
                m_componentLogger.LogError(message, exception);
        }

        public void LogError(Exception exception)
        {
            if (m_componentLogger != null)
                m_componentLogger.LogError(exception);
        }

        public void LogError(string message)
        {
            if (m_componentLogger != null)
                m_componentLogger.LogError(message);
        }

        public void LogWarning(string message)
        {
            if (m_componentLogger != null)
                m_componentLogger.LogWarning(message);
        }

        public void LogVerbose(string message)
        {
            if (m_componentLogger != null)
                m_componentLogger.LogVerbose(message);
        }

        public void LogInfo(string message)
        {
            if (m_componentLogger != null)
                m_componentLogger.LogInfo(message);
        }
    }
}
