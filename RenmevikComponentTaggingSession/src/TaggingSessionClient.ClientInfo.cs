/*
 * Queries the service for the clients registered in the current session and reports this client's
 * activity, both as unary gRPC calls identified by m_registrationToken. Each call returns early
 * without contacting the server when m_serviceClient is null. Any failure during the call,
 * including cancellation through the passed token, is logged and rethrown as a
 * TaggingSessionException wrapping the original exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Returns null, not an empty list, when no service client exists; an empty list means the
        /// server reported no clients.
        /// </summary>
        public async Task<List<ISessionClient>> GetSessionClientsAsync(CancellationToken cancellationToken = default)
        {
            // The list is built before the null check but is returned only after the whole server
            // reply has been copied, so a failure midway never yields a partial list.
            List<ISessionClient> scList = new();
            if (m_serviceClient == null)
                return null;

            try
            {
                CallOptions callOptions = new(cancellationToken: cancellationToken);

                var rpcClients = await m_serviceClient.GetSessionClientsAsync(new TaggingSessionService.rpcRegistrationToken(m_registrationToken), callOptions);
                // Each entry keeps the server id and subscription flag; a client without
                // Information gets a null name rather than causing an error.
                foreach (var rpcClient in rpcClients.ClientList)
                {
                    // Unlike the notification path, Activity is not copied here.
                    SessionClient sc = new(rpcClient.Id, rpcClient.Information?.Name, rpcClient.IsSubscribed);
                    scList.Add(sc);
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to retrieve client list for session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            return scList;
        }

        //---------------------------------------------------------------------------------------

        public async Task ReportActivityAsync(ActivityReport activity, CancellationToken cancellationToken = default)
        {
            // Silently does nothing when not joined or after leaving.
            if (m_serviceClient == null)
                return;
            try
            {
                CallOptions callOptions = new(cancellationToken: cancellationToken);

                // The activity report is translated with DataConversion.ToGrpc inside the try
                // block, so a conversion failure is also wrapped in TaggingSessionException.
                TaggingSessionService.rpcReportActivityRequest request = new()
                {
                    RegistrationToken = m_registrationToken,
                    Activity = DataConversion.ToGrpc(activity)
                };
                await m_serviceClient.ReportActivityAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to report activity for session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

    }
}
