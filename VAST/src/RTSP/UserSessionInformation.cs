using System;
using VAST.Common;

namespace VAST.RTSP
{
    /// <summary>
    /// What a session knows of its user and traffic, reported through Stat events. A value type:
    /// each report carries a copy.
    /// </summary>
    public struct UserSessionInformation
    {
        public string UniqueSessionId { get; set; }
        public string Protocol { get; set; }
        public DateTime Started { get; set; }
        public DateTime LastActive { get; set; }
        public DateTime LastReported { get; set; }
        public bool Authorized { get; set; }
        public bool InternallyAuthorized { get; set; }
        /// <summary>
        /// True when media comes in through the session (a client or a publisher's peer).
        /// </summary>
        public bool IsInput { get; set; }
        public bool IsRealUserSession { get; set; }
        public StreamingMode StreamingMode { get; set; }
        /// <summary>
        /// Bytes moved since LastReported.
        /// </summary>
        public long Transferred { get; set; }
        public string UserAgent { get; set; }
        public string UserApp { get; set; }
        public int UserId { get; set; }
        public string UserIp { get; set; }
        public int UserPort { get; set; }
        public string UserMac { get; set; }
        public string UserSessionId { get; set; }
    }
}
