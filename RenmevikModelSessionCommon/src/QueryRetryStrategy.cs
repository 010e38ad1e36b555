using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;

namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// The application-wide strategy for a failed query to the back-end: which failures
    /// (timeout, network error, invalid token) are retried, whether the user is asked first,
    /// and where errors are reported and logged. One instance, shared; the last presenter
    /// context created sets its session manager.
    /// </summary>
    public class QueryRetryStrategy
    {
        private static readonly QueryRetryStrategy s_instance = new QueryRetryStrategy();

        private QueryRetryStrategy()
        {
        }

        public static QueryRetryStrategy Instance
        {
            get { return s_instance; }
        }

        public ISessionManager SessionManager { get; set; }
        public bool DoRetryOnTimeout { get; set; }
        public bool DoRetryOnNetworkError { get; set; }
        public bool DoRetryOnInvalidToken { get; set; }
        public bool AskUserBeforeRetry { get; set; }
        public IErrorReporter ErrorReporter { get; set; }
        public IComponentLogger ComponentLogger { get; set; }
    }
}
