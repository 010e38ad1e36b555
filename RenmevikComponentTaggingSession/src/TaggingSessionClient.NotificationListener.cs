/*
 * Keeps the notification stream from the server alive. SubscribeToNotificationAsync opens the
 * stream, confirms the registration token by reading once, and hands the stream to
 * ListenToNotificationStream, which dispatches messages until the stream ends or fails. A drop not
 * caused by leaving sets the state to Broken and schedules ReconnectAsync after
 * m_reconnectionInterval. That method first resubscribes; if the token is rejected, it rejoins for
 * a new token and subscribes again. Unreachable-service failures reschedule the attempt; other
 * failures give up, with the state set to Disconnected on cancellation or Error otherwise.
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
        internal async Task SubscribeToNotificationAsync(CancellationToken cancellationToken = default)
        {
            IAsyncStreamReader<TaggingSessionService.rpcSessionNotification> notificationStream;
            try
            {
                // The state only moves to Connecting from Disconnected; during a reconnect it
                // stays Broken until the subscription succeeds.
                if (ConnectionState == ConnectionState.Disconnected)
                    ConnectionState = ConnectionState.Connecting;
                var asyncCallResult = m_serviceClient.SubscribeToSession(new TaggingSessionService.rpcRegistrationToken(m_registrationToken));
                notificationStream = asyncCallResult.ResponseStream;
                // This first read is what surfaces a rejected token as an exception. The message
                // it reads is not handed to HandleSessionNotification, since the listener's first
                // MoveNext advances past it.
                await asyncCallResult.ResponseStream.MoveNext(cancellationToken);   // Will throw execption on invalid token
                ConnectionState = ConnectionState.Connected;
            }
            catch (Exception ex)
            {
                // A failure while leaving ends in Disconnected and any other failure in Broken;
                // this method itself schedules no reconnection and leaves that to its caller.
                ConnectionState = ConnectionState == ConnectionState.Disconnecting || ConnectionState == ConnectionState.Disconnected ? ConnectionState.Disconnected : ConnectionState.Broken;
                Logger?.LogError($"TaggingSessionClient - Subscription to the session {m_sessionId} has failed", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }

            // Start listening to notifications

            ListenToNotificationStream(notificationStream);
        }

        /// <summary>
        /// Being async void, it runs detached from its caller; exceptions from an async void method
        /// reach no awaiting caller, so all of them are caught here.
        /// </summary>
        private async void ListenToNotificationStream(IAsyncStreamReader<TaggingSessionService.rpcSessionNotification> stream)
        {
            try
            {
                // With CancellationToken.None, the loop ends only when the server closes the
                // stream (MoveNext returns false) or the call fails.
                while (await stream.MoveNext(CancellationToken.None))
                {
                    HandleSessionNotification(stream.Current);
                }
            }
            catch (Exception ex)
            {
                // Thrown on aborted session subscription
                Logger?.LogError($"TaggingSessionClient - The notification stream reported an exception: {ex}");
            }
            finally
            {
                // LeaveSessionAsync sets the state to Disconnecting or Disconnected before
                // shutting the channel down, so a deliberate leave ends here as Disconnected and
                // triggers no reconnection.
                ConnectionState = ConnectionState == ConnectionState.Disconnecting || ConnectionState == ConnectionState.Disconnected ? ConnectionState.Disconnected : ConnectionState.Broken;

                // If in broken state: attempt re-connection after 15s.
                if (ConnectionState == ConnectionState.Broken)
                {
                    // Connection with session has been dropped (session closed - service down)
                    Logger?.LogError($"TaggingSessionClient - The connection with server has been lost. Scheduling an automatic re-connection in {m_reconnectionInterval/1000} sec.");
                    ScheduleReconnection();
                }
            }
        }

        private async Task ReconnectAsync()
        {
            // The proxy is null after LeaveSessionAsync, so a reconnection left pending after a
            // leave does nothing.
            if (m_serviceClient == null)
                return;

            Logger?.LogInfo($"TaggingSessionClient - A reconnection to the service is attempted");

            // 1- Try to subscribe to notifications. This handles momentary disconnects (network glitches)
            try
            {
                Logger?.LogInfo($"TaggingSessionClient - Trying to subscribe with current registration token");
                // m_cancelReconnectTokenSource is used so that LeaveSessionAsync can abort a
                // reconnection in progress.
                await SubscribeToNotificationAsync(m_cancelReconnectTokenSource.Token);
                Logger?.LogInfo($"TaggingSessionClient - Subscription successful. RECONNECTED");
                return;
            }
            catch (Exception ex)
            {
                // The state stays Broken while the service is unreachable, and another attempt is
                // queued.
                if (IsServiceUnreachableException(ex))
                {
                    // The service cannot be reached. Try again later
                    Logger?.LogWarning($"TaggingSessionClient - Subscription failed. Service can not be reached. Scheduling new attempt in {m_reconnectionInterval / 1000} sec.");
                    ScheduleReconnection();
                    return;
                }
                else if(IsInvalidArgumentException(ex))
                {
                    // The server is up and reachable but considers that the token is invalid.
                    // In that case we continue with the step 2.
                    // If anything else, set connection state as disconnected and give up automatic reconnection

                    Logger?.LogWarning($"TaggingSessionClient - Subscription failed because of invalid registration token. Will attempt now to renew registration token");
                    // Continue with step 2
                }
                else
                {
                    Logger?.LogWarning($"TaggingSessionClient - Subscription failed. Error: {ex}. Giving-up automatic reconnection");
                    // The reconnection stops here, and the state tells why: Disconnected on
                    // cancellation, Error for anything else.
                    ConnectionState = IsCancelException(ex) ? ConnectionState.Disconnected : ConnectionState.Error;
                    return;
                }
            }

            // 2- Now, lets try to renew the token

            try
            {
                Logger?.LogInfo($"TaggingSessionClient - Trying to renew registration token for session {m_sessionId}");
                // JoinSessionAsync reuses m_sessionId and overwrites m_registrationToken;
                // CreateServiceClient returns the existing proxy, so no new channel is opened.
                await JoinSessionAsync(m_sessionId, m_cancelReconnectTokenSource.Token);
                Logger?.LogInfo($"TaggingSessionClient - The renewal of the registration token for session {m_sessionId} was successful.");
            }
            catch (Exception ex)
            {
                if (IsServiceUnreachableException(ex))
                {
                    // The service cannot be reached. Try again later
                    Logger?.LogWarning($"TaggingSessionClient - The renewal of the registration token has failed. Service can not be reached. Scheduling new reconnection attempt in {m_reconnectionInterval / 1000} sec.");
                    ScheduleReconnection();
                    return;
                }
                else
                {
                    Logger?.LogWarning($"TaggingSessionClient - The renewal of the registration token has failed. Error: {ex}. Giving-up automatic reconnection");
                    ConnectionState = IsCancelException(ex) ? ConnectionState.Disconnected : ConnectionState.Error;
                    return;
                }
            }

            // 3- subscribe
            try
            {
                Logger?.LogInfo($"TaggingSessionClient - Trying to renew subscription");
                // The new registration token is used here.
                await SubscribeToNotificationAsync(m_cancelReconnectTokenSource.Token);
                Logger?.LogInfo($"TaggingSessionClient - Subscription successful. RECONNECTED");
            }
            catch (Exception ex)
            {
                if (IsServiceUnreachableException(ex))
                {
                    // The service cannot be reached. Try again later
                    Logger?.LogWarning($"TaggingSessionClient- The renewal of the subscription has failed. Service can not be reached. Scheduling new reconnection attempt in {m_reconnectionInterval/1000} sec.");
                    ScheduleReconnection();
                }
                else
                {
                    Logger?.LogWarning($"TaggingSessionClient- The renewal of the subscription has failed. Error: {ex}. Giving-up automatic reconnection");
                    ConnectionState = IsCancelException(ex) ? ConnectionState.Disconnected : ConnectionState.Error;
                    return;
                }
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Check whether an exception indicates that the service cannot be reached
        /// </summary>
        /// <param name="ex">The input exception</param>
        private bool IsServiceUnreachableException(Exception ex)
        {
            // Failures may arrive already wrapped by SubscribeToNotificationAsync or
            // JoinSessionAsync, or as a raw RpcException, so both forms are checked.
            if (ex is TaggingSessionException tsEx)
                return tsEx.ErrorCode == ErrorCode.ServiceUnreachable;
            else if (ex is RpcException rpcEx)
                return rpcEx.StatusCode == StatusCode.Unavailable;
            return false;
        }

        /// <summary>
        /// Check whether an exception indicates that the user cancelled the execution
        /// </summary>
        /// <param name="ex">The input exception</param>
        private bool IsCancelException(Exception ex)
        {
            // A cancelled reconnection ends in Disconnected rather than Error.
            if (ex is TaggingSessionException tsEx)
                return tsEx.ErrorCode == ErrorCode.UserCancelled;
            else if (ex is RpcException rpcEx)
                return rpcEx.StatusCode == StatusCode.Cancelled;
            return false;
        }

        /// <summary>
        /// The service answers an unknown registration token with InvalidArgument, which sends
        /// ReconnectAsync on to renew the token.
        /// </summary>
        private bool IsInvalidArgumentException(Exception ex)
        {
            if (ex is TaggingSessionException tsEx)
                return tsEx.ErrorCode == ErrorCode.InvalidArgument;
            else if (ex is RpcException rpcEx)
                return rpcEx.StatusCode == StatusCode.InvalidArgument;
            return false;
        }

        private void ThrowExceptionOnInvalidClockState()
        {
            // Ensure that the local clock is available and synchronized with the server clock
            if (m_clock == null)
                throw new TaggingSessionException("The local clock has not been initialized", ErrorCode.ClockNotInitialized);
            // A local time of 0 means the clock has not started, and long.MinValue means no offset
            // estimate exists yet.
            if (m_clock.Time == 0 || m_tsOffset == long.MinValue)
                throw new TaggingSessionException("The clocks are not yet synchronized (the local clock has not started yet)", ErrorCode.ClocksNotSynchronized);
            if (m_tsOffset == long.MinValue)
                throw new TaggingSessionException("The clocks are not yet synchronized", ErrorCode.ClocksNotSynchronized);
        }

        private void ScheduleReconnection()
        {
            // The reconnection is not awaited. It fires after m_reconnectionInterval (15 s) unless
            // the token is cancelled first, as LeaveSessionAsync does when the state is Broken.
            Task.Delay(m_reconnectionInterval, m_cancelReconnectTokenSource.Token).ContinueWith(async arg =>
            {
                if (!arg.IsCanceled)
                {
                    Logger?.LogWarning("TaggingSessionClient - Attempting reconnection..");
                    await ReconnectAsync();
                }
            });
        }

    }
}
