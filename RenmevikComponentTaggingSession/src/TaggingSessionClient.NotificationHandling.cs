/*
 * Routes each notification received from the service to a handler chosen by the payload case the
 * message carries. The Connected case only updates ConnectionState, and SessionClosed goes to
 * HandleSessionClosed. Every other listed case unpacks ids, times, metadata or objects from its
 * payload and passes them to a Notify method; in the tagging-event cases, that method converts
 * server times and raises the matching event. Any exception thrown while dispatching, including
 * one from an event subscriber, is logged here and never reaches the caller.
 */
using System;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Notification handling: governing handle (dispatch calls to proper handlers)
        /// </summary>
        /// <param name="notification">The notification received from the service</param>
        private void HandleSessionNotification(TaggingSessionService.rpcSessionNotification notification)
        {
            // Event subscribers are invoked synchronously from within this try, so an exception
            // thrown by one of them is caught here along with any conversion error.
            try
            {
                // A case not listed below, including a message with no payload set, matches no
                // label and is ignored without logging.
                switch (notification.NotificationCase)
                {
                    // Account specific and tagging events notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.Connected:
                        {
                            // Also reported on the first stream message, which
                            // SubscribeToNotificationAsync consumes to confirm the subscription.
                            ConnectionState = ConnectionState.Connected;
                        }
                        break;
                    // SessionClosed carries no data used here; only the fact that it arrived is
                    // passed on.
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.SessionClosed:
                        { HandleSessionClosed(); }
                        break;

                    // Added and updated events are forwarded as full rpc objects, so the handler
                    // can convert their server times to the local clock before raising the event
                    // with the server-side id.
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.TaggingEventAdded:
                        { NotifyTaggingEventAdded(notification.TaggingEventAdded.TaggingEvent); }
                        break;
                    // Removal carries only the event id, so no clock conversion is involved.
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.TaggingEventRemoved:
                        { NotifyTaggingEventRemoved(notification.TaggingEventRemoved.EventId); }
                        break;
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.TaggingEventUpdated:
                        { NotifyTaggingEventUpdated(notification.TaggingEventUpdated.TaggingEvent); }
                        break;

                    // Game-specific notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.GameInitiated:
                        { NotifyGameInitiated(notification.GameInitiated.GameId, notification.GameInitiated.Time); }
                        break;
                    // Game, period and game-time cases pass ids and time values exactly as
                    // received; whether they are shifted to local time is left to the Notify
                    // methods.
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.GameEnded:
                        { NotifyGameEnded(notification.GameEnded.GameId, notification.GameEnded.Time); }
                        break;
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.GameAnnotated:
                        { NotifyGameMetadataUpdated(notification.GameAnnotated.GameId, notification.GameAnnotated.Metadata); }
                        break;

                    // Period-specific notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.PeriodInitiated:
                        { NotifyPeriodInitiated(notification.PeriodInitiated.PeriodId, notification.PeriodInitiated.Time); }
                        break;
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.PeriodEnded:
                        { NotifyPeriodEnded(notification.PeriodEnded.PeriodId, notification.PeriodEnded.Time); }
                        break;
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.PeriodAnnotated:
                        { NotifyPeriodMetadataUpdated(notification.PeriodAnnotated.PeriodId, notification.PeriodAnnotated.Metadata); }
                        break;

                    // GameTime related notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.GameTimeTransitioned:
                        { NotifyGameTimeTransitioned(notification.GameTimeTransitioned.GameTimeId, notification.GameTimeTransitioned.Transition, notification.GameTimeTransitioned.TimePoint); }
                        break;
                    // A correction reports only the new time point for a game time, unlike a
                    // transition, which also names the transition type.
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.GameTimeCorrected:
                        { NotifyGameTimeCorrected(notification.GameTimeCorrected.GameTimeId, notification.GameTimeCorrected.CorrectedTimePoint); }
                        break;                    

                    // Filter-specific notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.FilterAdded:
                        { NotifyEventFilterAdded(notification.FilterAdded.Filter); }
                        break;

                    // Service-specific notifications
                    case TaggingSessionService.rpcSessionNotification.NotificationOneofCase.ClientListChanged:
                        // The client list from the notification is forwarded as received, so
                        // subscribers learn of changes without calling GetSessionClientsAsync.
                        NotifyClientListChanged(notification.ClientListChanged.Clients);
                        break;
                }
            }
            catch(Exception ex)
            {
                // ignore exception
                Logger?.LogError($"TaggingSessionClient - An error occurred during the forwarding of a service notification",ex);
            }
        }

    }
}
