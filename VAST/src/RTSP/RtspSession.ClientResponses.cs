/*
 * Handles RTSP replies for a session that sends requests, in client, publisher and server modes.
 * Each reply is matched by its CSeq to the request kept in expectingResponse. A redirect or a 401
 * challenge re-sends that same request object. Other replies retire it and move the session to its
 * next request: OPTIONS to DESCRIBE for a client, ANNOUNCE to SETUP to RECORD for a publisher, and
 * SETUP to PLAY or PAUSE. processResponseSetup applies one SETUP reply to its stream. It registers
 * the stream under a fresh SSRC in activeStreams and the port maps that the later steps read.
 */
using System;
using VAST.Common;
using VAST.Transport;
using VAST.RTP;

namespace VAST.RTSP
{
	/// <summary>
	/// Implementation of RTSP client and server according to RFC2326
	/// Supported requests: OPTIONS, DESCRIBE, SETUP, PLAY, PAUSE, ANNOUNCE, RECORD, TEARDOWN
	/// </summary>
	internal partial class RtspSession : IDisposable
	{
		/// <summary>
		/// Handles one parsed reply. Fatal cases are logged and then thrown as exceptions. Before
		/// most throws the pending request is disposed and removed. Normal outcomes either update
		/// session fields or encode the next request with a new sequenceNo, stored in
		/// expectingResponse before it is sent.
		/// </summary>
		private void processResponse(RtspMessage msg)
		{
			// check is response expected
			if (!this.expectingResponse.ContainsKey(msg.CSeq))
			{
				// A reply whose CSeq matches no pending request is only logged; the request table
				// is left untouched.
				Log.WarnFormat(this.UniqueId, "Message type {0}, unexpected sequence no {1}", msg.Type, msg.CSeq);
				return;
			}

			// ReSharper disable once UseIndexedProperty
			var msgOriginal = this.expectingResponse[msg.CSeq];
			// Branching uses the type of the request being answered, since a reply carries only a
			// status.
			var rtspRequest = msgOriginal.Type;

			// check state
			var state = this.state;
			// Once the session is closing or expired, any reply ends processing with an exception
			// after the pending entry is cleaned up.
			if (state == RtspSessionState.Closing || state == RtspSessionState.Expired)
			{
				Log.WarnFormat(this.UniqueId, "Message type {0} response, wrong state {1}, dropping session...", rtspRequest, this.state);
				msgOriginal.Dispose();
				this.expectingResponse.Remove(msg.CSeq);
				// ReSharper disable once NotResolvedInText
				throw new Exception("Wrong session state");
			}

			// check response is expected
			#region Check response is expected

			if (this.mode == Mode.Server)
			{
				// Each mode accepts replies only to requests it can send; a server only sends
				// requests such as OPTIONS, ANNOUNCE, REDIRECT and the parameter methods.
				switch (rtspRequest)
				{
					case RtspMessageType.RequestOptions:
					case RtspMessageType.RequestAnnounce:
					case RtspMessageType.RequestRedirect:
					case RtspMessageType.RequestGetParameter:
					case RtspMessageType.RequestSetParameter:
						break;	// possible to receive in server mode
					default:
						Log.WarnFormat(this.UniqueId, "Message type {0} response is unexpected in mode {1}, dropping session...", rtspRequest, this.mode);
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						// ReSharper disable once NotResolvedInText
						throw new Exception("Message is unexpected in current mode");
				}
			}
			else if (this.mode == Mode.Client)
			{
				switch (rtspRequest)
				{
					case RtspMessageType.RequestOptions:
					case RtspMessageType.RequestDescribe:
					case RtspMessageType.RequestSetup:
					case RtspMessageType.RequestPlay:
					case RtspMessageType.RequestPause:
					case RtspMessageType.RequestTeardown:
					case RtspMessageType.RequestGetParameter:
					case RtspMessageType.RequestSetParameter:
						break;  // possible to receive in client mode
					default:
						Log.WarnFormat(this.UniqueId, "Message type {0} response is unexpected in mode {1}, dropping session...", rtspRequest, this.mode);
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						// ReSharper disable once NotResolvedInText
						throw new Exception("Message is unexpected in current mode");
				}
			}
			else if (this.mode == Mode.Publisher)
			{
				switch (rtspRequest)
				{
					case RtspMessageType.RequestOptions:
					case RtspMessageType.RequestSetup:
					case RtspMessageType.RequestPause:
					case RtspMessageType.RequestTeardown:
					case RtspMessageType.RequestAnnounce:
					case RtspMessageType.RequestRecord:
					case RtspMessageType.RequestGetParameter:
					case RtspMessageType.RequestSetParameter:
						break; // possible to receive in publisher mode
					default:
						Log.WarnFormat(this.UniqueId, "Message type {0} response is unexpected in mode {1}, dropping session...", rtspRequest, this.mode);
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						// ReSharper disable once NotResolvedInText
						throw new Exception("Message is unexpected in current mode");
				}
			}

			#endregion Check response is expected

			// Redirect and 401 handling applies only to the requesting roles, client and
			// publisher. Both reuse the original request object instead of disposing it.
			if (this.mode == Mode.Client || this.mode == Mode.Publisher)
			{
				// Client may receive 301/302 redirect
				var statusCode = msg.StatusCode;
				// A 301 or 302 without a Location header is not treated as a redirect and falls
				// through to ordinary status handling.
				if ((statusCode == 301 || statusCode == 302) && !string.IsNullOrEmpty(msg.Location))
				{
					Log.DebugFormat(this.UniqueId, "Message type {0} received redirect to {1}", rtspRequest, msg.Location);

					Uri newUri = new Uri(msg.Location);

					// The same message is re-keyed. It is removed under the old CSeq and added
					// under a new sequence number, so the redirected reply is matched to it.
					RtspMessage msgEx = msgOriginal;
					this.expectingResponse.Remove(msg.CSeq);

					msgEx.Uri = newUri;
					msgEx.CSeq = this.sequenceNo++;
					this.expectingResponse.Add(msgEx.CSeq, msgEx);

					// A new control connection is needed only when host or port change; a
					// same-host redirect keeps the connection and only rewrites the request URI.
					if (newUri.Host != this.uri.Host || newUri.Port != this.uri.Port)
					{
						if (this.controlEndPoint != null)
						{
							this.transport.Disconnect(this.controlEndPoint);
							this.controlEndPoint = null;
							this.userSessionInformation.UserIp = "";
							this.userSessionInformation.UserPort = 0;
						}
						this.establishControlConnection(newUri);
						if (msg.StatusCode == 302)
						{
							// For a temporary redirect, the next successful reply triggers a
							// reconnect to this.uri. this.uri is left unchanged for 302, so later
							// requests return to the original server.
							this.reconnectAfterResponse = true;
						}
					}
					this.parser.Encode(msgEx);

					// Only a permanent redirect replaces the session URI.
					if (msg.StatusCode == 301)
					{
						this.uri = newUri;
					}

					return;
				}
				else if (statusCode == 401)
				{
					// Credentials come only from the user-info part of the session URI; without
					// them a challenge cannot be answered.
					if (string.IsNullOrWhiteSpace(this.uri.UserInfo))
					{
						Log.WarnFormat(this.UniqueId, "Authorization required, dropping session...");
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						// ReSharper disable once NotResolvedInText
						throw new Exception("Authorization required");
					}

					// Expects exactly "user:password". A password containing an unescaped colon
					// splits into three parts and is rejected.
					var credentials = this.uri.UserInfo.Split(':');
					if (credentials == null || credentials.Length != 2)
					{
						throw new Exception("Corrupted credentials");
					}

					// Notes whether this challenge follows an earlier authenticated attempt, which
					// is used below to detect rejected credentials.
					var previousAuth = false;
					if (this.auth != null)
					{
						previousAuth = true;
						this.auth = null;
					}
					// Tries each offered challenge in order and keeps the first one HttpAuth can
					// build. A scheme it rejects throws and moves the loop to the next header.
					foreach (var wwwAuth in msg.WwwAuthenticate)
					{
						try
						{
							this.auth = new HttpAuth(wwwAuth, Uri.UnescapeDataString(credentials[0]), Uri.UnescapeDataString(credentials[1]));

							Log.DebugFormat(this.UniqueId, "Found supported authentication: {0}", wwwAuth);
							break;
						}
						catch
						{
							Log.WarnFormat(this.UniqueId, "Not supported authentication: {0}", wwwAuth);
							this.auth = null;
						}
					}

					if (this.auth == null)
					{
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						Log.WarnFormat(this.UniqueId, "No supported authentication method found, dropping session...");
						// ReSharper disable once NotResolvedInText
						throw new Exception("Unsupported authentication");
					}
					else if (previousAuth && !this.auth.IsStale && this.successfulAuthorizations == 0)
					{
						msgOriginal.Dispose();
						this.expectingResponse.Remove(msg.CSeq);
						Log.WarnFormat(this.UniqueId, "Wrong credentials, dropping session...");
						// ReSharper disable once NotResolvedInText
						throw new Exception("Wrong credentials");
					}
					else
					{
						// The request keeps its CSeq, but the entry is removed and re-added to the
						// table after the Authorization header is rebuilt for its method and
						// credential-free URI.
						RtspMessage msgEx = msgOriginal;
						this.expectingResponse.Remove(msg.CSeq);

						msgEx.Authorization = this.auth.GetClientHeader(msgEx.Method, msgEx.Uri.ToStringWithoutCredentials());
					
						this.expectingResponse.Add(msgEx.CSeq, msgEx);
						this.parser.Encode(msgEx);
						// Counting restarts so that a further 401 before any success is taken as
						// wrong credentials.
						this.successfulAuthorizations = 0;
					}

					return;
				}
			}

			// From here the request is finished. It leaves the table before the status is
			// examined, so retries add fresh entries and the TEARDOWN branch can test for an empty
			// table.
			msgOriginal.Dispose();
			this.expectingResponse.Remove(msg.CSeq);

			switch (msg.StatusCode)
			{
				// RTSP 459 (Aggregate Operation Not Allowed): PLAY, PAUSE and TEARDOWN are
				// re-issued with false, which the log describes as per-stream requests. Other
				// request types go on to the generic error handling.
				case 459:
					switch (rtspRequest)
					{
						case RtspMessageType.RequestPlay:
							Log.WarnFormat(this.UniqueId, "Message type {0} server error {1} {2}, re-sending non-aggregate requests", rtspRequest, msg.StatusCode, msg.StatusDescription);
							this.requestPlay(false);
							return;
						case RtspMessageType.RequestPause:
							Log.WarnFormat(this.UniqueId, "Message type {0} server error {1} {2}, re-sending non-aggregate requests", rtspRequest, msg.StatusCode, msg.StatusDescription);
							this.requestPause(false);
							return;
						case RtspMessageType.RequestTeardown:
							Log.WarnFormat(this.UniqueId, "Message type {0} server error {1} {2}, re-sending non-aggregate requests", rtspRequest, msg.StatusCode, msg.StatusDescription);
							this.requestTeardown(false);
							return;
					}
					break;
				// RTSP 461 (Unsupported Transport): the stream whose SETUP used this CSeq is reset
				// to the unset state with zero CSeq and SSRC, the retry counter is raised, and
				// SETUP is requested again.
				case 461:
					// Unsupported transport or resource in use
					if (rtspRequest == RtspMessageType.RequestSetup)
					{
						foreach (var stream in this.sdpStreams)
						{
							if (stream.SetupCSeq == msg.CSeq)
							{
								stream.SetupCSeq = 0;
								stream.Ssrc = 0;
								break;
							}
						}
						this.setupRetryNo++;
						this.requestSetup();
						return;
					}
					break;
			}

			// A remaining 4xx or 5xx ends a client or publisher session when it answers a request
			// the session cannot proceed without. Failures of PAUSE, TEARDOWN or the parameter
			// methods are only logged. In server mode every such reply is logged and nothing is
			// thrown.
			if (msg.StatusCode >= 400)
			{
				// Client mode
				if (this.mode == Mode.Client || this.mode == Mode.Publisher)
				{
					switch (rtspRequest)
					{
						case RtspMessageType.RequestOptions:
						case RtspMessageType.RequestDescribe:
						case RtspMessageType.RequestSetup:
						case RtspMessageType.RequestPlay:
						case RtspMessageType.RequestAnnounce:
						case RtspMessageType.RequestRecord:
							Log.ErrorFormat(this.UniqueId, "Message type {0} server error {1} {2}, dropping session...", rtspRequest, msg.StatusCode, msg.StatusDescription);
							throw new Exception(string.Format("Server error {0} {1}", msg.StatusCode, msg.StatusDescription));
						default:
							Log.WarnFormat(this.UniqueId, "Message type {0} server error {1} {2}, seems command not supported", rtspRequest, msg.StatusCode, msg.StatusDescription);
							break;
					}
				}
				else if (this.mode == Mode.Server)
				{
					if (rtspRequest == RtspMessageType.RequestOptions)
					{
						// SVC OPTIONS not supported, only core one is, ignore it
						this.supportedMethods.Clear();
						// Replacing the list with a single "NONE" entry records that the peer
						// answered OPTIONS with an error.
						this.supportedMethods.Add("NONE");
						Log.InfoFormat(this.UniqueId, "Message OPTIONS client error {0} {1}, seems command not supported", msg.StatusCode, msg.StatusDescription);
					}
					else if (rtspRequest == RtspMessageType.RequestAnnounce)
					{
						// client doesn't support ANNOUCE with changed media type, re-SETUP and re-PLAY or re-ANNOUNCE and re-RECORD are apropriate
						Log.WarnFormat(this.UniqueId, "Client doesn't support ANNOUCE with changed media type ({0} {1})", msg.StatusCode, msg.StatusDescription);
					}
					else
					{
						Log.InfoFormat(this.UniqueId, "Message type {0} client error {1} {2}, seems command not supported", rtspRequest, msg.StatusCode, msg.StatusDescription);
					}
				}
				return;
			}

			// Completes a temporary redirect: the first successful reply after it moves the
			// control connection back to this.uri.
			if (this.reconnectAfterResponse)
			{
				Log.DebugFormat(this.UniqueId, "Reconnecting control connection...");
				this.reconnectAfterResponse = false;
				if (this.controlEndPoint != null)
				{
					this.transport.Disconnect(this.controlEndPoint);
					this.controlEndPoint = null;
				}
				this.establishControlConnection(this.uri);
			}

			// Each successful reply after authentication is counted, so the next 401 is seen as a
			// stale challenge rather than wrong credentials.
			if (this.auth != null)
			{
				if (this.mode == Mode.Client || this.mode == Mode.Publisher)
				{
					++this.successfulAuthorizations;
				}
			}

			// check response;
			switch (rtspRequest)
			{
				// The method list of the Public header becomes supportedMethods, and "RECV" is
				// added to it.
				case RtspMessageType.RequestOptions:
					this.supportedMethods.Clear();
					this.supportedMethods = msg.Public;
					// add rtsp recv by Dummynet
					this.supportedMethods.Add("RECV");
					switch (this.mode)
					{
						case Mode.Client:
							// A client needs DESCRIBE, SETUP and PLAY. DESCRIBE is sent only while
							// the state is Describing, so an OPTIONS used as a keep-alive only
							// refreshes the method list.
							bool methodsAreSupported = true;
							if (!this.supportedMethods.Contains("DESCRIBE")) methodsAreSupported = false;
							if (!this.supportedMethods.Contains("SETUP")) methodsAreSupported = false;
							if (!this.supportedMethods.Contains("PLAY")) methodsAreSupported = false;
							if (!methodsAreSupported)
							{
								Log.WarnFormat(this.UniqueId, "Incompatible server, dropping session...");
								// ReSharper disable once NotResolvedInText
								throw new Exception("Incompatible server");
							}

							if (this.state != RtspSessionState.Describing)
							{
								Log.WarnFormat(this.UniqueId, "Message type {0} response, unexpected state {1}", rtspRequest, this.state);
								return;
							}

							// DESCRIBE goes to the credential-free URI and asks for an SDP body
							// through the Accept header.
							var descrMsg = new RtspMessage(RtspMessageType.RequestDescribe)
							{
								Uri = this.uri.RemoveCredentials(),
								CSeq = this.sequenceNo++,
								UserAgent = RtspGlobal.LibraryName
							};

							if (this.auth != null)
							{
								descrMsg.Authorization = this.auth.GetClientHeader(descrMsg.Method, descrMsg.Uri.ToStringWithoutCredentials());
							}

							MimeTypeList acceptType = new MimeTypeList("application/sdp");
							descrMsg.Accept = acceptType;

							this.expectingResponse.Add(descrMsg.CSeq, descrMsg);
							this.parser.Encode(descrMsg);
							break;

						case Mode.Publisher:
							// A publisher needs ANNOUNCE and RECORD. Nothing is sent from this
							// branch; ANNOUNCE is started elsewhere.
							bool methodsAreSupported1 = true;
							if (!this.supportedMethods.Contains("ANNOUNCE")) methodsAreSupported1 = false;
							if (!this.supportedMethods.Contains("RECORD")) methodsAreSupported1 = false;
							if (!methodsAreSupported1)
							{
								Log.ErrorFormat(this.UniqueId, "Incompatible server, dropping session...");
								// ReSharper disable once NotResolvedInText
								throw new Exception("Incompatible server");
							}

							if (this.state != RtspSessionState.Describing)
							{
								Log.WarnFormat(this.UniqueId, "Message type {0} response, unexpected state {1}", rtspRequest, this.state);
								return;
							}
							break;
					}
					break;

				case RtspMessageType.RequestDescribe:
					// The SDP body of the DESCRIBE reply is handed to createRtpStreams.
					this.createRtpStreams(msg, msg.Sdp);
					break;

				case RtspMessageType.RequestSetup:
					// The first session id seen is kept and later ones are ignored; a positive
					// timeout replaces the stored one.
					if (string.IsNullOrEmpty(this.SessionId) && !string.IsNullOrEmpty(msg.SessionId))
					{
						this.SessionId = msg.SessionId;
					}
					if (msg.SessionTimeout > 0)
					{
						this.sessionTimeout = msg.SessionTimeout;
					}
					// initStreams stays true only if every non-discarded stream other than the one
					// answered here has either failed or already received its own SSRC. That means
					// this reply was the last SETUP outstanding.
					var initStreams = true;
					RtpStream rtpStream = null;
					foreach (var stream in this.sdpStreams)
					{
						if (!stream.Discard)
						{
							if (stream.SetupCSeq == msg.CSeq)
							{
								rtpStream = stream;
							}
							else if (!stream.IsError && stream.OurSsrc == 0)
							{
								initStreams = false;
							}
						}
					}

					// processResponseSetup runs before the check below, so the stream answered
					// here counts toward activeStreams.
					this.processResponseSetup(msg, rtpStream);

					if (initStreams)
					{
						// Failed or skipped SETUPs can leave no active stream, which ends the
						// session.
						if (this.activeStreams.Count == 0)
						{
							Log.ErrorFormat(this.UniqueId, "No compatible streams found, dropping session...");
							// ReSharper disable once NotResolvedInText
							throw new Exception("No compatible streams");
						}

						switch (this.mode)
						{
							case Mode.Client:
								// A client follows its SETUPs with PLAY when playback was
								// requested and with PAUSE otherwise. A publisher follows them
								// with RECORD, and both use the aggregate form.
								if (this.state == RtspSessionState.RequestingPlayback)
								{
									this.requestPlay(true);
								}
								else
								{
									this.requestPause(true);
								}
								break;
							case Mode.Publisher:
								this.requestRecord(true);
								break;
							default:
								break;  // nothing to do
						}
					}
					else
					{
						// At least one stream still waits, so the next SETUP is sent; the setups
						// run one after another.
						this.requestSetup();
					}
					break;

				case RtspMessageType.RequestPlay:
					if (string.IsNullOrEmpty(this.SessionId) && !string.IsNullOrEmpty(msg.SessionId))
					{
						this.SessionId = msg.SessionId;
					}
					if (msg.SessionTimeout > 0)
					{
						this.sessionTimeout = msg.SessionTimeout;
					}
					// RTP-Info entries are matched to active streams by case-insensitive URI
					// equality. An entry whose URI matches no stream is skipped.
					if (msg.RtpInfos != null)
					{
						foreach (var rtpInfo in msg.RtpInfos.List)
						{
							if (!string.IsNullOrEmpty(rtpInfo.Uri))
							{
								// some servers (Quicktime) return their absolute URI in the RTP-Info response Though the SETUP
								// request issued against a TrackID-URI
								var responseUri = rtpInfo.Uri.ToLower();

								foreach (var stream in this.activeStreams.Values)
								{
									var requestUri = stream.Uri.ToLower();

									if (responseUri == requestUri)
									{
										// process PLAY response related to this stream
										if (stream.ProcessSequenceNo == -1) // no start sequence no set
										{
											// A starting sequence number is taken only once, while
											// ProcessSequenceNo still holds -1; later PLAY replies
											// keep it.
											stream.ProcessSequenceNo = rtpInfo.Seq;
										}

										// The start timestamp changes only when the server states
										// one that differs from the packetizer's, and the
										// packetizer does not ignore it.
										if (rtpInfo.RtpTime >= 0 && stream.Packetizer != null
											&& stream.Packetizer.StartTimestamp != rtpInfo.RtpTime
											&& !stream.Packetizer.IgnoreStartTimestamp)
										{
											if (stream.PrevStartTimestamp > 0)
											{
												// With an earlier start recorded, the new start is
												// the difference between the earlier start and the
												// announced RTP time. Its quotient by 2^32 becomes
												// the wrap-around count.
												stream.StartTimestamp = stream.PrevStartTimestamp - rtpInfo.RtpTime;
												stream.TimestampWrapAroundCount = stream.StartTimestamp / (1L << 32);
											}
											else
											{
												stream.StartTimestamp = (uint)rtpInfo.RtpTime;
											}
											stream.Packetizer.StartTimestamp = stream.StartTimestamp;
											Log.DebugFormat(this.UniqueId, "RTP stream {0:X}, set start timestamp to {1}", stream.Ssrc, stream.Packetizer.StartTimestamp);
										}
										break;
									}
								}
							}
						}
					}

					// A successful PLAY marks the session as playing and resets the media activity
					// clock.
					this.State = RtspSessionState.Playing;
					this.lastMediaActivity = DateTime.UtcNow;
					break;

				case RtspMessageType.RequestPause:
					if (string.IsNullOrEmpty(this.SessionId) && !string.IsNullOrEmpty(msg.SessionId))
					{
						this.SessionId = msg.SessionId;
					}
					if (msg.SessionTimeout > 0)
					{
						this.sessionTimeout = msg.SessionTimeout;
					}
					break;

				case RtspMessageType.RequestAnnounce:
					if (this.mode == Mode.Publisher)
					{
						if (string.IsNullOrEmpty(this.SessionId) && !string.IsNullOrEmpty(msg.SessionId))
						{
							this.SessionId = msg.SessionId;
						}
						if (msg.SessionTimeout > 0)
						{
							this.sessionTimeout = msg.SessionTimeout;
						}
						// A publisher follows a successful ANNOUNCE with SETUP for its streams; in
						// server mode an ANNOUNCE reply is only logged.
						this.requestSetup();
					}
					else
					{
						Log.DebugFormat(this.UniqueId, "Received message {0} successful response", rtspRequest);
					}
					break;

				case RtspMessageType.RequestRecord:
					var rnd = new Random();
					foreach (var stream in this.activeStreams.Values)
					{
						if (stream.Packetizer != null)
						{
							// Each published stream starts from a random sequence number in 0 to
							// 65534 and timestamp 0, and its packets carry the SSRC assigned in
							// processResponseSetup.
							stream.OurSequenceNo = (ushort)rnd.Next(ushort.MaxValue);
							stream.Packetizer.StartSequenceNo = stream.OurSequenceNo;
							stream.StartTimestamp = 0;
							stream.Packetizer.StartTimestamp = stream.StartTimestamp;

							stream.Packetizer.Ssrc = stream.OurSsrc;
						}
					}

					Log.DebugFormat(this.UniqueId, "Received message {0} successful response", rtspRequest);
					this.State = RtspSessionState.Playing;
					break;

				case RtspMessageType.RequestTeardown:
					Log.DebugFormat(this.UniqueId, "Received TEARDOWN response");
					// The answered TEARDOWN was already removed, so an empty table means every
					// other outstanding reply has arrived as well.
					if (this.expectingResponse.Count == 0)
					{
						Log.DebugFormat(this.UniqueId, "Shutting down the session");
						this.State = RtspSessionState.Expired;
					}
					else
					{ // wait for other responses
						Log.DebugFormat(this.UniqueId, "Waiting for {0} more responses", this.expectingResponse.Count);
					}
					break;

				case RtspMessageType.RequestGetParameter:
					if (msg.ContentLength == 0)
					{
						// ReSharper disable once PossibleNullReferenceException
						Log.DebugFormat(this.UniqueId, "Received GET_PARAMETER empty response");
					}
					else if (msg.ContentType == "application" && msg.ContentSubtype == "x-www-form-urlencoded")
					{
						// Parameter extension only here
						Log.DebugFormat(this.UniqueId, "Received GET_PARAMETER response with content");
						// Parses url-encoded pairs. For example, "extensions=vast,foo" yields the
						// pair named extensions with values "vast" and "foo". Only "vast" is added
						// to parameterExtensions, and "foo" is logged as unknown.
						var parameters = msg.Content.Split('&');
						foreach (string parameter in parameters)
						{
							var name_value = parameter.Split('=');
							if (name_value != null && name_value.Length >= 1)
							{
								var name = name_value[0];
								if (name == "extensions")
								{
									// An extensions pair with no value, or with more than one '=',
									// is logged as malformed.
									if (name_value.Length == 2)
									{
										var extensions = name_value[1].Split(',');
										foreach (string extension in extensions)
										{
											if (extension == "vast")
											{
												Log.DebugFormat(this.UniqueId, "Remote peer supports vast parameter extension!");
												this.parameterExtensions.Add(extension);
											}
											else
											{
												Log.DebugFormat(this.UniqueId, "Unknown extension: {0}, parameter: {1}", extension, parameter);
											}
										}
									}
									else
									{
										Log.DebugFormat(this.UniqueId, "Wrong formatted parameter extensions: {0}", parameter);
									}
								}
								else
								{
									Log.DebugFormat(this.UniqueId, "Unknown parameter: {0}", parameter);
								}
							}
							else
							{
								Log.DebugFormat(this.UniqueId, "Unrecognized parameter: {0}", parameter);
							}
						}
					}
					else
					{
						Log.DebugFormat(this.UniqueId, "Received GET_PARAMETER response with unknown content type {0}:\n{1}", msg.ContentType, msg.Content);
					}
					break;

				case RtspMessageType.RequestRedirect:
				case RtspMessageType.RequestSetParameter:
					Log.DebugFormat(this.UniqueId, "Received message {0} successful response", rtspRequest);
					break;
			}
			// A reply carrying a connection-close request drops the control connection after the
			// reply has been fully processed.
			if (msg.ConnectionClose)
			{
				if (this.controlEndPoint != null)
				{
					Log.DebugFormat(this.UniqueId, "Drop control connection by request");
					this.transport.Disconnect(this.controlEndPoint);
				}
			}
		}

		/// <summary>
		/// Applies a SETUP reply to the stream that sent it. Only the first transport offered is
		/// read. It checks that the needed ports or channels are present and points the stream's
		/// RTP and RTCP endpoints at the server. It then registers the stream under a new unique
		/// SSRC of our own. On failure the stream is marked as errored, which the SETUP chain
		/// treats as finished.
		/// </summary>
		private void processResponseSetup(RtspMessage msg, RtpStream rtpStream)
		{
			// Any SETUP reply that reaches here resets the retry counter raised by 461 replies.
			this.setupRetryNo = -1;
			if (rtpStream == null)
			{
				Log.WarnFormat(this.UniqueId, "Message type {0}, unexpected stream seq no {1}", msg.Type, msg.CSeq);
				return;
			}
			if (msg.Transports == null || msg.Transports.List.Count == 0)
			{
				Log.ErrorFormat(this.UniqueId, "Message type {0}, no transport specified", msg.Type);
				rtpStream.IsError = true;
				return;
			}

			RtspHeaderTransport transport = msg.Transports.List[0]; // only one transport process;
			// When UDP was asked for but the server answered TCP, the session falls back to
			// interleaved unicast over the control connection. The stream's UDP endpoints are
			// closed and replaced by the control endpoint.
			if (this.rtpTransportType == RtpTransportType.Udp && transport.LowerTransport == "TCP")
			{
				this.transport.Disconnect(rtpStream.RtpEndPoint);
				this.transport.Disconnect(rtpStream.RtcpEndPoint);
				this.rtpTransportType = RtpTransportType.TcpInterleaved;
				this.rtpTransportCast = RtspTransportCast.Unicast;
				rtpStream.RtpEndPoint = this.controlEndPoint;
				// After falling back to TCP, the same fields hold interleaved channel numbers, so
				// they are folded into 0..255, then replaced by the server's channels when given.
				rtpStream.RtpPort %= 256;
				rtpStream.RtcpEndPoint = this.controlEndPoint;
				rtpStream.RtcpPort %= 256;
				if (transport.Interleaved.Count > 0)
				{
					rtpStream.RtpPort = transport.Interleaved[0];
					// With a single channel given, RTCP uses the next one; for example,
					// interleaved=4 gives RTP channel 4 and RTCP channel 5.
					rtpStream.RtcpPort = transport.Interleaved.Count > 1 ? transport.Interleaved[1] : transport.Interleaved[0] + 1;
				}
			}
			if (transport.Cast == RtspTransportCast.Multicast && transport.ServerPorts.Count == 0)
			{
				// A multicast reply may give only the group's ports; these are then used as the
				// server ports.
				transport.ServerPorts = transport.Ports;
			}
			switch (this.rtpTransportType)
			{
				case RtpTransportType.Udp:
				case RtpTransportType.UdpMulticast:
					if (transport.ServerPorts.Count == 0)
					{
						Log.ErrorFormat(this.UniqueId, "Message type {0}, server port(s) not specified", msg.Type);
						rtpStream.IsError = true;
						return;
					}
					break;
				case RtpTransportType.TcpInterleaved:
					if (transport.Interleaved.Count == 0)
					{
						Log.ErrorFormat(this.UniqueId, "Message type {0}, interleaved channels(s) not specified", msg.Type);
						rtpStream.IsError = true;
						return;
					}
					break;
			}

			// The server SSRC is read as hexadecimal, so "1A2B" becomes 6699. A missing or
			// unparsable value leaves 0.
			uint theirSsrc = 0;
			if (!string.IsNullOrWhiteSpace(transport.Ssrc))
			{
				try
				{
					theirSsrc = uint.Parse(transport.Ssrc, System.Globalization.NumberStyles.HexNumber);
				}
				catch 
				{
				}
			}

			// Assing some unique SSRC
			uint mySsrc = 0;
			var rnd = new Random();
			do
			{
				// Random.Next() returns a non-negative int, and the loop draws again until the
				// value is not already a key in activeStreams.
				mySsrc = (uint)rnd.Next();
			}
			// ReSharper disable once UseIndexedProperty
			while (this.activeStreams.ContainsKey(mySsrc));

			if (this.rtpTransportType != RtpTransportType.TcpInterleaved)
			{
				if (transport.Cast == RtspTransportCast.Unicast)
				{
					// The reply's source address overrides the URI host, except when it is empty
					// or an unspecified address.
					var host = this.uri.Host;
					if (!string.IsNullOrEmpty(transport.SourceAddress) && transport.SourceAddress != "0.0.0.0" && transport.SourceAddress != "::0")
					{
						host = transport.SourceAddress;
					}

					// Update Connection Parameters
					var port = transport.ServerPorts[0];
					var rEndPoint = this.resolve(host, port);
					this.transport.Update(rtpStream.RtpEndPoint, new ConnectionParameters { RemoteEndPoint = rEndPoint });

					if (transport.ServerPorts.Count > 1)
					{
						port = transport.ServerPorts[1];
						// RTCP goes to the second server port on the address resolved for RTP.
						rEndPoint = new System.Net.IPEndPoint(rEndPoint.Address, port);
						this.transport.Update(rtpStream.RtcpEndPoint, new ConnectionParameters { RemoteEndPoint = rEndPoint });
					}
				}
				else if (transport.Cast == RtspTransportCast.Multicast)
				{
					var port = transport.ServerPorts[0];
					// A multicast group on a port other than the one bound locally needs new
					// sockets. The old endpoints are closed, ignoring errors, and RTCP is closed
					// separately only when it is a distinct endpoint. The transport is then
					// created on the server's port.
					if (port != rtpStream.RtpPort)
					{
						Log.DebugFormat(this.UniqueId, "Re-creating multicast transport, existing ports {0}-{1} to {2}-{3}", rtpStream.RtpPort, rtpStream.RtcpPort, port, port + 1);
						if (rtpStream.RtpEndPoint != null)
						{
							try
							{
								this.transport.Disconnect(rtpStream.RtpEndPoint);
							}
							catch
							{
							}
						}
						if (rtpStream.RtcpEndPoint != null && rtpStream.RtcpEndPoint != rtpStream.RtpEndPoint)
						{
							try
							{
								this.transport.Disconnect(rtpStream.RtcpEndPoint);
							}
							catch
							{
							}
						}
						rtpStream.RtpPort = 0;
						rtpStream.RtpEndPoint = null;
						rtpStream.RtcpPort = 0;
						rtpStream.RtcpEndPoint = null;
						this.createRtpTransport(rtpStream, port);
					}
				}
			}

			// activate
			this.activeStreams.Add(mySsrc, rtpStream);
			// Incoming traffic is later routed by port. Both the RTP and the RTCP port or channel
			// map to our SSRC, which is the key in activeStreams.
			this.rtpPorts.Add(rtpStream.RtpPort, mySsrc);
			this.rtcpPorts.Add(rtpStream.RtcpPort, mySsrc);

			rtpStream.Ssrc = theirSsrc;
			rtpStream.OurSsrc = mySsrc;
			
			rtpStream.Packetizer.TransportType = this.rtpTransportType;
			// For interleaved transport, the stored port fields hold the channel numbers written
			// into each framed packet.
			rtpStream.Packetizer.InterleavedChannel = rtpStream.RtpPort;

			rtpStream.RtcpParser.TransportType = this.rtpTransportType;
			rtpStream.RtcpParser.InterleavedChannel = rtpStream.RtcpPort;

			if (this.rtpTransportType == RtpTransportType.Udp)
			{
				// An empty RTP packet is serialized and sent once to the server's RTP port.
				var p = new RtpPacket();
				var pb = p.ToPacketBuffer();
				p.Dispose();

				// open NAT pinhole
				this.transport.Send(rtpStream.RtpEndPoint, pb);

				// Sent bytes count toward the session's transfer total only when the session is
				// not an input.
				if (!this.userSessionInformation.IsInput)
				{
					this.userSessionInformation.Transferred += pb.ActualSize;
					this.userSessionInformation.LastActive = DateTime.UtcNow;
				}

				// The buffer is released after sending, and an RTCP packet follows on the RTCP
				// endpoint.
				pb.Release();

				this.sendRtcp(rtpStream, false);
			}
		}
	}
}
