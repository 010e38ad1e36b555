using System;
using System.Text;


namespace VAST.Common
{
	/// <summary>
	/// Extension methods for the <see cref="StreamingProtocol"/> enumeration.
	/// </summary>
	public static class StreamingProtocolExtension
	{
		/// <summary>
		/// Converts the <see cref="StreamingProtocol"/> enumeration to a string.
		/// </summary>
		/// <param name="self">`this` instance.</param>
		/// <returns>
		/// A string representation of the object.
		/// </returns>
		public static string Serialize(this StreamingProtocol self)
		{
			// All is checked before any flag test because All has every bit set and would
			// otherwise list every known name; None has no bits, so HasFlag(None) is true for
			// every value.
			if (self == StreamingProtocol.All)
			{
				return "all";
			}
			else if (self == StreamingProtocol.None)
			{
				return "none";
			}

			// Names are emitted in a fixed order, so RTSP|RTMP always yields "rtmp,rtsp". Bits
			// with no name here are dropped from the output.
			StringBuilder sb = new StringBuilder();

			if (self.HasFlag(StreamingProtocol.RTMP))
			{
				AppendProtocol(sb, "rtmp");
			}
			if (self.HasFlag(StreamingProtocol.RTSP))
			{
				AppendProtocol(sb, "rtsp");
			}
			if (self.HasFlag(StreamingProtocol.RTP))
			{
				AppendProtocol(sb, "rtp");
			}
			if (self.HasFlag(StreamingProtocol.TS))
			{
				AppendProtocol(sb, "ts");
			}
			if (self.HasFlag(StreamingProtocol.HLS))
			{
				AppendProtocol(sb, "hls");
			}
			if (self.HasFlag(StreamingProtocol.DASH))
			{
				AppendProtocol(sb, "dash");
			}
			if (self.HasFlag(StreamingProtocol.WebRTC))
			{
				// WebRTC is written as "rtc", which is the spelling Deserialize accepts.
				AppendProtocol(sb, "rtc");
			}
			if (self.HasFlag(StreamingProtocol.HTTP_MJPEG))
			{
				AppendProtocol(sb, "mjpeg");
			}

			// A value made only of unnamed bits yields an empty string, and Deserialize reads an
			// empty string back as All, not None.
			return sb.ToString();
		}

		/// <summary>
		/// Appends a protocol name, separating it from previous names by a comma.
		/// </summary>
		private static void AppendProtocol(StringBuilder sb, string name)
		{
			// The comma is only written once a name is already in the builder, so no leading or
			// trailing separator appears.
			if (sb.Length > 0)
			{
				sb.Append(',');
			}
			sb.Append(name);
		}

		/// <summary>
		/// Converts a string to the <see cref="StreamingProtocol"/> enumeration. You can use comma-
		/// delimited strings to pass in multiple streaming protocol values.
		/// </summary>
		/// <param name="proto">String representation of the <see cref="StreamingProtocol"/>
		/// (<c>rtmp</c>, <c>rtsp</c>, <c>hls</c>, etc.).</param>
		/// <returns>A <see cref="StreamingProtocol"/> enumeration value.</returns>
		public static StreamingProtocol Deserialize(string proto)
		{
			// Null and empty input both mean All, so an unset configuration value enables every
			// protocol.
			if (String.IsNullOrEmpty(proto) || proto.Equals("all", StringComparison.InvariantCultureIgnoreCase))
			{
				return StreamingProtocol.All;
			}
			else if (proto.Equals("none", StringComparison.InvariantCultureIgnoreCase))
			{
				return StreamingProtocol.None;
			}

			StreamingProtocol streamProto = StreamingProtocol.None;
			// Each comma-separated part is trimmed and lower-cased, so " RTMP , hls" parses the
			// same as "rtmp,hls".
			string[] protocolNames = proto.Split(',');

			foreach (string protocolName in protocolNames)
			{
				// Unrecognised names are skipped without error; "all" or "none" inside a list also
				// matches no case and adds nothing.
				switch (protocolName.Trim().ToLower())
				{
				case "rtmp":
				{
					streamProto |= StreamingProtocol.RTMP;
					break;
				}
				case "rtsp":
				{
					streamProto |= StreamingProtocol.RTSP;
					break;
				}
				case "rtp":
				{
					streamProto |= StreamingProtocol.RTP;
					break;
				}
				case "ts":
				{
					streamProto |= StreamingProtocol.TS;
					break;
				}
				case "hls":
				{
					streamProto |= StreamingProtocol.HLS;
					break;
				}
				case "dash":
				{
					streamProto |= StreamingProtocol.DASH;
					break;
				}
				case "rtc":
				{
					streamProto |= StreamingProtocol.WebRTC;
					break;
				}
				case "mjpeg":
				{
					streamProto |= StreamingProtocol.HTTP_MJPEG;
					break;
				}
				}
			}

			// Returns None when no part matched, for example for "foo,bar".
			return streamProto;
		}
	}
}
