using System;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// A web service call that the server answered with an error.
    /// </summary>
    public class WebServiceClientResultException : Exception
    {
        public WebServiceClientResultException(string message) : base(message) { }
        public WebServiceClientResultException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Gives an exception that has a message to show: the given one, or one wrapping it when it
        /// has none.
        /// </summary>
        public static Exception EnsureExceptionWithMessage(Exception exception)
        {
            if (exception == null)
                return new WebServiceClientResultException("The web service call failed.");
            if (!string.IsNullOrEmpty(exception.Message))
                return exception;
            return new WebServiceClientResultException(string.Format("The web service call failed ({0}).", exception.GetType().Name), exception);
        }
    }
}
