/*
 * Declares the session-level enums and shared statics, plus two steps run on a live session.
 * doSendPing keeps a session that is not TCP-interleaved alive with a GET_PARAMETER request once
 * half the session timeout has passed since the last ping. The request is recorded in
 * expectingResponse under its CSeq. processFinalize waits for streams to finish and pushes an
 * empty end-of-stream sample where one is needed. It then ends the session: a server marks itself
 * expired and disconnects, while a client or publisher requests TEARDOWN.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using VAST.Common;
using VAST.Media;

namespace VAST.RTSP
{
	/// <summary>
	/// RTSP Session (client or server)
	/// </summary>
	internal partial class RtspSession: IDisposable
	{
		#region Session

		private static object       detachedSync      = new object();
		private static SortedList<string, RtspProtocolParser> detachedParsers  = new SortedList<string, RtspProtocolParser>();

		#endregion

		public enum Mode
		{
			Server = 0,
			Client,
      Publisher
		}

    internal enum PeerType
    {
      General = 0,
      TordeNex
    }

		private static Boolean      outputRtspWrapTs    = false;

    public enum TimestampMode
		{
			InternalTimescale      = 0,
			Rtp                    = 1,
			Ntp                    = 2,
		}

    private void doSendPing()
    {
			if (! sendPing)
				return;

			// TCP can communicate session keep-alive without the need to poll the server using GET_PARAMETER or OPTIONS messages
			if (rtpTransportType == RTP.RtpTransportType.TcpInterleaved)
				return;

			DateTime dtn = DateTime.UtcNow;
			TimeSpan passed = dtn - this.lastPingSent;

      // With sessionTimeout 60, a ping goes out once 30 seconds have passed since lastPingSent.
      if (passed.TotalSeconds < sessionTimeout / 2)
        return;

      Log.InfoFormat("RtspSession - Sending RequestPlay message (ping)");

      RtspMessage play = new RtspMessage(RtspMessageType.RequestPlay);
      play.CSeq = sequenceNo++;
      play.SessionId = this.SessionId;
      play.UserAgent = RtspGlobal.LibraryName;
      
			play.Range = new RtspHeaderRange();
      play.Range.From = 0; // From the beginning of (selected tracks)

      RtspMessage pingMessage = null;

      Log.InfoFormat("RtspSession - Sending RequestGetParameter message (ping)");

      pingMessage = new RtspMessage(RtspMessageType.RequestGetParameter);
      pingMessage.CSeq = sequenceNo++;
      pingMessage.SessionId = this.SessionId;
      pingMessage.UserAgent = RtspGlobal.LibraryName;
      // The URI is sent without credentials, and any Authorization header is computed from the
      // method and that same credential-free URI.
      pingMessage.Uri = uri.RemoveCredentials();

      if (auth != null)
      {
        pingMessage.Authorization = auth.GetClientHeader(pingMessage.Method, pingMessage.Uri.
          ToStringWithoutCredentials());
      }

      Log.InfoFormat(UniqueId, "Send {0} ping", pingMessage.Method);

      // The request is recorded under its CSeq before it is encoded and sent.
      expectingResponse.Add(pingMessage.CSeq, pingMessage);

      parser.Encode(pingMessage);

      // The time is taken after encoding, so the next interval counts from here.
      this.lastPingSent = DateTime.UtcNow;
    }

    private void processFinalize()
    {
      foreach (var stream in activeStreams.Values)
      {
        // A stream with a known last sequence number never delays shutdown. Any other stream holds
        // it until one second has passed since finalizeStarted, and each call returns early until
        // then.
        if (stream.LastExpectedSequenceNo > 0)
          continue;

        // Wait 1sec for last RTCP messages
        if ((DateTime.Now - finalizeStarted).TotalMilliseconds < 1000)
          return;
      }

			Log.DebugFormat(UniqueId, "Session {0} received all media data, shutting down...", uri.ToString());

      foreach (var stream in activeStreams.Values)
      {
        // Each stream still flagged to report its end, or with no known last sequence number, gets
        // one empty ConfirmedEos packet carrying its last pushed timestamps. Clearing the flag
        // prevents a repeat only for streams whose last sequence number is known.
        if (stream.ReportLastSequenceNo || stream.LastExpectedSequenceNo <= 0)
        {
          Log.DebugFormat(UniqueId, "RTP stream {0:x} sequence no {1} sending last empty sample", stream.Ssrc, stream.LastRecvSequenceNo);

          PacketBuffer packet = MediaGlobal.SmallAllocator.LockBuffer();
          packet.StreamIndex = stream.Index;
          packet.Dts = stream.LastPushedDts;
          packet.Pts = stream.LastPushedPts;
          packet.ExtraData = PacketBufferFlag.ConfirmedEos;

          stream.ReportLastSequenceNo = false;

          sendOutputSample(packet);
        }
      }

      // The server ends the session itself: it marks the session expired with a resource-limit
      // error and drops the control connection, ignoring disconnect errors. A client or publisher
      // sends TEARDOWN and waits in RequestingTeardown.
      if (this.mode == Mode.Server)
      {
        this.SocketError = VAST.Network.ExtendedSocketError.Hv_error_resource_limit;
        this.State = RtspSessionState.Expired;

				try
				{
					this.transport.Disconnect(controlEndPoint);
				}
				catch {}
			}
      else
      {
        requestTeardown(true);
        this.State = RtspSessionState.RequestingTeardown;
      }
    }
	}
}
