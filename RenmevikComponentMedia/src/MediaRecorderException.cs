using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A recorder failure with its reason.
    /// </summary>
    public class MediaRecorderException : MediaComponentException
    {
        private MediaRecorderErrorType m_errorType;

        public MediaRecorderException(MediaRecorderErrorType errorType)
        {
            m_errorType = errorType;
        }

        public MediaRecorderException(MediaRecorderErrorType errorType, string message)
            : base(message)
        {
            m_errorType = errorType;
        }

        public MediaRecorderException(MediaRecorderErrorType errorType, string message, Exception innerException)
            : base(message, innerException)
        {
            m_errorType = errorType;
        }

        public MediaRecorderErrorType ErrorType
        {
            get { return m_errorType; }
        }

        /// <summary>
        /// Whether the file recorded before the failure can still be used (false unless the
        /// recorder says so).
        /// </summary>
        public bool IsRecordedFileValid { get; set; }
    }
}
