/*
 * Tests the RTSP playback client against a local test peer, plus one test of the media session.
 * Each client test grants the RTSP license and builds the client from a URI whose query picks the
 * transport. It then drives the client through events: Connect leads to Connected, where buffering
 * starts, and then to MediaParsed, where stream 0 is kept and Play is called. Samples are pulled
 * with GetMediaSampleAsync until enough arrive, an error is reported or time runs out. Pulled
 * samples are released and the client disposed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VAST.Common;
using VAST.RTSP;
using Xunit;

namespace Renmevik.Tests.Vast
{
    public class RtspPlaybackClientTests
    {
        [Theory]
        [InlineData("TCP")]
        [InlineData("UDP")]
        public async System.Threading.Tasks.Task ClientPullsH264FromAnRtspPeerAndHandsOnItsSamples(string transport)
        {
            License.Grant("RTSP");
            using var peer = new RtspTestPeer();
            var client = new RtspPlaybackClient(new Uri($"rtsp://127.0.0.1:{peer.Port}/live?transport={transport}"));
            string error = null;
            client.Error += (s, e) => error = e;
            // StartBuffering and Play are called from the event handlers, so each runs when the
            // client reaches that stage rather than straight after Connect.
            client.Connected += (s, e) => client.StartBuffering();
            client.MediaParsed += (s, e) =>
            {
                // One flag per stream; false keeps stream 0.
                client.DiscardStream(new List<bool> { false });
                client.Play();
            };

            var samples = new List<PacketBuffer>();
            try
            {
                client.Connect();
                var watch = Stopwatch.StartNew();
                // Null samples are skipped and the loop asks again. The loop ends at 15 samples,
                // at the first error, or after 30 seconds, and the asserts below tell which of
                // these happened.
                while (samples.Count < 15 && error == null && watch.Elapsed.TotalSeconds < 30)
                {
                    PacketBuffer sample = await client.GetMediaSampleAsync(0);
                    if (sample != null)
                    {
                        samples.Add(sample);
                    }
                }

                Assert.Null(error);
                Assert.Equal(15, samples.Count);
                MediaType mt = client.GetStreamMediaType(0);
                Assert.Equal(Codec.H264, mt.CodecId);
                Assert.Equal(160, mt.Width);
                Assert.Equal(120, mt.Height);
                Assert.Equal("0", mt.Metadata["StreamIndex"]);

                // Frames come in order, 1/25 s apart in the internal timescale (100 ns), in Annex B form; a key
                // frame carries the parameter sets before its IDR slice.
                for (int i = 1; i < samples.Count; i++)
                {
                    // 1/25 s is 0.04 s, and 0.04 × 10,000,000 ticks per second gives 400000.
                    Assert.Equal(400000, samples[i].Pts - samples[i - 1].Pts);
                }
                Assert.All(samples, s => Assert.Equal(new byte[] { 0, 0, 0, 1 }, s.Buffer[0..4]));
                PacketBuffer key = samples.Find(s => s.KeyFrame);
                Assert.NotNull(key);
                // The low five bits of the byte after the start code give the H.264 NAL unit type,
                // and 7 is a sequence parameter set.
                Assert.Equal(7, key.Buffer[4] & 0x1F);
            }
            finally
            {
                foreach (PacketBuffer sample in samples)
                {
                    // Each pulled sample holds a reference that is given back here, even when an
                    // assert has failed.
                    sample.Release();
                }
                client.Dispose();
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task ClientTakesTheServersChannelsWhenUdpIsAnsweredWithTcp()
        {
            License.Grant("RTSP");
            // AnswerUdpWithTcp makes the peer reply to a UDP setup with a TCP transport. One
            // sample arriving with no error shows that the client switched to the interleaved
            // channels the peer named.
            using var peer = new RtspTestPeer() { AnswerUdpWithTcp = true };
            var client = new RtspPlaybackClient(new Uri($"rtsp://127.0.0.1:{peer.Port}/live?transport=UDP"));
            string error = null;
            client.Error += (s, e) => error = e;
            client.Connected += (s, e) => client.StartBuffering();
            client.MediaParsed += (s, e) =>
            {
                client.DiscardStream(new List<bool> { false });
                client.Play();
            };

            PacketBuffer sample = null;
            try
            {
                client.Connect();
                var watch = Stopwatch.StartNew();
                while (sample == null && error == null && watch.Elapsed.TotalSeconds < 20)
                {
                    sample = await client.GetMediaSampleAsync(0);
                }

                Assert.Null(error);
                Assert.NotNull(sample);
            }
            finally
            {
                sample?.Release();
                client.Dispose();
            }
        }

        [Fact]
        public void QueryValueWithEqualsSignsReachesThePeerWhole()
        {
            License.Grant("RTSP");
            using var peer = new RtspTestPeer();
            // The token value ends in equals signs, which a split on every '=' would cut. The
            // expected URI also shows that transport=TCP is taken by the client and not sent on to
            // the peer.
            var client = new RtspPlaybackClient(new Uri($"rtsp://127.0.0.1:{peer.Port}/live?token=YWJjZA==&transport=TCP"));
            try
            {
                client.Connect();
                var watch = Stopwatch.StartNew();
                // Polls every 20 ms, for up to 20 seconds, for the first URI the peer receives.
                // The assert runs even if none came.
                while (peer.FirstUri == null && watch.Elapsed.TotalSeconds < 20)
                {
                    System.Threading.Thread.Sleep(20);
                }

                Assert.Equal($"rtsp://127.0.0.1:{peer.Port}/live?token=YWJjZA==", peer.FirstUri);
            }
            finally
            {
                client.Dispose();
            }
        }

        /// <summary>
        /// A source with a single video stream; Open, Start and Stop only set State, and the other
        /// members do nothing.
        /// </summary>
        class OneStreamSource : VAST.Media.IMediaSource
        {
            public Guid UniqueId { get; set; }
            public string Uri { get; set; }
            public VAST.Media.MediaState State { get; private set; }
            public bool IsNetworkSource => false;
            public int StreamCount => 1;
            public bool IsDisposed => false;
            public event EventHandler<VAST.Media.ErrorEventArgs> Error;
            public event EventHandler<VAST.Media.NewStreamEventArgs> NewStream;
            public event EventHandler<VAST.Media.NewSampleEventArgs> NewSample;
            public event EventHandler<VAST.Media.MediaState> StateChanged;
            public void Open() { State = VAST.Media.MediaState.Opened; }
            public void Start() { State = VAST.Media.MediaState.Started; }
            public void Stop() { State = VAST.Media.MediaState.Stopped; }
            public MediaType GetMediaType(int streamIndex) => new MediaType { ContentType = ContentType.Video };
            public void Discard(Dictionary<int, bool> values) { }
            public void SetDesiredOutputType(int streamIndex, MediaType mediaType) { }
            public void AddRef() { }
            public void Release() { }
            public void Dispose() { }
        }

        /// <summary>
        /// A sink that records the stream index of each AddStream call under a lock, since the
        /// session may call it from a thread other than the test's.
        /// </summary>
        class StreamRecordingSink : VAST.Media.IMediaSink
        {
            public readonly List<int> Added = new List<int>();
            public Guid UniqueId { get; set; }
            public string Uri { get; set; }
            public Func<string> NextUri { get; set; }
            public VAST.Media.MediaState State { get; private set; }
            public bool IsNetworkSink => false;
            public int RotationPeriod { get; set; }
            public event EventHandler<VAST.Media.ErrorEventArgs> Error;
            public event EventHandler<VAST.Media.MediaState> StateChanged;
            public event EventHandler<VAST.Media.UriRotatedEventArgs> UriRotated;
            public void Open() { State = VAST.Media.MediaState.Opened; }
            public void Start(bool delayedStart = false) { }
            public void Stop() { }
            public void AddStream(int streamIndex, MediaType mediaType) { lock (Added) Added.Add(streamIndex); }
            public void PushMedia(int streamIndex, PacketBuffer sample) { }
            public void Dispose() { }
        }

        [Fact]
        public void MediaSessionStartedAgainNumbersItsStreamsFromZero()
        {
            var sink = new StreamRecordingSink();
            var session = new VAST.Media.MediaSession();
            session.AddSource(new OneStreamSource());
            session.AddSink(sink);
            try
            {
                // Each run starts the session, waits up to 5 seconds until the sink has seen run
                // streams in all, then stops. The expected {0, 0} means the second start numbered
                // its one stream 0 again instead of going on to 1.
                for (int run = 1; run <= 2; run++)
                {
                    session.Start();
                    var watch = Stopwatch.StartNew();
                    while (sink.Added.Count < run && watch.Elapsed.TotalSeconds < 5)
                    {
                        System.Threading.Thread.Sleep(10);
                    }
                    session.Stop();
                }

                Assert.Equal(new[] { 0, 0 }, sink.Added);
            }
            finally
            {
                session.Dispose();
            }
        }
    }
}
