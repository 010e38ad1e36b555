using System;

namespace VAST.Common
{
	/// <summary>
	/// Chosen transport protocols for <see cref="MediaStreamingSession"/>.
	/// </summary>
	[Flags]
	public enum StreamingProtocol: uint {
	
		/// <summary>
		/// Empty/disabled flag denoting the absence of RTMP, RTSP, RTP, TS, and HLS.
		/// </summary>
		None		= 0,
	
		/// <summary>
		/// <para>
		/// Real-Time Messaging Protocol from Adobe Systems. It uses the same cryptographic principles as HTTPS, but
		/// creates a separate connection on top of TCP/IP.
		/// </para>
		/// RTMPS: RTMP over HTTPS,
		/// RTMPE: RTMP encrypted using Adobe's own security mechanism,
		/// RTMPTE: RTMPE over HTTPS.
		/// </summary>
		RTMP		= 1 << 0,
	
		/// <summary>
		/// Each protocol occupies one bit, so values combine with bitwise OR.
		/// </summary>
		RTSP		= 1 << 1,
	
		/// <summary>
		/// Payload-only RTP stream over UDP. Unlike RTSP over UDP, RTP onyl streaming does not support transmission
		/// control, payload selection or any other RTSP command. Currently no hardware features are used such as
		/// multicast, DiffServ congestion control or timestamps, nor are any DTLS protection features used
		/// (RTSPS is not possible with this option).
		/// </summary>
		RTP			= 1 << 2,
	
		/// <summary>
		/// <para>
		/// Streaming Transport Protocol (STP) with TS. No time-shift.
		/// </para>
		/// TS with RTMP, named vaststreaming Lite (TBD).
		/// </summary>
		TS			= 1 << 3,
	
		/// <summary>
		/// HTTP Live Streaming without time-shift, not to be confused with Vaststreaming.
		/// </summary>
		HLS			= 1 << 4,
	
		/// <summary>
		/// Dynamic Adaptive Streaming over HTTP (DASH). Uses ISOBMF, aka mp4 muxer as default.
		/// </summary>
		DASH		= 1 << 5,
	
		/// <summary>
		/// Web Real Time Communication.
		/// </summary>
		WebRTC		= 1 << 6,
	
		/// <summary>
		/// Motion JPEG over HTTP.
		/// </summary>
		HTTP_MJPEG = 1 << 7,
	
		/// <summary>
		/// Unlimited number of chosen protocols except vaststreaming. This is the selection
		/// of choice for most applications.
		/// </summary>
		All			= ~None,
	};
}
