// Stand-in for Rssdp.Infrastructure.ISsdpLogger of the Rssdp package: where the SSDP publisher
// and locator send their log lines.
namespace Rssdp.Infrastructure
{
    /// <summary>
    /// Receives the log lines of the SSDP publisher and locator.
    /// </summary>
    public interface ISsdpLogger
    {
        void LogInfo(string message);
        void LogVerbose(string message);
        void LogWarning(string message);
        void LogError(string message);
    }
}
