/*
 * Reads one media section out of an SDP text, or builds one for a stream to be announced, and
 * turns it into a MediaType or back into SDP lines. The parsing constructor walks the lines once.
 * It keeps the session-level connection address and passes the chosen section's m=, c=, b= and a=
 * lines to parseMediaLine and parseAttribute, which fill Payloads and PayloadPriority.
 * parseMediaLine runs before the attributes of its section, so rtpmap and fmtp lines refine the
 * placeholder payloads it creates. ToMediaType reads only the main payload, while ToString writes
 * all of them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using VAST.Common;

namespace VAST.RTP
{
    /// <summary>
    /// One media section ("m=" and the lines after it) of a session description (RFC 4566), with
    /// the RTP payload formats it offers (RFC 3551 rtpmap and fmtp). Parsed from an SDP text, or
    /// made from a media type to be announced.
    /// </summary>
    internal class SdpMediaDescriptor
    {
        /// <summary>
        /// An RTP payload format: "a=rtpmap:96 H264/90000" and its "a=fmtp:96 ..." parameters.
        /// </summary>
        public class Payload
        {
            public int PayloadType { get; set; }
            public string CodecName { get; set; }
            public int ClockRate { get; set; }
            public int Channels { get; set; }
            /// <summary>
            /// Keys match regardless of case, so a parameter written as Sprop-Parameter-Sets is
            /// still found by the lookups in ToMediaType.
            /// </summary>
            public Dictionary<string, string> CodecSpecific { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        #region Constructors

        /// <summary>
        /// Parses the media section with the given index (0 for the first "m=" line). If there is
        /// no such section, MediaType stays null. Session-level connection data applies when the
        /// section has none.
        /// </summary>
        public SdpMediaDescriptor(string sdp, int index)
        {
            // Stays -1 in the session part before the first m= line. Each m= line moves to the
            // next section.
            int section = -1;
            string sessionConnection = null;
            // Splitting on LF and trimming CR accepts both CRLF and bare LF line endings.
            foreach (string rawLine in sdp.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                // Skips blank lines and anything not of the form x=value.
                if (line.Length < 2 || line[1] != '=')
                {
                    continue;
                }
                char type = line[0];
                string value = line.Substring(2);

                if (type == 'm')
                {
                    // Past the wanted section nothing more is needed. For index 1, the third m=
                    // line ends the loop.
                    if (++section > index)
                    {
                        break;
                    }
                    if (section == index)
                    {
                        parseMediaLine(value);
                    }
                    continue;
                }

                // Of the session-level lines, only the connection address is kept, as a fallback.
                if (section < 0)
                {
                    if (type == 'c')
                    {
                        sessionConnection = parseConnection(value);
                    }
                    continue;
                }
                if (section != index)
                {
                    continue;
                }

                switch (type)
                {
                    case 'c':
                        ConnectionAddress = parseConnection(value);
                        break;
                    case 'b':
                        if (value.StartsWith("AS:", StringComparison.OrdinalIgnoreCase))
                        {
                            int kbps;
                            if (int.TryParse(value.Substring(3), out kbps))
                            {
                                // b=AS is in kilobits per second, so AS:500 gives 500000.
                                Bitrate = kbps * 1000;
                            }
                        }
                        break;
                    case 'a':
                        parseAttribute(value);
                        break;
                }
            }

            // The fallback applies only when the section was found, so a missing section keeps
            // ConnectionAddress null.
            if (MediaType != null && ConnectionAddress == null)
            {
                ConnectionAddress = sessionConnection;
            }
        }

        /// <summary>
        /// Describes a stream to be sent, with payload type payloadTypeBase for codecs that have
        /// no static payload type.
        /// </summary>
        public SdpMediaDescriptor(MediaType mediaType, int index, int payloadTypeBase)
        {
            MediaType = mediaType.ContentType == ContentType.Audio ? "audio" :
                        mediaType.ContentType == ContentType.Video ? "video" : "application";
            Protocol = "RTP/AVP";
            // The stream index becomes the control suffix, e.g. trackID=0 for the first stream.
            Control = string.Format("trackID={0}", index);
            Bitrate = mediaType.Bitrate;
            Framerate = mediaType.Framerate;

            // Only one payload is described, and it always carries payloadTypeBase as its number.
            var payload = new Payload() { PayloadType = payloadTypeBase };
            switch (mediaType.CodecId)
            {
                case Codec.H264:
                    payload.CodecName = "H264";
                    payload.ClockRate = 90000;
                    // Mode 1 is announced in every case, whether or not parameter sets are found.
                    payload.CodecSpecific["packetization-mode"] = "1";
                    byte[] sps, pps;
                    if (mediaType.CodecPrivateData != null &&
                        Codecs.H264.ConfigurationParser.FindSpsPps(mediaType.CodecPrivateData, out sps, out pps) &&
                        sps != null && pps != null)
                    {
                        // Bytes 1 to 3 of the SPS are written as six hex digits. Bytes 67 42 C0 1E
                        // give 42C01E.
                        payload.CodecSpecific["profile-level-id"] = string.Format("{0:X2}{1:X2}{2:X2}", sps[1], sps[2], sps[3]);
                        // Both parameter sets go in base64, comma-separated, which is the form
                        // ToMediaType reads back.
                        payload.CodecSpecific["sprop-parameter-sets"] = Convert.ToBase64String(sps) + "," + Convert.ToBase64String(pps);
                    }
                    break;
                case Codec.AAC:
                    payload.CodecName = "mpeg4-generic";
                    payload.ClockRate = mediaType.SampleRate;
                    payload.Channels = mediaType.Channels;
                    // Fixed AAC-hbr settings: 13-bit access unit sizes and 3-bit indexes in each
                    // access unit header.
                    payload.CodecSpecific["streamtype"] = "5";
                    payload.CodecSpecific["mode"] = "AAC-hbr";
                    payload.CodecSpecific["sizelength"] = "13";
                    payload.CodecSpecific["indexlength"] = "3";
                    payload.CodecSpecific["indexdeltalength"] = "3";
                    if (mediaType.CodecPrivateData != null)
                    {
                        // The codec private data is written as hex, which Convert.FromHexString in
                        // ToMediaType reads back.
                        payload.CodecSpecific["config"] = Convert.ToHexString(mediaType.CodecPrivateData);
                    }
                    break;
                default:
                    payload.CodecName = mediaType.CodecId.ToString();
                    // The clock comes from the timescale by integer division Den / Num, so Num 1
                    // and Den 1000 give 1000. It falls back to 90000 when there is no usable
                    // timescale.
                    payload.ClockRate = mediaType.Timescale != null && mediaType.Timescale.Num > 0 ? mediaType.Timescale.Den / mediaType.Timescale.Num : 90000;
                    break;
            }
            Payloads.Add(payload.PayloadType, payload);
            PayloadPriority.Add(payload.PayloadType);
        }

        #endregion

        #region Properties

        /// <summary>
        /// "video", "audio", "application"; null when the section was not found.
        /// </summary>
        public string MediaType { get; private set; }
        public int Port { get; private set; }
        public string Protocol { get; private set; }
        public SortedDictionary<int, Payload> Payloads { get; } = new SortedDictionary<int, Payload>();
        /// <summary>
        /// Payload types in the order of the "m=" line, the preferred first.
        /// </summary>
        public List<int> PayloadPriority { get; } = new List<int>();
        public string Control { get; set; }
        public string ConnectionAddress { get; set; }
        public int Bitrate { get; set; }
        public Rational Framerate { get; set; } = new Rational();

        /// <summary>
        /// Returns the first payload type of the m= line. Failing that, it returns the lowest
        /// defined type, since Payloads is sorted, and otherwise 0.
        /// </summary>
        public int MainPayload
        {
            get
            {
                if (PayloadPriority.Count > 0)
                {
                    return PayloadPriority[0];
                }
                foreach (int key in Payloads.Keys)
                {
                    return key;
                }
                return 0;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The media type of the main payload: codec, RTP clock as timescale, and the codec
        /// configuration carried in the fmtp parameters.
        /// </summary>
        public MediaType ToMediaType()
        {
            var mt = new MediaType();
            mt.ContentType = MediaType == "audio" ? ContentType.Audio :
                             MediaType == "video" ? ContentType.Video : ContentType.Binary;
            mt.Bitrate = Bitrate;
            // A framerate from a=framerate is carried over, and for H.264 it takes precedence over
            // the SPS frame rate.
            if (!Framerate.IsNull())
            {
                mt.Framerate = Framerate.Clone();
            }

            Payload payload;
            // Without a main payload, the result carries only content type, bitrate and framerate.
            if (!Payloads.TryGetValue(MainPayload, out payload))
            {
                return mt;
            }
            // A missing clock rate falls back to 90000 ticks per second.
            int clockRate = payload.ClockRate > 0 ? payload.ClockRate : 90000;
            mt.Timescale = new Rational(1, clockRate);
            // Stored in upper case, so mpeg4-generic becomes MPEG4-GENERIC.
            mt.Metadata["RtpPacketizerType"] = payload.CodecName.ToUpperInvariant();

            string value;
            switch (payload.CodecName.ToUpperInvariant())
            {
                case "H264":
                    mt.CodecId = Codec.H264;
                    if (payload.CodecSpecific.TryGetValue("sprop-parameter-sets", out value))
                    {
                        string[] sets = value.Split(',');
                        // Both SPS and PPS are needed; any further sets are ignored.
                        if (sets.Length >= 2)
                        {
                            try
                            {
                                byte[] sps = Convert.FromBase64String(sets[0].Trim());
                                byte[] pps = Convert.FromBase64String(sets[1].Trim());
                                // Builds CodecPrivateData from the two sets, then parses it back
                                // for picture size, profile, aspect ratio and frame rate.
                                Codecs.H264.ConfigurationParser.GenerateCodecPrivateData(mt, sps, pps);
                                var parser = new Codecs.H264.ConfigurationParser();
                                if (parser.Parse(mt.CodecPrivateData) >= 0)
                                {
                                    mt.Width = parser.Width;
                                    mt.Height = parser.Height;
                                    mt.ProfileLevel = parser.ProfileLevel;
                                    mt.PixelAspectRatio = parser.AspectRatio;
                                    if (mt.Framerate.IsNull() && !parser.FrameRate.IsNull())
                                    {
                                        mt.Framerate = parser.FrameRate;
                                    }
                                }
                            }
                            catch (FormatException)
                            {
                                // Bad base64 leaves the media type without codec configuration
                                // rather than failing.
                                mt.CodecPrivateData = null;
                            }
                        }
                    }
                    break;
                case "H265":
                    mt.CodecId = Codec.H265;
                    break;
                case "MPEG4-GENERIC":
                case "MP4A-LATM":
                    // Both names share the AAC handling but map to different codec ids.
                    mt.CodecId = payload.CodecName.ToUpperInvariant() == "MP4A-LATM" ? Codec.AAC_LATM : Codec.AAC;
                    mt.SampleRate = clockRate;
                    // An rtpmap without a channel count is taken as mono.
                    mt.Channels = payload.Channels > 0 ? payload.Channels : 1;
                    if (payload.CodecSpecific.TryGetValue("config", out value))
                    {
                        try
                        {
                            // Unreadable hex is ignored, and CodecPrivateData stays unset.
                            mt.CodecPrivateData = Convert.FromHexString(value);
                        }
                        catch (FormatException)
                        {
                        }
                    }
                    break;
                case "PCMU":
                    mt.CodecId = Codec.G711U;
                    mt.SampleRate = clockRate;
                    mt.Channels = 1;
                    break;
                case "PCMA":
                    mt.CodecId = Codec.G711A;
                    mt.SampleRate = clockRate;
                    mt.Channels = 1;
                    break;
                case "JPEG":
                    mt.CodecId = Codec.MJPEG;
                    break;
                case "MP4V-ES":
                    mt.CodecId = Codec.MPEG4;
                    break;
            }
            return mt;
        }

        /// <summary>
        /// The media section as SDP text, each line ending in CRLF.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            // An unset Protocol is written as RTP/AVP, and the payload types follow in priority
            // order.
            sb.AppendFormat("m={0} {1} {2}", MediaType, Port, Protocol ?? "RTP/AVP");
            foreach (int pt in PayloadPriority)
            {
                sb.AppendFormat(" {0}", pt);
            }
            sb.Append("\r\n");
            if (!string.IsNullOrEmpty(ConnectionAddress))
            {
                // The address family is always written as IP4.
                sb.AppendFormat("c=IN IP4 {0}\r\n", ConnectionAddress);
            }
            if (Bitrate > 0)
            {
                // Integer division turns the value back into kbps, so 1500000 becomes AS:1500.
                sb.AppendFormat("b=AS:{0}\r\n", Bitrate / 1000);
            }
            // Payloads are written in ascending payload type, which may differ from the order on
            // the m= line.
            foreach (Payload payload in Payloads.Values)
            {
                sb.AppendFormat("a=rtpmap:{0} {1}/{2}{3}\r\n", payload.PayloadType, payload.CodecName, payload.ClockRate,
                    payload.Channels > 0 ? "/" + payload.Channels : "");
                if (payload.CodecSpecific.Count > 0)
                {
                    var pars = new List<string>();
                    foreach (var kvp in payload.CodecSpecific)
                    {
                        pars.Add(kvp.Key + "=" + kvp.Value);
                    }
                    // Parameters are joined with ';' and no spaces, e.g. a=fmtp:96
                    // packetization-mode=1;profile-level-id=42C01E.
                    sb.AppendFormat("a=fmtp:{0} {1}\r\n", payload.PayloadType, string.Join(";", pars));
                }
            }
            if (!Framerate.IsNull())
            {
                // Invariant culture keeps the decimal point, and at most three places are written,
                // so 30000/1001 prints 29.97.
                sb.AppendFormat(CultureInfo.InvariantCulture, "a=framerate:{0:0.###}\r\n", Framerate.ToDouble());
            }
            if (Control != null)
            {
                sb.AppendFormat("a=control:{0}\r\n", Control);
            }
            return sb.ToString();
        }

        private void parseMediaLine(string value)
        {
            // A value of video 0 RTP/AVP 96 97 gives media video, port 0, protocol RTP/AVP and
            // payload types 96 and 97.
            string[] parts = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A line with fewer than three fields leaves MediaType null, so the section counts as
            // not found.
            if (parts.Length < 3)
            {
                return;
            }
            MediaType = parts[0];
            int port;
            // A port pair such as 5004/2 keeps only 5004, and an unreadable port becomes 0.
            int.TryParse(parts[1].Split('/')[0], out port);
            Port = port;
            Protocol = parts[2];
            for (int i = 3; i < parts.Length; i++)
            {
                int pt;
                if (int.TryParse(parts[i], out pt))
                {
                    PayloadPriority.Add(pt);
                    // Adds a placeholder for every listed type. Static types come out complete,
                    // and later rtpmap lines fill in the others through getPayload.
                    Payloads[pt] = staticPayload(pt);
                }
            }
        }

        private void parseAttribute(string value)
        {
            int colon = value.IndexOf(':');
            string name = colon < 0 ? value : value.Substring(0, colon);
            // An attribute without a colon, such as a=recvonly, gets an empty argument and matches
            // no case.
            string arg = colon < 0 ? "" : value.Substring(colon + 1).Trim();

            switch (name)
            {
                case "control":
                    Control = arg;
                    break;
                case "framerate":
                    double fps;
                    if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out fps) && fps > 0)
                    {
                        // The parsed number is turned into a Rational by GetWellKnownFramerate.
                        Framerate = VAST.Common.MediaType.GetWellKnownFramerate(fps);
                    }
                    break;
                case "rtpmap":
                    {
                        // 96 H264/90000[/channels]
                        int space = arg.IndexOf(' ');
                        int pt;
                        if (space < 0 || !int.TryParse(arg.Substring(0, space), out pt))
                        {
                            break;
                        }
                        Payload payload = getPayload(pt);
                        // A value of 97 mpeg4-generic/48000/2 gives name mpeg4-generic, clock
                        // 48000 and 2 channels. Missing or unreadable parts keep the earlier
                        // values.
                        string[] enc = arg.Substring(space + 1).Trim().Split('/');
                        payload.CodecName = enc[0];
                        int n;
                        if (enc.Length > 1 && int.TryParse(enc[1], out n))
                        {
                            payload.ClockRate = n;
                        }
                        if (enc.Length > 2 && int.TryParse(enc[2], out n))
                        {
                            payload.Channels = n;
                        }
                    }
                    break;
                case "fmtp":
                    {
                        // 96 key=value; key=value
                        int space = arg.IndexOf(' ');
                        int pt;
                        if (space < 0 || !int.TryParse(arg.Substring(0, space), out pt))
                        {
                            break;
                        }
                        Payload payload = getPayload(pt);
                        // Each parameter splits at its first '=', so base64 padding in values such
                        // as sprop-parameter-sets survives. Pieces without a name are skipped.
                        foreach (string par in arg.Substring(space + 1).Split(';'))
                        {
                            int eq = par.IndexOf('=');
                            if (eq > 0)
                            {
                                payload.CodecSpecific[par.Substring(0, eq).Trim()] = par.Substring(eq + 1).Trim();
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates the payload on first mention. An rtpmap or fmtp for a type not on the m= line
        /// still gets an entry, but it stays outside PayloadPriority.
        /// </summary>
        private Payload getPayload(int pt)
        {
            Payload payload;
            if (!Payloads.TryGetValue(pt, out payload))
            {
                payload = new Payload() { PayloadType = pt };
                Payloads.Add(pt, payload);
            }
            return payload;
        }

        /// <summary>
        /// The static payload types of RFC 3551 that need no rtpmap.
        /// </summary>
        private static Payload staticPayload(int pt)
        {
            // An unknown type starts with no name and a 90000 clock until an rtpmap overrides
            // them.
            var payload = new Payload() { PayloadType = pt, CodecName = "", ClockRate = 90000 };
            switch (pt)
            {
                case 0: payload.CodecName = "PCMU"; payload.ClockRate = 8000; payload.Channels = 1; break;
                case 8: payload.CodecName = "PCMA"; payload.ClockRate = 8000; payload.Channels = 1; break;
                case 26: payload.CodecName = "JPEG"; break;
            }
            return payload;
        }

        private static string parseConnection(string value)
        {
            // IN IP4 224.2.36.42/127
            string[] parts = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return parts.Length >= 3 ? parts[2].Split('/')[0] : null;
        }

        #endregion
    }
}
