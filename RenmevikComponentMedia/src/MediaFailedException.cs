using System;

namespace Renmevik.Component.Media
{
	/// <summary>
	/// An exception thrown when media could not be opened.
	/// Carries an extra object MediaFailedErrorType.
	/// </summary>
    public class MediaFailedException:MediaComponentException
    {
        /// <summary>
        /// The error type stays mutable after construction through the ErrorType setter.
        /// </summary>
        private MediaFailedErrorType m_errorType;
		/// <summary>
		/// No constructor sets this; it stays null until the Url setter is called.
		/// </summary>
		private string m_url; // only needed for progressive download

        /// <summary>
        /// The message is then the default one supplied by Exception.
        /// </summary>
        public MediaFailedException(MediaFailedErrorType errorType)
        {
            m_errorType = errorType;
        }

        public MediaFailedException(MediaFailedErrorType errorType, string message)
            : base(message)
        {
            m_errorType = errorType;
        }

		public MediaFailedException(MediaFailedErrorType errorType, string message, Exception innerException)
            : base(message, innerException)
        {
            m_errorType=errorType;
        }
        
        public MediaFailedErrorType ErrorType
        {
            get { return m_errorType; }
			set {m_errorType=value;}

        }

		// only needed for progressive download
		public string Url
		{
			get { return m_url; }
			set { m_url = value; }
		}
    }
}
