/*
 * Tests of the RTSP parser, message writer and header types, with no network: text is put into
 * packet buffers and decoded into messages (responses with SDP, requests with error codes,
 * interleaved binary blocks), and messages and headers built in code are written back to text. A
 * parser keeps unfinished input between Decode calls, so each test makes its own. The logger
 * behind Log is shared, so the logging test swaps in a recording one and puts the old one back in
 * finally.
 */
using System;
using System.Text;
using VAST.Common;
using VAST.Platform;
using VAST.RTP;
using VAST.RTSP;
using Xunit;

namespace Renmevik.Tests.Vast
{
    public class RtspMessageTests
    {
        /// <summary>
        /// Two media sections, video on payload 96 and audio on payload 97, each ending in its own
        /// control attribute. b=AS is in kilobits per second, so 300 is expected as a bitrate of
        /// 300000.
        /// </summary>
        const string Sdp =
            "v=0\r\no=- 0 0 IN IP4 127.0.0.1\r\ns=test\r\nc=IN IP4 127.0.0.1\r\nt=0 0\r\n" +
            "m=video 0 RTP/AVP 96\r\nb=AS:300\r\na=rtpmap:96 H264/90000\r\n" +
            "a=fmtp:96 packetization-mode=1; sprop-parameter-sets=Z0LAC9kChH5cBEAAAAMAQAAADIPFCpI=,aMuDyyA=; profile-level-id=42C00B\r\n" +
            "a=control:trackID=0\r\n" +
            "m=audio 0 RTP/AVP 97\r\na=rtpmap:97 MPEG4-GENERIC/48000/2\r\na=fmtp:97 streamtype=5; config=1190\r\na=control:trackID=1\r\n";

        /// <summary>
        /// Wraps ASCII text in a packet buffer and raises its reference count once before the
        /// parser gets it, as these tests do with every buffer they decode.
        /// </summary>
        static PacketBuffer Bytes(string text)
        {
            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(Encoding.ASCII.GetBytes(text));
            packet.AddRef();
            return packet;
        }

        [Fact]
        public void DescribeResponseGivesStatusHeadersAndMediaTypes()
        {
            // Sdp.Length can serve as Content-Length because every character of Sdp is ASCII, so
            // one byte per character.
            string response = "RTSP/1.0 200 OK\r\nCSeq: 3\r\nSession: 4711;timeout=30\r\nContent-Type: application/sdp\r\n" +
                "Content-Length: " + Sdp.Length + "\r\n\r\n" + Sdp;
            using var parser = new RtspProtocolParser(Guid.Empty);
            RtspMessage msg = parser.Decode(Bytes(response));

            Assert.Equal(RtspMessageType.Response, msg.Type);
            Assert.Equal(200, msg.StatusCode);
            Assert.Equal(3, msg.CSeq);
            Assert.Equal("4711", msg.SessionId);
            Assert.Equal(30, msg.SessionTimeout);
            Assert.Equal(2, msg.Sdp.Count);

            // The 90000 in H264/90000 becomes the timescale denominator, and fmtp parameters are
            // kept by name under their payload number, so packetization-mode is looked up under
            // 96.
            MediaType video = msg.Sdp[0].ToMediaType();
            Assert.Equal(Codec.H264, video.CodecId);
            Assert.Equal(160, video.Width);
            Assert.Equal(120, video.Height);
            Assert.Equal(300000, video.Bitrate);
            Assert.Equal(90000, video.Timescale.Den);
            Assert.Equal("trackID=0", msg.Sdp[0].Control);
            Assert.Equal("1", msg.Sdp[0].Payloads[96].CodecSpecific["packetization-mode"]);

            MediaType audio = msg.Sdp[1].ToMediaType();
            Assert.Equal(Codec.AAC, audio.CodecId);
            Assert.Equal(48000, audio.SampleRate);
            Assert.Equal(2, audio.Channels);
            // config=1190 is hex, two digits per byte: 0x11 then 0x90.
            Assert.Equal(new byte[] { 0x11, 0x90 }, audio.CodecPrivateData);
        }

        [Fact]
        public void ParserWaitsForAWholeMessageAndSplitsBackToBackOnes()
        {
            using var parser = new RtspProtocolParser(Guid.Empty);
            // No blank line has ended the headers yet, so Decode gives null and keeps the text for
            // the next call.
            Assert.Null(parser.Decode(Bytes("RTSP/1.0 200 OK\r\nCSeq: 1\r\nPublic: OPTIONS, DESCRIBE")));
            // This chunk completes the first message and also holds a whole second one. Only the
            // first is returned, with its Public list joined across both chunks into four methods.
            RtspMessage first = parser.Decode(Bytes(", SETUP, PLAY\r\n\r\nRTSP/1.0 404 Not Found\r\nCSeq: 2\r\n\r\n"));
            Assert.Equal(1, first.CSeq);
            Assert.Contains("PLAY", first.Public);
            Assert.Equal(4, first.Public.Count);

            // Decode(null) gives the next message already held, and null once none is left, as the
            // last line checks.
            RtspMessage second = parser.Decode(null);
            Assert.Equal(2, second.CSeq);
            Assert.Equal(404, second.StatusCode);
            Assert.Equal("Not Found", second.StatusDescription);
            Assert.Null(parser.Decode(null));
        }

        [Fact]
        public void BodyLengthCountsTheBytesOfMultiByteCharacters()
        {
            // é and ü take two bytes each in UTF-8, so Content-Length is two more than the string
            // length. The check on the last control value shows the body was not cut short.
            string sdp = Sdp.Replace("s=test", "s=Caméra Süd");
            string response = "RTSP/1.0 200 OK\r\nCSeq: 3\r\nContent-Type: application/sdp\r\n" +
                "Content-Length: " + Encoding.UTF8.GetByteCount(sdp) + "\r\n\r\n" + sdp;
            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(Encoding.UTF8.GetBytes(response));
            packet.AddRef();
            using var parser = new RtspProtocolParser(Guid.Empty);
            RtspMessage msg = parser.Decode(packet);

            Assert.Equal(2, msg.Sdp.Count);
            Assert.Equal("trackID=1", msg.Sdp[1].Control);
        }

        [Fact]
        public void BodyIsAwaitedWhateverTheSpellingOfContentLength()
        {
            using var parser = new RtspProtocolParser(Guid.Empty);
            // Lower-case names and no space after the colon still give a length of 10. Only five
            // body bytes have arrived, so the message waits.
            Assert.Null(parser.Decode(Bytes("RTSP/1.0 200 OK\r\nCSeq: 7\r\ncontent-type: text/plain\r\ncontent-length:10\r\n\r\nabcde")));
            RtspMessage msg = parser.Decode(Bytes("fghij"));
            Assert.Equal(7, msg.CSeq);
            Assert.Equal("abcdefghij", msg.Content);
        }

        [Fact]
        public void InterleavedBlockComesOutWithItsChannelAndData()
        {
            using var parser = new RtspProtocolParser(Guid.Empty);
            // Each block is '$', a channel byte and a two-byte big-endian length. Here that is
            // channel 1, length 3, then AA BB CC. A one-byte block on channel 0 and a lone '$'
            // follow, and only the first block is checked.
            var data = new byte[] { (byte)'$', 1, 0, 3, 0xAA, 0xBB, 0xCC, (byte)'$', 0, 0, 1, 0x11, (byte)'$' };
            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(data);
            packet.AddRef();

            RtspMessage msg = parser.Decode(packet);
            Assert.Equal(RtspMessageType.InterleavedRtp, msg.Type);
            Assert.Equal(1, msg.InterleavedChannel);
            Assert.Equal(new byte[] { 0xAA, 0xBB, 0xCC }, msg.InterleavedPacket.Buffer[0..msg.InterleavedPacket.ActualSize]);
        }

        /// <summary>
        /// A missing CSeq gives 400, a PLAY without a Session header gives 454, a transport that is
        /// not accepted gives 461, and an unsupported protocol version gives 505. The code comes
        /// back on the returned message in ParseErrorCode, not as an exception.
        /// </summary>
        [Theory]
        [InlineData("PLAY rtsp://127.0.0.1/live RTSP/1.0\r\nSession: 1\r\n\r\n", 400)]
        [InlineData("PLAY rtsp://127.0.0.1/live RTSP/1.0\r\nCSeq: 5\r\n\r\n", 454)]
        [InlineData("SETUP rtsp://127.0.0.1/live RTSP/1.0\r\nCSeq: 5\r\nTransport: RAW/RAW/UDP;unicast\r\n\r\n", 461)]
        [InlineData("OPTIONS rtsp://127.0.0.1/live RTSP/2.0\r\nCSeq: 5\r\n\r\n", 505)]
        public void RequestErrorsGetTheirStatusCode(string request, int code)
        {
            using var parser = new RtspProtocolParser(Guid.Empty);
            Assert.Equal(code, parser.Decode(Bytes(request)).ParseErrorCode);
        }

        [Fact]
        public void SetupRequestIsWrittenWithItsTransport()
        {
            // When written out, the request line comes first. The headers are matched anywhere in
            // the text, so the test does not fix their order.
            var req = new RtspMessage(RtspMessageType.RequestSetup);
            req.Uri = new Uri("rtsp://127.0.0.1:8554/live/trackID=0");
            req.CSeq = 4;
            req.Transports = new RtspHeaderTransportList("RTP/AVP/TCP;unicast;interleaved=0-1");
            PacketBuffer packet = req.ToPacketBuffer();
            string text = Encoding.UTF8.GetString(packet.Buffer, 0, packet.ActualSize);

            Assert.StartsWith("SETUP rtsp://127.0.0.1:8554/live/trackID=0 RTSP/1.0\r\n", text);
            Assert.Contains("\r\nCSeq: 4\r\n", text);
            Assert.Contains("\r\nTransport: RTP/AVP/TCP;unicast;interleaved=0-1\r\n", text);
            Assert.EndsWith("\r\n\r\n", text);
        }

        [Fact]
        public void TransportHeaderGivesPortsChannelsAndSsrc()
        {
            var list = new RtspHeaderTransportList("RTP/AVP;unicast;client_port=5000-5001;server_port=6970-6971;ssrc=1A2B3C4D, RTP/AVP/TCP;unicast;interleaved=2-3");
            Assert.Equal(2, list.List.Count);

            RtspHeaderTransport udp = list.List[0];
            // The first transport names no lower transport, which means UDP. A range such as
            // 5000-5001 becomes a two-element array, and the ssrc stays text.
            Assert.Equal("UDP", udp.LowerTransport);
            Assert.Equal(RtspTransportCast.Unicast, udp.Cast);
            Assert.Equal(new[] { 5000, 5001 }, udp.ClientPorts);
            Assert.Equal(new[] { 6970, 6971 }, udp.ServerPorts);
            Assert.Equal("1A2B3C4D", udp.Ssrc);

            RtspHeaderTransport tcp = list.List[1];
            Assert.Equal("TCP", tcp.LowerTransport);
            Assert.Equal(new[] { 2, 3 }, tcp.Interleaved);
        }

        [Fact]
        public void NptRangeIsWrittenWithItsFractionOfASecond()
        {
            // Six decimals are written whatever the input had: 0.05 gives 0.050000 and 12.5 gives
            // 12.500000.
            Assert.Equal("npt=0.050000-12.500000", new RtspHeaderRange("npt=0.05-12.5").ToString());
        }

        [Fact]
        public void ClockRangeReadsAFractionOfASecond()
        {
            // The .25 after the seconds gives 250 milliseconds. From is compared in ticks, and
            // nothing after the dash leaves the range open at its end.
            var range = new RtspHeaderRange("clock=20210101T120000.25Z-");
            Assert.Equal(new DateTime(2021, 1, 1, 12, 0, 0, 250, DateTimeKind.Utc).Ticks, range.From);
        }

        [Fact]
        public void RangeReadsItsTimeParameter()
        {
            var range = new RtspHeaderRange("clock=20210101T120000Z-;time=20210101T115900Z");
            Assert.Equal(new DateTime(2021, 1, 1, 11, 59, 0, DateTimeKind.Utc).Ticks, range.StartTime);
        }

        [Fact]
        public void DigestAnswerMatchesTheServerCheck()
        {
            // The server object makes the challenge, the client object answers it with a user and
            // password, and Authenticate checks that answer against a user table. The right
            // password gives 200, a wrong one gives 401, and a Basic header where digest is
            // expected gives 400.
            var server = new HttpAuth("cam", "0123456789abcdef");
            var client = new HttpAuth(server.GetServerHeader(), "admin", "secret");
            string header = client.GetClientHeader("DESCRIBE", "rtsp://127.0.0.1/live");
            var users = new System.Collections.Generic.SortedList<string, string> { { "admin", "secret" } };
            var wrong = new System.Collections.Generic.SortedList<string, string> { { "admin", "guess" } };

            Assert.Equal(200, server.Authenticate("DESCRIBE", "rtsp://127.0.0.1/live", header, users));
            Assert.Equal(401, server.Authenticate("DESCRIBE", "rtsp://127.0.0.1/live", header, wrong));
            Assert.Equal(400, server.Authenticate("DESCRIBE", "rtsp://127.0.0.1/live", "Basic YWRtaW46c2VjcmV0", users));
        }

        /// <summary>
        /// Keeps each message under a lock on the list, since log calls may come from other
        /// threads. LogError with only an exception records nothing.
        /// </summary>
        class RecordingLogger : Renmevik.Component.ReporterLib.IComponentLogger
        {
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
            public Renmevik.Component.ReporterLib.LoggingLevel InternalLoggingLevel => Renmevik.Component.ReporterLib.LoggingLevel.Info;
            public void LogError(string message, int skipFramesCount = 0) { lock (Lines) Lines.Add(message); }
            public void LogError(string message, Exception exception) { lock (Lines) Lines.Add(message); }
            public void LogError(Exception exception) { }
            public void LogWarning(string message, int skipFramesCount = 0) { lock (Lines) Lines.Add(message); }
            public void LogInfo(string message, int skipFramesCount = 0) { lock (Lines) Lines.Add(message); }
            public void LogVerbose(string message, int skipFramesCount = 0) { lock (Lines) Lines.Add(message); }
        }

        [Fact]
        public void PlainLogMessageWithBracesIsKeptAndFormattedOnesStillFormat()
        {
            var logger = new RecordingLogger();
            var previous = Log.ComponentLogger;
            Log.ComponentLogger = logger;
            try
            {
                // These two messages hold braces but are not format strings, so they must come out
                // unchanged. ErrorFormat still fills its placeholder, giving "session 7".
                Log.Error("SDP line a=x-json:{\"id\":1}");
                Log.Info("range {0-}");
                Log.ErrorFormat("session {0}", 7);
            }
            finally
            {
                Log.ComponentLogger = previous;
            }

            string[] lines;
            lock (logger.Lines) lines = logger.Lines.ToArray();
            Assert.Contains("SDP line a=x-json:{\"id\":1}", lines);
            Assert.Contains("range {0-}", lines);
            Assert.Contains("session 7", lines);
        }
    }
}
