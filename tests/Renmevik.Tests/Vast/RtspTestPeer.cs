/*
 * Three background threads share the peer's state. serve answers requests on the single RTSP
 * connection, and two relay loops forward ffmpeg's RTP and RTCP. answer sets playing, interleaved
 * and the client's UDP endpoints, and the relays read them, which is why those flags are volatile.
 * writeLock keeps responses and interleaved packets from mixing on the one control stream. Dispose
 * sets disposed first, so the exceptions the threads hit when their sockets close are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Renmevik.Tests.Vast
{
    /// <summary>
    /// A minimal RTSP server on 127.0.0.1 for the client tests. ffmpeg cannot serve RTSP PLAY (its
    /// listen flag is for input only), so ffmpeg encodes its test source live to H.264 and sends
    /// RTP/RTCP to this peer over UDP; the peer answers OPTIONS, DESCRIBE (ffmpeg's SDP), SETUP,
    /// PLAY, GET_PARAMETER and TEARDOWN, and relays the packets to the client, interleaved in the
    /// RTSP connection or over UDP to its client ports.
    /// </summary>
    internal sealed class RtspTestPeer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Socket rtpIn;
        private readonly Socket rtcpIn;
        /// <summary>
        /// Unbound socket used only to send packets to the client's UDP ports.
        /// </summary>
        private readonly Socket udpOut = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        private readonly Process ffmpeg;
        /// <summary>
        /// A unique temporary path lets several peers run at once without sharing an SDP file.
        /// </summary>
        private readonly string sdpFile = Path.Combine(Path.GetTempPath(), "vast-peer-" + Guid.NewGuid().ToString("N") + ".sdp");
        private readonly object writeLock = new object();
        private NetworkStream control;
        private IPEndPoint clientRtp, clientRtcp;
        private volatile bool playing, interleaved, disposed;

        public RtspTestPeer()
        {
            (rtpIn, rtcpIn) = bindEvenPortPair();
            int port = ((IPEndPoint)rtpIn.LocalEndPoint).Port;

            // -re paces encoding in real time for 60 s; -g 10 puts a key frame every 10 frames,
            // and pkt_size=1200 caps the RTP packet size.
            ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg",
                "-hide_banner -loglevel error -re -f lavfi -i testsrc=size=160x120:rate=25 -t 60 " +
                "-c:v libx264 -preset ultrafast -tune zerolatency -profile:v baseline -pix_fmt yuv420p -g 10 -b:v 300k " +
                $"-f rtp -sdp_file {sdpFile} rtp://127.0.0.1:{port}?pkt_size=1200")
            { RedirectStandardError = true, RedirectStandardOutput = true, UseShellExecute = false });
            // Standard error is read and dropped so ffmpeg cannot block on a full pipe.
            ffmpeg.ErrorDataReceived += (s, e) => { };
            ffmpeg.BeginErrorReadLine();

            // Port 0 lets the system pick a free port, which is published through Port.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;

            start(() => serve());
            start(() => relay(rtpIn, 0));
            start(() => relay(rtcpIn, 1));
        }

        public int Port { get; }

        /// <summary>Answers a UDP SETUP with TCP interleaved channels, as some cameras do.</summary>
        public bool AnswerUdpWithTcp { get; set; }

        /// <summary>The URI of the first request received.</summary>
        public string FirstUri { get; private set; }

        private static (Socket, Socket) bindEvenPortPair()
        {
            // An odd port is disposed and another tried. A failed bind of port + 1 is retried only
            // while attempt < 100; after that the SocketException escapes.
            for (int attempt = 0; ; attempt++)
            {
                var rtp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                rtp.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                int port = ((IPEndPoint)rtp.LocalEndPoint).Port;
                if (port % 2 == 0)
                {
                    var rtcp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    try
                    {
                        rtcp.Bind(new IPEndPoint(IPAddress.Loopback, port + 1));
                        return (rtp, rtcp);
                    }
                    catch (SocketException) when (attempt < 100)
                    {
                        rtcp.Dispose();
                    }
                }
                rtp.Dispose();
            }
        }

        private static void start(ThreadStart body)
        {
            // Background threads do not keep the test process alive.
            new Thread(body) { IsBackground = true }.Start();
        }

        private string sdp()
        {
            var watch = Stopwatch.StartNew();
            // Waits up to 20 s for ffmpeg to write a non-empty SDP, and fails at once if ffmpeg
            // has exited.
            while (!File.Exists(sdpFile) || new FileInfo(sdpFile).Length == 0)
            {
                if (watch.Elapsed.TotalSeconds > 20 || ffmpeg.HasExited)
                {
                    throw new InvalidOperationException("ffmpeg wrote no SDP");
                }
                Thread.Sleep(20);
            }
            // A short pause gives ffmpeg time to finish writing before the file is read.
            Thread.Sleep(50);
            // Line endings become CRLF, and a control attribute is added that the client joins to
            // Content-Base to form its SETUP URI.
            string text = File.ReadAllText(sdpFile).Replace("\r\n", "\n").TrimEnd('\n').Replace("\n", "\r\n");
            return text + "\r\na=control:trackID=0\r\n";
        }

        private void serve()
        {
            try
            {
                using TcpClient client = listener.AcceptTcpClient();
                control = client.GetStream();
                var request = new StringBuilder();
                var buffer = new byte[4096];
                int read;
                while (!disposed && (read = control.Read(buffer, 0, buffer.Length)) > 0)
                {
                    request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    int end;
                    // A request is taken to end at its blank line; Content-Length is never read,
                    // so a request body would not be handled.
                    while ((end = request.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal)) >= 0)
                    {
                        string text = request.ToString(0, end);
                        request.Remove(0, end + 4);
                        answer(text);
                    }
                }
            }
            catch (Exception) when (disposed)
            {
            }
            catch (IOException)
            {
            }
        }

        private void answer(string request)
        {
            string[] lines = request.Split("\r\n");
            string method = lines[0].Split(' ')[0];
            // ??= keeps only the URI of the first request.
            FirstUri ??= lines[0].Split(' ')[1];
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in lines[1..])
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            // The CSeq header is echoed back, so every request must carry it.
            string head = "RTSP/1.0 200 OK\r\nCSeq: " + headers["CSeq"] + "\r\n";
            string body = "";
            switch (method)
            {
                case "OPTIONS":
                    head += "Public: OPTIONS, DESCRIBE, SETUP, PLAY, GET_PARAMETER, TEARDOWN\r\n";
                    break;
                case "DESCRIBE":
                    body = sdp();
                    // The trailing '/' makes trackID=0 resolve to the request URI plus
                    // "/trackID=0".
                    head += "Content-Base: " + lines[0].Split(' ')[1] + "/\r\nContent-Type: application/sdp\r\n" +
                        "Content-Length: " + Encoding.ASCII.GetByteCount(body) + "\r\n";
                    break;
                case "SETUP":
                    string transport = headers["Transport"];
                    // The channels 0-1 in the answer match the channel numbers the two relays
                    // stamp on their frames.
                    if (transport.Contains("interleaved=") || AnswerUdpWithTcp)
                    {
                        interleaved = true;
                        head += "Transport: RTP/AVP/TCP;unicast;interleaved=0-1\r\n";
                    }
                    else
                    {
                        // 12 is the length of "client_port="; "client_port=5000-5001;x" gives
                        // ["5000", "5001"].
                        string[] ports = transport.Substring(transport.IndexOf("client_port=") + 12).Split(';')[0].Split('-');
                        clientRtp = new IPEndPoint(IPAddress.Loopback, int.Parse(ports[0]));
                        clientRtcp = new IPEndPoint(IPAddress.Loopback, int.Parse(ports[1]));
                        int local = ((IPEndPoint)rtpIn.LocalEndPoint).Port;
                        // server_port names the ports ffmpeg sends to, so the client's own reports
                        // arriving there are filtered out in relay.
                        head += $"Transport: RTP/AVP;unicast;client_port={ports[0]}-{ports[1]};server_port={local}-{local + 1}\r\n";
                    }
                    head += "Session: 12345678;timeout=60\r\n";
                    break;
                case "PLAY":
                    head += "Session: 12345678\r\n";
                    // playing lets the relays start forwarding; packets received before PLAY are
                    // dropped.
                    playing = true;
                    break;
                default:
                    head += "Session: 12345678\r\n";
                    break;
            }
            write(Encoding.ASCII.GetBytes(head + "\r\n" + body));
        }

        /// <summary>
        /// Channel 0 carries RTP and channel 1 RTCP, both in the interleaved header and in the
        /// choice of UDP target.
        /// </summary>
        private void relay(Socket from, int channel)
        {
            var buffer = new byte[65536];
            try
            {
                while (!disposed)
                {
                    EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    int size = from.ReceiveFrom(buffer, ref sender);
                    // Only ffmpeg's packets go on, not the client's own reports to the server port.
                    if (!playing || sender.Equals(clientRtp) || sender.Equals(clientRtcp))
                    {
                        continue;
                    }
                    if (interleaved)
                    {
                        // Interleaved framing is '$', the channel and a big-endian 16-bit length;
                        // a 1000-byte packet gets 0x03 0xE8.
                        var framed = new byte[size + 4];
                        framed[0] = (byte)'$';
                        framed[1] = (byte)channel;
                        framed[2] = (byte)(size >> 8);
                        framed[3] = (byte)size;
                        Array.Copy(buffer, 0, framed, 4, size);
                        write(framed);
                    }
                    else
                    {
                        udpOut.SendTo(buffer, 0, size, SocketFlags.None, channel == 0 ? clientRtp : clientRtcp);
                    }
                }
            }
            catch (Exception) when (disposed)
            {
            }
            catch (IOException)
            {
            }
        }

        private void write(byte[] data)
        {
            // The serve thread and both relays write to the same stream, so the lock keeps each
            // response or frame whole.
            lock (writeLock)
            {
                control.Write(data, 0, data.Length);
            }
        }

        public void Dispose()
        {
            // Setting disposed first lets the threads recognise the errors that the closing steps
            // below cause.
            disposed = true;
            try
            {
                if (!ffmpeg.HasExited)
                {
                    ffmpeg.Kill();
                }
                // Kill can fail with InvalidOperationException if ffmpeg has already exited; that
                // case is caught.
                ffmpeg.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            ffmpeg.Dispose();
            // Stopping the listener and disposing the sockets unblock the accept and receive calls
            // the threads are waiting in.
            listener.Stop();
            rtpIn.Dispose();
            rtcpIn.Dispose();
            udpOut.Dispose();
            control?.Dispose();
            // Removes the temporary SDP file ffmpeg wrote.
            File.Delete(sdpFile);
        }
    }
}
