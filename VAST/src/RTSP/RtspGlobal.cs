/*
 * Holds the process-wide RTSP settings: protocol limits, default ports and timeouts, message
 * delimiters, the lists of supported methods and transports, and a few mutable static switches.
 * The static constructor runs once before first use. It logs a library name built from the
 * assembly version and assigns the defaults that are properties rather than constants.
 * ReserveRtpPorts is the only method and picks a random even base port for RTP traffic.
 */
using System;
using System.Collections.Generic;
using VAST.Common;

namespace VAST.RTSP
{
  public static class RtspGlobal
  {
    /// <summary>
    /// RTP sequence numbers are 16 bits and timestamps 32 bits, so these are their wrap moduli:
    /// 2^16 = 65536 and 2^32 = 4294967296. Both are long so that the second one fits.
    /// </summary>
    internal const long       RtpMaxSequenceNo          = 65536;
    internal const long       RtpMaxTimestamp           = 4294967296;

    internal const ushort     DefaultTcpPort            = 554;
    internal const ushort     DefaultTlsPort            = 1554;

    internal const Int32      DefaultSessionTimeout     = 60;
    internal const Int32      DefaultConnectionTimeout  = 5;

		/// <summary>
		/// Negative sentinels stored in RtspHeaderRange.From and To. -1 means the bound was absent
		/// and prints as nothing beside the dash; -2 means the bound was the word "now".
		/// </summary>
		internal const Int32      NptTimeNotSpecified       = -1;
		internal const Int32      NptTimeNow                = -2;

    internal const Int32      RtpTransportStartPort     = 20000;

    internal const Int32      MaxRtpReorderingQueueSize = 10;

    internal const Int32      DefaultUdpPacketSize      = 1380;

    #region Misc

    internal const String     LibraryNameIdentification = "TordeNex RTSP";

    internal const Byte       InternalExtensionMagicByte= 86;

    internal const String     RTSP_VERSION              = "RTSP/1.0";
    internal const String     CRLF                      = "\r\n";
    internal const String     LF                        = "\n";
    internal const String     CR_LF_CR_LF               = "\r\n\r\n";
    internal const Char       CR_CHAR                   = '\r';
    internal const Char       LF_CHAR                   = '\n';
    internal const Char       SPACE                     = ' ';
    internal const Char       COLON                     = ':';
    internal const Char       COMMA                     = ',';
    internal const Char       SEMICOLON                 = ';';
    internal const Char       EQUAL                     = '=';
    // Interleaved RTP/RTCP block: '$', channel, 16-bit length, then the packet.
    internal const Char       INTERLEAVED_CHAR          = '$';
    /// <summary>
    /// One byte '$', one channel byte and a two-byte length make the 4-byte prefix. The one-byte
    /// channel is why interleaved channel ranges in the Transport header are capped at 255.
    /// </summary>
    internal const Int32      INTERLEAVED_HEADER_SIZE   = 4;

    #endregion

    // SUPPORTED
    internal static readonly String[] SupportedServerMethods    = { "OPTIONS",
                                                                   "DESCRIBE",
                                                                   "SETUP",
                                                                   "PLAY",
                                                                   "PAUSE",
                                                                   "TEARDOWN",
                                                                   "ANNOUNCE",
																																	 "RECORD",
                                                                   "GET_PARAMETER",
                                                                   "SET_PARAMETER" };

    internal static readonly String[] SupportedClientMethods    = { "OPTIONS",
                                                                   "ANNOUNCE",
                                                                   "REDIRECT",
                                                                   "GET_PARAMETER",
                                                                   "SET_PARAMETER" };

    internal static readonly String[] SupportedTransports       = { "UDP", "TCP" };
		internal static readonly RtspTransportCast[] SupportedTransportCasts
																= { RtspTransportCast.Unicast };
		internal static readonly Boolean SupportedInterleavedTransport
																= true;
		internal static readonly Boolean EnableRtpHeaderExtensions          
                                                                = false;

    // RTP packet buffer size. 1380 is safe with IPv4 over PPPoE connections.
    // 1452 is the safe value when IPv6 transport is used.
    // 1472 is safe limit for IPv4 over Ethernet to avoid IP fragmentation.
    // 1460 is ok for RfC2460 compliant network (IPv6).
    // 8192 & 16384 is required on local connections for stability reason at 25fps & 50fps
    internal static Int32     UdpPacketSize                   {get; set;}

    /// <summary>
    /// Assigned once in the static constructor and sent as the User-Agent of client ping requests.
    /// </summary>
    internal static String    LibraryName                     {get; private set;}

    internal static Dictionary<String, String> 
                              SupportedMediaTypes             {get; private set;}

		public static Boolean     EnableMessageLogging            {get; set;} = true;

		public static VAST.RTP.RtpTransportType ForceRtpTransport                 {get; set;}

    private static Object staticLock = new Object();

    static RtspGlobal()
    {
			var version = VAST.Platform.Resolver.Current.GetAssemblyVersion(typeof(RtspGlobal));

      LibraryName = String.Format("TordeNex RTSP Library {0}.{1}.{2}", version[0], version[1], version[2]);
      Log.InfoFormat("{0} loaded", LibraryName);

      // Maps a media type to its subtype; the single entry stands for application/sdp.
      SupportedMediaTypes= new Dictionary<String, String>  { { "application", "sdp" } };

      ForceRtpTransport  = VAST.RTP.RtpTransportType.Any;
      UdpPacketSize      = (Int32) DefaultUdpPacketSize;
    }

    /// <summary>
    /// Picks a base port while holding staticLock. Random.Next excludes its upper bound, so the
    /// draw lies in 20000..65534. Integer halving and doubling then clears the low bit: 20001
    /// becomes 20000, so the result is always even and at least 20000.
    /// </summary>
    internal static int ReserveRtpPorts(Int32 portCount)
    {
      lock (staticLock)
      {
        Random rand     = new Random();
        Int32  result   = rand.Next(RtpTransportStartPort, UInt16.MaxValue) / 2 * 2;

        return result;
      }
    }

  }
}
