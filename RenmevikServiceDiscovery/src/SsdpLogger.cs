/*
 * Adapts the Rssdp logging interface onto the shared component logger, forwarding each level
 * unchanged.
 */
using Renmevik.Component.ReporterLib;
using Rssdp;
using Rssdp.Infrastructure;

namespace Renmevik.ServiceDiscovery
{
    internal class SsdpLogger : ISsdpLogger
    {
        private IComponentLogger m_logger;
        
        public SsdpLogger()
        {
            // The logger is captured once here: if LoggerContainer.Logger is still null now, every
            // call below stays a no-op even if it is set later.
            m_logger = LoggerContainer.Logger;
        }

        public void LogInfo(string message)
        {
            m_logger?.LogInfo(message);
        }

        public void LogVerbose(string message)
        {
            m_logger?.LogVerbose(message);
        }

        public void LogWarning(string message)
        {
            m_logger?.LogWarning(message);
        }

        public void LogError(string message)
        {
            m_logger?.LogError(message);
        }
    }
}
