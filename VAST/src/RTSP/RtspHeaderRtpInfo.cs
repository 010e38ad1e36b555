using System;
using System.Collections.Generic;
using System.Text;

namespace VAST.RTSP {
    /// <summary>
    /// RTP-Info header.<br/>
    /// Header is used to initialize the internal variables of the client (for example, sequence
    /// number, timestamp) prior to start of playback.
    /// </summary>
    /// <example>
    /// RTP-Info: url=rtsp://192.0.2.130:554/live/cam1/track1;seq=2056934050;rtptime=716790226,
    /// url=...
    /// </example>
    internal class RtspHeaderRtpInfoList {
        public RtspHeaderRtpInfoList() {
            List = new List<RtspHeaderRtpInfo>();
        }

        /// <summary>
        /// Splits on commas into one item per track; empty pieces between consecutive commas are
        /// skipped, but the text after the last comma is always added, so a trailing comma yields
        /// an empty item with RtpTime -1.
        /// </summary>
        public RtspHeaderRtpInfoList(string data) {
            List = new List<RtspHeaderRtpInfo>();
            
            int i = 0, j = 0;
            while ((j=data.IndexOf(',', i)) >= 0) {
                if (j == i) {
                    i++;
                    continue; // blank seperator
                }
                List.Add(new RtspHeaderRtpInfo(data.Substring(i, j-i)));
                i = j + 1;                
            }
            List.Add(new RtspHeaderRtpInfo(data.Substring(i)));                
        }

        public List<RtspHeaderRtpInfo> List { get; set; }

        public override string ToString() {
            StringBuilder s = new StringBuilder();
            bool first = true;
            foreach (RtspHeaderRtpInfo ri in List) {
                // Items are joined with ", "; the parser accepts this form because TrimStart
                // removes the leading space of each item.
                if (first) first = false; else s.Append(", ");
                s.Append(ri.ToString());
            }            
            return s.ToString();
        }
    }

    /// <summary>
    /// One RTP info item.
    /// </summary>
    internal class RtspHeaderRtpInfo {
        public RtspHeaderRtpInfo() {
            RtpTime = -1; // indicates "not set"
        }

        /// <summary>
        /// Create RtpInfo item from header.
        /// </summary>
        /// <param name="data">Header data.</param>
        public RtspHeaderRtpInfo(string data) {
            RtpTime = -1; // indicates "not set"
            data = data.TrimStart();
            if (data.Length == 0) {
                return;
            }
            
            int i = 0, j;	
            // Loop ends when no further ';' is found, because i takes the negative IndexOf result;
            // an empty parameter from ";;" falls through the switch unmatched.
            while (i >= 0) {
                j = data.IndexOf(';', i); // find parameters seperated by ";"
                string param;
                if (j < 0) {
                    param = data.Substring(i);
                    i = j; // end of loop;
                } else {
                    param = data.Substring(i, j - i);
                    i = j + 1;
                }
                
                string sname = string.Empty;
                string sval = string.Empty;                
                int k = param.IndexOf('=');
                if (k < 0) {
                    sname = param; // no equal sign => no value
                } else {
                    sname = param.Substring(0, k);
                    sval = param.Substring(k + 1);
                }

                // Unknown parameter names are ignored, and a repeated name overwrites the earlier
                // value.
                switch (sname.ToLower()) { // lower case, so we don't care about case
                    case "url":
                        Uri = sval;
                        break;
                    case "seq":
                        // A missing or unparsable seq leaves Seq at its previous value, 0 unless
                        // set earlier in the same header.
                        if (!string.IsNullOrEmpty(sval)) {
                            try {
                                Seq = Int32.Parse(sval);  
                            } catch { 
                            }
                        }
                        break;
                    // Parsed as Int64 because RTP timestamps are unsigned 32-bit and can exceed
                    // Int32.MaxValue, for example 4000000000.
                    case "rtptime":
                        if (!string.IsNullOrEmpty(sval)) {
                            try {
                                // A negative or unparsable value keeps the -1 "not set" marker in
                                // effect for ToString.
                                RtpTime = Int64.Parse(sval);
                            } catch { 
                            }
                        }
                        break;                    
                }
            }
        }



        /// <summary>
        /// Absolute URL to a particular track of a presentation or a media stream.
        /// </summary>
        /// <example>
        /// rtsp://192.0.2.130/live/cam1/track1
        /// </example>
        public string Uri { get; set; }

        /// <summary>
        /// The RTP sequence number that the server will stamp on the first RTP packet following an
        /// explicit PLAY request. With Seq the client can handle overlapping audio and video tracks
        /// during playbacks (which have different sequence numbers because they are a separate streams).
        /// Seq is optional.
        /// </summary>
        public int Seq { get; set; }

        /// <summary>
        /// The RTP timestamp corresponding to the start time in the PLAY request.
        /// RtpTime is optional (default -1, when not set).
        /// </summary>
        public long RtpTime { get; set; }

        public override string ToString() {
            StringBuilder s = new StringBuilder();
            // seq is always written, even when absent from the parsed header, so formatting a
            // parsed item can add seq=0.
            s.AppendFormat("url={0};seq={1}", Uri, Seq);
            // Only rtptime is omitted when unset, which relies on the -1 default from the
            // constructors.
            if (RtpTime >= 0) {
                s.AppendFormat(";rtptime={0}", RtpTime);
            };
            return s.ToString();
        }
    }
}
