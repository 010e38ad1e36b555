using System;
using System.Collections.Generic;
using VAST.Common;
using VAST.Media;

namespace VAST.RTSP
{
    /// <summary>
    /// Plays an RTSP stream: an RTSP client session whose streams and samples are handed on
    /// through PlaybackClient. The URI may carry the session's options, e.g. transport=tcp for
    /// RTP interleaved in the RTSP connection.
    /// </summary>
    public class RtspPlaybackClient : PlaybackClient
    {
        private RtspSession session;
        private bool connectedReported = false;
        private List<MediaType> originalStreams = new List<MediaType>();

        public RtspPlaybackClient(Uri uri) : this(uri.ToString())
        {
        }

        public RtspPlaybackClient(string uri)
        {
            session = new RtspSession(RtspSession.Mode.Client, uri);
            session.StateChanged += onStateChanged;
            session.NewStreams += onNewStreams;
            session.NewSample += onNewSample;
        }

        /// <summary>
        /// Starts the session: connection, DESCRIBE, SETUP and PLAY run on its own thread.
        /// </summary>
        public override void Connect()
        {
            session.Connect();
        }

        public override void Dispose()
        {
            if (session != null)
            {
                session.NewSample -= onNewSample;
                session.NewStreams -= onNewStreams;
                session.StateChanged -= onStateChanged;
                session.Dispose();
                session = null;
            }
            base.Dispose();
        }

        private void onStateChanged(object sender, RtspSessionState state)
        {
            var s = (RtspSession)sender;
            if (state >= RtspSessionState.Describing && state < RtspSessionState.Expired && !connectedReported)
            {
                connectedReported = true;
                OnConnected();
            }
            else if (state == RtspSessionState.Error)
            {
                OnError(s.ErrorDescription ?? "RTSP session error");
            }
        }

        private void onNewStreams(object sender, List<MediaType> streams)
        {
            // Clients see the internal timescale, as RtspClientSink hands samples on; the session's
            // (the RTP clock) stays in originalStreams for the conversion of the samples.
            originalStreams = streams;
            var clientStreams = new List<MediaType>();
            foreach (MediaType mediaType in streams)
            {
                MediaType mt = mediaType.Clone();
                mt.Timescale = MediaType.InternalTimescale;
                clientStreams.Add(mt);
            }
            OnMediaParsed(clientStreams);
        }

        private void onNewSample(object sender, NewSampleEventArgs e)
        {
            PacketBuffer sample = e.Sample;
            Rational timescale = sample.StreamIndex >= 0 && sample.StreamIndex < originalStreams.Count ? originalStreams[sample.StreamIndex].Timescale : MediaType.InternalTimescale;
            if (timescale == MediaType.InternalTimescale)
            {
                OnSample(sample);
                return;
            }
            PacketBuffer copiedSample = sample.Clone();
            if (copiedSample == null)
            {
                return;
            }
            copiedSample.Dts = MediaTime.Convert(sample.Dts, timescale, MediaType.InternalTimescale);
            copiedSample.Pts = MediaTime.Convert(sample.Pts, timescale, MediaType.InternalTimescale);
            OnSample(copiedSample);
            copiedSample.Release();
        }
    }
}
