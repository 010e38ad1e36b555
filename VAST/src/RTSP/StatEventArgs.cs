using System;

namespace VAST.RTSP
{
    /// <summary>
    /// A report on a user session: its creation, its bandwidth or its end.
    /// </summary>
    public class StatEventArgs : EventArgs
    {
        public StatEventArgs(UserSessionInformation sessionInformation, StatReportType reportType, DateTime time, long? transferred = null)
        {
            SessionInformation = sessionInformation;
            ReportType = reportType;
            Time = time;
            Transferred = transferred;
        }

        public UserSessionInformation SessionInformation { get; private set; }

        public StatReportType ReportType { get; private set; }

        public DateTime Time { get; private set; }

        /// <summary>
        /// Bytes moved since the previous bandwidth report; null for other reports.
        /// </summary>
        public long? Transferred { get; private set; }
    }
}
