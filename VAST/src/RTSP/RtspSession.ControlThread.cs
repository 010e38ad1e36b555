/*
 * Runs one RTSP session's control loop on a dedicated thread. Each pass decodes queued RTSP
 * messages and then RTP and RTCP packets, applies a requested error, steps the state machine for
 * client, publisher or server mode, applies a due redirect, sends what the parser has queued, and
 * checks finalize and timeouts. Other threads fill the receive queues under lock(this), and
 * decodeRtsp empties them under the same lock, sending media to per-stream queues through
 * receiveRtpData. After the loop, any error is passed to the publisher or client session, and the
 * state is left at Error or Expired.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using VAST.Common;
using VAST.RTP;
using VAST.Transport;
using VAST.Media;

using System.Runtime.InteropServices;

namespace VAST.RTSP
{
    /// <summary>
    /// RTSP session parameters
    /// </summary>
    partial class RtspSession : IDisposable
    {
        /// <summary>
        /// Control thread managing session state
        /// </summary>
        private void ControlThread()
        {
            // Subscription check
            if (!License.Check("RTSP"))
            {
                // Fails before any state is touched; the loop never runs and no error is passed to
                // publisher or client sessions.
                ErrorDescription = "Invalid license";
                State = RtspSessionState.Error;
                return;
            }

            // Logged only after the license check passes; the matching finish log is written on
            // every later exit path.
            Log.DebugFormat(UniqueId, "Session {0}, id {1} thread started...", uri.ToString(), SessionId);

            // meanCycleTime covers the whole pass including the idle delay, while
            // meanbufferCycleTime stops before the delay; both are only logged.
            double meanCycleTime = 0.0;
            double meanbufferCycleTime = 0.0;
            double alpha = 0.01;
            // MinValue makes the first pass write the debug statistics and run the peer timeout
            // check at once.
            DateTime lastDebug = DateTime.MinValue;
            DateTime lastTimeoutCheck = DateTime.MinValue;
            try
            {
                // Runs until Expired or Error. Error can be set from inside the loop, from the
                // parsers, or from another thread through requestedState.
                while (state != RtspSessionState.Expired && state != RtspSessionState.Error)
                {
                    // Stays true only if no decoder, state handler or send reported work, and it
                    // alone decides whether the pass ends with the 1 ms delay.
                    bool nothingToDo = true;
                    long timstamp = MediaTime.Get();
                    // One UTC reading serves every time comparison in the pass, so all checks
                    // within a pass agree on the current time.
                    DateTime now = DateTime.UtcNow;
                    long timestampBuffers = MediaTime.Get();
                    // Decode RTSP protocol and RTP/RTCP packets
                    try
                    {
                        // Order matters: control messages are decoded first so state changes apply
                        // before media is queued. Each failure stops the loop, and an Error state
                        // already set is never overwritten.
                        if (!decodeRtsp(ref nothingToDo))
                        {
                            if (state < RtspSessionState.Error)
                            {
                                ErrorDescription = "Unrecoverable RTSP protocol parser error";
                                // State is set through the property rather than the field, the
                                // same way as every other state change in this loop.
                                State = RtspSessionState.Error;
                            }
                            break;
                        }

                        if (!decodeRtp(ref nothingToDo))
                        {
                            if (state < RtspSessionState.Error)
                            {
                                ErrorDescription = "Unrecoverable RTP parser error";
                                State = RtspSessionState.Error;
                            }
                            break;
                        }

                        if (!decodeRtcp(ref nothingToDo))
                        {
                            if (state < RtspSessionState.Error)
                            {
                                ErrorDescription = "Unrecoverable RTCP parser error";
                                State = RtspSessionState.Error;
                            }
                            break;
                        }

                        // External error requests are applied before the switch, so this pass's
                        // state handling already sees Error.
                        if (requestedState == RtspSessionState.Error)
                        {
                            State = RtspSessionState.Error;
                            // Reset so the external request is consumed once, rather than forcing
                            // Error again on every later pass.
                            requestedState = RtspSessionState.Uninitialized;

                            Log.WarnFormat(UniqueId, "Session {0}, id {1} requested error state", uri.ToString(), SessionId);
                        }

                        // Each case advances at most one step per pass. A new state set here is
                        // handled in the next pass, after the sends below have flushed the
                        // requests it queued.
                        switch (state)
                        {
                            case RtspSessionState.Uninitialized:

                                // Client and publisher sessions leave Uninitialized on their own
                                // only in automated mode; otherwise they wait here. Server
                                // sessions do nothing in this state.
                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    if (automatedMode)
                                    {
                                        // The state is set before connecting, so the 5-second
                                        // timeout used while Connecting already applies at this
                                        // pass's timeout check.
                                        State = RtspSessionState.Connecting;
                                        establishControlConnection(uri);
                                    }
                                }
                                break;

                            case RtspSessionState.Connecting:
                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    // Waits here until establishControlConnection has set the
                                    // endpoint; OPTIONS is only sent once it exists.
                                    if (controlEndPoint != null)
                                    {
                                        // The state moves on before the request is queued; the
                                        // OPTIONS request is sent later in this same pass, when
                                        // the parser's send queue is drained.
                                        State = RtspSessionState.Describing;

                                        // Issue OPTIONS request for a client session
                                        RtspMessage message = new RtspMessage(RtspMessageType.RequestOptions);

                                        // The request carries the URI without user credentials,
                                        // and the authorization header is computed for the method
                                        // and for that same credential-free URI.
                                        message.Uri = uri.RemoveCredentials();
                                        // sequenceNo is post-incremented, so each request gets the
                                        // next CSeq and the counter is ready for the following
                                        // one.
                                        message.CSeq = sequenceNo++;
                                        message.UserAgent = RtspGlobal.LibraryName;
                                        if (auth != null)
                                        {
                                            message.Authorization = auth.GetClientHeader(message.Method, message.Uri.ToStringWithoutCredentials());
                                        }

                                        // Registered before encoding so the response can be
                                        // matched by CSeq. Add throws on a duplicate CSeq, which
                                        // the incrementing sequenceNo avoids.
                                        expectingResponse.Add(message.CSeq, message);
                                        parser.Encode(message);
                                    }
                                }
                                break;

                            case RtspSessionState.Describe:
                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    // In case the streams are discarded (single track only playbacks), 
                                    // apply discard status here (requires DESCRIBE response first from the server)
                                    // to simulate server stream/track selection
                                    if (discardStreamId >= 0)
                                    {
                                        // The discard request is one-shot. It is applied only if
                                        // it indexes an SDP stream and is reset to -1 either way;
                                        // with three SDP streams, a value of 5 is dropped without
                                        // effect.
                                        if (discardStreamId < sdpStreams.Count)
                                        {
                                            sdpStreams[discardStreamId].Discard = discardValue;
                                        }
                                        discardStreamId = -1;
                                    }

                                    // Request new state (playback)
                                    if (requestedState != RtspSessionState.Uninitialized)
                                    {
                                        // Only a playback request is acted on in this state; any
                                        // other requested state is cleared and ignored.
                                        if (requestedState == RtspSessionState.RequestingPlayback)
                                        {
                                            // -1 starts the setup retry count fresh for this
                                            // attempt.
                                            setupRetryNo = -1;
                                            requestSetup();
                                            State = RtspSessionState.RequestingPlayback;
                                        }
                                        requestedState = RtspSessionState.Uninitialized;
                                    }

                                    // Start right away
                                    if (automatedMode)
                                    {
                                        // Automated sessions request setup on their own as soon as
                                        // the DESCRIBE response has brought them to this state.
                                        setupRetryNo = -1;
                                        requestSetup();
                                        State = RtspSessionState.RequestingPlayback;
                                    }
                                }
                                break;

                            case RtspSessionState.RequestingPlayback:
                                // Only server sessions act in RequestingPlayback; client and
                                // publisher sessions do nothing in this case.
                                if (mode == Mode.Server)
                                {
                                    // Wait until play time to start streaming
                                    bool streamNow = false;
                                    RtspHeaderRange range = null;
                                    // Only the first queued range is consulted, and it stays in
                                    // the list.
                                    if (ranges.Count > 0)
                                    {
                                        range = ranges[0];
                                    }
                                    // With no Range header, streamNow stays false and the server
                                    // session waits in this state.
                                    if (range != null)
                                    {
                                        // Live and published-to sessions compare the range's From
                                        // value with the clock; on-demand sessions use StartTime
                                        // instead, where zero or a start tick at or after the
                                        // current tick streams at once.
                                        if (streamingMode == StreamingMode.Live || isPublishing)
                                        {
                                            if (range.Type == RtspHeaderRange.RangeType.Absolute)
                                            {
                                                // Absolute ranges start now when From is -1 or at or
                                                // after the current tick. Clock ranges with -1 or -2
                                                // start at once; otherwise they start once From
                                                // ticks have passed since TimerStarted.
                                                if (range.From == -1 || range.From >= now.Ticks)
                                                {
                                                    streamNow = true;
                                                }
                                            }
                                            else if (range.Type == RtspHeaderRange.RangeType.Npt)
                                            {
                                                // Example: with From at 20000000 ticks (2 s) and
                                                // TimerStarted 1.5 s ago, streamNow stays false
                                                // until another half second has passed.
                                                if (range.From == -1 || range.From == -2 || (now.Ticks - range.TimerStarted) >= (range.From))
                                                {
                                                    streamNow = true;
                                                }
                                            }
                                        }
                                        else if (range.StartTime == 0 || range.StartTime >= now.Ticks)
                                        {
                                            streamNow = true;
                                        }
                                    }

                                    if (streamNow)
                                    {
                                        // Sessions being published to skip the user-session report
                                        // and the seek, and go straight to Playing.
                                        if (!isPublishing)
                                        {
                                            Log.DebugFormat(UniqueId, "{0} registered new user session {1}, user id {2}, IP {3}", uri.ToString(), userSessionInformation.UniqueSessionId, userSessionInformation.UserId, userSessionInformation.UserIp);

                                            // Publish stats
                                            Stat?.Invoke(this, new StatEventArgs(userSessionInformation, StatReportType.SessionCreated, now));
                                            // Records that SessionCreated has been reported for
                                            // this user session.
                                            userSessionCreated = true;

                                            // Initiate the server session state, such as IFrame - catchup startup
                                            // Seek new position in stream (async begin)
                                            if (streamingMode != StreamingMode.Live)
                                            {
                                                // Wait for acknowledgement
                                                if (range.From >= 0)
                                                {
                                                    // Only a non-negative From waits for a discontinuity
                                                    // and flushes; a From of -1 or -2 goes to the seek
                                                    // without flushing.
                                                    Log.DebugFormat(UniqueId, "Waiting for playback discontinuity");

                                                    processedDiscontinuity = false;

                                                    // Drop all packets in the output queues
                                                    foreach (RtpStream stream in activeStreams.Values)
                                                    {
                                                        if (stream.Packetizer != null)
                                                        {
                                                            // Drops packets already packetized from the old
                                                            // position, so output resumes only from the sought
                                                            // one.
                                                            stream.Packetizer.Flush();
                                                        }
                                                    }
                                                }
                                                
                                                if (ActionRequired != null)
                                                {
                                                    // Position and PlaybackRate come straight from the
                                                    // first range, so a From of -1 or -2 reaches the
                                                    // handler unchanged.
                                                    ActionRequired?.Invoke(this, new ActionRequiredEventArgs
                                                    { 
                                                        Action = MediaAction.Seek,
                                                        Position = range.From,
                                                        PlaybackRate = range.Speed
                                                    });
                                                }
                                                else
                                                {
                                                    // Non-media streaming needs a Seek handler; without
                                                    // one the exception sends the session to Error
                                                    // through the outer catch.
                                                    throw new Exception("Interactive control is not available");
                                                }
                                            }
                                        }

                                        // Playing is entered once streamNow is true, without
                                        // waiting for the seek handler's discontinuity.
                                        State = RtspSessionState.Playing;
                                    }
                                }
                                break;

                            case RtspSessionState.Playing:
                                // Send reports if necessary
                                foreach (RtpStream stream in activeStreams.Values)
                                {
                                    // Runs in every mode: each active stream whose scheduled
                                    // report time has passed gets a report in this pass.
                                    if (stream.NextRtcpSend <= now)
                                    {
                                        sendRtcp(stream, false);
                                    }
                                }

                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    // Request state change
                                    if (requestedState != RtspSessionState.Uninitialized)
                                    {
                                        // While playing, only a pause request is honoured; any
                                        // other requested state is discarded.
                                        if (requestedState == RtspSessionState.RequestingPause)
                                        {
                                            requestPause(true);
                                            State = RtspSessionState.RequestingPause;
                                        }
                                        requestedState = RtspSessionState.Uninitialized;
                                    }

                                    // Take care of ping requests
                                    doSendPing();
                                }

                                // Check for session timeout (media inactivity check)
                                if (mode == Mode.Client || (mode == Mode.Server && isPublishing))
                                {
                                    // Media inactivity only applies where this side receives
                                    // media: client sessions, and server sessions being published
                                    // to.
                                    if ((now - lastMediaActivity).TotalSeconds >= sessionTimeout)
                                    {
                                        // Example: with sessionTimeout at 30, 30 or more seconds
                                        // without media set Error. The rest of this pass still
                                        // runs, and the loop ends at its next condition test.
                                        Log.WarnFormat(UniqueId, "Session timeout (no media)");
                                        ErrorDescription = "Session timeout (no media)";
                                        State = RtspSessionState.Error;
                                    }

                                    // Report streams if this is the receiving client or a publisher session
                                    if (!streamDescriptorReported)
                                    {
                                        // First, check if all streams are ready
                                        bool allStreamsReady = true;
                                        // Reporting waits until every stream that has a packetizer
                                        // has a complete media type. Streams without a packetizer
                                        // are left out, so reported indexes follow the order of
                                        // the packetizers, not the SDP order.
                                        List<MediaType> streams = new List<MediaType>();
                                        foreach (RtpStream stream in sdpStreams)
                                        {
                                            if (stream.Packetizer != null)
                                            {
                                                if (!stream.Packetizer.IsMediaTypeComplete)
                                                {
                                                    allStreamsReady = false;
                                                    break;
                                                }

                                                MediaType mediaType = stream.Packetizer.MediaType.Clone();
                                                // The reported type carries the packetizer's output
                                                // timescale rather than the timescale in its media
                                                // type.
                                                mediaType.Timescale = stream.Packetizer.OutputTimescale;
                                                streams.Add(mediaType);
                                            }
                                        }

                                        if (allStreamsReady)
                                        {
                                            // Client sessions raise NewStreams once with the whole
                                            // list. Publisher-fed sessions first assign Streams,
                                            // then raise NewStream per index, then OnStart moves
                                            // the source to Started, so handlers already see the
                                            // full Streams list.
                                            if (publisherSession == null)
                                            {
                                                NewStreams?.Invoke(this, streams);
                                            }
                                            else
                                            {
                                                publisherSession.Streams = streams;

                                                int streamIndex = 0;
                                                foreach (MediaType mediaType in streams)
                                                {
                                                    publisherSession.OnNewStream(streamIndex++, mediaType);
                                                }

                                                publisherSession.OnStart();
                                            }

                                            // Set only after a complete report, so a pass with an
                                            // incomplete stream tries again on the next pass.
                                            streamDescriptorReported = true;
                                        }
                                    }
                                }

                                // We didn't receive OPTIONS reply yet? Force sending OPTIONS request (might be broken in this state)
                                if (mode == Mode.Server && supportedMethods.Count == 0)
                                {
                                    RtspMessage message = new RtspMessage(RtspMessageType.RequestOptions);

                                    message.Uri = uri.RemoveCredentials();
                                    message.CSeq = sequenceNo++;
                                    message.UserAgent = RtspGlobal.LibraryName;

                                    expectingResponse.Add(message.CSeq, message);
                                    parser.Encode(message);

                                    // Adding an entry makes the count nonzero, so this request
                                    // goes out only once per session even if no reply ever fills
                                    // supportedMethods.
                                    supportedMethods.Add("REQ");
                                }

                                // Sends the extensions query once per session, for this peer type
                                // when pings are enabled.
                                if (peerType == PeerType.TordeNex && sendPing && !parameterExtensionsRequested)
                                {
                                    RtspMessage message = new RtspMessage(RtspMessageType.RequestGetParameter);

                                    message.Uri = uri.RemoveCredentials();
                                    message.CSeq = sequenceNo++;
                                    // Unlike the OPTIONS requests, this one carries the session
                                    // id, since it is sent only while the session is playing.
                                    message.SessionId = SessionId;
                                    message.UserAgent = RtspGlobal.LibraryName;

                                    expectingResponse.Add(message.CSeq, message);

                                    message.ContentType = "application";
                                    message.ContentSubtype = "x-www-form-urlencoded";
                                    message.Content = "extensions";
                                    // The length is the character count of "extensions", 10.
                                    message.ContentLength = message.Content.Length;

                                    parser.Encode(message);

                                    // Set after encoding, so the query is sent once per session no
                                    // matter what the response is.
                                    parameterExtensionsRequested = true;
                                }

                                // Check for RTCP timeout
                                if (checkRtcpTimeout)
                                {
                                    // Uses the same sessionTimeout as the media check, but
                                    // measured from the last RTCP activity, and only when
                                    // checkRtcpTimeout is set.
                                    if ((now - lastRtcpActivity).TotalSeconds >= sessionTimeout)
                                    {
                                        Log.WarnFormat(UniqueId, "Session timeout (no RTCP packets)");
                                        ErrorDescription = "Session timeout (no RTCP packets)";
                                        State = RtspSessionState.Error;
                                    }
                                }

                                // Update bandwidth stats
                                if (userSessionInformation.Transferred > 0)
                                {
                                    // Windows are at least 15 seconds long and are only checked
                                    // once some bytes have been counted.
                                    if ((now - userSessionInformation.LastReported).TotalSeconds >= 15)
                                    {
                                        // The first window only starts the clock: while
                                        // LastReported is MinValue nothing is reported, and
                                        // counting restarts from now.
                                        if (userSessionInformation.LastReported != DateTime.MinValue)
                                        {
                                            // Example: 3750000 bytes over 15 s give 3750000 * 8 /
                                            // 15 = 2000000 bits per second, logged as 2.000 Mbps.
                                            currentBandwidth = (int)(userSessionInformation.Transferred * 8 / (now - userSessionInformation.LastReported).TotalSeconds);
                                            Log.InfoFormat(UniqueId, "Bandwidth {0:0.000} Mbps", currentBandwidth / 1000000.0);
                                            Stat?.Invoke(this, new StatEventArgs(userSessionInformation, StatReportType.Bandwidth, now, userSessionInformation.Transferred));
                                        }

                                        // The counter and the window start are reset together
                                        // after every window, whether or not it was reported.
                                        userSessionInformation.Transferred = 0;
                                        userSessionInformation.LastReported = now;
                                    }
                                }
                                break;

                            case RtspSessionState.Paused:
                                // Send reports if necessary
                                foreach (RtpStream stream in activeStreams.Values)
                                {
                                    // Reports keep going while paused; only a playback request is
                                    // honoured, through requestPlay.
                                    if (stream.NextRtcpSend <= now)
                                    {
                                        sendRtcp(stream, false);
                                    }
                                }

                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    // Request state change
                                    if (requestedState != RtspSessionState.Uninitialized)
                                    {
                                        if (requestedState == RtspSessionState.RequestingPlayback)
                                        {
                                            requestPlay(true);
                                            State = RtspSessionState.RequestingPlayback;
                                        }
                                        requestedState = RtspSessionState.Uninitialized;
                                    }
                                }
                                break;

                            case RtspSessionState.RequestTeardown:
                                // Client and publisher sessions send TEARDOWN and wait in
                                // RequestingTeardown; server sessions expire at once, which ends
                                // the loop at its next test.
                                if (mode == Mode.Client || mode == Mode.Publisher)
                                {
                                    requestTeardown(true);
                                    State = RtspSessionState.RequestingTeardown;
                                }
                                else
                                {
                                    State = RtspSessionState.Expired;
                                }
                                break;

                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in the pass ends the session; ErrorDescription keeps the
                        // message for the report made after the loop.
                        Log.ErrorFormat(UniqueId, "Session {0} processing exception: {1}, dropping session...", uri.ToString(), e.ToString());
                        ErrorDescription = "Exception: " + e.Message;
                        State = RtspSessionState.Error;
                        break;
                    }

                    // Apply redirect if requested
                    if (redirectUri != null && redirectTime != DateTime.MinValue && redirectTime <= DateTime.UtcNow)
                    {
                        // Applied only once redirectTime has passed. Clearing redirectTime makes
                        // it one-shot, while redirectUri itself stays set.
                        Log.ErrorFormat(UniqueId, "Redirecting to {0}", redirectUri.ToString());

                        // Clear redirect
                        redirectTime = DateTime.MinValue;

                        // Reconnects only when host or port change; otherwise only the URI is
                        // swapped on the existing connection. Peer info is cleared so it is
                        // learned again from the new connection.
                        if (redirectUri.Host != uri.Host || redirectUri.Port != uri.Port)
                        {
                            if (controlEndPoint != null)
                            {
                                transport.Disconnect(controlEndPoint);
                                controlEndPoint = null;

                                userSessionInformation.UserIp = "";
                                userSessionInformation.UserPort = 0;
                            }
                            // The new connection is requested right away; sending waits until
                            // controlEndPoint is set again.
                            establishControlConnection(redirectUri);
                        }
                        // uri is replaced in both cases, so every later request uses the redirect
                        // target.
                        uri = redirectUri;
                    }

                    // Transmit messages generated by protocol parsers
                    if (controlEndPoint != null)
                    {
                        // Packets are sent only with a control endpoint; anything queued while
                        // connecting stays in the parser until the endpoint exists.
                        PacketBuffer packet = null;
                        int debugCounter = 0;
                        // Drains everything the parser queued. A failed send is handed back to the
                        // parser, and the local reference is still released after that.
                        while ((packet = parser.GetSendPacket()) != null)
                        {
                            nothingToDo = false;
                            try
                            {
                                transport.Send(controlEndPoint, packet);
                                // Sent bytes are counted only when the user information is not
                                // marked as input; input sessions count received bytes in
                                // decodeRtsp instead.
                                if (!userSessionInformation.IsInput)
                                {
                                    userSessionInformation.Transferred += packet.ActualSize;
                                    userSessionInformation.LastActive = now;
                                }
                            }
                            catch (Exception e)
                            {
                                parser.ReInsertSendPacket(packet);
                                Log.ErrorFormat(UniqueId, "Send exception: {0}", e.ToString());
                            }

                            if (packet != null)
                            {
                                packet.Release();
                                packet = null;
                            }

                            // Logs a progress line every 100 packets within one drain.
                            if (++debugCounter % 100 == 0)
                            {
                                Log.DebugFormat(UniqueId, "Send cycles {0}", debugCounter);
                            }
                        }
                    }

                    // Process finalize state
                    if (finalizeStarted != DateTime.MinValue)
                    {
                        // processFinalize runs on every pass once finalizeStarted is set,
                        // including the passes after it was set.
                        processFinalize();
                    }

                    // In addition to TCP connection timeout, also check the RTSP session timeout
                    int timeoutValue = State == RtspSessionState.Connecting ? 5 : sessionTimeout;
                    // Example: while Connecting, the limit is 5 s and it is checked every 5 s;
                    // with sessionTimeout at 60, the check runs every 10 s and sets Error after 60
                    // s without peer activity.
                    if ((now - lastTimeoutCheck).TotalSeconds >= Math.Min(10, timeoutValue))
                    {
                        if ((now - lastPeerActivity).TotalSeconds >= timeoutValue)
                        {
                            Log.WarnFormat(UniqueId, "Session timeout");
                            ErrorDescription = "Session timeout";
                            State = RtspSessionState.Error;
                        }
                        // The check time moves forward even when nothing timed out, so the next
                        // check comes one interval later.
                        lastTimeoutCheck = now;
                    }

                    // Exponential moving average with alpha 0.01, weighting roughly the last
                    // hundred loops.
                    meanbufferCycleTime = alpha * (MediaTime.Get() - timestampBuffers) + (1 - alpha) * meanbufferCycleTime;

                    // Sleep if there was nothing done
                    if (nothingToDo)
                    {
                        // Yields about 1 ms only when the pass did no work, to avoid
                        // busy-spinning.
                        Task.Delay(1).Wait(1);
                    }

                    // Collect stats
                    long finished = MediaTime.Get();
                    // Includes the idle delay, so an idle session shows a higher average than
                    // meanbufferCycleTime.
                    meanCycleTime = alpha * (finished - timstamp) + (1 - alpha) * meanCycleTime;

                    // Debug
                    if ((now - lastDebug).TotalSeconds >= 60)
                    {
                        // Runs every 60 seconds and also on the first pass. outputCount starts
                        // from the parser's queued send packets and adds every packetizer's used
                        // buffers.
                        int bufferCount = 0;
                        int outputCount = parser.GetSendPacketCount();

                        // The receive queues are filled from transport threads, so they are read
                        // under the same lock as decodeRtsp.
                        lock (this)
                        {
                            // Counts received control messages and packets that have not been
                            // decoded yet.
                            bufferCount += receivedMessages.Count;
                            bufferCount += receivedPackets.Count;
                        }

                        foreach (RtpStream sdpStream in sdpStreams)
                        {
                            // Adds the per-stream RTP, RTCP and reordering queues filled by
                            // receiveRtpData.
                            bufferCount += sdpStream.RtpQueue.Count;
                            bufferCount += sdpStream.RtcpQueue.Count;
                            bufferCount += sdpStream.RtpReorderingQueue.Count;

                            if (sdpStream.Packetizer != null)
                            {
                                outputCount += sdpStream.Packetizer.GetUsedPacketBufferCount();
                            }
                        }

                        // Above 1000 output buffers, counts are broken down per parser and stream
                        // to show where they build up.
                        if (outputCount < 1000)
                        {
                            Log.DebugFormat(UniqueId, "Session {0} average loop time {1}, loop time 2 {4}, input buffers {2}, output buffers {3}", uri.ToString(), meanCycleTime, bufferCount, outputCount, meanbufferCycleTime);
                        }
                        else
                        {
                            Log.DebugFormat(UniqueId, "Session {0} average loop time {1}, loop time 2 {3} input buffers {2}", uri.ToString(), meanCycleTime, bufferCount, meanbufferCycleTime);
                            Log.DebugFormat(UniqueId, "Detailed output buffers:");
                            Log.DebugFormat(UniqueId, "Parser {0}", parser.GetSendPacketCount());
                            foreach (RtpStream sdpStream in sdpStreams)
                            {
                                if (sdpStream.Packetizer != null)
                                {
                                    Log.DebugFormat(UniqueId, "Stream {0}: {1}", sdpStream.Index, sdpStream.Packetizer.GetUsedPacketBufferCount());
                                }
                            }
                        }

                        lastDebug = now;
                    }
                }

                // Written only on a normal exit from the loop; the final log below runs on every
                // path.
                Log.DebugFormat(UniqueId, "Session {0}, id {1} thread finished", uri.ToString(), SessionId);
            }
            catch (Exception e)
            {
                // Reached by exceptions outside the per-pass try, such as in the redirect,
                // finalize, timeout or debug steps.
                Log.ErrorFormat(UniqueId, "Session {0} loop exception: {1}", uri.ToString(), e.ToString());
                ErrorDescription = "Exception: " + e.Message;
                State = RtspSessionState.Error;
            }

            // Report session teardown if this is the publisher client or a publisher session
            if (!String.IsNullOrEmpty(ErrorDescription))
            {
                // Errors are reported after the loop, on this thread, to whichever of the
                // publisher and client sessions exists.
                Log.WarnFormat(UniqueId, "Session {0} reporting error: {1}", uri.ToString(), ErrorDescription);

                if (publisherSession != null)
                {
                    // The publisher source raises this as a critical Error event.
                    publisherSession.OnError(ErrorDescription);
                }
                if (clientSession != null)
                {
                    clientSession.OnError(ErrorDescription);
                }

                Log.WarnFormat(UniqueId, "Session {0} error reported: {1}", uri.ToString(), ErrorDescription);
            }

            // Make sure session is removed
            if (state != RtspSessionState.Expired && state != RtspSessionState.Error)
            {
                // Error is kept so it stays visible; any other exit, such as a parser failure with
                // Error already set differently, ends as Expired.
                State = RtspSessionState.Expired;
            }

            Log.DebugFormat(UniqueId, "Session {0}, id {1} thread finished", uri.ToString(), SessionId);
        }

        /// <summary>
        /// Receive RTP packet from TCP/UDP transport
        /// </summary>
        /// <param name="port">RTP port number</param>
        /// <param name="buffer">RTP packet</param>
        private void receiveRtpData(int port, PacketBuffer buffer)
        {
            // Skip unless session is in the Playing state
            if (state != RtspSessionState.Playing)
            {
                // Outside Playing the packet is dropped without taking a reference, so the
                // caller's own release still applies.
                return;
            }

            // Check where the packet is coming from
            ulong ssrc = 0;
            // port is the packet's StreamIndex as set by decodeRtsp; rtpPorts and rtcpPorts map it
            // to the SSRC of an active stream.
            if (rtpPorts.TryGetValue(port, out ssrc))
            {
                // Check state
                if (mode == Mode.Publisher || (mode == Mode.Server && !isPublishing))
                {
                    // Only sessions that receive media take RTP packets, meaning clients and
                    // servers being published to. RTCP below is accepted in every mode.
                    Log.WarnFormat(UniqueId, "Received unexpected RTP packet on port {0}, size {1}", port, buffer.ActualSize);
                    return;
                }

                // Find RTP stream
                RtpStream stream = null;
                if (!activeStreams.TryGetValue(ssrc, out stream))
                {
                    Log.WarnFormat(UniqueId, "Received unknown SSRC {0:x} on port {1}, size {2}", ssrc, port, buffer.ActualSize);
                    return;
                }

                // The queue takes its own reference, because decodeRtsp releases its reference
                // once this call returns.
                stream.RtpQueue.Enqueue(buffer);
                buffer.AddRef();
            }
            else if (rtcpPorts.TryGetValue(port, out ssrc))
            {
                // Find RTP stream
                RtpStream stream = null;
                if (!activeStreams.TryGetValue(ssrc, out stream))
                {
                    Log.WarnFormat(UniqueId, "Received unknown SSRC {0:x} on port {1}, size {2}", ssrc, port, buffer.ActualSize);
                    return;
                }

                stream.RtcpQueue.Enqueue(buffer);
                buffer.AddRef();
            }
            else
            {
                // Ports found in neither map are only logged, and the packet is left to the
                // caller's release.
                Log.WarnFormat(UniqueId, "Received unexpected RTP packet on port {0}, size {1}", port, buffer.ActualSize);
            }
        }

        /// <summary>
        /// Drains received control messages and packets. It returns false only after an exception,
        /// and by then it has already set Error, so ControlThread keeps this description instead of
        /// its own. A processed interleaved message ends the call, because obtained stays false for
        /// it.
        /// </summary>
        private bool decodeRtsp(ref bool nothingToDo)
        {
            PacketBuffer packet = null;
            RtspMessage interleaved = null;

            bool obtained = false;
            int handledPackets = 0;
            // -1 marks values not yet sampled; the first pass through the packet branch fills them
            // and later passes leave them alone.
            int maxPackets = -1;
            int depth = -1;
            int size = -1;
            int cycleCounter = 0;
            // Captured once, so a redirect that swaps controlEndPoint partway through cannot
            // reclassify packets within this call.
            IPEndPoint controlEndPointStamp = controlEndPoint;

            // Loops while packets keep arriving and fewer than maxPackets were handled. With a
            // budget of 10, up to 10 packets are handled per call; with a budget of 0, one item is
            // handled per call.
            do
            {
                // Try getting received packet
                obtained = false;
                DateTime stamp = DateTime.UtcNow;
                cycleCounter++;

                // The lock is held only while dequeuing; parsing and processing run outside it, so
                // receiving threads are not blocked by them.
                lock (this)
                {
                    // Handle interleaved packets (first)
                    if (receivedMessages.Count > 0)
                    {
                        // Interleaved messages take priority; a queued packet waits until a pass
                        // finds no message.
                        nothingToDo = false;

                        // Extract message
                        interleaved = receivedMessages.Dequeue();
                    }
                    else
                    {
                        // No interleaved messages, handle the rest
                        // Reset received packed total size once we parse all packets (should be true since we don't Enqueue packets from receiveData())
                        if (receivedPackets.Count == 0)
                        {
                            // Resets the byte counter whenever the queue drains, so any drift in
                            // the running total cannot build up.
                            receivedPacketsTotalSize = 0;
                        }

                        // Max packets to handle in a single cycle (dynamical throttling)
                        if (maxPackets < 0)
                        {
                            // Throttle budget from queued bytes: 1500 bytes per packet, then a
                            // tenth of that, capped at 50. Example: 150000 queued bytes give 100,
                            // so 10 packets per pass; under 15000 bytes the budget is 0 and the
                            // loop runs once.
                            int tmpBandwidth = (int) (receivedPacketsTotalSize / 1500);
                            maxPackets = Math.Min(50, (int)(tmpBandwidth / 10));
                        }

                        // Debug
                        if (depth < 0)
                        {
                            // depth and size are taken from the queue on the first packet pass and
                            // used only for the report at the end.
                            depth = receivedPackets.Count;
                        }

                        // Debug
                        if (size < 0)
                        {
                            size = (int) receivedPacketsTotalSize;
                        }

                        // Extract packet
                        if (receivedPackets.Count > 0)
                        {
                            nothingToDo = false;

                            // Extract packet
                            packet = receivedPackets.Dequeue();

                            // Keeps the running byte total in step with the queue, since the
                            // throttle budget is computed from it.
                            receivedPacketsTotalSize -= packet.ActualSize;

                            // Record transferred amount if this is a server session
                            if (userSessionInformation.IsInput)
                            {
                                // These bytes are also the basis of the bandwidth statistics
                                // computed in ControlThread.
                                userSessionInformation.Transferred += packet.ActualSize;
                                userSessionInformation.LastActive = stamp;
                            }

                            // Update counter
                            obtained = true;
                        }
                    }
                }

                // Update last activity stamp
                if (obtained && state != RtspSessionState.RequestTeardown && state != RtspSessionState.RequestingTeardown)
                {
                    // Teardown states do not refresh peer activity, so the session timeout can
                    // still end a session stuck waiting for teardown.
                    lastPeerActivity = stamp;
                }

                try
                {
                    if (interleaved != null)
                    {
                        // Handle live sources reporting user information (IP address, etc.)
                        if (String.IsNullOrEmpty(userSessionInformation.UserIp))
                        {
                            // The user's address is taken from the first message only when none
                            // has been learned yet, for example after a redirect cleared it.
                            userSessionInformation.UserIp = interleaved.RemoteAddr.Address.ToString();
                            userSessionInformation.UserPort = interleaved.RemoteAddr.Port;
                        }

                        // Check user agend
                        if (!String.IsNullOrEmpty(interleaved.UserAgent) && String.IsNullOrEmpty(userSessionInformation.UserAgent))
                        {
                            // The first non-empty User-Agent is kept, and later messages do not
                            // replace it.
                            userSessionInformation.UserAgent = interleaved.UserAgent;
                        }

                        // Process interleaved messages
                        processMessage(interleaved);

                        // Release interleaved messages if wasn't passed off for processing
                        interleaved.Dispose();
                        interleaved = null;
                    }
                    else if (packet != null && (packet.ExtraData == null || !(packet.ExtraData is IPEndPoint) || (IPEndPoint) packet.ExtraData != controlEndPointStamp))
                    {
                        // RTP/RTCP packets
                        handledPackets++;
                        // Packets whose ExtraData is not the control endpoint captured at the
                        // start are treated as media; a packet without ExtraData is treated as RTP
                        // or RTCP too.
                        nothingToDo = false;

                        // receiveRtpData takes its own reference if it queues the packet; the
                        // finally block releases the reference held here.
                        receiveRtpData(packet.StreamIndex, packet);
                    }
                    else
                    {
                        // RTSP control packet
                        while ((interleaved = parser.Decode(packet)) != null)
                        {
                            // One control packet may give several messages or none. After the
                            // first message, the packet is released and set to null, so later
                            // iterations call Decode with null.
                            nothingToDo = false;
                            handledPackets++;

                            if (String.IsNullOrEmpty(userSessionInformation.UserIp))
                            {
                                if (interleaved.RemoteAddr != null)
                                {
                                    // Here the remote address is checked before use, and the user
                                    // address is filled only if it is still empty.
                                    userSessionInformation.UserIp = interleaved.RemoteAddr.Address.ToString();
                                    userSessionInformation.UserPort = interleaved.RemoteAddr.Port;
                                }
                            }

                            // Handle the message
                            processMessage(interleaved);

                            if (interleaved != null)
                            {
                                // Release interleaved messages if wasn't passed off for processing
                                if (interleaved.Type != RtspMessageType.InterleavedRtp)
                                {
                                    // Interleaved RTP messages are not disposed here; only the
                                    // packet they carry is released and then detached from the
                                    // message.
                                    interleaved.Dispose();
                                }
                                else if (interleaved.InterleavedPacket != null)
                                {
                                    interleaved.InterleavedPacket.Release();
                                    interleaved.InterleavedPacket = null;
                                }
                                interleaved = null;
                            }

                            if (packet != null)
                            {
                                packet.Release();
                                packet = null;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // The finally block still releases whatever is held before false is returned.
                    Log.ErrorFormat(UniqueId, "Session {0} decode exception: {1}, dropping session...", uri.ToString(), e.ToString());
                    ErrorDescription = "Exception: " + e.Message;
                    State = RtspSessionState.Error;
                    return false;
                }
                finally
                {
                    // Cleanup for the paths that did not reach their own release, including
                    // exceptions. For interleaved RTP only the carried packet is released, not the
                    // message.
                    if (interleaved != null)
                    {
                        // Same release rules as the normal path, so an item is released exactly
                        // once whichever way the try block ends.
                        if (interleaved.Type != RtspMessageType.InterleavedRtp)
                        {
                            interleaved.Dispose();
                        }
                        else if (interleaved.InterleavedPacket != null)
                        {
                            interleaved.InterleavedPacket.Release();
                            interleaved.InterleavedPacket = null;
                        }
                        interleaved = null;
                    }

                    // A packet left here is one not consumed by the parser loop, such as a media
                    // packet after receiveRtpData or a packet that decoded to no message.
                    if (packet != null)
                    {
                        packet.Release();
                        packet = null;
                    }
                }
            }
            while (obtained && handledPackets < maxPackets);

            // Reporting
            if (depth >= 100 && size * 8 > currentBandwidth / 10)
            {
                // Logged only with a backlog of at least 100 packets whose bit size exceeds a
                // tenth of the last measured bandwidth; size / 1500 estimates the message count at
                // 1500 bytes each.
                Log.DebugFormat(UniqueId, "Processed {0} messages in {1} cycles, received queue {2} packets {3} bytes (~{4} messages)", handledPackets, cycleCounter, depth, size, size / 1500);
            }

            // Reaching this point means no exception occurred, even if nothing was decoded.
            return true;
        }
    }
}
