using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A converter failure with its reason, and whether the output written before it can still be
    /// used.
    /// </summary>
    public class MediaConverterException : MediaComponentException
    {
        private MediaConverterErrorType m_errorType;
        private bool m_isOutputFileValid;

        public MediaConverterException(MediaConverterErrorType errorType, bool isOutputFileValid, string message, Exception innerException)
            : base(message, innerException)
        {
            m_errorType = errorType;
            m_isOutputFileValid = isOutputFileValid;
        }

        public MediaConverterErrorType ErrorType
        {
            get { return m_errorType; }
        }

        public bool IsOutputFileValid
        {
            get { return m_isOutputFileValid; }
        }
    }
}
