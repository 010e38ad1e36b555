using Grpc.Core;
using Renmevik.Component.TaggingSession;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Get the service client proxy, creating it if needed
        /// </summary>
        /// <returns> The service client proxy </returns>
        TaggingSessionService.TaggingSessionClientProxy CreateServiceClient()
        {
            // Reused if present; a shut-down proxy is nulled by LeaveSessionAsync so a new one
            // gets created.
            if (m_serviceClient != null)
                return m_serviceClient;
            m_serviceClient = TaggingSessionService.TaggingSessionClientProxy.ForAddress(m_serviceEndPoint);
            return m_serviceClient;
        }
    }
}
