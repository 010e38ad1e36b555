/*
 * Asks the service for its session time and records the server's unit scale in m_scaleServer,
 * which LocalToServerTime, ServerToLocalTime and LocalToServerSpan multiply or divide by.
 * FetchSamplingPoint calls it on every synchronization pass, so the scale is refreshed with each
 * sample.
 */
using Renmevik.Component.TaggingSession;
using Grpc.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// It stays at -1 until GetSessionTimeAsync first succeeds.
        /// </summary>
        long m_scaleServer = -1;

        /// <summary>
        /// Gets the session time
        /// </summary>
        /// <returns>A Tuple of <see cref="long"/> containing (Time value, Unit Scale)</returns>
        public async Task<Tuple<long, long>> GetSessionTimeAsync(CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            TaggingSessionService.rpcSessionTime result = null;
            try
            {
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcSessionTime retSessionTime = await m_serviceClient.GetSessionTimeAsync(new TaggingSessionService.rpcRegistrationToken(m_registrationToken), callOptions);
                result = retSessionTime;
                // Stored before returning; the logs divide times by this value to get seconds, so
                // it is the number of server units per second.
                m_scaleServer = result.Scale;   // Store Scale
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to get current time session of tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // result is always set here because failures are rethrown.
            return new Tuple<long, long>(result.Time, result.Scale);
        }

    }
}
