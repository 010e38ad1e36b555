/*
 * Parses and formats two RTSP header values. RtspHeaderTransport splits a Transport value at
 * semicolons into a protocol/profile/lower-transport triple plus named parameters, and fills port
 * and channel lists. Its ToString writes these back as one spec in a fixed order. RtspHeaderRange
 * reads a Range value in npt, SMPTE or clock form into From and To bounds, holding units of the
 * internal media timescale, or UTC ticks for clock. Absent bounds become NptTimeNotSpecified and
 * "now" becomes NptTimeNow, and ToString converts the bounds back to text. Most malformed numbers
 * are caught inside the parsers and leave a default value instead of throwing.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using VAST.Common;

namespace VAST.RTSP
{
  // https://tools.ietf.org/html/rfc2326#section-12.39
  internal class RtspHeaderTransport
  {
    /// <summary>
    /// The defaults describe RTP/AVP/UDP multicast with empty port and channel lists. Both
    /// constructors create all four lists, so ToString can read Count without null checks.
    /// </summary>
    public RtspHeaderTransport()
    {
      this.TransportProtocol  = "RTP";
      this.Profile            = "AVP";
      this.LowerTransport     = "UDP";

      this.Cast               = RtspTransportCast.Multicast;
      this.ClientPorts        = new List<Int32>();
      this.ServerPorts        = new List<Int32>();
      this.Ports              = new List<Int32>();
      this.Interleaved        = new List<Int32>();
    }

    /// <summary>
    /// Parses one spec such as "RTP/AVP/TCP;unicast;interleaved=0-1". It starts from the same
    /// defaults and overwrites fields as parameters are found. Parsing stops silently at the first
    /// rejected value, such as a bad port, an empty ssrc, or a mode other than play or record.
    /// Parameters before that point stay set and those after it are ignored.
    /// </summary>
    public RtspHeaderTransport(String data)
    {
      this.TransportProtocol  = "RTP";
      this.Profile            = "AVP";
      this.LowerTransport     = "UDP";

      this.Cast               = RtspTransportCast.Multicast;
      this.ClientPorts        = new List<Int32>();
      this.ServerPorts        = new List<Int32>();
      this.Ports              = new List<Int32>();
      this.Interleaved        = new List<Int32>();

      // Parse
      data = data.TrimStart();
      // Empty or all-whitespace input keeps every default.
      if (data.Length == 0)
        return;

      String str = null;

      // Get transport protocol
      Int32 posEnd = data.IndexOf(';');

      // The first segment ends at the first ';', or runs to the end when there are no parameters.
      if (posEnd < 0)
        str = data;
      else
        str = data.Substring(0, posEnd);

      Int32 pos0 = str.IndexOf('/');

      // Without a slash the input is read no further: the defaults stay and no parameters are
      // parsed, even if some follow.
      if (pos0 < 0)
        return;

      TransportProtocol = str.Substring(0, pos0);
      pos0++;

      Int32 pos1 = str.IndexOf('/', pos0);

      // The two-part form "RTP/AVP" leaves LowerTransport at UDP; "RTP/AVP/TCP" sets it to TCP.
      if (pos1 < 0)
        Profile = str.Substring(pos0);
      else
      {
        Profile = str.Substring(pos0, pos1 - pos0);
        LowerTransport = str.Substring(pos1 + 1);
      }

      // pos starts on the first ';' itself, or at -1 when there are no parameters, which skips the
      // loop. The first pass therefore reads an empty key that matches no case and then moves past
      // that ';'. Each later pass reads one parameter.
      Int32 pos = posEnd;

      while (pos >= 0)
      {
        posEnd = data.IndexOf(';', pos);

        String sKey;

        // For the last parameter the key takes the rest of the string, and pos becomes -1 to end
        // the loop.
        if (posEnd < 0)
        {
          sKey = data.Substring(pos);
          pos = posEnd;
        }
        else
        {
          sKey = data.Substring(pos, posEnd - pos);
          pos = posEnd + 1;
        }

        String name  = String.Empty;
        String value = String.Empty;

        // A parameter without '=', such as "unicast", gets an empty value.
        pos0 = sKey.IndexOf('=');

        if (pos0 < 0)
          name = sKey;
        else
        {
          name = sKey.Substring(0, pos0);
          value = sKey.Substring(pos0 + 1);
        }

        Boolean bStatus;

        // Names are compared exactly, case-sensitively and without trimming. Unknown names, or
        // names with stray spaces such as " unicast", fall through without effect.
        switch (name)
        {
          case "unicast":
          {
            Cast = RtspTransportCast.Unicast;
            break;
          }

          case "multicast":
          {
            Cast = RtspTransportCast.Multicast;
            break;
          }

          // Accepts one port or an inclusive range and adds every port in it, so "5000-5001" adds
          // 5000 and 5001. Ports must lie in 1..65535 and a range must not run backwards,
          // otherwise parsing stops. A missing or non-numeric half parses as 0 and fails the
          // check, so "-5001" is rejected.
          case "client_port":
          {
            pos0 = value.IndexOf('-');

            bStatus = false;

            if (pos0 < 0)
            {
              Int32 port = 0;

              if (value.Length > 0)
              {
                try
                {
                  port = Int32.Parse(value);
                }
                catch
                {
                }
              }

              if (port > 0 && port <= UInt16.MaxValue)
              {
                ClientPorts.Add(port);

                bStatus = true;
              }
            }
            else
            {
              Int32 portFrom = 0;

              if (pos0 > 0)
              {
                try
                {
                  portFrom = Int32.Parse(value.Substring(0, pos0));
                }
                catch
                {
                }
              }

              Int32 portTo = 0;

              if (pos0 < value.Length - 1)
              {
                try
                {
                  portTo = Int32.Parse(value.Substring(pos0 + 1));
                }
                catch
                {
                }
              }

              // A reversed range such as "5001-5000" fails here, and so does any range whose end
              // exceeds 65535.
              if (portFrom > 0 && portTo >= portFrom && portTo <= UInt16.MaxValue)
              {
                for (Int32 port = portFrom; port <= portTo; port++)
                  ClientPorts.Add(port);

                bStatus = true;
              }
            }

            if (bStatus == false)
              return;

            break;
          }

          // Same rules as client_port, feeding ServerPorts.
          case "server_port":
          {
            pos0 = value.IndexOf('-');

            bStatus = false;

            if (pos0 < 0)
            {
              Int32 port = 0;

              if (value.Length > 0)
              {
                try
                {
                  port = Int32.Parse(value);
                }
                catch
                {
                }
              }

              if (port > 0 && port <= UInt16.MaxValue)
              {
                ServerPorts.Add(port);

                bStatus = true;
              }
            }
            else
            {
              Int32 portFrom = 0;

              if (pos0 > 0)
              {
                try
                {
                  portFrom = Int32.Parse(value.Substring(0, pos0));
                }
                catch
                {
                }
              }

              Int32 portTo = 0;

              if (pos0 < value.Length - 1)
              {
                try
                {
                  portTo = Int32.Parse(value.Substring(pos0 + 1));
                }
                catch
                {
                }
              }

              if (portFrom > 0 && portTo >= portFrom && portTo <= UInt16.MaxValue)
              {
                for (Int32 port = portFrom; port <= portTo; port++)
                  ServerPorts.Add(port);

                bStatus = true;
              }
            }

            if (bStatus == false)
              return;

            break;
          }

          // Same rules as client_port, feeding Ports.
          case "port":
          {
            pos0 = value.IndexOf('-');

            bStatus = false;

            if (pos0 < 0)
            {
              Int32 port = 0;

              if (value.Length > 0)
              {
                try
                {
                  port = Int32.Parse(value);
                }
                catch
                {
                }
              }

              if (port > 0 && port <= UInt16.MaxValue)
              {
                Ports.Add(port);

                bStatus = true;
              }
            }
            else
            {
              Int32 portFrom = 0;

              if (pos0 > 0)
              {
                try
                {
                  portFrom = Int32.Parse(value.Substring(0, pos0));
                }
                catch
                {
                }
              }

              Int32 portTo = 0;

              if (pos0 < value.Length - 1)
              {
                try
                {
                  portTo = Int32.Parse(value.Substring(pos0 + 1));
                }
                catch
                {
                }
              }

              if (portFrom > 0 && portTo >= portFrom && portTo <= UInt16.MaxValue)
              {
                for (Int32 port = portFrom; port <= portTo; port++)
                  Ports.Add(port);

                bStatus = true;
              }
            }

            if (bStatus == false)
              return;

            break;
          }

          // The SSRC is kept as the text given, without numeric parsing. An empty value stops
          // parsing.
          case "ssrc":
          {
            if (String.IsNullOrEmpty(value))
              return;

            Ssrc = value;
            break;
          }

          // Strips one optional double quote at each end and lowercases the rest, so "\"PLAY\""
          // becomes play. A value of exactly two quotes leaves length 0 and stops parsing.
          case "mode":
          {
            if (String.IsNullOrEmpty(value))
              return;

            Int32 offset = 0;
            Int32 length = value.Length;

            if (value[0] == '\"')
            {
              offset++;
              length--;
            }

            if (value[value.Length - 1] == '\"')
              length--;

            if (length == 0)
              return;

            // If not specified, the default is PLAY
            Mode = value.Substring(offset, length).ToLower();

            // Only play & record modes are available
            if (Mode != "play" && Mode != "record")
              return;
            break;
          }

          // Channels follow different rules from ports. A single value is added without a range
          // check, and an unparsable one is added as 0. A range must satisfy 0 <= from <= to <=
          // 255, so "0-1" adds channels 0 and 1.
          case "interleaved":
          {
            pos0 = value.IndexOf('-');

            bStatus = false;

            if (pos0 < 0)
            {
              Int32 portC = 0;

              if (value.Length > 0)
              {
                try
                {
                  portC = Int32.Parse(value);
                }
                catch
                {
                }
              }

              this.Interleaved.Add(portC);

              bStatus = true;
            }
            else
            {
              Int32 portCFrom = 0;

              if (pos0 > 0)
              {
                try
                {
                  portCFrom = Int32.Parse(value.Substring(0, pos0));
                }
                catch
                {
                }
              }

              Int32 portCTo = 0;

              if (pos0 < value.Length - 1)
              {
                try
                {
                  portCTo = Int32.Parse(value.Substring(pos0 + 1));
                }
                catch
                {
                }
              }

              if (portCFrom >= 0 && portCTo >= portCFrom && portCTo <= Byte.MaxValue)
              {
                for (Int32 portC = portCFrom; portC <= portCTo; portC++)
                  Interleaved.Add(portC);

                bStatus = true;
              }
            }

            if (bStatus == false)
              return;
          
            break;
          }

          // The flag is set even when no address follows, so ToString can write a bare
          // ";destination".
          case "destination":
          {
            Destination = true;
            DestinationAddress = value;
            break;
          }

          // The value may be empty; ToString then omits the source parameter.
          case "source":
          {
            SourceAddress = value;
            break;
          }

          case "append":
          {
            Append = true;
            break;
          }

          // An empty value stops parsing. A non-numeric value is ignored and leaves Ttl at 0,
          // which ToString treats as absent.
          case "ttl":
          {
            if (String.IsNullOrEmpty(value))
              return;

            try
            {
              Ttl = Int32.Parse(value);
            }
            catch
            {
            }
            break;
          }

          // Same handling as ttl.
          case "layers":
          {
            if (String.IsNullOrEmpty(value))
              return;

            try
            {
              Layers = Int32.Parse(value);
            }
            catch
            {
            }
            break;
          }
        }
      }
		}

		public String TransportProtocol
		{
			get;
			set;
		}

		/// <summary>
		/// Profile name
		/// </summary>
		public String Profile
		{
			get;
			set;
		}

		/// <summary>
		/// Lower transport protocol
		/// </summary>
		public String LowerTransport
		{
			get;
			set;
		}

		/// <summary>
		/// Transport cast
		/// </summary>
		public RtspTransportCast Cast
		{
			get;
			set;
		}

		/// <summary>
		/// Client receive port
		/// </summary>
		public List<Int32> ClientPorts
		{
			get;
			set;
		}

		/// <summary>
		/// Server receive port
		/// </summary>
		public List<Int32> ServerPorts
		{
			get;
			set;
		}

		/// <summary>
		/// Client or server port
		/// </summary>
		public List<Int32> Ports
		{
			get;
			set;
		}

		/// <summary>
		/// Synchronization source
		/// </summary>
		public String Ssrc
		{
			get;
			set;
		}

		/// <summary>
		/// Transport mode
		/// </summary>
		public String Mode
		{
			get;
			set;
		}

		/// <summary>
		/// Destination address is written into the request
		/// </summary>
		public Boolean Destination
		{
			get;
			set;
		}

		/// <summary>
		/// Destination address
		/// </summary>
		public String DestinationAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Source address
		/// </summary>
		public String SourceAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Interleaved RTP/RTCP channel number
		/// </summary>
		public List<Int32> Interleaved
		{
			get;
			set;
		}

		/// <summary>
		/// Append the media to the contents of RECORD request URL
		/// </summary>
		public Boolean Append
		{
			get;
			set;
		}

		/// <summary>
		/// Time to live multicast
		/// </summary>
		public Int32 Ttl
		{
			get;
			set;
		}

		/// <summary>
		/// Layers
		/// </summary>
		public Int32 Layers
		{
			get;
			set;
		}

		/// <summary>
		/// Writes parameters in a fixed order, not the parsed order, and drops those at default
		/// values: zero Ttl or Layers, empty strings or empty lists. A list of two or more entries
		/// is written as first-last. This matches the contiguous ascending lists the parser builds,
		/// so "client_port=5000-5001" round-trips unchanged.
		/// </summary>
		public override String ToString()
		{
			StringBuilder str = new StringBuilder();

			str.AppendFormat(this.TransportProtocol + "/" + this.Profile);

			if (!String.IsNullOrEmpty(this.LowerTransport))
			{
				str.AppendFormat("/" + this.LowerTransport);
			}

			// Any other Cast value writes no cast parameter.
			switch (this.Cast)
			{
				case RtspTransportCast.Unicast:
					str.Append(";unicast");
					break;
				case RtspTransportCast.Multicast:
					str.Append(";multicast");
					break;
			}

			if (this.Destination)
			{
				str.Append(";destination");
				if (!String.IsNullOrEmpty(this.DestinationAddress))
				{
					str.AppendFormat("=" + this.DestinationAddress);
				}
			}

			if (!String.IsNullOrEmpty(this.SourceAddress))
			{
				str.AppendFormat(";source=" + this.SourceAddress);
			}

			// One channel prints alone. Two or more print as a range from the first to the last
			// entry.
			if (this.Interleaved.Count == 1)
			{
				str.AppendFormat(";interleaved={0}", this.Interleaved[0]);
			}
			else if (this.Interleaved.Count > 1)
			{
				str.AppendFormat(";interleaved={0}-{1}", this.Interleaved[0],
					this.Interleaved[this.Interleaved.Count - 1]);
			}

			if (this.Append)
			{
				str.Append(";append");
			}

			if (this.Ttl > 0)
			{
				str.AppendFormat(";ttl={0}", this.Ttl);
			}

			if (this.Layers > 0)
			{
				str.AppendFormat(";layers={0}", this.Layers);
			}

			if (this.Ports.Count == 1)
			{
				str.AppendFormat(";port={0}", this.Ports[0]);
			}
			else if (this.Ports.Count > 1)
			{
				str.AppendFormat(";port={0}-{1}", this.Ports[0],
					this.Ports[this.Ports.Count - 1]);
			}

			if (this.ClientPorts.Count == 1)
			{
				str.AppendFormat(";client_port={0}", this.ClientPorts[0]);
			}
			else if (this.ClientPorts.Count > 1)
			{
				str.AppendFormat(";client_port={0}-{1}", this.ClientPorts[0],
					this.ClientPorts[this.ClientPorts.Count - 1]);
			}

			if (this.ServerPorts.Count == 1)
			{
				str.AppendFormat(";server_port={0}", this.ServerPorts[0]);
			}
			else if (this.ServerPorts.Count > 1)
			{
				str.AppendFormat(";server_port={0}-{1}", this.ServerPorts[0],
					this.ServerPorts[this.ServerPorts.Count - 1]);
			}

			if (!String.IsNullOrEmpty(this.Ssrc))
			{
				str.AppendFormat(";ssrc=" + this.Ssrc);
			}

			if (!String.IsNullOrEmpty(this.Mode))
			{
				// The parser stores Mode in lowercase and this writes it uppercase in quotes, so
				// play becomes mode="PLAY".
				str.AppendFormat(";mode=\"" + this.Mode.ToUpper() + "\"");
			}

			return str.ToString();
		}
	}

  internal class RtspHeaderRange
  {
    public enum RangeType
    {
      Npt         = 0,
      Smpte       = 1,
      Smpte30Drop = 2,
      Smpte25     = 3,
      Absolute    = 4
    }

    /// <summary>
    /// The defaults form an open range that prints as "npt=-" with speed 1.0, and IsNull returns
    /// true for it.
    /// </summary>
    public RtspHeaderRange()
    {
      // This performs technically best because it provides fixed-point math with sufficient precision
      this.Type           = RangeType.Npt;
    
      // Implicitly current position
      this.From           = RtspGlobal.NptTimeNotSpecified;

      // Till the end
      this.To             = RtspGlobal.NptTimeNotSpecified;

      // Normal playback
      this.Speed          = 1.0;
    }

    // parse RTSP Header
    public RtspHeaderRange(String sData)
    {
      // This performs technically best because it provides fixed-point math with sufficient precision
      this.Type           = RangeType.Npt;

      // Implicitly current position
      this.From           = RtspGlobal.NptTimeNotSpecified;

      // Till the end
      this.To             = RtspGlobal.NptTimeNotSpecified;

      // Normal playback
      this.Speed          = 1.0;

      // parse only overwrites what it recognises, so an unknown or malformed value keeps the
      // defaults above.
      parse(sData);
    }

    public RangeType Type
    {
      get;
      set;
    }

    /// <summary>
    /// Holds timescale units for npt and SMPTE, UTC ticks for clock, or one of the two negative
    /// sentinels. To uses the same units.
    /// </summary>
    public Int64 From
    {
      get;
      set;
    }

    public Int64 To
    {
      get;
      set;
    }

    /// <summary>
    /// UTC ticks from an optional suffix after ';'. It stays 0 when there is no suffix or the
    /// suffix does not parse, and ToString does not write it.
    /// </summary>
    public Int64 StartTime
    {
			get;
			set;
		}

    public Int64 TimerStarted
    {
      get;
      set;
    }

    /// <summary>
    /// Not read from or written to header text here; only Clone carries it over.
    /// </summary>
    public Double Speed
    {
      get;
      set;
    }

    /// <summary>
    /// True only when both bounds are absent. A range with a "now" bound is not null.
    /// </summary>
    public Boolean IsNull()
    {
      return From == RtspGlobal.NptTimeNotSpecified && To == RtspGlobal.NptTimeNotSpecified;
    }

    /// <summary>
    /// Writes the type prefix, the From bound, a dash and the To bound, leaving a side empty when
    /// it is NptTimeNotSpecified. StartTime and Speed are not written.
    /// </summary>
    public override string ToString()
    {
      StringBuilder str = new StringBuilder();

      switch (this.Type)
      {
        case RangeType.Npt:
        {
          str.Append("npt=");

          if (this.From != RtspGlobal.NptTimeNotSpecified)
          {
            if (this.From == RtspGlobal.NptTimeNow)
              str.Append("now");
            else
            {
              // Converts from timescale units to whole seconds plus a remainder. The remainder is
              // scaled to microseconds and printed after the dot as six digits.
              Int64 seconds = (this.From * MediaType.InternalTimescale.Num) / MediaType.InternalTimescale.Den;
              str.Append(seconds);

              Int64 microseconds = ((this.From * MediaType.InternalTimescale.Num) % MediaType.InternalTimescale.Den) * 1000000 / MediaType.InternalTimescale.Den;

              // The fraction is omitted when it is zero or under one microsecond, since integer
              // division truncates it to 0.
              if (microseconds > 0)
                str.AppendFormat(".{0:D6}", microseconds);
            }
          }

          str.Append("-");

          if (this.To != RtspGlobal.NptTimeNotSpecified)
          {
            if (this.To == RtspGlobal.NptTimeNow)
              str.Append("now");
            else
            {
              Int64 seconds = (this.To * MediaType.InternalTimescale.Num) / MediaType.InternalTimescale.Den;
              str.Append(seconds);

              Int64 microseconds = ((this.To * MediaType.InternalTimescale.Num) % MediaType.InternalTimescale.Den) * 1000000 / MediaType.InternalTimescale.Den;

              if (microseconds > 0)
                str.AppendFormat(".{0:D6}", microseconds);
            }
          }

          break;
        }

        case RangeType.Smpte:
        {
          str.Append("smpte=");

          // Each SMPTE variant formats its bounds with time2SmpteTime, which uses that variant's
          // frame rate.
          if (this.From != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.From));

          str.Append("-");

          if (this.To != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.To));

          break;
        }

        case RangeType.Smpte30Drop:
        {
          str.Append("smpte-30-drop=");

          if (this.From != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.From));

          str.Append("-");

          if (this.To != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.To));

          break;
        }

        case RangeType.Smpte25:
        {
          str.Append("smpte-25=");

          if (this.From != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.From));

          str.Append("-");

          if (this.To != RtspGlobal.NptTimeNotSpecified)
            str.Append(time2SmpteTime(this.Type, this.To));

          break;
        }

        case RangeType.Absolute:
        {
          str.Append("clock=");

          // Clock bounds are ticks and print as whole-second UTC stamps.
          if (this.From != RtspGlobal.NptTimeNotSpecified)
            str.Append(unixTime2UtcTime(this.From));

          str.Append("-");

          if (this.To != RtspGlobal.NptTimeNotSpecified)
            str.Append(unixTime2UtcTime(this.To));

          break;
        }
      }

      return str.ToString();
    }

    /// <summary>
    /// Copies all six properties into a new default instance. Every property is a value type, so
    /// the copy shares nothing with the original.
    /// </summary>
    public RtspHeaderRange Clone()
    {
      RtspHeaderRange range = new RtspHeaderRange();

      range.Type        = Type;
      range.From        = From;
      range.To          = To;
      range.StartTime   = StartTime;
      range.TimerStarted= TimerStarted;
      range.Speed       = Speed;

      return range;
    }

		/// <summary>
		/// First splits off everything after the first ';' as StartTime, then reads "type=from-to".
		/// Only the first '-' splits the bounds, so "npt=10-" sets From to 10 s and leaves To
		/// unspecified. A value with no dash sets Type but leaves both bounds unspecified. An
		/// unknown type leaves everything at the defaults.
		/// </summary>
		private void parse(String data)
		{
			String str = data;

			Int32 spos = str.IndexOf(';');

			if (spos >= 0)
			{
				// The "time=" prefix is optional; the text after ';' is read as a clock stamp
				// either way.
				String sStartTime = str.Substring(spos + 1).Trim();
				if (sStartTime.StartsWith("time="))
					sStartTime = sStartTime.Substring(5);
				this.StartTime    = utcTime2UnixTime(sStartTime);
				str               = str.Substring(0, spos);
			}

			Int32 pos = str.IndexOf('=');

			if (pos >= 0)
			{
				String sType = str.Substring(0, pos);
				String time  = str.Substring(pos + 1);

				// Npt is already the default Type, so only the bounds are set here.
				if (sType == "npt")
				{
					pos = time.IndexOf('-');

					if (pos >= 0)
					{
						String sFrom = time.Substring(0, pos);
						From         = parseNptTime(sFrom);

						String sTo = time.Substring(pos + 1);
						To         = parseNptTime(sTo);
					}
				}
				else if (sType == "smpte")
				{
					this.Type = RangeType.Smpte;

					pos = time.IndexOf('-');

					if (pos >= 0)
					{
						String sFrom = time.Substring(0, pos);
						From         = parseSmpteTime(this.Type, sFrom);

						String sTo = time.Substring(pos + 1);
						To         = parseSmpteTime(this.Type, sTo);
					}
				}
				else if (sType == "smpte-30-drop")
				{
					this.Type = RangeType.Smpte30Drop;

					pos = time.IndexOf('-');

					if (pos >= 0)
					{
						String sFrom = time.Substring(0, pos);
						From         = parseSmpteTime(this.Type, sFrom);

						String sTo = time.Substring(pos + 1);
						To         = parseSmpteTime(this.Type, sTo);
					}
				}
				else if (sType == "smpte-25")
				{
					this.Type = RangeType.Smpte25;

					pos = time.IndexOf('-');

					if (pos >= 0)
					{
						String sFrom = time.Substring(0, pos);
						From         = parseSmpteTime(this.Type, sFrom);

						String sTo = time.Substring(pos + 1);
						To         = parseSmpteTime(this.Type, sTo);
					}
				}
				else if (sType == "clock")
				{
					this.Type = RangeType.Absolute;

					pos = time.IndexOf('-');

					if (pos >= 0)
					{
						String sFrom = time.Substring(0, pos);
						From         = utcTime2UnixTime(sFrom);

						String sTo = time.Substring(pos + 1);
						To         = utcTime2UnixTime(sTo);
					}
				}
			}
		}

		/// <summary>
		/// Expects "YYYYMMDDTHHMMSS[.f]Z". Any parse failure yields 0. The result is UTC ticks, as
		/// unixTime2UtcTime and the session's clock checks read them.
		/// </summary>
		private Int64 utcTime2UnixTime(String time)
		{
			Int64 localTime = 0;

			try
			{
				Int32 pos      = time.IndexOf('Z');

				// Reads fixed offsets: the date at 0..7, one separator character at 8, then hours
				// at 9, minutes at 11 and seconds at 13. Milliseconds come from the fraction
				// between index 15 and 'Z', so ".25" gives 250. Without a 'Z' the fraction is 0.
				DateTime dt    = new DateTime(Int32.Parse(time.Substring(0, 4)), Int32.Parse(time.Substring(4, 2)),
				                              Int32.Parse(time.Substring(6, 2)), Int32.Parse(time.Substring(9, 2)),
				                              Int32.Parse(time.Substring(11, 2)), Int32.Parse(time.Substring(13, 2)),
				                              (pos > 15 && time[15] == '.' ) ? (Int32) (Double.Parse(time.Substring(15, pos - 15), CultureInfo.InvariantCulture) * 1000) : 0,
				                              DateTimeKind.Utc);

				// DateTime ticks are 100-nanosecond units, the form unixTime2UtcTime turns back
				// into a DateTime.
				localTime = dt.Ticks;
			}
			catch
			{
			}

			return localTime;
		}

		/// <summary>
		/// Reverses utcTime2UnixTime at whole-second precision, so a stamp parsed with ".25" prints
		/// without it.
		/// </summary>
		private String unixTime2UtcTime(Int64 localTime)
		{
			DateTime dt = new DateTime(localTime, DateTimeKind.Utc);
			return String.Format("{0:yyyyMMddTHHmmssZ}", dt);
		}

		/// <summary>
		/// Accepts "now", plain seconds such as "12.5", or hours:minutes:seconds such as
		/// "1:02:03.5", which sums to 3723.5 s. Seconds are then multiplied by Den/Num to get
		/// timescale units. Anything else yields NptTimeNotSpecified, including a value with only
		/// one colon such as "2:03".
		/// </summary>
		private Int64 parseNptTime(String time)
		{
			if (String.IsNullOrEmpty(time))
        return RtspGlobal.NptTimeNotSpecified;

      if (time == "now")
        return RtspGlobal.NptTimeNow;

			Int64 result = RtspGlobal.NptTimeNotSpecified;

			// 10:12:33.4
			Int32 pos0 = time.IndexOf(':');

			if (pos0 >= 0)
			{
				Int32 pos1 = time.IndexOf(':', pos0 + 1);

				if (pos1 >= 0)
				{
					try
					{
						Int64 hours     = Int32.Parse(time.Substring(0, pos0));
						Int64 minutes   = Int32.Parse(time.Substring(pos0 + 1, pos1 - pos0 - 1));
						Double seconds  = Double.Parse(time.Substring(pos1 + 1), CultureInfo.InvariantCulture);

						result          = (Int64) ((Double) (hours * 3600 + minutes * 60 + seconds) * MediaType.InternalTimescale.Den / MediaType.InternalTimescale.Num);
					}
					catch
					{}
				}
			}
			else
			{
				try
				{
					Double time2 = Double.Parse(time, CultureInfo.InvariantCulture);
					// The cast truncates toward zero, so a sub-unit fraction of a second is
					// dropped.
					result      = (Int64) (time2 * MediaType.InternalTimescale.Den / MediaType.InternalTimescale.Num);
				}
				catch {}
			}

      return result;
		}

		/// <summary>
		/// Reads hours:minutes:seconds with an optional fourth frames field, which may carry a
		/// fraction, and builds a total frame count. That count is converted to timescale units as
		/// frames * tot / fps seconds. For plain SMPTE, "00:00:01:15" gives 30 + 15 = 45 frames,
		/// which is 1.5 s. Fewer than two colons, or a non-numeric field, yield
		/// NptTimeNotSpecified.
		/// </summary>
		private Int64 parseSmpteTime(RangeType rangeType, String time)
		{
			if (String.IsNullOrEmpty(time))
        return RtspGlobal.NptTimeNotSpecified;

			Int64 result = RtspGlobal.NptTimeNotSpecified;

			Int32 pos0   = time.IndexOf(':');

			if (pos0 < 0)
        return RtspGlobal.NptTimeNotSpecified;

			Int32 pos1   = time.IndexOf(':', pos0 + 1);

			if (pos1 < 0)
        return RtspGlobal.NptTimeNotSpecified;

			Int32 pos2   = time.IndexOf(':', pos1 + 1);

			try
			{
				Int64 hours        = Int32.Parse(time.Substring(0, pos0));
				Int64 minutes      = Int32.Parse(time.Substring(pos0 + 1, pos1 - pos0 - 1));
				Int64 seconds      = 0;
				Double frames      = 0;

				if (pos2 < 0)
					seconds          = Int32.Parse(time.Substring(pos1 + 1));
				else
				{
					seconds          = Int32.Parse(time.Substring(pos1 + 1, pos2 - pos1 - 1));
					frames           = Double.Parse(time.Substring(pos2 + 1), CultureInfo.InvariantCulture);
				}

        // tot and fps default to 1 and 30, the plain SMPTE rate; the other two cases override
        // them.
        Int64 tot                = 1;
        Int64 fps                = 30;

				switch (rangeType)
				{
					case RangeType.Smpte:
					{
            frames                += (hours * 3600 + minutes * 60 + seconds) * 30;
						break;
					}
					case RangeType.Smpte30Drop:
					{
						Int64 ominutes        = hours * 60 + minutes;
						// Drop-frame numbering skips two frame numbers each minute except every
						// tenth minute. For "00:10:00:00", ominutes is 10 and (10 - 1) * 2 = 18
						// numbers are discarded, giving 18000 - 18 = 17982 frames. At 30000/1001
						// fps that is about 599.9994 s.
						Int64 discardedFrames = (ominutes - ominutes / 10) * 2;
						frames               += ((Double) ominutes * 60 + (Double) seconds) * 30 - discardedFrames;

            tot                   = 1001;
            fps                   = 30 * 1000;
						break;
					}
					case RangeType.Smpte25:
					{
            frames                += (hours * 3600 + minutes * 60 + seconds) * 25;

            tot                   = 1;
            fps                   = 25;
						break;
					}
				}

				// frames * tot / fps gives seconds, and multiplying by Den/Num turns seconds into
				// timescale units.
				result               = (Int64) (frames * tot * MediaType.InternalTimescale.Den / fps / MediaType.InternalTimescale.Num);
			}
			catch {}

			return result;
		}

    /// <summary>
    /// Peels off whole hours, then minutes, then seconds in timescale units. The sub-second
    /// remainder becomes a frame count at 30, 30000/1001 or 25 fps, depending on rangeType.
    /// </summary>
    private String time2SmpteTime(RangeType rangeType, Int64 time)
    {
      Int64 hours     = (time * MediaType.InternalTimescale.Num) / 3600 / MediaType.InternalTimescale.Den;
      time           -= ((Int64) hours * 3600) * (Int64) MediaType.InternalTimescale.Den / MediaType.InternalTimescale.Num;
      Int64 minutes   = (time * MediaType.InternalTimescale.Num) / 60 / MediaType.InternalTimescale.Den;
      time           -= ((Int64) minutes * 60) * (Int64) MediaType.InternalTimescale.Den / MediaType.InternalTimescale.Num;
      Int64 seconds   = (time * MediaType.InternalTimescale.Num) / MediaType.InternalTimescale.Den;
      Int64 remain    = (time * MediaType.InternalTimescale.Num) % MediaType.InternalTimescale.Den;

      Double numFrames= 0;

      switch (rangeType)
      {
				case RangeType.Smpte:
				{
					numFrames = ((Int64) remain * 30.0 * MediaType.InternalTimescale.Num) / MediaType.InternalTimescale.Den;
					break;
				}
				case RangeType.Smpte30Drop:
				{
					numFrames = ((Int64) remain * 30 * 1000.0 * MediaType.InternalTimescale.Num) / 1001 / MediaType.InternalTimescale.Den;
					break;
				}
				case RangeType.Smpte25:
				{
					numFrames = ((Int64) remain * 25.0 * MediaType.InternalTimescale.Num) / MediaType.InternalTimescale.Den;
					break;
				}
			}

			StringBuilder sTime = new StringBuilder();

			sTime.AppendFormat("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);

			// Frames print only when at least 0.01, and hundredths print only when the fraction is
			// at least 0.01. So 15.5 frames print as ":15.50" and a zero remainder gives just
			// "hh:mm:ss".
			if (numFrames >= 0.01)
			{
				sTime.AppendFormat(":{0:D2}", (Int32) numFrames);

				if (numFrames - (Int32) numFrames >= 0.01)
					sTime.AppendFormat(".{0:D2}", (Int32) ((numFrames - (Int32) numFrames) * 100));
			}

      return sTime.ToString();
    }

  }
}
