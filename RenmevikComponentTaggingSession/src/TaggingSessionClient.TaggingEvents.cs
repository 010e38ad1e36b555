/*
 * Adds, updates, removes and reads tagging events in the shared session, and relays the service's
 * event notifications as local events. Descriptions go out through DataConversion.ToGrpc with
 * LocalToServerTime as the time converter and come back through DataConversion.FromGrpc with
 * ServerToLocalTime, so callers only handle local clock units. Each request carries
 * m_registrationToken and the caller's cancellation token; failures are logged and rethrown as
 * TaggingSessionException. Only the calls that convert local times to server time check the clock
 * first; reads use whatever offset is current.
 */
using Renmevik.Component.TaggingSession;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.TaggingEventAdded"/>
        /// </summary>
        public event TaggingEventAddedHandler TaggingEventAdded;

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.TaggingEventUpdated"/>
        /// </summary>
        public event TaggingEventUpdatedHandler TaggingEventUpdated;

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.TaggingEventRemoved"/>
        /// </summary>
        public event TaggingEventRemovedHandler TaggingEventRemoved;

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.AddTaggingEventAsync"/>
        /// </summary>
        public async Task<string> AddTaggingEventAsync(EventDescription eventDescription, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            // Required because the event's times are converted with LocalToServerTime, which would
            // yield -1 without an offset.
            ThrowExceptionOnInvalidClockState();

            TaggingSessionService.rpcTaggingEventId result = null;
            try
            {
                // The converter is passed as a delegate, so every time field of the description is
                // translated.
                var rpcTaggingEvent = DataConversion.ToGrpc(eventDescription, LocalToServerTime);

                TaggingSessionService.rpcAddEventRequest request = new() { EventInformation = rpcTaggingEvent, RegistrationToken = m_registrationToken };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                TaggingSessionService.rpcTaggingEventId retEventId = await m_serviceClient.AddTaggingEventAsync(request, callOptions);
                result = retEventId;
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to add a tagging event the tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            // result is always set here because failures are rethrown; the value is the event id
            // assigned by the server, which the other clients in the session share.
            return result.Value;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.RemoveTaggingEventAsync"/>
        /// </summary>
        public async Task RemoveTaggingEventAsync(string eventId, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            // No clock check is needed, because removal sends only the event id.
            try
            {
                TaggingSessionService.rpcIdentifyEventRequest request = new() { EventId = eventId, RegistrationToken = m_registrationToken };
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                await m_serviceClient.RemoveTaggingEventAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to remove the tagging event {eventId} of tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.UpdateTaggingEventAsync"/>
        /// </summary>
        public async Task UpdateTaggingEventAsync(string eventId, EventDescription eventDescription, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return;

            ThrowExceptionOnInvalidClockState();

            try
            {
                var rpcTaggingEvent = DataConversion.ToGrpc(eventDescription, LocalToServerTime);
                CallOptions callOptions = new(cancellationToken: cancellationToken);
                // The event id and the converted description travel together inside an
                // rpcTaggingEvent.
                TaggingSessionService.rpcUpdateEventRequest request = new()
                {
                    TaggingEvent = new TaggingSessionService.rpcTaggingEvent
                    {
                        EventInformation = rpcTaggingEvent,
                        Id = eventId
                    },
                    RegistrationToken = m_registrationToken
                };
                await m_serviceClient.UpdateTaggingEventAsync(request, callOptions);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to update the tagging event {eventId} of tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.GetTaggingEventAsync"/>
        /// </summary>
        public async Task<EventDescription> GetTaggingEventAsync(string eventId, CancellationToken cancellationToken = default)
        {
            // No clock check is made: the returned times go through ServerToLocalTime, which gives
            // -1 while no offset is known.
            if (m_serviceClient == null)
                return null;

            EventDescription result = null;
            try
            {
                TaggingSessionService.rpcIdentifyEventRequest request = new()
                {
                    EventId = eventId,
                    RegistrationToken = m_registrationToken
                };
                CallOptions callOptions = new(cancellationToken: cancellationToken);

                var rpcTaggingEvent = await m_serviceClient.GetTaggingEventAsync(request, callOptions);
                result = DataConversion.FromGrpc(rpcTaggingEvent.EventInformation, ServerToLocalTime);
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to retrieve the tagging event {eventId} of tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            return result;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Implementation of the ITaggingEventHandler.<see cref="ITaggingEventHandler.GetTaggingEventsAsync"/>
        /// </summary>
        public async Task<IDictionary<string, EventDescription>> GetTaggingEventsAsync(long rangeIn = long.MinValue, long rangeOut = long.MaxValue, CancellationToken cancellationToken = default)
        {
            if (m_serviceClient == null)
                return null;

            // Range bounds are converted to server time, which needs a synchronized clock offset.
            if (rangeIn != long.MinValue || rangeOut != long.MaxValue)
                ThrowExceptionOnInvalidClockState();

            Dictionary<string, EventDescription> taggingEvents = new();
            try
            {
                // long.MinValue and long.MaxValue are sent unconverted as open bounds; any other
                // bound is converted, so with the offset in the earlier example, rangeIn = 6000
                // becomes 90,000,000.
                TaggingSessionService.rpcGetEventsRequest request = new()
                {
                    LowerBound = rangeIn != long.MinValue ? LocalToServerTime(rangeIn) : long.MinValue,
                    UpperBound = rangeOut != long.MaxValue ? LocalToServerTime(rangeOut) : long.MaxValue,
                    RegistrationToken = m_registrationToken
                };

                // This is a server-streaming call with one event per message; the loop reads until
                // MoveNext returns false, and the caller's token can stop it.
                var eventResponseStream = m_serviceClient.GetTaggingEvents(request);
                var streamResponse = eventResponseStream.ResponseStream;
                while (await streamResponse.MoveNext(cancellationToken))
                {
                    var rpcTaggingEvent = streamResponse.Current;
                    EventDescription eventDescription = DataConversion.FromGrpc(rpcTaggingEvent.EventInformation, ServerToLocalTime);
                    // Dictionary.Add throws on a duplicate id; that error is caught and wrapped,
                    // and the events collected so far are discarded.
                    taggingEvents.Add(rpcTaggingEvent.Id, eventDescription);
                }
            }
            catch (Exception ex)
            {
                Logger?.LogError($"TaggingSessionClient - Failed to retrieve the tagging events ({rangeIn} --> {rangeOut}) of tagging session {m_sessionId}", ex);

                // Pass exception to calling code
                throw new TaggingSessionException(ex);
            }
            return taggingEvents;
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="taggingEvent"> The associated tagging event</param>
        private void NotifyTaggingEventAdded(TaggingSessionService.rpcTaggingEvent taggingEvent)
        {
            Logger?.LogVerbose($"TaggingSessionClient - An event addition has been notified. Event (as reported by service)  is {taggingEvent}");

            // Both the raw event from the service and its local-time version are logged, which
            // lets the two sets of times be compared.
            EventDescription desc = DataConversion.FromGrpc(taggingEvent.EventInformation, ServerToLocalTime);
            Logger?.LogVerbose($"TaggingSessionClient - Added event after conversion in local time is {desc}");

            // The id passed to subscribers is the server-assigned shared id.
            TaggingEventAdded?.Invoke(this, taggingEvent.Id, desc);
        }


        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="taggingEvent"> The associated tagging event</param>
        private void NotifyTaggingEventUpdated(TaggingSessionService.rpcTaggingEvent taggingEvent)
        {
            Logger?.LogVerbose($"TaggingSessionClient - An event update has been notified. Event  is {taggingEvent}");

            // Times are converted the same way as for an addition, giving -1 while no offset is
            // known.
            EventDescription desc = DataConversion.FromGrpc(taggingEvent.EventInformation, ServerToLocalTime);

            TaggingEventUpdated?.Invoke(this, taggingEvent.Id, desc);
        }

        //---------------------------------------------------------------------------------------

        /// <summary>
        /// Notification handler
        /// </summary>
        /// <param name="taggingEventId"> The associated tagging event Id</param>
        private void NotifyTaggingEventRemoved(string taggingEventId)
        {
            Logger?.LogVerbose($"TaggingSessionClient - An event removal has been notified. Event Id  is {taggingEventId}");

            // A removal carries only the server id, so no time conversion is involved.
            TaggingEventRemoved?.Invoke(this, taggingEventId);
        }
    }
}
