/*
 * Records reported exceptions in arrival order under a lock, and raises ErrorReported for each one
 * after the lock is released.
 */
using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Keeps the errors reported to it, most recent last, and raises ErrorReported for each.
    /// </summary>
    public class ErrorManager : IErrorManager
    {
        private readonly List<Exception> m_errors = new List<Exception>();

        public event EventHandler<ErrorReportedEventArgs> ErrorReported;

        public IList<Exception> Errors
        {
            // Returns an array copied under the lock, so callers can enumerate it while new errors
            // arrive; writes to the array never reach m_errors.
            get { lock (m_errors) return m_errors.ToArray(); }
        }

        public void RaiseError(object sender, Exception exception)
        {
            lock (m_errors)
            {
                m_errors.Add(exception);
            }
            // The handler is copied to a local first, so a subscriber that removes itself between
            // the check and the call cannot leave a null to invoke.
            EventHandler<ErrorReportedEventArgs> handler = ErrorReported;
            if (handler != null)
            {
                handler(this, new ErrorReportedEventArgs(exception));
            }
        }
    }
}
